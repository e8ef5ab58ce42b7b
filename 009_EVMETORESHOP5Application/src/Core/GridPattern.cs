namespace EVMETOR.ESHOP5.Application.Core
{
    /// <summary>
    /// 商品/明细网格的填充样式
    /// </summary>
    public enum GridPattern
    {
        /// <summary>
        /// 标准：每个货号一行，条码放在 barcode_group
        /// </summary>
        standard,
        /// <summary>
        /// 横式：每个货号+颜色一行，尺码放在 size_group
        /// </summary>
        horizontal,
        /// <summary>
        /// 明细：每个条码一行
        /// </summary>
        detail
    }
}
