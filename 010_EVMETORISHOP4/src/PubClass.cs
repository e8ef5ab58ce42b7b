using EVMETOR.ISHOP4.DAL;

/// <summary>
/// 公用方法（旧程序集的全局命名空间类：Settings.cs 等不加 using 直接调用）：系统参数 t_sys_system 的读写
/// </summary>
public class PubClass
{
    /// <summary>
    /// 系统参数值，不存在时为空串
    /// </summary>
    public static string GetSystemValue(string varId)
    {
        return CommonDAL.GetSystemValue(varId, "");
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
    /// 编码对应的名称：按资料类型（与编码选择控件的 UCType 同名）查找，编码不存在时为空串
    /// </summary>
    public static string GetBaseName(string code, BaseType baseType)
    {
        EVMETOR.Common.UCType ucType;
        if (string.IsNullOrEmpty(code) || code.Trim() == "" || !System.Enum.TryParse(baseType.ToString(), out ucType))
        {
            return "";
        }
        EVMETOR.ISHOP4.MODEL.PagingBase page = new EVMETOR.ISHOP4.MODEL.PagingBase();
        page.GeAllData = true;
        System.Data.DataTable dt = UCCommonDAL.GetBaseCode(ucType, EVMETOR.Common.PageType.Default, "", code.Trim(), "G", "", "", page, null).ResultDt;
        foreach (System.Data.DataRow row in dt.Rows)
        {
            if (row[1].ToString().Trim() == code.Trim())
            {
                return row[2].ToString();
            }
        }
        return "";
    }

    /// <summary>
    /// 金额按系统参数 MoneyMask 的格式显示（默认 #,###,###,##0.00）；不是数字按 0
    /// </summary>
    public static string FormatAmount(object value)
    {
        return EVMETOR.Common.SIString.TryDec(value).ToString(GetSystemValue("MoneyMask", "#,###,###,##0.00").Trim());
    }
}
