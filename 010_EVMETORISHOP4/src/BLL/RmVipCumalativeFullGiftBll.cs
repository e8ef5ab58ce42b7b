/*
 * Business layer for member cumulative spend-and-gift plans, forwarding to
 * RmVipCumalativeFullGiftDAL. CheckData asks the data layer, for each range row, whether an
 * overlapping plan already holds that code. CheckData reports a conflict only through message and
 * does not block SavaData, so the caller has to test message before saving. SavaData hands master
 * and detail to one Save call and turns any exception into false plus a reason.
 */
using System.Data;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 会员累积买满赠方案：主单 t_rm_vipcumalativefullgift_master，明细 t_rm_vipcumalativefullgift_detail
    /// （var_code 为商品、品牌或类别编码，var_value 0 为累积买满范围、2 为赠送商品）
    /// </summary>
    public class RmVipCumalativeFullGiftBll
    {
        private readonly RmVipCumalativeFullGiftDAL _dal = new RmVipCumalativeFullGiftDAL();

        /// <summary>
        /// 方案主单，不存在为 null
        /// </summary>
        public t_rm_vipcumalativefullgift_master GetMaster(string sheetNo)
        {
            return _dal.GetMaster(sheetNo);
        }

        /// <summary>
        /// 明细的表结构与行：sheet_no、var_code、var_value
        /// </summary>
        public DataTable GetDetail(string sheetNo)
        {
            return _dal.GetDetail(sheetNo);
        }

        /// <summary>
        /// 界面的明细：iSend 为 true 时是赠送商品（item_no、item_name、sale_price、in_price），否则是累积买满范围，
        /// 列随范围类型：I 商品（item_no、item_name、sale_price、in_price、var_value）、B 品牌（brand_no、brand_name、var_value）、
        /// C 类别（cls_no、cls_name、var_value）
        /// </summary>
        public DataTable GetDetail(string sheetNo, string rangeFlag, bool iSend)
        {
            // For gifts the range flag becomes "S" and the value "2"; for ranges the given flag is
            // used with "0", matching the var_value meanings in the class summary.
            return _dal.GetDetail(sheetNo, iSend ? "S" : rangeFlag, iSend ? "2" : "0");
        }

        /// <summary>
        /// 保存前的检查：同一会员等级、门店与有效期重叠的其他未终止方案中不能已有相同的累积买满范围，有则 message 为提示
        /// </summary>
        public void CheckData(t_rm_vipcumalativefullgift_master master, DataTable detail, ref string message)
        {
            // Cleared first so that an empty string always means no conflict, even if the caller
            // passed in an earlier message.
            message = "";
            foreach (DataRow row in detail.Rows)
            {
                // Only range rows (var_value "0") are checked; gift rows may repeat across plans.
                if (row["var_value"].ToString() != "0")
                {
                    continue;
                }
                string sheetNo = _dal.GetOverlapSheet(master, row["var_code"].ToString().Trim());
                // The first conflict ends the scan, so only one code is reported: with two
                // clashing codes, only the earlier row appears.
                if (sheetNo != "")
                {
                    message = "[" + row["var_code"].ToString().Trim() + "]已存在于有效期重叠的会员累积买满赠方案[" + sheetNo + "]中！";
                    return;
                }
            }
        }

        /// <summary>
        /// 保存方案（新单新增，已有单修改）与其明细（整单替换），成功时 outInfo 为“保存成功！”，失败时为原因
        /// </summary>
        public bool SavaData(t_rm_vipcumalativefullgift_master master, DataTable detail, ref string outInfo)
        {
            try
            {
                _dal.Save(master, detail);
                outInfo = "保存成功！";
                return true;
            }
            catch (System.Exception ex)
            {
                // The exception is not rethrown; its message follows the fixed prefix in outInfo.
                outInfo = "保存失败！" + ex.Message;
                return false;
            }
        }
    }
}
