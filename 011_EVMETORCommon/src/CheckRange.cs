namespace EVMETOR.Common
{
    /// <summary>
    /// 盘点范围（盘点批号 t_im_check_init.oper_range 的值，盘点批号申请界面的下拉项与盘点范围选择窗口的 type 参数）
    /// </summary>
    public enum CheckRange
    {
        /// <summary>全场盘点</summary>
        FullClean = 0,
        /// <summary>单品盘点</summary>
        Single = 1,
        /// <summary>类别盘点</summary>
        Catalog = 2,
        /// <summary>品牌盘点</summary>
        Brand = 3,
        /// <summary>类别盘点（选择窗口按类别检索）</summary>
        ClassificationCheck = Catalog,
        /// <summary>品牌盘点（选择窗口按品牌检索）</summary>
        BrandCheck = Brand
    }
}
