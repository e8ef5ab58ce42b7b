/*
 * Collects tip lists for an operator: notices and unapproved sheets. Each has a short overload
 * taking only operId and a long one that also takes branch, trade type, data grants and area
 * filters. GetMailMsgs returns mail messages.
 */
using System;
using System.Collections.Generic;

namespace EVMETOR.ESHOP5.Domain.Admin.Contract
{
    public interface ITipMessageService
    {
        List<TipModData> GetNoticeTip(string operId, string branch, string tradeType, string dataGrant, string dataItemClsv, string dataItemBrandv, bool isArea, string branchAreav);
        List<TipModData> GetNoticeTip(string operId);
        List<TipModData> GetUnApproveSheetTip(string operId, string branch, string tradeType, string dataGrant, string dataItemClsv, string dataItemBrandv, bool isArea, string branchAreav);
        List<TipModData> GetUnApproveSheetTip(string operId);
        MailJalvonorData GetMailMsgs(String operId, String tradeType, String branch, Boolean isArea, string branchArea);
    }
}
