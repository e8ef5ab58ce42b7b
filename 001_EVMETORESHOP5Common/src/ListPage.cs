/*
 * A List<T> that also records the page number, page size and total result count; the GridPager
 * constructor copies the pager's Page and Rows.
 */
using System.Collections.Generic;

namespace EVMETOR.ESHOP5.Common
{
    public class ListPage<T> : List<T>
    {
        public ListPage(IEnumerable<T> list, GridPager pager, int resultCount)
            : this(list, pager.Page, pager.Rows, resultCount) { }

        public ListPage(IEnumerable<T> list, int page, int rows, int resultCount)
        {
            base.AddRange(list);
            this.Page = page;
            this.Rows = rows;
            this.ResultCount = resultCount;
        }

        public int Page { get; private set; }
        public int Rows { get; private set; }
        /// <summary>
        /// ResultCount is the total the caller passes in, independent of how many items this page
        /// holds.
        /// </summary>
        public int ResultCount { get; private set; }
    }
}
