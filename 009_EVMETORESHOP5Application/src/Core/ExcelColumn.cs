namespace EVMETOR.ESHOP5.Application.Core
{
    /// <summary>
    /// 导出 Excel 的一列：title 为表头文字，para 为数据行的属性名
    /// </summary>
    public class ExcelColumn
    {
        public string title { get; set; }
        public string para { get; set; }
    }
}
