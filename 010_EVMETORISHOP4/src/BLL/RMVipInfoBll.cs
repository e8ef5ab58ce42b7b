using System.Data;
using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 会员信息
    /// </summary>
    public class RMVipInfoBll
    {
        private readonly RMVipInfoDAL _dal = new RMVipInfoDAL();

        /// <summary>
        /// 会员属性名称：type_no、type_name、use_flag
        /// </summary>
        public DataTable GetProName()
        {
            return _dal.GetProName();
        }

        /// <summary>
        /// 类别名称，items 为逗号分隔的类别编码
        /// </summary>
        public string GetItemClassNames(string items, out string err)
        {
            err = "";
            return new PosServiceDAL().GetNames("t_bd_item_cls", "item_clsno", "item_clsname", items);
        }

        /// <summary>
        /// 品牌名称，items 为逗号分隔的品牌编码
        /// </summary>
        public string GetItemBrandNames(string items, out string err)
        {
            err = "";
            return new PosServiceDAL().GetNames("t_bd_item_brand", "item_brand", "item_brandname", items);
        }

        /// <summary>
        /// 商品名称，items 为逗号分隔的商品编码
        /// </summary>
        public string GetItemNames(string items, out string err)
        {
            err = "";
            return new PosServiceDAL().GetNames("t_bd_item_info", "item_no", "item_name", items);
        }

        /// <summary>
        /// 门店的储值赠送处理方式（t_sys_saving_grant）
        /// </summary>
        public DataTable GetSavingGrant(string branchNo)
        {
            return new PosServiceDAL().GetSavingGrant(branchNo);
        }

        /// <summary>
        /// 门店期间内的储值汇总（按储值类型）
        /// </summary>
        public DataTable GetSavAmt(string branchNo, System.DateTime beginDate, System.DateTime endDate)
        {
            return new PosServiceDAL().GetSavAmt(branchNo, beginDate, endDate);
        }
    }
}
