namespace EVMETOR.ESHOP5.Common
{
    /// <summary>
    /// 分页的数据格式
    /// </summary>
    public class GridPager
    {
        /// <summary>
        /// Default is page 1 with 60 rows.
        /// </summary>
        public GridPager() : this(1, 60) { }

        public GridPager(int page, int rows)
        {
            // Only the constructor clamps the page number. Setting Page afterwards bypasses the
            // clamp, and Rows is never checked.
            this.Page = page <= 0 ? 1 : page;//页码小于等于0时为1
            this.Rows = rows;
        }
        public int Page { get; set; }//页码
        public int Rows { get; set; }//每页展示条数
        public string Sort { get; set; }//排序的列名
        public string Order { get; set; }//排序方式

        public int RowFrom
        {
            get
            {
                if (PageType == PageType.InitFrist)
                {
                    // InitFrist gives an inclusive 1-based range. Example: Page 3, Rows 60 gives
                    // 121..180.
                    return (this.Page - 1) * this.Rows + 1;//分页起始值
                }
                else
                {
                    // Otherwise this is a 0-based offset (120 for page 3) and RowTo is the page
                    // size (60), not an end row.
                    return (this.Page - 1) * this.Rows;//分页起始值
                }
            }
        }
        public int RowTo
        {
            get
            {
                if (PageType == PageType.InitFrist)
                {
                    return this.Page * this.Rows;//分页结束值
                }
                else
                {
                    return this.Rows;//分页结束值
                }
            }
        }
        public PageType PageType { get; set; }
        /// <summary>
        /// 是否忽略分页获取全部数据，前端请求不要传
        /// RowFrom、RowTo只在后端使用，前端根本不需要传，前端传了也会不生效
        /// PageType 以及忽略分页获取全部IgoredPager 以上为一个列 在查询全部中不考虑分页
        /// 用法为 分页封装pager = new GridPager(pager.Page, pager.Rows) {IgoredPager = true};
        /// 这里IgoredPager 表示是否 忽略分页获取全部
        /// </summary>
        public bool IgoredPager { get; set; }
    }
}
