/*
 * Static pass-through layer over CommonDAL and the brand, class and supplier DALs. Most methods
 * hand their arguments straight to the DAL and return its result unchanged. The few rules added
 * here are the operator-1001 shortcut and the mapping from grant enum to column, null and blank
 * guards with trimming, and parsing of code lists. System, rebate and branch-pay parameters each
 * come as a get/set pair against their own table. The class keeps no state, and GetClothFeature is
 * its only instance method.
 */
using System.Data;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ISHOP4.MODEL;
using System.Collections.Generic;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 公用业务：系统参数、菜单权限、按钮权限
    /// </summary>
    public class CommonBLL
    {
        /// <summary>
        /// 系统参数值，不存在时为空串
        /// </summary>
        public static string GetSystemValue(string varId)
        {
            // An empty default is passed, so a missing parameter comes back as "", the same as
            // calling the two-argument overload with "".
            return CommonDAL.GetSystemValue(varId, "");
        }

        /// <summary>
        /// 操作员在菜单上的权限行（grant0…grant9），无授权为 null
        /// </summary>
        public static DataRow GetUserGrant(string menuId, string operId)
        {
            return CommonDAL.GetUserGrant(menuId, operId);
        }

        /// <summary>
        /// 操作员级权限；系统操作员 1001 拥有全部权限
        /// </summary>
        public static bool GetUserGrant(string operId, EnOperGrant operGrant)
        {
            // operId must not be null, because Trim is called on it before any other check. A
            // padded id such as "1001  " still matches.
            if (operId.Trim().Equals("1001"))
            {
                return true;
            }
            string column;
            // The three named enum values each pick their own operator column. Any other value
            // falls to super_grant_flag.
            switch (operGrant)
            {
                case EnOperGrant.DataGrant: column = "data_grant"; break;
                case EnOperGrant.StockFlag: column = "stock_flag"; break;
                case EnOperGrant.OtherStockFlag: column = "other_stock_flag"; break;
                default: column = "super_grant_flag"; break;
            }
            // Only a trimmed value of exactly "1" grants the right. For example " 1 " gives true,
            // while "0", blank or any other text gives false.
            return CommonDAL.GetOperatorValue(operId, column).Trim() == "1";
        }

        /// <summary>
        /// 菜单的按钮分组（GRANT_ID、BUTTONS）
        /// </summary>
        public static DataTable GetRightButtons(string menuId)
        {
            return CommonDAL.GetRightButtons(menuId);
        }

        /// <summary>
        /// 菜单名称（打印标题等），菜单不存在时为空串
        /// </summary>
        public static string GetMenuName(string menuId)
        {
            return CommonDAL.GetMenuName(menuId);
        }

        /// <summary>
        /// 面料/里料代码分页查询：dataType 1 面料、2 里料（其余为两者），编码或名称含 query；
        /// 结果列 data_type、feature_no、feature_name、memo，放入 page.ResultDt 与 page.RowCount
        /// </summary>
        public static PagingBase SelectClothFeature(string dataType, PagingBase page, string query)
        {
            return CommonDAL.SelectClothFeature(dataType, page, query);
        }

        /// <summary>
        /// 系统参数值，不存在时为 defaultValue
        /// </summary>
        public static string GetSystemValue(string varId, string defaultValue)
        {
            return CommonDAL.GetSystemValue(varId, defaultValue);
        }

        /// <summary>
        /// 保存系统参数，成功返回 true
        /// </summary>
        public static bool SetSystemValue(string varId, string value)
        {
            return CommonDAL.SetSystemValue(varId, value);
        }

        /// <summary>
        /// 会员返利参数值（t_vip_rebate_system_set），不存在时为 defaultValue
        /// </summary>
        public static string GetRebateSystemValue(string varId, string defaultValue)
        {
            return CommonDAL.GetRebateSystemValue(varId, defaultValue);
        }

        /// <summary>
        /// 保存会员返利参数（t_vip_rebate_system_set），成功返回 true
        /// </summary>
        public static bool SetRebateSystemValue(string varId, string value)
        {
            return CommonDAL.SetRebateSystemValue(varId, value);
        }

        /// <summary>
        /// 操作员名称，操作员不存在或为空时为空串
        /// </summary>
        public static string GetOperName(string operId)
        {
            // This guard keeps Trim off a null id. A whitespace-only id gets past it and is looked
            // up as "" after trimming.
            if (string.IsNullOrEmpty(operId))
            {
                return "";
            }
            // Uses the generic code-to-name lookup to read oper_name by oper_id in t_sys_operator.
            return CommonDAL.GetCodeName("t_sys_operator", "oper_id", "oper_name", "", operId.Trim());
        }

        /// <summary>
        /// 面料（dataType "1"）或里料（"2"）代码：codes 为编码列表，写法如 "'F1','F2'"；列 feature_no、feature_name
        /// </summary>
        public DataTable GetClothFeature(string dataType, string codes)
        {
            // If Parse returns null, a one-item list holding "" is passed instead, so the DAL
            // never receives a null list.
            List<string> list = DALCodeList.Parse(codes) ?? new List<string> { "" };
            return CommonDAL.GetClothFeature(dataType, list);
        }

        /// <summary>
        /// 机构 branchNo 的下一个单号（类型 + 机构 + yyMMdd + 4 位流水，单号服务 SheetNoService）
        /// </summary>
        public static string GetSheetNo(string sheetType, string branchNo)
        {
            // A null branchNo becomes "" and padding is trimmed before the service builds the
            // number. A new SheetNoService is created on every call.
            return new EVMETOR.ESHOP5.Domain.Common.Implement.SheetNoService().GetSheetNo(sheetType, (branchNo ?? "").Trim());
        }

        /// <summary>
        /// 门店独立支付参数（t_wx_alipay_set，按机构），不存在或为空时为空串
        /// </summary>
        public static string GetBranchPaySystemValue(string branchNo, string varId)
        {
            // Passes "" as the default, like the one-argument GetSystemValue.
            return CommonDAL.GetBranchPaySystemValue(branchNo, varId, "");
        }

        /// <summary>
        /// 门店独立支付参数（t_wx_alipay_set，按机构），不存在或为空时为 defaultValue
        /// </summary>
        public static string GetBranchPaySystemValue(string branchNo, string varId, string defaultValue)
        {
            return CommonDAL.GetBranchPaySystemValue(branchNo, varId, defaultValue);
        }

        /// <summary>
        /// 保存门店独立支付参数（t_wx_alipay_set，按机构），成功返回 true
        /// </summary>
        public static bool SetBranchPaySystemValue(string branchNo, string varId, string value)
        {
            return CommonDAL.SetBranchPaySystemValue(branchNo, varId, value);
        }

        /// <summary>
        /// 刷新系统参数：清掉系统参数缓存，之后的读取取表中的新值
        /// </summary>
        public static void RefreshSystemSetting()
        {
            EVMETOR.ESHOP5.Domain.Core.ConfigManager.ClearDBConfigCache();
        }

        /// <summary>
        /// 记一条移动支付设置的变更消息（t_sys_mobile_pay_mess），供前台与移动端知道支付设置已改
        /// </summary>
        public static void InsertMobilePayMess(string message)
        {
            CommonDAL.InsertMobilePayMess(message);
        }

        /// <summary>
        /// 品牌是否存在
        /// </summary>
        public static bool ExistBrand(string brand)
        {
            // The brand code is passed as given, without trimming.
            return new BDItemBrandDAL().Exists(brand);
        }

        /// <summary>
        /// 商品类别是否存在（使用标志为 "0" 的类别）
        /// </summary>
        public static bool ExistCLS(string clsNo)
        {
            return new BDItemClsDAL().Exists(clsNo, "0");
        }

        /// <summary>
        /// 供应商是否存在（往来单位类型 S）
        /// </summary>
        public static bool ExistMain_Sup(string supcustNo)
        {
            return new BDSupcustInfoDAL().Exists(supcustNo, "S");
        }
    }
}
