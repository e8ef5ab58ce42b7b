namespace EVMETOR.WebControl
{
    /// <summary>
    /// 列的显示格式类别（格式串取自系统参数：价格 PriceMask、金额 MoneyMask、数量 NumberMask、比率 RateMask、日期 DateMask）
    /// </summary>
    public enum GlobalFormatType
    {
        None,
        NoFormat,
        Text,
        Price,
        PriceWhole,
        FormatPrice,
        Amount,
        FormatAmount,
        Money,
        MoneyFormat,
        Currency,
        MNY,
        POSMNY,
        CZMNY,
        Thousand,
        Quantity,
        FormatQuantity,
        FormatRateQuantity,
        Number,
        NumberFormat,
        NUM3,
        POSLD,
        Float,
        Float_price,
        Float_Amount,
        Float_Qty,
        Float_Rebate,
        Int,
        INT,
        Integer,
        IntFormat,
        INT4,
        Rate,
        Percent,
        Discount,
        Rate2Format,
        Rate4Format,
        Date,
        DATE,
        DateTime,
        DATETIME,
        DatetimeFormat,
        DateStampFormat,
        DateTime_yyyyMMdd,
        DateTime_yyyyMMdd_HHmmss
    }
}
