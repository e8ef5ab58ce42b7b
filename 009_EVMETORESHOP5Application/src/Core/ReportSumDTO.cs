namespace EVMETOR.ESHOP5.Application.Core
{
    /// <summary>
    /// 报表合计：Summary 为数值列的合计行，Total 为记录数；由查询或导出填写
    /// </summary>
    public class ReportSumDTO<TDTO>
    {
        public TDTO Summary { get; set; }
        public int Total { get; set; }
    }
}
