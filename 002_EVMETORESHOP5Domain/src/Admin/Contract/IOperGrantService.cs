using System.Collections.Generic;
using EVMETOR.ESHOP5.Domain.Common;
using EVMETOR.ESHOP5.PublicComponent;

namespace EVMETOR.ESHOP5.Domain.Admin.Contract
{
    /// <summary>
    /// Operator rights: buttons, data, prices, branches, stock, plus the Wxd shop and QR code
    /// settings.
    /// </summary>
    public interface IOperGrantService
    {
        /// <summary>
        /// 获取操作员的按钮权限
        /// </summary>
        /// <param name="menuIds"></param>
        /// <param name="operId"></param>
        /// <returns></returns>
        List<OperationRights> GetOperationRights(List<string> menuIds, string operId ,string tradeType );

        /// <summary>
        /// 获取操作员的按钮权限
        /// </summary>
        /// <param name="operId"></param>
        /// <param name="tradeType"></param>
        /// <returns></returns>
        List<OperationRights> GetOperationRights(string operId, string tradeType);

        /// <summary>
        /// 获取操作员的按钮权限
        /// </summary>
        /// <param name="menuId"></param>
        /// <param name="operId"></param>
        /// <returns></returns>
        OperationRights GetOperationRight(string menuId, string operId, string tradeType);

        /// <summary>
        /// 指定操作员的单据数据权限
        /// </summary>
        /// <param name="operId"></param>
        /// <returns></returns>
        List<DataRight> GetDataRights(string operId);

        /// <summary>
        /// 指定操作员的价格权限
        /// </summary>
        /// <param name="operId"></param>
        /// <returns></returns>
        List<PriceGrantType> GetPriceRights(string operId);



        /// <summary>
        /// 指定操作员的经营地点权限(没有类型，全部返回)
        /// </summary>
        /// <param name="operId"></param>
        /// <returns></returns>
        GrantBranch GetGrantBranch(string operId, string loginBranchNo, bool isAreaOper, string branchAreaNo);

        /// <summary>
        /// The type parameter defaults to "-1", whose meaning rests on the implementation.
        /// </summary>
        GrantBranch GetGrantBranch1(string operId, string loginBranchNo, bool isAreaOper, string branchAreaNo, string type = "-1");

        /// <summary>
        /// Grant branches used when filling in sheets, as opposed to general queries.
        /// </summary>
        GrantBranch GetGrantBranchForSheet(string operId, string loginBranchNo, bool isAreaOper, string branchAreaNo);

        /// <summary>
        /// Like GetGrantBranchForSheet but it also takes the login trade type and a type filter,
        /// which defaults to "-1".
        /// </summary>
        GrantBranch GetGrantBranchForSheet1(string operId, string loginBranchNo, string loginTradeType, bool isAreaOper, string branchAreaNo,string type = "-1");

        /// <summary>
        /// 判断操作员是否有本仓库中心库存权限
        /// </summary>
        /// <param name="operId"></param>
        /// <returns></returns>
        bool HasStockRight(string operId);

        /// <summary>
        /// 判断操作员是否有其他仓库中心库存权限
        /// </summary>
        /// <param name="operId"></param>
        /// <returns></returns>
        bool HasOtherStockRight(string operId);

        /// <summary>
        /// Tells whether the operator carries the super grant flag.
        /// </summary>
        bool SuperGrant_flag(string operId);
        bool IsTest();

        #region 微信有赞

        /// <summary>
        /// Only when this is true should the Wxd token, domain and shop calls be relied on.
        /// </summary>
        bool IsWxdEnabled { get; }

        /// <summary>
        /// 获取有赞token
        /// </summary>
        /// <param name="reset"></param>
        /// <returns></returns>
        string GetWxdToken(bool reset = false, GlobalVar gvar = null);

        //Http Domain
        string GetWxdMenuDomain();

        //Api Domain
        string GetWxdApiDomain();

        /// <summary>
        /// Shop id for the Wxd integration.
        /// </summary>
        string GetWxdShopId();
        #endregion


        #region 二维码相关
        /// <summary>
        /// 生成二维码图片（4张）
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        bool SaveWxdQrCode(ref string message);

        /// <summary>
        /// 根据类型获取二维码图片名称
        /// </summary>
        /// <param name="qrCode"></param>
        /// <param name="qrCodeFile"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        bool GetWxdQrCodeName(string qrcode_type, out string qrCodeFile, ref string message);

        #endregion

        #region 3.0*4.0

        /// <summary>
        /// Tells whether the 3.0 mode is active.
        /// </summary>
        bool IsWx3();

        #endregion
    }
}
