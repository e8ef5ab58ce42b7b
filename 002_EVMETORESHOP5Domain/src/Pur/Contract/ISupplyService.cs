/*
 * Looks up supplier records (t_bd_supcust_info) by code and answers yes/no questions about a
 * record that has already been fetched.
 */
using EVMETOR.ESHOP5.Entity;
using System.Collections.Generic;

namespace EVMETOR.ESHOP5.Domain.Pur.Contract
{
    public interface ISupplyService
    {
        t_bd_supcust_info GetSupply(string supplyNo);

        /// <summary>
        /// 取供应商列表
        /// </summary>
        /// <param name="supplyNo">如果该参数为空，则取所有供应商</param>
        List<t_bd_supcust_info> GetSupplies(string supplyNo);

        /// <summary>
        /// These five checks take the loaded entity rather than a code, so one fetch through
        /// GetSupply can feed all of them.
        /// </summary>
        bool CheckIsFrozenBussiness(t_bd_supcust_info supply);
        bool CheckIsFrozenCapital(t_bd_supcust_info supply);
        bool CheckIsPurchaseSale(t_bd_supcust_info supply);
        bool CheckIsJointVenture(t_bd_supcust_info supply);
        bool CheckIsAffiliate(t_bd_supcust_info supply); 
        /// <summary>
        /// real_no is an out parameter, so the language requires it to be assigned even when false
        /// is returned.
        /// </summary>
        bool ExistsNotApproveSheet(string supcust_no, out string real_no);
         
        bool ExistsNotApproveLYSheet(string supcust_no, out string real_no);
    }
}
