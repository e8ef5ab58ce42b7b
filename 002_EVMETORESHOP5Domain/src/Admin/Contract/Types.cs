using Newtonsoft.Json;
using EVMETOR.ESHOP5.Entity;

namespace EVMETOR.ESHOP5.Domain.Admin.Contract
{
    /// <summary>
    /// All covers both the category and brand scopes.
    /// </summary>
    public enum DataRightType
    {
        /// <summary>
        /// 商品类别权限
        /// </summary>
        Category = 0,

        /// <summary>
        /// 商品品牌权限
        /// </summary>
        Brand = 1,

        All = 2
    }

    /// <summary>
    /// Any value other than Success should block the login.
    /// </summary>
    public enum ValidateResultType
    {
        /// <summary>
        /// 认证失败（操作员密码错误）
        /// </summary>        
        Fail = 0,

        /// <summary>
        /// 可以登录
        /// </summary>        
        Success = 1,

        /// <summary>
        /// 重定向至地区登录
        /// </summary>        
        AreaLogIn = 2,

        /// <summary>
        /// 带参数重定向至登录（输入的计算机码不存在）
        /// </summary>        
        MacNotFound = 3,

        /// <summary>
        /// 带参数重定向至登录（输入的计算机码未审核）
        /// </summary>        
        MacNotApproved = 4,

        /// <summary>
        /// 带参数重定向至登录（在此计算机码上没有权限登录）
        /// </summary>        
        NotGrantInThisMac = 5,
    }

    /// <summary>
    /// Numeric values may be stored, so keep the existing numbers when adding members.
    /// </summary>
    public enum PriceGrantType
    {
        ALL = 0,
        InPrice = 1,
        CostPrice = 2,
        SalePrice = 3,
        WsPrice = 4,
        VipPrice = 5,
        DcPrice = 6,
    }
}
