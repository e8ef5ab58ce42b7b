/*
 * Three plain chart-point shapes. One carries a series name, an axis name and a decimal value. The
 * other two have no series and differ only in whether the value is decimal or int. All values are
 * nullable.
 */
namespace EVMETOR.ESHOP5.Application.Rpt
{
    /// <summary>
    /// 分系列的图表数据点：category 为系列，name 为分类轴上的名称，value 为数值
    /// </summary>
    public class BaseChartWithCategoryDTO
    {
        public string category { get; set; }
        public string name { get; set; }
        public decimal? value { get; set; }
    }

    /// <summary>
    /// 不分系列的图表数据点（如饼图的一块），数值为小数
    /// </summary>
    public class BaseChartWithNotCategoryDecDTO
    {
        public string name { get; set; }
        public decimal? value { get; set; }
    }

    /// <summary>
    /// 不分系列的图表数据点，数值为整数（如人数）
    /// </summary>
    public class BaseChartWithNotCategoryIntDTO
    {
        public string name { get; set; }
        public int? value { get; set; }
    }
}
