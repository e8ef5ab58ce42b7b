/*
 * Issues sheet numbers for a given sheet type and branch, returned as a string.
 */
using EVMETOR.ESHOP5.Entity;

namespace EVMETOR.ESHOP5.Domain.Common.Contract
{
    public interface ISheetNoService
    {
        /// <summary>
        /// 根据 sheetType 获取当前单号，并生成一个新单号
        /// </summary>
        string GetSheetNo(string sheetType, string branchNo);
    }
}
