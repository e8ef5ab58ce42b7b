/*
 * Business layer for VIP marketing plans, using one RmVipMkPlanDAL per instance. A plan master is
 * loaded with its members, gifts and coupons and is saved as a whole. Insert and Update call the
 * same Save and differ only in the flag they pass. The paged GetGiftVipInfo lists members, and the
 * unpaged overload reuses it to build plan member models. Baby age sections and marketing groups
 * are lookup tables, and GetBabyTimerType converts a section's time unit between its code and its
 * display text.
 */
using System.Collections.Generic;
using System.Data;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.ISHOP4.MODEL.Vip;

namespace EVMETOR.ISHOP4.BLL.Vip
{
    /// <summary>
    /// 会员营销方案：方案（t_vip_mk_plan_master）及其会员、赠品、礼券，会员与赠品的筛选，宝宝年龄段与营销群
    /// </summary>
    public class RmVipMkPlanBll
    {
        private readonly RmVipMkPlanDAL _dal = new RmVipMkPlanDAL();

        /// <summary>
        /// 方案及其会员、赠品、礼券（含制单、审核、终止人的名称），不存在为 null
        /// </summary>
        public t_vip_mk_plan_master GetMaster(string planNo)
        {
            return _dal.GetMaster(planNo);
        }

        /// <summary>
        /// 新增方案及其会员、赠品、礼券
        /// </summary>
        public void Insert(t_vip_mk_plan_master master)
        {
            // The false flag makes Save insert; Update passes true to the same Save, which
            // replaces the members, gifts and coupons.
            _dal.Save(master, false);
        }

        /// <summary>
        /// 修改方案，会员、赠品、礼券整体替换
        /// </summary>
        public void Update(t_vip_mk_plan_master master)
        {
            _dal.Save(master, true);
        }

        /// <summary>
        /// 宝宝年龄段：section_id、section_name
        /// </summary>
        public DataTable GetBabySectionList()
        {
            // An empty section id asks the DAL for the full list. GetBabySectionById maps null to
            // an empty string as well, so a null id gets the same result as this method.
            return _dal.GetBabySections("");
        }

        /// <summary>
        /// 一个宝宝年龄段：section_start、section_end、time_type（D 天、M 月、Y 年）、preg_type（1 为孕期）
        /// </summary>
        public DataTable GetBabySectionById(string sectionId)
        {
            return _dal.GetBabySections(sectionId ?? "");
        }

        /// <summary>
        /// 年龄段计时单位的转换：toDisplay 为 true 时编码（D、M、Y）转为显示的文字（天、月、年），否则文字转为编码；
        /// 不认识的值原样返回
        /// </summary>
        public string GetBabyTimerType(string value, bool toDisplay)
        {
            // Each row pairs a unit code (column 0) with its display text (column 1).
            string[,] units = { { "D", "天" }, { "M", "月" }, { "Y", "年" } };
            string text = (value ?? "").Trim();
            for (int i = 0; i < units.GetLength(0); i++)
            {
                // toDisplay swaps the searched column and the returned column. With toDisplay
                // true, "M" becomes "月"; with toDisplay false, "月" becomes "M".
                if (text == units[i, toDisplay ? 0 : 1])
                {
                    return units[i, toDisplay ? 1 : 0];
                }
            }
            // An unknown value comes back trimmed, and null comes back as an empty string.
            return text;
        }

        /// <summary>
        /// 营销群：flow_id、group_name、brief_desc
        /// </summary>
        public DataTable GetVipMarketingGroups()
        {
            return _dal.GetVipMarketingGroups();
        }

        /// <summary>
        /// 符合筛选条件（见 GetGiftVipInfo 的分页重载）的全部会员，作为方案的会员
        /// </summary>
        public List<t_vip_mk_plan_vip> GetGiftVipInfo(Dictionary<string, string> conds)
        {
            PagingBase page = new PagingBase();
            // GeAllData is set on a new PagingBase, and the same DAL query as the paged overload
            // below is run with it.
            page.GeAllData = true;
            List<t_vip_mk_plan_vip> vips = new List<t_vip_mk_plan_vip>();
            foreach (DataRow row in _dal.GetGiftVipInfo(page, conds).ResultDt.Rows)
            {
                // Only the trimmed card_id is copied into each plan member; the other columns of
                // the row are ignored.
                vips.Add(new t_vip_mk_plan_vip { card_id = row["card_id"].ToString().Trim() });
            }
            return vips;
        }

        /// <summary>
        /// 会员（分页）：PlanFlag 为 1 时是方案 plan_no 的会员，否则按页面的筛选条件（会员资料、消费、未消费、首次与最后消费、
        /// 注册、生日、宝宝生日、积分、累计消费）；列 card_id、card_no、vip_name、mobile、type_name、branch_no、now_acc_num
        /// </summary>
        public PagingBase GetGiftVipInfo(PagingBase pb, Dictionary<string, string> conds)
        {
            return _dal.GetGiftVipInfo(pb, conds);
        }

        /// <summary>
        /// 赠品（分页）：PlanFlag 为 1 时是方案 plan_no 的赠品，否则按商品编码 strItemNo、自编码 txtItemSubNo、类别 ucGiftItemCls、
        /// 品牌 ucGiftBrand；列 item_no、item_subno、item_name、item_clsno、item_brand、sale_price
        /// </summary>
        public PagingBase GetGiftGoodsInfo(PagingBase pb, Dictionary<string, string> conds)
        {
            return _dal.GetGiftGoodsInfo(pb, conds);
        }
    }
}
