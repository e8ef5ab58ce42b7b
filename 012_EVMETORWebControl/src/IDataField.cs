namespace EVMETOR.WebControl
{
    /// <summary>
    /// GridViewEx 的数据列：列设置名、显示、格式、价格权限、合计
    /// </summary>
    public interface IDataField
    {
        /// <summary>
        /// 列设置（t_sys_columns.col_name）中的列名
        /// </summary>
        string ColName { get; set; }

        /// <summary>
        /// 列是否显示（列设置与价格权限都据此隐藏列）
        /// </summary>
        bool ColVisible { get; set; }

        string HeaderText { get; set; }

        /// <summary>
        /// 显示格式类别，格式串见 GlobalFormatString
        /// </summary>
        GlobalFormatType GlobalFormat { get; set; }

        /// <summary>
        /// 显示格式串；未指定时按 GlobalFormat 取系统参数中的格式（PriceMask、MoneyMask、NumberMask、RateMask、DateMask）
        /// </summary>
        string GlobalFormatString { get; set; }

        /// <summary>
        /// 该列需要的价格权限
        /// </summary>
        PriceGrantType PriceGrant { get; set; }

        /// <summary>
        /// 是否在表尾显示合计
        /// </summary>
        bool IsSum { get; set; }

        /// <summary>
        /// 合计的小数位数
        /// </summary>
        int SumDec { get; set; }
    }
}
