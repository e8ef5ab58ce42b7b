/*
 * Adds a branch check to the generic sheet validator, and subclasses can call or override it.
 * CheckBranch confirms the branch exists and is open. It then decides access from the logged-in
 * context in GlobalContext.Gvar: the trade type, the login branch number and the area-operator
 * settings.
 */
using System;
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.PublicComponent;
using EVMETOR.ESHOP5.Domain.Bas.Contract;
using EVMETOR.ESHOP5.Domain.Bas.Implement;

namespace EVMETOR.ESHOP5.Domain.Fim.Implement
{
    public class FimBaseSheetValidator<TMaster, TDetail> :
        BaseSheetValidator<TMaster, TDetail>
        where TMaster : BaseSheetMaster
        where TDetail : BaseSheetDetail
    {
        IBranchService _branchSrv = new BranchService();
        protected virtual bool CheckBranch(string branchNo, out string err)
        {
            err = string.Empty;
            if (string.IsNullOrWhiteSpace(branchNo))
            {
                err = "分店编号为空!";
                return false;
            }
            // The lookup gets the number as passed, untrimmed, while the missing-branch message
            // shows it trimmed.
            var branch = _branchSrv.GetOnlyBranch(branchNo);
            if (branch == null)
            {
                err = string.Format("分店[{0}]不存在!", branchNo.Trim());
                return false;
            }
            if (branch.IsClose == "1")
            {
                err = string.Format("分店【{0}】已关闭！", branchNo);
                return false;
            }
            GlobalVar gvar = GlobalContext.Gvar;
            // Three access rules apply: one for trade type "1" logins, one for other logins when
            // the target's header is not "0000", and one for other logins when the target's header
            // is "0000".
            if (gvar.TradeType == "1" || branch.branch_header != "0000")
            {                
                if (gvar.TradeType == "1")//分仓只能管理自己
                {
                    // This passes when the target is the login branch itself or has it as header.
                    // For example, login 0101 accepts 0101 and any branch headed by 0101.
                    if (branch.branch_header != gvar.LoginBranchNo && branch.branch_no != gvar.LoginBranchNo)
                    {
                        err = string.Format("分店【{0}】不存在或没有权限！", branch.branch_no);
                        return false;
                    }
                }
                else
                {
                   // Prefix rule: login 01 accepts 0105 but not 0205.
                   if (!branch.branch_no.StartsWith(gvar.LoginBranchNo))
                    {
                        err = string.Format("分店【{0}】不存在或没有权限！", branch.branch_no);
                        return false;
                    }
                    
                }
            }
            else//总仓可以查看下面的分仓
            {
                // This is a substring search, so the target's trade_type must occur somewhere
                // within "0|2|3|8".
                if ("0|2|3|8".IndexOf(branch.trade_type) == -1)
                {
                    err = string.Format("分店【{0}】不存在或没有权限！", branch.branch_no);
                    return false;
                }
                string branchNo_Login = GlobalContext.Gvar.LoginBranchNo;
                bool areaOper = GlobalContext.Gvar.IsAreaOper; //是否开启地区操作员
                string areaNo = GlobalContext.Gvar.CBranchAearNo; //地区代码    操作员设置的地区代码
                
                if (areaOper && !string.IsNullOrEmpty(areaNo))  //如果开启地区操作员，则 判断该分店代码的地区代码是否在地区代码范围内
                {
                    // Compares the leading characters of branch_clsno with the trimmed area code.
                    // For example, area 01 accepts class 0103 and rejects 0203.
                    if (branch.branch_clsno.Trim().Substring(0, areaNo.Trim().Length) != areaNo.Trim())
                    {
                        err = string.Format("分店【{0}】不存在或没有权限！", branch.branch_no);
                        return false;
                    }

                }
                else
                {
                    // A login of 0000 skips this rule. Any other login reaches only branches whose
                    // number starts with its first four characters, for example 010101 for login
                    // 0101.
                    if (branchNo_Login != "0000" && !branch.branch_no.StartsWith(branchNo_Login.Substring(0, 4))) 
                    {
                        err = string.Format("分店【{0}】不存在或没有权限！", branch.branch_no);
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
