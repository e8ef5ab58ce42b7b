/*
 * Reads customer rows (supcust_flag "C") of t_bd_supcust_info through a repository built with each
 * instance. Besides single and list lookups, it returns customer numbers scoped by the owning
 * branch stored in other1. That scope is all customers for head office, one branch's customers, or
 * those of a set of lower-level branches fetched in one query. The two Check methods only read
 * flags on a record already loaded.
 */
using EVMETOR.ESHOP5.Domain.Wsm.Contract;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using System.Collections.Generic;
using System.Linq;

namespace EVMETOR.ESHOP5.Domain.Wsm.Implement
{
    /// <summary>
    /// 客户查询（t_bd_supcust_info 中 supcust_flag 为 "C" 的记录）。
    /// other1 是客户所属机构（"0000" 为总部）；order_flag 为 "1" 冻结业务，pay_flag 为 "1" 冻结账款。
    /// </summary>
    public class CustomerService : ICustomerService
    {
        private EvmetorRepository _rep;

        public CustomerService()
        {
            _rep = new EvmetorRepository();
        }

        /// <summary>
        /// 获取一个客户/供应商
        /// </summary>
        public t_bd_supcust_info GetCustomer(string supplyNo)
        {
            // Returns null when the number exists only as a supplier row.
            return _rep.t_bd_supcust_info.FirstOrDefault(x => x.supcust_no == supplyNo && x.supcust_flag == "C");
        }

        /// <summary>
        /// 获取客户/供应商列表
        /// </summary>
        /// <param name="supplyNo">如果该参数为空，则取所有客户</param>
        public List<t_bd_supcust_info> GetCustomers(string supplyNo)
        {
            var query = _rep.t_bd_supcust_info.Where(x => x.supcust_flag == "C");
            // A null or empty supplyNo returns every customer row.
            if (!string.IsNullOrEmpty(supplyNo))
            {
                query = query.Where(x => x.supcust_no == supplyNo);
            }
            return query.ToList();
        }

        /// <summary>
        /// 总部取所有客户编号，其他机构只取属于本机构（other1）的客户编号
        /// </summary>
        public List<string> GetSupcustInfo(string CurrentBranchNo, bool isHeadquarters)
        {
            var query = _rep.t_bd_supcust_info.Where(x => x.supcust_flag == "C");
            // isHeadquarters alone decides the scope, and CurrentBranchNo is ignored when it is
            // true.
            if (!isHeadquarters)
            {
                query = query.Where(x => x.other1 == CurrentBranchNo);
            }
            return query.Select(x => x.supcust_no).ToList();
        }

        public bool CheckIsFrozenBussiness(t_bd_supcust_info supply)
        {
            return supply.order_flag == "1";
        }

        public bool CheckIsFrozenCapital(t_bd_supcust_info supply)
        {
            return supply.pay_flag == "1";
        }

        /// <summary>
        /// 在获取所有下级门店的时候使用，一次取出供应商列表，避免循环取
        /// </summary>
        public List<string> GetLowerLevelSupcustInfo(List<string> lowerLevelBranches)
        {
            // Contains on the list becomes a single IN filter instead of one query per branch. An
            // empty list matches no customer.
            return _rep.t_bd_supcust_info
                .Where(x => x.supcust_flag == "C" && lowerLevelBranches.Contains(x.other1))
                .Select(x => x.supcust_no)
                .ToList();
        }
    }
}
