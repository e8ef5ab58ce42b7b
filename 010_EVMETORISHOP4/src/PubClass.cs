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
    /// 数量按系统参数 NumberMask 的格式显示；不是数字时原样返回
    /// </summary>
    public static string FormatNum(string value)
    {
        decimal number;
        if (!decimal.TryParse(value, out number))
        {
            return value;
        }
        return FormatNum(number);
    }

    /// <summary>
    /// 数量按系统参数 NumberMask 的格式显示
    /// </summary>
    public static string FormatNum(decimal value)
    {
        return value.ToString(GetSystemValue("NumberMask", "0"));
    }
}
