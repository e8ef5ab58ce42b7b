/*
 * Validates a combine/split stock sheet before it is first saved, saved after edits, or approved.
 * Each entry point runs the master checks, the detail checks, ValidateForCombineSta and then the
 * base validator, stopping at the first failure. Master validation checks the outgoing warehouse
 * and, when batch control is on, the combined item's batch barcode. checkBranchStock is shared by
 * the master check and the batch-input check. It rejects missing, closed or sample warehouses, and
 * warehouses outside the operator's area or login branch prefix.
 */
#region file start
using System.Collections.Generic;
using System;
using System.Linq;
using System.Text;
using EVMETOR.ESHOP5.Domain.Admin.Contract;
using EVMETOR.ESHOP5.Domain.Admin.Implement;
using EVMETOR.ESHOP5.Domain.Bas.Contract;
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Domain.Pur.Contract;
using EVMETOR.ESHOP5.Domain.Pur.Implement;
using EVMETOR.ESHOP5.Domain.Stm.Contract;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using EntityState = System.Data.Entity.EntityState;
using EVMETOR.ESHOP5.Domain.Bas.Implement;

namespace EVMETOR.ESHOP5.Domain.Stm.Implement
{
    public partial class CSValidator : BaseSheetValidator<t_im_comb_split_master, t_im_comb_split_detail>, ICSValidator
    {
        ISupplyService _supSrv = new SupplyService();
        /// <summary>
        /// Each validator instance creates its own service and repository objects rather than
        /// receiving them.
        /// </summary>
        IOperService _operSrv = new OperService();
        IBranchService _branchSrv = new BranchService();
        IPOSetting _poSetSrv = new POSetting();
        ISysSettingService _sys = new SysSettingService();
        /// <summary>
        /// Used by CheckBarCode to look up item info and per-warehouse barcode stock.
        /// </summary>
        private EvmetorRepository _rep = new EvmetorRepository();
        #region BaseValidator

        /// <summary>
        /// Order matters: only the first failing check's text reaches err, because each check
        /// returns before the later ones run.
        /// </summary>
        public override bool ValidateBeforeNewSave(t_im_comb_split_master master, IList<t_im_comb_split_detail> details, ref string err, FocusHelper focus)
        {
            if (!ValidateMaster(master, ref err))
                return false;
            if (!ValidateDetails(details, master, ref err))
                return false;

            // Runs only after master and details pass, so it can assume a valid warehouse and
            // detail list.
            if (!ValidateForCombineSta(master, details, ref err))
                return false;


            if (!base.ValidateBeforeNewSave(master, details, ref err, focus))
                return false;

            return true;
        }

        /// <summary>
        /// The added, updated and deleted lists are passed only to the base check; the local checks
        /// look at the full details list.
        /// </summary>
        public override bool ValidateBeforeUpdateSave(t_im_comb_split_master master, IList<t_im_comb_split_detail> details, IList<t_im_comb_split_detail> addedDetails, IList<t_im_comb_split_detail> updatedDetails, IList<t_im_comb_split_detail> deletedDetails, ref string err, FocusHelper focus)
        {
            if (!ValidateMaster(master, ref err))
                return false;
            if (!ValidateDetails(details, master, ref err))
                return false;
            if (!ValidateForCombineSta(master, details, ref err))
                return false;


            if (!base.ValidateBeforeUpdateSave(master, details, addedDetails, updatedDetails, deletedDetails, ref err, focus))
                return false;

            return true;
        }

        public override bool ValidateBeforeApprove(t_im_comb_split_master master, IList<t_im_comb_split_detail> details, ref string err, FocusHelper focus)
        {
            if (!ValidateMaster(master, ref err))
                return false;
            if (!ValidateDetails(details, master, ref err))
                return false;
            if (!ValidateForCombineSta(master, details, ref err))
                return false;

            if (!base.ValidateBeforeApprove(master, details, ref err, focus))
                return false;

            return true;
        }

        /// <summary>
        /// Both checks always run, and any failure messages are joined one per line, so the user
        /// sees the stock and barcode problems together; message is left untouched on success.
        /// </summary>
        public override bool ValidateMaster(t_im_comb_split_master model, ref string message)
        {
            var sb = new StringBuilder();
            // Shared by both checks; it is read only after a check returns false, so a stale value
            // from the first check is never appended twice.
            string err = "";            
            if (!CheckStock(model, ref err))
            {
                sb.AppendLine(err);
            }
            if (!CheckBarCode(model, ref err))
            {
                sb.AppendLine(err);
            }
            if (sb.Length > 0)
            {
                message = sb.ToString();
                return false;
            }
            return true;
        }

