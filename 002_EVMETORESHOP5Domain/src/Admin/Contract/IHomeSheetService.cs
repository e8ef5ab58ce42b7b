/*
 * Gets a branch's SaleStatistic either for a date range or for an operator and a date flag.
 */
using System;

namespace EVMETOR.ESHOP5.Domain.Admin.Contract
{
    public interface IHomeSheetService
    {
        SaleStatistic SaleStatistics(DateTime beginDate, DateTime endDate, string branchNo);
        SaleStatistic SaleStatistics(string operId, string dateFlag, string branchNo);
    }
}
