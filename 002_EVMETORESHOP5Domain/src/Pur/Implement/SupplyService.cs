/*
 * Reads supplier rows of t_bd_supcust_info through a repository created with each instance. The
 * lookups filter on supcust_flag "S", so customer rows stored in the same table are never
 * returned. The Check methods only compare one code on a record already loaded and run no query.
 * The two ExistsNotApprove methods search either gx payment sheets or ly rebate sheets for any
 * sheet of the supplier whose approve_flag is not "1".
 */
using EVMETOR.ESHOP5.Domain.Pur.Contract;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using System.Collections.Generic;
using System.Linq;

namespace EVMETOR.ESHOP5.Domain.Pur.Implement
{
    /// <summary>
    /// 供应商查询（t_bd_supcust_info 中 supcust_flag 为 "S" 的记录）。
    /// 经营方式 sale_way：A 购销，B 代销，C 联营；order_flag 为 "1" 冻结业务，pay_flag 为 "1" 冻结账款。
    /// </summary>
    public class SupplyService : ISupplyService
    {
        private EvmetorRepository _rep;

        public SupplyService()
        {
            _rep = new EvmetorRepository();
        }

        public t_bd_supcust_info GetSupply(string supplyNo)
        {
            // Returns null when the number belongs only to a customer row or is not there at all.
            return _rep.t_bd_supcust_info.FirstOrDefault(x => x.supcust_no == supplyNo && x.supcust_flag == "S");
        }

        /// <summary>
        /// 取供应商列表
        /// </summary>
        /// <param name="supplyNo">如果该参数为空，则取所有供应商</param>
        public List<t_bd_supcust_info> GetSupplies(string supplyNo)
        {
            var query = _rep.t_bd_supcust_info.Where(x => x.supcust_flag == "S");
            // A null or empty supplyNo keeps only the supplier filter, so the list holds every
            // supplier.
            if (!string.IsNullOrEmpty(supplyNo))
            {
                query = query.Where(x => x.supcust_no == supplyNo);
            }
            return query.ToList();
        }

        /// <summary>
        /// The Check methods all read from supply directly, so a null from GetSupply has to be
        /// handled before calling them.
        /// </summary>
        public bool CheckIsFrozenBussiness(t_bd_supcust_info supply)
        {
            return supply.order_flag == "1";
        }

        public bool CheckIsFrozenCapital(t_bd_supcust_info supply)
        {
            return supply.pay_flag == "1";
        }

        public bool CheckIsPurchaseSale(t_bd_supcust_info supply)
        {
            return supply.sale_way == "A";
        }

        public bool CheckIsJointVenture(t_bd_supcust_info supply)
        {
            return supply.sale_way == "C";
        }

        public bool CheckIsAffiliate(t_bd_supcust_info supply)
        {
            return supply.sale_way == "B";
        }

        /// <summary>
        /// 供应商是否有未审核的供应链收付款单（t_fm_recpay_gx_master），有则 real_no 返回其单号
        /// </summary>
        public bool ExistsNotApproveSheet(string supcust_no, out string real_no)
        {
            // Any approve_flag other than "1" counts as not approved. When nothing matches,
            // FirstOrDefault gives null, and the return turns that into false with real_no left
            // null.
            real_no = _rep.t_fm_recpay_gx_master
                .Where(x => x.sup_no == supcust_no && x.approve_flag != "1")
                .Select(x => x.sheet_no)
                .FirstOrDefault();
            return real_no != null;
        }

        /// <summary>
        /// 供应商是否有未审核的返利单（t_fm_recpay_ly_master），有则 real_no 返回其单号
        /// </summary>
        public bool ExistsNotApproveLYSheet(string supcust_no, out string real_no)
        {
            real_no = _rep.t_fm_recpay_ly_master
                .Where(x => x.sup_no == supcust_no && x.approve_flag != "1")
                .Select(x => x.sheet_no)
                .FirstOrDefault();
            return real_no != null;
        }
    }
}
