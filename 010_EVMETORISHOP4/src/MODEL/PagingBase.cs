using System.Data;

namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 分页查询的参数与结果：第 PageIndex 页（从 0 开始）、每页 PageSize 行、排序 OrderStr、附加过滤条件 FiltrateWhere；
    /// GeAllData 为取全部行（打印、导出）。查询后 ResultDt 为结果行，RowCount 为总行数
    /// </summary>
    public class PagingBase
    {
        public PagingBase()
        {
            PageSize = 20;
            OrderStr = "";
            FiltrateWhere = "";
        }

        public int PageIndex { get; set; }

        public int PageSize { get; set; }

        /// <summary>
        /// 排序，如 "item_no ASC"；空为查询的缺省排序
        /// </summary>
        public string OrderStr { get; set; }

        /// <summary>
        /// 附加在查询结果上的过滤条件（SQL 条件表达式，BasePage.CreateFiltrateWhere 生成），空为不过滤
        /// </summary>
        public string FiltrateWhere { get; set; }

        /// <summary>
        /// 取全部行，不分页
        /// </summary>
        public bool GeAllData { get; set; }

        /// <summary>
        /// 打印时不取全部行（只打印当前结果）
        /// </summary>
        public bool IsNoPrintAllData { get; set; }

        /// <summary>
        /// 分页方式
        /// </summary>
        public PagnationMethod PagingMethod { get; set; }

        public int RowCount { get; set; }

        public DataTable ResultDt { get; set; }
    }
}
