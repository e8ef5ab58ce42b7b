/*
 * Holds the item number and branch number for a lookup.
 */
namespace EVMETOR.ESHOP5.Application.Core
{
    /// <summary>
    /// 按商品、机构查询的参数
    /// </summary>
    public class BaseParm
    {
        public string item_no { get; set; }
        public string branch_no { get; set; }
    }
}
