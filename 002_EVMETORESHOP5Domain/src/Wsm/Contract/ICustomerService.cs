/*
 * Fetches customer/supplier records (t_bd_supcust_info) one at a time or as a list, checks a
 * fetched record for frozen states, and returns string lists for branches.
 */
using EVMETOR.ESHOP5.Domain;
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Entity;
using System.Collections.Generic;

namespace EVMETOR.ESHOP5.Domain.Wsm.Contract
{
    public interface ICustomerService
    {
        /// <summary>
        /// 获取一个客户/供应商
        /// </summary>
        t_bd_supcust_info GetCustomer(string supplyNo);

        /// <summary>
        /// 获取客户/供应商列表
        /// </summary>
        /// <param name="supplyNo">如果该参数为空，则取所有门店</param>
        List<t_bd_supcust_info> GetCustomers(string supplyNo);

        /// <summary>
        /// Takes the current branch and a headquarters flag, so one call serves both headquarters
        /// and store contexts. It returns plain strings, not entities.
        /// </summary>
        List<string> GetSupcustInfo(string CurrentBranchNo, bool isHeadquarters);

        bool CheckIsFrozenBussiness(t_bd_supcust_info supply);

        bool CheckIsFrozenCapital(t_bd_supcust_info supply);

        /// <summary>
        /// 在获取所有下级门店的时候使用，一次取出供应商列表，避免循环取
        /// </summary>
        List<string> GetLowerLevelSupcustInfo(List<string> lowerLevelBranches);
    }
}
