/*
 * Row model for invalid items whose first three properties carry header names and column positions
 * 0–2 through ColumnName and ColumnOrder; test has neither.
 */
namespace EVMETOR.ESHOP5.Common
{
    public class InvalidItemDTO
    {
        public InvalidItemDTO(string itemNo, int invalidNum, string remark)
        {
            item_no = itemNo;
            invalid_num = invalidNum;
            this.remark = remark;

        }

        /// <summary>
        /// ColumnNameAttribute and ColumnName name the same attribute.
        /// </summary>
        [ColumnNameAttribute("行号")]
        [ColumnOrder(0)]
        public int invalid_num { get; set; }

        [ColumnName("商品编码")]
        [ColumnOrder(1)]
        public string item_no { get; set; }

        [ColumnOrder(2)]
        [ColumnName("原因")]
        public string remark { get; set; }

        public string test { get; set; }
    }
}
