using System.Collections.Generic;
using EVMETOR.Common;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 编码选择控件（UCBaseCode）与其弹出窗口的资料查找
    /// </summary>
    public class UCCommonBLL
    {
        /// <summary>
        /// 按资料类型查找编码与名称，结果放入 pageModel（ResultDt 列：序号、编码、名称、其余列；RowCount 总行数）
        /// </summary>
        /// <param name="ucType">资料类型</param>
        /// <param name="pageType">控件所在界面</param>
        /// <param name="branchNo">登录机构；区域操作员为区域编码</param>
        /// <param name="codeOrItem">flag 为 G 时为输入的编码，否则为弹出窗口的商品编码</param>
        /// <param name="flag">G：控件按编码查找；其余：弹出窗口查询</param>
        /// <param name="query">弹出窗口的查询文字（编码或名称）</param>
        /// <param name="operId">操作员</param>
        /// <param name="tradeType">登录机构业务类型，区域为 99</param>
        /// <param name="isVipOnly">是否只进入会员市场</param>
        /// <param name="pageModel">分页参数</param>
        /// <param name="condition">附加条件</param>
        public static PagingBase GetBaseCode(UCType ucType, PageType pageType, string branchNo, string codeOrItem, string flag, string query,
            string operId, string tradeType, string isVipOnly, PagingBase pageModel, Dictionary<string, string> condition)
        {
            return UCCommonDAL.GetBaseCode(ucType, pageType, branchNo, codeOrItem, flag, query, tradeType, pageModel, condition);
        }
    }
}
