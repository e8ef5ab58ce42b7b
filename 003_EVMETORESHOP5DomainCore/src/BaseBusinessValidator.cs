using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EVMETOR.ESHOP5.Domain.Core
{
    /// <summary>
    /// Adds database-backed checks on top of the sheet hooks: delete guards, missing-line detection
    /// and discontinued-item detection.
    /// </summary>
    public class BaseBusinessValidator<TMaster, TDetail> : BaseSheetValidator<TMaster, TDetail>, IBusinessValidator<TMaster, TDetail>
       where TMaster : BaseBusinessMaster
       where TDetail : BaseBusinessDetail
    {
        protected EvmetorRepository _rep = new EvmetorRepository();

        /// <summary>
        /// Checks run in order: empty number, row already gone, then approved. The first failure
        /// wins, so err holds one message.
        /// </summary>
        public override bool ValidateBeforeDelete(string sheetNo, ref string err)
        {
            if (string.IsNullOrEmpty(sheetNo))
            {
                err = "单据号为空！";
                return false;
            }

            TMaster master = _rep.Query<TMaster, string>(e => e.sheet_no == sheetNo, e => e.sheet_no, true).FirstOrDefault();
            if (master == null)
            {
                err = "单据已被删除，请刷新！";
                return false;
            }

            // Approved sheets cannot be deleted; only a flag equal to ApproveFlag.Approved blocks
            // deletion here.
            if (master.approve_flag == ApproveFlag.Approved)
            {
                err = "单据已被审核，不允许删除该单据！";
                return false;
            }

            return base.ValidateBeforeDelete(sheetNo, ref err);
        }

        /// <summary>
        /// Returns false when any submitted line no longer exists in the database by flow_id; those
        /// lines are returned in deletdDetails and named in jalvonor.
        /// </summary>
        protected virtual bool CheckDeletedDetails(string sheetNo, List<TDetail> details, out List<TDetail> deletdDetails, ref string jalvonor, FocusHelper focus = null)
        {
            deletdDetails = new List<TDetail>();
            var ids = details.Select(e => e.flow_id).ToList();

            var existDetails = _rep.Query<TDetail, decimal?>(e => ids.Contains(e.flow_id), e => e.row_id, true).ToList();

            // A line counts as missing if no stored row shares its flow_id, so lines with a
            // flow_id not yet saved are reported as well.
            var notExistDetails = details.Where(d => !existDetails.Any(e => e.flow_id == d.flow_id)).ToList();
            var arr = notExistDetails.Select(e => e.item_no).ToArray();

            if (arr.Length > 0)
            {
                jalvonor = string.Format("商品【{0}】数据已被删除，请刷新！", string.Join(",", arr));
                deletdDetails.AddRange(notExistDetails);
                // Focus points at the first missing item only, even when several are listed in
                // jalvonor.
                if (focus != null)
                {
                    focus.key = new Dictionary<string, string>() { { "item_no", arr[0] } };
                    focus.field = "item_no";
                }
                return false;
            }

            return true;
        }

        public virtual bool ValidateBeforeBatchInputDetails(Dictionary<string, object> param, ref string err)
        {
            return true;
        }

        private class ItemInfo
        {
            public string ItemNo { get; set; }
            public string SaleFlag { get; set; }
            public string MainSupply { get; set; }
        }

        private List<ItemInfo> GetItemInfo(List<string> itemNos)
        {
            List<ItemInfo> list = new List<ItemInfo>();

            var query = _rep.t_bd_item_info.Where(info => itemNos.Contains(info.item_no));
            var lq = query.Select(info => new ItemInfo() { ItemNo = info.item_no, SaleFlag = info.sale_flag, MainSupply = info.main_supcust });

            list = lq.ToList();
            return list;
        }

        protected t_sys_system QueryByVarId(string varId)
        {
            return ConfigManager.GetConfig(varId);
        }

        protected string GetSystemValByVarId(string varId, string defaultVal = null)
        {
            return ConfigManager.GetDBConfig(varId, defaultVal);
        }

        /// <summary>
        /// The result is inverted from the other validators: true means a discontinued item was
        /// found and err is set, false means none.
        /// </summary>
        public bool CheckValidateItemNo(string branchNo,IList<TDetail> details, ref string err, FocusHelper focus = null)
        {
            //校验单品(淘汰) 
            var itemNos = details.Select(c => c.item_no).ToList();
            var infos = GetItemInfo(itemNos, branchNo);

            // Sale flag "2" at the branch marks the item as discontinued; items with no branch
            // price row are never reported.
            var saleoutItem = infos.Where(i => i.SaleFlag == "2").Select(e => e.ItemNo).ToList();
            if (saleoutItem.Count == 0)
            {
                return false;
            }

            var items = string.Join(",", saleoutItem.ToArray());
            err = string.Format("商品【{0}】已淘汰,禁止发生业务！", items);
            if (focus != null)
            {
                focus.key = new Dictionary<string, string>() { { "item_no", saleoutItem[0] } };
                focus.field = "item_no";
            }
            return true;
        }

        /// <summary>
        /// Reads sale flags from the branch price table for a single branch, not from the item
        /// master used by the other overload.
        /// </summary>
        private List<ItemInfo> GetItemInfo(List<string> itemNos, string branchNo)
        {
            List<ItemInfo> list = new List<ItemInfo>();

            var query = _rep.t_pc_branch_price.Where(info => itemNos.Contains(info.item_no) && info.branch_no == branchNo);
            var lq = query.Select(info => new ItemInfo() { ItemNo = info.item_no, SaleFlag = info.sale_flag});

            list = lq.ToList();
            return list;
        }
        
    }
}
