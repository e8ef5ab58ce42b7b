/*
 * Gives pages static helpers for system parameters, base-code name lookup, item prices, operation
 * logging, sheet numbers and display formatting. Most methods delegate straight to CommonDAL. The
 * format helpers fetch their mask through GetSystemValue on every call. Logging and sheet
 * numbering read the operator and branch through CurrentVar and fall back to empty strings when
 * there is no request with a session. The lookup tables BaseNameSources, PriceColumns and
 * PinyinStarts with PinyinLetters are built once, when the class is first used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Web;
using EVMETOR.Common;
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
        // Passes an empty default, so callers cannot tell a missing parameter from one stored as
        // empty.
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
    /// 写一行操作日志（表 t_sys_operator_log）：当前操作员与登录机构、当前时间，以及模块或标题、日志内容、
    /// 操作类型（A 新增 U 修改 D 删除…）、操作对象（编码、单号或设定值）和所改的表
    /// </summary>
    public static void GetOperLog(string operModule, string operMemo, string operType, string operValue, string tableName)
    {
        // Outside a request with a session, gvar is null and the log row gets an empty operator
        // and branch instead of throwing.
        EVMETOR.ESHOP5.PublicComponent.GlobalVar gvar = CurrentVar();
        SYSOperatorLogDAL.Add(gvar == null ? "" : gvar.OperId, gvar == null ? "" : gvar.LoginBranchNo, SysDateTime.Now,
            operModule, operMemo, operType, operValue, tableName);
    }

    /// <summary>
    /// 折扣率、税率等比率按系统参数 RateMask 的格式显示（默认 #,###,###,##0.0000）；不是数字按 0
    /// </summary>
    public static string FormatRate(object value)
    {
        // Example with the default mask: 0.05 shows as 0.0500 and 1234.5 as 1,234.5000.
        return FormatNumber(value, "RateMask", "#,###,###,##0.0000");
    }

    /// <summary>
    /// 价格按系统参数 PriceMask 的格式显示（默认 #,###,###,##0.00）；不是数字按 0
    /// </summary>
    public static string FormatPrice(object value)
    {
        return FormatNumber(value, "PriceMask", "#,###,###,##0.00");
    }

    /// <summary>
    /// 日期按系统参数 DateMask 的格式显示（默认 yyyy/MM/dd）；不是日期的字符串原样返回，null 为空串
    /// </summary>
    public static string FormatDate(object value)
    {
        // SIString.TryDateTime gives null for values it cannot read as a date; those take the
        // raw-text branch.
        DateTime? date = SIString.TryDateTime(value);
        if (date == null)
        {
            return SIString.TryStr(value).Trim();
        }
        // The mask is trimmed so stray spaces in the stored parameter do not leak into the output.
        return date.Value.ToString(GetSystemValue("DateMask", "yyyy/MM/dd").Trim());
    }

    /// <summary>
    /// 金额按系统参数 MoneyMask 的格式显示（默认 #,###,###,##0.00）；不是数字按 0
    /// </summary>
    public static string FormatAmount(object value)
    {
        // Example with the default mask: 1234.5 shows as 1,234.50 and a non-number as 0.00.
        return FormatNumber(value, "MoneyMask", "#,###,###,##0.00");
    }

    /// <summary>
    /// 数量按系统参数 NumberMask 的格式显示（默认 #,###,###,##0）；不是数字按 0
    /// </summary>
    public static string FormatNum(object value)
    {
        return FormatNumber(value, "NumberMask", "#,###,###,##0");
    }

    /// <summary>
    /// 编码对应的名称（分店、商品、品牌、类别、供应商、客户、操作员、营业员、柜组、付款方式、角色、会员类型、会员、
    /// 花色、尺码、货位）；编码为空、查无此编码或该类型没有名称表时返回空串
    /// </summary>
    public static string GetBaseName(string code, BaseType baseType)
    {
        string[] source;
        // The null and empty test runs first so Trim is never called on null. A whitespace-only
        // code, or a BaseType with no entry in BaseNameSources, gives an empty name without any
        // query.
        if (string.IsNullOrEmpty(code) || code.Trim() == "" || !BaseNameSources.TryGetValue(baseType, out source))
        {
            return "";
        }
        // The four entries are table, code column, name column and extra condition, such as the
        // supcust_flag filter. The code is trimmed so padded input still matches.
        return CommonDAL.GetCodeName(source[0], source[1], source[2], source[3], code.Trim());
    }

    /// <summary>
    /// 下一个单号（类型 + 登录机构 + yyMMdd + 4 位流水），由单号服务 SheetNoService 按 t_sys_sheetno_flow 取号
    /// </summary>
    public static string GetSheetNo(string sheetType)
    {
        EVMETOR.ESHOP5.PublicComponent.GlobalVar gvar = CurrentVar();
        // The branch part of the number is the login branch, which is empty when there is no
        // session.
        return new EVMETOR.ESHOP5.Domain.Common.Implement.SheetNoService().GetSheetNo(sheetType, gvar == null ? "" : gvar.LoginBranchNo);
    }

    /// <summary>
    /// 助记码：汉字取拼音首字母（GB2312 一级汉字），英文字母转大写，数字照录，其余字符略去
    /// </summary>
    public static string getZJMCode(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return "";
        }
        // Code page 936 gives each Chinese character a two-byte code, high byte first, and
        // PinyinStarts is keyed on that value.
        Encoding gb = Encoding.GetEncoding(936);
        StringBuilder sb = new StringBuilder();
        foreach (char c in text)
        {
            // ASCII is handled without encoding: only letters and digits survive and letters are
            // upper-cased, so "ab-3" gives "AB3".
            if (c < 128)
            {
                if (char.IsLetterOrDigit(c))
                {
                    sb.Append(char.ToUpperInvariant(c));
                }
                continue;
            }
            byte[] bytes = gb.GetBytes(new[] { c });
            // Characters that do not encode to exactly two bytes, such as those the code page
            // cannot represent, add nothing.
            if (bytes.Length != 2)
            {
                continue;
            }
            // Joins the two bytes big-endian into one value comparable with PinyinStarts.
            int code = bytes[0] * 256 + bytes[1];
            // Scans from the last start downwards, so the first start not above the code picks the
            // letter: a code from PinyinStarts[1] up to just below PinyinStarts[2] yields
            // PinyinLetters[1]. A code below PinyinStarts[0] matches nothing and is dropped.
            for (int i = PinyinStarts.Length - 1; i >= 0; i--)
            {
                if (code >= PinyinStarts[i])
                {
                    // Without this bound every code past the table's range would map to the last
                    // letter; such codes are dropped instead.
                    if (code <= 0xD7F9)
                    {
                        sb.Append(PinyinLetters[i]);
                    }
                    break;
                }
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// 把字符串写成可放进网址的数字串：每个字符的编码值，以逗号分隔（ConvertNumbersToString 还原）
    /// </summary>
    public static string ConvertStringToNumbers(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return "";
        }
        // Each UTF-16 unit is written separately, so a surrogate pair becomes two numbers and
        // still round-trips; "AB" becomes "65,66".
        return string.Join(",", value.Select(c => ((int)c).ToString()).ToArray());
    }

    /// <summary>
    /// ConvertStringToNumbers 的还原；不是数字的段略去，null 为空串
    /// </summary>
    public static string ConvertNumbersToString(string numbers)
    {
        StringBuilder sb = new StringBuilder();
        // Null is read as empty, which splits into one empty part that fails to parse, giving an
        // empty result.
        foreach (string part in (numbers ?? "").Split(','))
        {
            int code;
            // Parts are trimmed, and values outside 0..65535 are skipped so the char cast cannot
            // wrap; "65, x ,66" gives "AB".
            if (int.TryParse(part.Trim(), out code) && code >= 0 && code <= char.MaxValue)
            {
                sb.Append((char)code);
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// 删除系统参数（t_sys_system 的行），删到返回 true
    /// </summary>
    public static bool DeleteSystemValue(string varId)
    {
        return CommonDAL.DeleteSystemValue(varId);
    }

    /// <summary>
    /// 许可证号的解密（同 SIString.DESDecrypt：密钥不在本程序中，任何输入都返回空串）
    /// </summary>
    public static string DESDecrypt(string cipher, string key)
    {
        return SIString.DESDecrypt(cipher, key);
    }

    /// <summary>
    /// 按表中的键读出系统参数值填回表中（参数不存在为空串）
    /// </summary>
    public static void GetSysParms(Hashtable parms)
    {
        // The keys are copied to a list first, because assigning through the Hashtable indexer
        // while enumerating Keys invalidates the enumerator and throws.
        foreach (object key in parms.Keys.Cast<object>().ToList())
        {
            parms[key] = GetSystemValue(Convert.ToString(key));
        }
    }

    /// <summary>
    /// 商品在分店的价格：priceColumn 为价格列（price 进价、sale_price 售价、vip_price…vip_price5 会员价、
    /// base_price…base_price8 批发价、scheme_price 配送价），分店价格表有值时取分店价，否则取商品档案的价格；
    /// 商品不存在或列名不是价格列时为 0。营业模式 tradeType 不改变取价
    /// </summary>
    public static decimal GetPrice(string itemNo, string priceColumn, string tradeType, string branchNo)
    {
        // Lowered and trimmed because the HashSet lookup is case-sensitive; " SALE_PRICE " is
        // accepted as sale_price.
        string column = (priceColumn ?? "").Trim().ToLowerInvariant();
        // Only names in PriceColumns reach CommonDAL.GetItemPrice as a column name; any other name
        // returns 0 without a query.
        if (!PriceColumns.Contains(column))
        {
            return 0;
        }
        return SIString.TryDec(CommonDAL.GetItemPrice(itemNo, column, branchNo));
    }

    /// <summary>
    /// 商品在分店的零售价（分店价优先，否则商品档案的售价）；商品不存在为 0
    /// </summary>
    public static decimal GetSalePrice(string itemNo, string branchNo)
    {
        return GetPrice(itemNo, "sale_price", null, branchNo);
    }

    /// <summary>
    /// 表中是否有满足条件的行（strWhere 以 and 开头）；出错时 message 为错误信息并返回 false。
    /// trans 不为 null 时在该事务中查询
    /// </summary>
    public static bool GetListCode(SqlTransaction trans, string tableName, string strWhere, string tableField, ref string message)
    {
        try
        {
            return CommonDAL.ExistsRows(trans, tableName, strWhere);
        }
        catch (SqlException ex)
        {
            // Only SqlException is caught, so other exceptions propagate. message is left
            // unchanged when the query succeeds.
            message = ex.Message;
            return false;
        }
    }

    /// <summary>
    /// 系统参数用 SQL 改过之后调用：重新载入业务层缓存的系统参数（ConfigManager），使其读到刚保存的值
    /// </summary>
    public static void UpdateSql()
    {
        EVMETOR.ESHOP5.Domain.Core.ConfigManager.ClearDBConfigCache();
    }

    /// <summary>
    /// 当前请求的操作员变量（GlobalContext.Gvar）；不在带会话的请求中时为 null
    /// </summary>
    private static EVMETOR.ESHOP5.PublicComponent.GlobalVar CurrentVar()
    {
        // Both checks are needed: code outside a request has no HttpContext, and a handler without
        // session state has a context whose Session is null.
        if (HttpContext.Current == null || HttpContext.Current.Session == null)
        {
            return null;
        }
        return EVMETOR.ESHOP5.PublicComponent.GlobalContext.Gvar;
    }

    /// <summary>
    /// 数值按系统参数中的格式串显示
    /// </summary>
    private static string FormatNumber(object value, string maskVarId, string defaultMask)
    {
        // Example: with NumberMask unset, 1234.6 formats as 1,235, because the mask has no decimal
        // places and .NET rounds to fit it.
        return SIString.TryDec(value).ToString(GetSystemValue(maskVarId, defaultMask).Trim());
    }

    /// <summary>
    /// GetBaseName 的名称来源：表、编码列、名称列、附加条件
    /// </summary>
    private static readonly Dictionary<BaseType, string[]> BaseNameSources = BuildBaseNameSources();

    /// <summary>
    /// Each add call stores one shared source array under every listed BaseType, and a later add
    /// for the same key would overwrite the earlier one.
    /// </summary>
    private static Dictionary<BaseType, string[]> BuildBaseNameSources()
    {
        Dictionary<BaseType, string[]> map = new Dictionary<BaseType, string[]>();
        Action<string[], BaseType[]> add = (source, types) => { foreach (BaseType t in types) map[t] = source; };
        add(new[] { "t_bd_branch_info", "branch_no", "branch_name", "" }, new[] { BaseType.Branch, BaseType.BranchNo, BaseType.Company, BaseType.商场 });
        add(new[] { "t_bd_branch_area", "branch_clsno", "branch_clsname", "" }, new[] { BaseType.BranchArea });
        add(new[] { "t_bd_item_info", "item_no", "item_name", "" }, new[] { BaseType.Item, BaseType.ITEM, BaseType.ItemAll, BaseType.商品编码, BaseType.ComItem, BaseType.ItemCombsplit, BaseType.ItemWholeSale });
        add(new[] { "t_bd_item_brand", "item_brand", "item_brandname", "" }, new[] { BaseType.Brand, BaseType.品牌 });
        add(new[] { "t_bd_item_cls", "item_clsno", "item_clsname", "" }, new[] { BaseType.ItemClass, BaseType.商品类别 });
        // Suppliers and customers share one table and differ only by the supcust_flag condition;
        // SupcustCustom and VipSup have no filter and match either.
        add(new[] { "t_bd_supcust_info", "supcust_no", "sup_name", "and supcust_flag = 'S'" }, new[] { BaseType.Supplier, BaseType.Supcust });
        add(new[] { "t_bd_supcust_info", "supcust_no", "sup_name", "and supcust_flag = 'C'" }, new[] { BaseType.Custom, BaseType.Customer_ZJ });
        add(new[] { "t_bd_supcust_info", "supcust_no", "sup_name", "" }, new[] { BaseType.SupcustCustom, BaseType.VipSup });
        add(new[] { "t_sys_operator", "oper_id", "oper_name", "" }, new[] { BaseType.User, BaseType.Operatory, BaseType.SaleMan, BaseType.Payer, BaseType.JSBranch });
        add(new[] { "t_rm_saleman", "sale_id", "saleman_name", "" }, new[] { BaseType.Employee, BaseType.Sales });
        add(new[] { "t_rm_counter", "counter_id", "counter_name", "" }, new[] { BaseType.ShopCounter, BaseType.ItemDept, BaseType.柜组 });
        add(new[] { "t_bd_payment_info", "pay_way", "pay_name", "" }, new[] { BaseType.PayWay });
        add(new[] { "t_sys_role", "role_id", "role_name", "" }, new[] { BaseType.RoleInfo, BaseType.SYS_Role });
        add(new[] { "t_rm_vip_type", "type_id", "type_name", "" }, new[] { BaseType.MemberTypeNo, BaseType.VipClass, BaseType.VipClassYN, BaseType.会员类型 });
        add(new[] { "t_rm_vip_info", "card_id", "vip_name", "" }, new[] { BaseType.Vip, BaseType.VipInfo, BaseType.VipNoPwdNew, BaseType.VipRemindersPfm, BaseType.卡主姓名 });
        add(new[] { "t_bd_color_code", "color_id", "color_name", "" }, new[] { BaseType.ColorNO });
        add(new[] { "t_bd_size_code", "size_id", "size_name", "" }, new[] { BaseType.SizeNO });
        add(new[] { "t_bd_item_place", "place_no", "place_name", "" }, new[] { BaseType.ItemPlace, BaseType.ItemPlaceNew });
        return map;
    }

    /// <summary>
    /// GetPrice 可取的价格列（分店价格表与商品档案都有的列）
    /// </summary>
    private static readonly HashSet<string> PriceColumns = new HashSet<string>
    {
        "price", "sale_price", "scheme_price", "vip_price", "vip_price2", "vip_price3", "vip_price4", "vip_price5",
        "base_price", "base_price1", "base_price2", "base_price3", "base_price4", "base_price5", "base_price6", "base_price7", "base_price8"
    };

    /// <summary>
    /// GB2312 一级汉字按拼音排序：各首字母第一个字的区位码（到 0xD7F9 为止）
    /// </summary>
    private static readonly int[] PinyinStarts =
    {
        0xB0A1, 0xB0C5, 0xB2C1, 0xB4EE, 0xB6EA, 0xB7A2, 0xB8C1, 0xB9FE, 0xBBF7, 0xBFA6, 0xC0AC, 0xC2E8,
        0xC4C3, 0xC5B6, 0xC5BE, 0xC6DA, 0xC8BB, 0xC8F6, 0xCBFA, 0xCDDA, 0xCEF4, 0xD1B9, 0xD4D1
    };

    /// <summary>
    /// Must hold one letter per PinyinStarts entry, in the same order; both have 23, and I, U and V
    /// are absent.
    /// </summary>
    private const string PinyinLetters = "ABCDEFGHJKLMNOPQRSTWXYZ";
}
