using System.Data;
using EVMETOR.ISHOP4.DAL;
using System.Collections.Generic;
using System.Data.SqlClient;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 会员信息
    /// </summary>
    public class RMVipInfoBll
    {
        private readonly RMVipInfoDAL _dal = new RMVipInfoDAL();

        /// <summary>
        /// 会员属性名称：type_no、type_name、use_flag
        /// </summary>
        public DataTable GetProName()
        {
            return _dal.GetProName();
        }

        /// <summary>
        /// 类别名称，items 为逗号分隔的类别编码
        /// </summary>
        public string GetItemClassNames(string items, out string err)
        {
            err = "";
            return new PosServiceDAL().GetNames("t_bd_item_cls", "item_clsno", "item_clsname", items);
        }

        /// <summary>
        /// 品牌名称，items 为逗号分隔的品牌编码
        /// </summary>
        public string GetItemBrandNames(string items, out string err)
        {
            err = "";
            return new PosServiceDAL().GetNames("t_bd_item_brand", "item_brand", "item_brandname", items);
        }

        /// <summary>
        /// 商品名称，items 为逗号分隔的商品编码
        /// </summary>
        public string GetItemNames(string items, out string err)
        {
            err = "";
            return new PosServiceDAL().GetNames("t_bd_item_info", "item_no", "item_name", items);
        }

        /// <summary>
        /// 门店的储值赠送处理方式（t_sys_saving_grant）
        /// </summary>
        public DataTable GetSavingGrant(string branchNo)
        {
            return new PosServiceDAL().GetSavingGrant(branchNo);
        }

        /// <summary>
        /// 门店期间内的储值汇总（按储值类型）
        /// </summary>
        public DataTable GetSavAmt(string branchNo, System.DateTime beginDate, System.DateTime endDate)
        {
            return new PosServiceDAL().GetSavAmt(branchNo, beginDate, endDate);
        }

        /// <summary>
        /// 按卡号或卡面号（condi["card_id"]）查找会员，限于登录机构可见的会员（会员按片区管理时为本片区或本门店发的卡）；
        /// 找不到为 null
        /// </summary>
        public t_rm_vip_info GetVipInfo(Dictionary<string, string> condi)
        {
            return _dal.GetVipInfo(condi);
        }

        /// <summary>
        /// 积分冲减/兑换礼品：会员的已冲减积分加 thisScore，写积分流水（兑换礼品时每种礼品一行）。
        /// 成功返回 0；失败返回 -1，原因在 ret
        /// </summary>
        /// <param name="model">会员（card_id）及冲减的机构 branch_no、操作员 oper_id、备注 memo</param>
        /// <param name="vipGoods">兑换的礼品，积分冲减时为 null</param>
        /// <param name="thisScore">冲减的积分</param>
        /// <param name="ret">失败原因</param>
        /// <param name="decType">冲减方式：0 后台积分冲减/兑换</param>
        /// <param name="flowNo">所属的销售流水号，后台为 null</param>
        /// <param name="trans">外部事务，null 时自行开启事务</param>
        /// <param name="operGuid">操作员登录标识</param>
        public int ScoreDec(t_rm_vip_info model, List<t_rm_vip_good> vipGoods, decimal thisScore, ref string ret, int decType,
            string flowNo, SqlTransaction trans, string operGuid)
        {
            return _dal.ScoreDec(model, vipGoods, thisScore, ref ret, decType, flowNo, trans, operGuid);
        }
    }
}
