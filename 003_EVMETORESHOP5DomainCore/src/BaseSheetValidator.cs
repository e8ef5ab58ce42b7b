/*
 * Provides the base validator for sheets. Every lifecycle hook (new save, update save, approve,
 * stop, delete, master) accepts by default and can be overridden. Three shared checks look up
 * detail items in t_bd_item_info. Item numbers are read from each detail through reflection on an
 * item_no property, trimmed, with blanks skipped, and each lookup opens and disposes its own
 * repository.
 */
using System.Collections.Generic;
using System.Linq;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Infrastructure.Repositories;

namespace EVMETOR.ESHOP5.Domain.Core
{
    public class BaseSheetValidator<TMaster, TDetail> : ISheetValidator<TMaster, TDetail>
        where TMaster : BaseSheetMaster
        where TDetail : BaseSheetDetail
    {
        public virtual bool ValidateBeforeNewSave(TMaster master, IList<TDetail> details, ref string err, FocusHelper focus)
        {
            return true;
        }

        public virtual bool ValidateBeforeUpdateSave(TMaster master, IList<TDetail> details, IList<TDetail> addedDetails, IList<TDetail> updatedDetails, IList<TDetail> deletedDetails, ref string err, FocusHelper focus)
        {
            return true;
        }

        public virtual bool ValidateBeforeApprove(TMaster master, IList<TDetail> details, ref string err, FocusHelper focuse)
        {
            return true;
        }

        public virtual bool ValidateBeforeStop(TMaster master, IList<TDetail> details, ref string errs)
        {
            return true;
        }

        public virtual bool ValidateBeforeDelete(string sheetNo, ref string err)
        {
            return true;
        }

        public virtual bool ValidateMaster(TMaster master, ref string err)
        {
            return true;
        }

        /// <summary>
        /// 组合商品（combine_sta 为 "1"）不能直接发生业务，只能针对组合商品的成分商品进行操作
        /// </summary>
        public virtual bool ValidateForCombineSta(TMaster master, IList<TDetail> details, ref string err)
        {
            // One query finds all detail items with combine_sta "1"; any hit fails the whole
            // sheet, and err lists every such item.
            var combItems = GetItemNosByCombineSta(details, "1");
            if (combItems.Count > 0)
            {
                err = string.Format("商品【{0}】是组合商品，不能直接发生业务，只能针对组合商品的成分商品进行操作！", string.Join(",", combItems));
                return false;
            }
            return true;
        }

        /// <summary>
        /// 开启自动加工（系统参数 Open_Auto_Process 为 "1"）时，自动加工商品（combine_sta 为 "P"）不能直接发生业务
        /// </summary>
        public virtual bool ValidateForAutoProcess(TMaster master, IList<TDetail> details, ref string err)
        {
            // If Open_Auto_Process is anything but "1", including when it is absent, the check is
            // skipped.
            if (ConfigManager.GetDBConfig("Open_Auto_Process", "0") != "1")
            {
                return true;
            }
            var processItems = GetItemNosByCombineSta(details, "P");
            if (processItems.Count > 0)
            {
                err = string.Format("商品【{0}】是自动加工商品，不能直接发生业务！", string.Join(",", processItems));
                return false;
            }
            return true;
        }

        /// <summary>
        /// 校验明细：明细不能为空，每行都要有商品编码，商品必须存在于商品档案
        /// </summary>
        public virtual bool ValidateDetails(IList<TDetail> details, TMaster master, ref string err)
        {
            if (details == null || details.Count == 0)
            {
                err = "单据明细不能为空！";
                return false;
            }
            var itemNos = GetItemNos(details);
            // GetItemNos drops blank item numbers, so a shorter list means some line has none; for
            // example, three lines with one blank give 2 < 3.
            if (itemNos.Count < details.Count)
            {
                err = "单据明细中存在商品编码为空的行！";
                return false;
            }
            var distinctNos = itemNos.Distinct().ToList();
            List<string> existNos;
            using (var rep = new EvmetorRepository())
            {
                existNos = rep.t_bd_item_info.Where(i => distinctNos.Contains(i.item_no)).Select(i => i.item_no).ToList();
            }
            // Stored numbers are trimmed so they compare equal with the trimmed submitted ones.
            existNos = existNos.Select(n => n.Trim()).ToList();
            var notExist = distinctNos.Where(n => !existNos.Contains(n)).ToList();
            if (notExist.Count > 0)
            {
                err = string.Format("商品【{0}】不存在！", string.Join(",", notExist));
                return false;
            }
            return true;
        }

        /// <summary>
        /// 明细中 combine_sta 为给定值的商品编码（去重）
        /// </summary>
        private List<string> GetItemNosByCombineSta(IList<TDetail> details, string combineSta)
        {
            // An empty list returns early, so no query runs when the details carry no item
            // numbers.
            var itemNos = GetItemNos(details).Distinct().ToList();
            if (itemNos.Count == 0)
            {
                return itemNos;
            }
            using (var rep = new EvmetorRepository())
            {
                return rep.t_bd_item_info.Where(i => itemNos.Contains(i.item_no) && i.combine_sta == combineSta)
                    .Select(i => i.item_no).ToList();
            }
        }

        /// <summary>
        /// 明细的商品编码（去掉首尾空格，跳过空编码）。明细类型不一定继承 BaseBusinessDetail，
        /// 所以按属性名 item_no 读取
        /// </summary>
        private static List<string> GetItemNos(IList<TDetail> details)
        {
            var itemNos = new List<string>();
            // If TDetail has no item_no property, the list stays empty. ValidateDetails then fails
            // any non-empty sheet with the blank-item message, while both combine_sta checks pass.
            var prop = typeof(TDetail).GetProperties().FirstOrDefault(p => p.Name == "item_no");
            if (details == null || prop == null)
            {
                return itemNos;
            }
            foreach (var detail in details)
            {
                // A value that is not a string reads as null and is skipped like a blank one.
                var itemNo = prop.GetValue(detail) as string;
                if (!string.IsNullOrWhiteSpace(itemNo))
                {
                    itemNos.Add(itemNo.Trim());
                }
            }
            return itemNos;
        }
    }
}
