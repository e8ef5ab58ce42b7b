/*
 * Checks staff ids, either alone or against a branch. The interface is declared without an access
 * modifier, so it is internal to its assembly.
 */
using EVMETOR.ESHOP5.Domain.Core;

namespace EVMETOR.ESHOP5.Domain.Wsm.Contract
{
     interface IDeliveryStaffValidator
    {
        /// <summary>
        /// 判断对象是否存在
        /// </summary>
        bool IsExisits(string deliveryStaffId);

        /// <summary>
        /// 存在并且与当前机构发生门店关系
        /// </summary>
        bool IsExisitsMilkAndBranch(string deliveryStaffId, string branch_no);

    }
}
