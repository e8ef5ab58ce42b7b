namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 操作员级权限（t_sys_operator 上的权限标志列，值为 "1" 表示有权限）
    /// </summary>
    public enum EnOperGrant
    {
        /// <summary>data_grant：全部数据权限</summary>
        DataGrant,
        /// <summary>stock_flag：查看库存</summary>
        StockFlag,
        /// <summary>other_stock_flag：查看其他机构库存</summary>
        OtherStockFlag,
        /// <summary>super_grant_flag：超级权限</summary>
        SuperGrantFlag
    }
}
