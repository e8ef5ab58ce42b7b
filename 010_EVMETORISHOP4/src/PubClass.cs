using System.Web;
using EVMETOR.ESHOP5.Common;
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.PublicComponent;
using EVMETOR.ISHOP4.BLL;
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
    /// 写一行操作日志（t_sys_operator_log）：当前操作员与登录机构、当前时间，以及模块或标题、日志内容、
    /// 操作类型（A 新增 U 修改 D 删除）、操作对象（编码、单号或设定值）和所改的表
    /// </summary>
    public static void GetOperLog(string operModule, string operMemo, string operType, string operValue, string tableName)
    {
        GlobalVar gvar = HttpContext.Current == null || HttpContext.Current.Session == null ? null : GlobalContext.Gvar;
        SYSOperatorLogDAL.Add(gvar == null ? "" : gvar.OperId, gvar == null ? "" : gvar.LoginBranchNo, SysDateTime.Now,
            operModule, operMemo, operType, operValue, tableName);
    }

    /// <summary>
    /// 系统参数改过之后调用：清掉业务层缓存的系统参数（ConfigManager），使其读到刚保存的值
    /// </summary>
    public static void UpdateSql()
    {
        ConfigManager.ClearDBConfigCache();
    }

    /// <summary>
    /// 金额按系统参数 MoneyMask 的格式显示（默认 #,###,###,##0.00）；不是数字按 0
    /// </summary>
    public static string FormatAmount(object value)
    {
        return SIConverter.TryDec(value).ToString(GetSystemValue("MoneyMask", "#,###,###,##0.00").Trim());
    }
}
