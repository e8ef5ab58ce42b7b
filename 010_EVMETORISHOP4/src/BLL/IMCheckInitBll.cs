/*
 * Lists a branch's unapproved stock-count batches and creates new ones. Insert2 saves the batch
 * row first and then the stock snapshot. If the snapshot throws, it deletes the row again, so a
 * failed snapshot does not leave the batch saved.
 */
using System;
using System.Collections.Generic;
using System.Data;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 盘点批号申请（t_im_check_init）
    /// </summary>
    public class IMCheckInitBll
    {
        private readonly IMCheckInitDAL _dal = new IMCheckInitDAL();

        /// <summary>
        /// 机构 branchNo 申请的、未审核的盘点批号：sheet_no、oper_range、branch_no（仓库）、check_cls、memo、oper_date，最近的在前
        /// </summary>
        public DataTable GetExistsNotApproved(string branchNo)
        {
            return _dal.GetNotApproved(branchNo);
        }

        /// <summary>
        /// 保存盘点批号并记下仓库中盘点范围内商品的库存快照（t_im_check_bak；类别、品牌盘点时 check_cls 为逗号分隔的类别或品牌）。
        /// 返回 1 为成功，小于 1 为批号未保存，9999 为库存快照出错（批号已撤回）
        /// </summary>
        public int Insert2(t_im_check_init model)
        {
            int rows = _dal.Insert(model);
            // An insert result below 1, such as 0, is returned unchanged and no snapshot is taken.
            if (rows < 1)
            {
                return rows;
            }
            try
            {
                List<string> codes = new List<string>();
                // check_cls is split on commas, with entries trimmed and blanks dropped. For
                // example "01, 02,," gives ["01","02"], and a null value gives an empty list.
                foreach (string code in (model.check_cls ?? "").Split(','))
                {
                    if (code.Trim() != "")
                    {
                        codes.Add(code.Trim());
                    }
                }
                _dal.InsertStockSnapshot(model.sheet_no, model.branch_no, model.oper_range, codes);
            }
            catch (Exception)
            {
                // Deletes the batch that was just inserted. The exception is swallowed, and only
                // the code 9999 reaches the caller.
                _dal.Delete(model.sheet_no);
                return 9999;
            }
            return 1;
        }
    }
}