        /// <summary>
        /// 批量输入商品明细前的验证
        /// </summary>
        /// <param name="param"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        public bool ValidateBeforeBatchInputDetails(Dictionary<string, object> param, ref string err)
        {
            // A missing key becomes an empty string; a present value goes through a dynamic
            // conversion to string and fails at runtime if it is not a string.
            string branchNo = (param.ContainsKey("branchNo")) ? (dynamic)param["branchNo"] : "";
            string dbranchNo = (param.ContainsKey("dBranchNo")) ? (dynamic)param["dBranchNo"] : "";

            // The outgoing warehouse is checked first, so only its error is reported when both
            // warehouses are invalid.
            if (!checkBranchStock(branchNo, true, ref err))
                return false;

            if (!checkBranchStock(dbranchNo, false, ref err))
                return false;

            return true;
        }
        #endregion      

        #region Private Method

        /// <summary>
        /// isBranchNo picks the wording only: true reports the outgoing (调出) warehouse and false
        /// the incoming (调入) one. The checks are the same either way: it must exist, be open and
        /// not be a sample branch, then pass the permission check below.
        /// </summary>
        private bool checkBranchStock(string branchNo, bool isBranchNo, ref string message)
        {
            // The code is trimmed for the lookup and the not-found message, but closed and sample
            // messages show the stored branch_no.
            var b = _branchSrv.GetBranch(branchNo.Trim());
            if (isBranchNo)
            {
                if (b == null)
                {
                    message = string.Format("调出仓库【{0}】不存在!", branchNo.Trim());
                    return false;
                }
                if (_branchSrv.CheckIsClose(b))
                {
                    message = string.Format("调出仓库【{0}】已关闭，禁止发生业务!", b.branch_no);
                    return false;
                }
                if (_branchSrv.CheckIsSampleBranch(b))
                {
                    message = string.Format("调出仓库【{0}】是试用品仓库，禁止发生业务!", b.branch_no);
                    return false;
                }
            }
            else
            {
                if (b == null)
                {
                    message = string.Format("调入仓库【{0}】不存在!", branchNo.Trim());
                    return false;
                }
                if (_branchSrv.CheckIsClose(b))
                {
                    message = string.Format("调入仓库【{0}】已关闭，禁止发生业务!", b.branch_no);
                    return false;
                }
                if (_branchSrv.CheckIsSampleBranch(b))
                {
                    message = string.Format("调入仓库【{0}】是试用品仓库，禁止发生业务!", b.branch_no);
                    return false;
                }
            }
            /*---若是区域操作员,权限取CBranchAearNo的值----------*/
            string LoginBranchNo = EVMETOR.ESHOP5.PublicComponent.GlobalContext.Gvar.LoginBranchNo;
            bool IsAreaOper = EVMETOR.ESHOP5.PublicComponent.GlobalContext.Gvar.IsAreaOper;
            string CBranchAearNo = EVMETOR.ESHOP5.PublicComponent.GlobalContext.Gvar.CBranchAearNo;
            // Area operators are matched on the branch class prefix. For example, area code "01"
            // accepts branch_clsno "0103" and rejects "0201".
            if (IsAreaOper && !string.IsNullOrEmpty(CBranchAearNo))
            {
                // Throws if branch_clsno is shorter than the area code; the comparison is against
                // the trimmed CBranchAearNo.
                if (b.branch_clsno.Trim().Substring(0, CBranchAearNo.Trim().Length) != CBranchAearNo.Trim())
                {
                    message = string.Format("仓库【{0}】不存在或没有权限！", b.branch_no);
                    return false;
                }
            }
            else
            {
                // Everyone else must use a warehouse whose branch_no starts with the first four
                // characters of the login branch. For example, login "00010001" allows "0001A" but
                // not "0002A".
                if (!b.branch_no.StartsWith(LoginBranchNo.Substring(0, 4)))
                {
                    message = string.Format("仓库【{0}】不存在或没有权限！", b.branch_no);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 检查组合商品的批次条码
        /// </summary>
        /// <param name="master"></param>
        /// <param name="message"></param>
        /// <returns></returns>        
        private bool CheckBarCode(t_im_comb_split_master master, ref string message)
        {
            //批次商品要校验是否存在指定商品和条码
            /*是否有启用批次商品控制*/
            var itemBatch = _sys.ItemBatch();
            // Read before the batch switch is checked, but used only inside it.
            var itemBarcode = master.item_barcode;
            if (itemBatch)
            {
                var itemNo = (master.item_no ?? "").Trim(); //取传入的商品编码

                if (!string.IsNullOrEmpty(itemNo))
                {
                    var item = _rep.t_bd_item_info.FirstOrDefault(e => e.item_no == itemNo);
                    if (item != null && item.stock_type == "P")
                    {
                        // Tested untrimmed here, while the stock lookup below compares the trimmed
                        // value.
                        if (string.IsNullOrEmpty(itemBarcode))
                        {
                            message = "组合商品[" + itemNo + "]为批次商品,批次不能为空,请处理！";
                            return false;
                        }
                        var barcode_stock = _rep.t_im_barcode_stock.FirstOrDefault(e => e.branch_no == master.branch_no.Trim() && e.item_no == itemNo && e.item_barcode == itemBarcode.Trim());
                        // When db_no is exactly "-", a barcode with no stock row is still
                        // accepted.
                        bool tmpBarcode = master.db_no == "-";
                        if (barcode_stock == null)
                        {
                            if (tmpBarcode)
                            {
                                //不校验
                            }
                            else
                            {
                                message = "组合商品[" + itemNo + "]的批次[" + itemBarcode.Trim() + "]不存在，请处理！";
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }

        private bool CheckStock(t_im_comb_split_master master, ref string message)
        {
            // An empty code is rejected here before checkBranchStock, which calls Trim on it and
            // would otherwise look up a blank warehouse.
            string branch_no = master.branch_no;
            if (string.IsNullOrEmpty(branch_no))
            {
                message = "调出仓库编码为空!";
                return false;
            }
            // Uses the outgoing-warehouse wording, since the master's branch_no is the warehouse
            // being drawn from.
            if (!checkBranchStock(branch_no, true, ref message))
                return false;

            return true;
        }

        private bool CheckPayDate(DateTime date, ref string message)
        {
            //如果是付款单并且是采购付款则比较可付款日期
            var today = date.Date; //日期型转换,转换为00:00时间
            if (today.CompareTo(DateTime.Now.Date) < 0)
            {
                message = "付款日期不能早于当前日期！";
                return false;
            }

            return true;
        }
        #region  验证商品的订货数量，主供应商是否一致
        private bool ValidateMainSupply(t_im_comb_split_master master, IList<t_im_comb_split_detail> details, ref string err)
        {
            var items = details.Join(_rep.t_bd_item_info, d => d.item_no, i => i.item_no, (d, i) => new { d, i }).Join(_rep.t_bd_supcust_info, a => a.i.main_supcust, s => s.supcust_no, (a, s) => new { itemNo = a.d.item_no });
            var list = items.ToList();
            if (list != null && list.Count > 0)
            {
                var itemNo = "";
                foreach (var item in list)
                {
                    itemNo += item.itemNo + ",";
                }

                err = string.Format("商品[{0}]的主供应商与选择的供应商不一致!", itemNo.Trim(','));
                return false;
            }
            return true;
        }
        #endregion

        #region SystemSetting
        /// <summary>
        /// 根据配置项获取配置对象
        /// </summary>
        /// <param name="varId"></param>
        /// <returns></returns>
        private EVMETOR.ESHOP5.Entity.t_sys_system QueryByVarId(string varId)
        {
            return ConfigManager.GetConfig(varId, false);
        }

        /// <summary>
        /// 根据配置项获取配置值
        /// </summary>
        /// <param name="varId"></param>
        /// <param name="defaultVal"></param>
        /// <returns></returns>
        private string GetSystemValByVarId(string varId, string defaultVal = null)
        {
            return ConfigManager.GetDBConfig<string>(varId, defaultVal);
        }
        #endregion
        #endregion

        class PODetailInfo
        {
            public t_bd_item_info combsplit;
            public string sale_flag;
            public decimal item_qty;
        }
    }
}
#endregion file end
