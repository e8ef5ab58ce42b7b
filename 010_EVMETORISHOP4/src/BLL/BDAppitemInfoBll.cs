/*
 * Business layer for new-item applications. Most methods pass straight to BDAppitemInfoDAL and
 * turn row counts and flags into booleans. BatchApprove works through a list of application
 * numbers. For each one it checks the approval flag and whether the item already exists through
 * BDItemInfoBll, and only then asks the data layer to approve it. It collects one message per
 * failure.
 */
using System.Collections.Generic;
using System.Data;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 新品申请：机构申请的新商品，总部审核后成为商品档案
    /// </summary>
    public class BDAppitemInfoBll
    {
        private readonly BDAppitemInfoDAL _dal = new BDAppitemInfoDAL();

        /// <summary>
        /// 一张申请单（款号 itemNo）：申请单各列，加 item_clsname、brand_name、supcust_name、fabric_name、lining_name；没有时为空表
        /// </summary>
        public DataTable SelectOrderMessage(string itemNo)
        {
            return _dal.SelectOrderMessage(itemNo);
        }

        /// <summary>
        /// 新增申请单（未审核）及其子码
        /// </summary>
        public bool InsertItem(t_bd_appitem_info model, string itemNo)
        {
            // Success means the data layer reported at least one affected row.
            return _dal.Insert(model, itemNo) > 0;
        }

        /// <summary>
        /// 修改申请单（有子码时替换子码）
        /// </summary>
        public bool UpdateApp(t_bd_appitem_info model, string itemNo)
        {
            return _dal.Update(model, itemNo) > 0;
        }

        /// <summary>
        /// 款号或条码是否已有申请单
        /// </summary>
        public bool ExistsBar(string itemNo)
        {
            return _dal.ExistsBar(itemNo);
        }

        /// <summary>
        /// 申请单是否已审核
        /// </summary>
        public bool GetApprove(string itemNo)
        {
            // Only the flag '1' counts as approved, so a missing application, whose flag is null,
            // also gives false.
            return _dal.GetApproveFlag(itemNo) == "1";
        }

        /// <summary>
        /// 删除申请单及其子码，返回删除的申请单数
        /// </summary>
        public int Del(string itemNo)
        {
            return _dal.Delete(itemNo);
        }

        /// <summary>
        /// 审核申请单：每张未审核的申请单写入商品档案（连同子码）并置为已审核。
        /// 全部审核成功返回 true；否则返回 false，message 为未能审核的申请单及原因
        /// </summary>
        public bool BatchApprove(string[] itemNos, ref string message)
        {
            List<string> errors = new List<string>();
            BDItemInfoBll itemBll = new BDItemInfoBll();
            foreach (string no in itemNos)
            {
                // A null entry is treated as an empty number, and padding is trimmed before
                // lookup.
                string itemNo = (no ?? "").Trim();
                string flag = _dal.GetApproveFlag(itemNo);
                if (flag == null)
                {
                    errors.Add(string.Format("新品申请[{0}]不存在", itemNo));
                }
                else if (flag == "1")
                {
                    errors.Add(string.Format("新品申请[{0}]已审核", itemNo));
                }
                else if (itemBll.ExistsBar(itemNo) || _dal.Approve(itemNo) == 0)
                {
                    errors.Add(string.Format("商品[{0}]已存在", itemNo));
                }
            }
            // Messages are joined with a full-width semicolon and end in '！', so two failures give
            // 'A；B！'. With no failures, including an empty itemNos, the message is empty and the
            // result is true.
            message = errors.Count == 0 ? "" : string.Join("；", errors) + "！";
            return errors.Count == 0;
        }
    }
}
