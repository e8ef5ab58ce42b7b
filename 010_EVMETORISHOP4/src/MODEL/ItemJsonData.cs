/*
 * Holds one edited grid cell posted back as JSON: its row index, column name and the entered text.
 */
namespace EVMETOR.ISHOP4.MODEL.Common
{
    /// <summary>
    /// 页面脚本送回的明细单元格：行号、列名与输入的值（JSON 数组的一项）
    /// </summary>
    public class ItemJsonData
    {
        public int rowIndex { get; set; }
        public string colName { get; set; }
        public string value { get; set; }
    }
}
