/*
 * Holds the filter settings for item selection, where each string condition narrows the result
 * only when it is non-empty. The constructor sets every string to "", so a new instance selects
 * without limits. DataGrant stays null, which also means no permission filter, and ByBarcode
 * starts false.
 */
namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 选择商品的查询条件（BDItemInfoBll 按界面传入的参数填写，BDItemInfoDAL 据此查询）；空串为不限
    /// </summary>
    public class ItemSelectWhere
    {
        public ItemSelectWhere()
        {
            // Empty strings rather than null, so consumers can compare against "" without a null
            // check.
            ClsNo = "";
            SupcustNo = "";
            BrandNo = "";
            SupNo = "";
            Query = "";
            BranchNo = "";
            YearNo = "";
            SeasonNo = "";
            AnyNo = "";
        }

        /// <summary>类别（含下级类别：编码以它开头），或带括号的类别列表 "('01','02')"</summary>
        public string ClsNo { get; set; }

        /// <summary>供应商树选中的供应商</summary>
        public string SupcustNo { get; set; }

        /// <summary>品牌（含下级品牌），或带括号的品牌列表 "('B1','B2')"</summary>
        public string BrandNo { get; set; }

        /// <summary>单据限定的供应商（系统参数 supitem_ctrl）：只取该供应商的商品</summary>
        public string SupNo { get; set; }

        /// <summary>关键字：款号、副码（自编码）、品名、助记码或条码中的文字</summary>
        public string Query { get; set; }

        /// <summary>库存取此机构（stock_qty）</summary>
        public string BranchNo { get; set; }

        /// <summary>年份（year_no）</summary>
        public string YearNo { get; set; }

        /// <summary>季节（season_no）</summary>
        public string SeasonNo { get; set; }

        /// <summary>类别、品牌或供应商中任一为此编码</summary>
        public string AnyNo { get; set; }

        /// <summary>数据权限，null 为不限</summary>
        public DataGrantEntity DataGrant { get; set; }

        /// <summary>按条码（颜色、尺码）一行；否则按款一行，item_barcode 为空</summary>
        public bool ByBarcode { get; set; }
    }
}
