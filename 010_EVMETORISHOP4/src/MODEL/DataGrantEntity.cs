/*
 * Describes which items an operator may see: the type picks the dimension, and the two
 * comma-separated code lists hold the allowed class or brand codes.
 */
namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 商品数据权限类型：按类别、按品牌、全部
    /// </summary>
    public enum DataGrantType
    {
        ClassType,
        BrandType,
        AllType
    }

    /// <summary>
    /// 操作员的商品数据权限
    /// </summary>
    public class DataGrantEntity
    {
        public DataGrantType ItemDataGrantType { get; set; }

        /// <summary>允许的类别编码，逗号分隔；"ALL" 或空为不限</summary>
        public string ItemClsDataGrant { get; set; }

        /// <summary>允许的品牌编码，逗号分隔；"ALL" 或空为不限</summary>
        public string ItemBrandDataGrant { get; set; }
    }
}
