using System.Data;
using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 商品的供应商及其价格
    /// </summary>
    public class BDSupcustItemBll
    {
        private readonly BDSupcustItemDAL _dal = new BDSupcustItemDAL();

        /// <summary>
        /// 商品的供应商（supcust_no、sup_name、sale_way 经营方式文字及各价格），主供应商在前
        /// </summary>
        public DataTable SelectSupList(string itemNo)
        {
            return _dal.SelectSupList(itemNo);
        }

        /// <summary>
        /// 供应商的经营方式文字（购销、代销、联营、租赁、扣率代销），供应商不存在时为空串
        /// </summary>
        public string selSupFlag(string supcustNo)
        {
            DataTable dt = new BDSupcustInfoDAL().GetSaleWay(supcustNo);
            return dt.Rows.Count == 0 ? "" : SaleWayText(dt.Rows[0]["sale_way"].ToString().Trim());
        }

        /// <summary>
        /// 供应商的经营方式文字与扣率，写法 "联营#15.00"；供应商不存在时为空串
        /// </summary>
        public string selSupFlag2(string supcustNo)
        {
            DataTable dt = new BDSupcustInfoDAL().GetSaleWay(supcustNo);
            return dt.Rows.Count == 0 ? "" : SaleWayText(dt.Rows[0]["sale_way"].ToString().Trim()) + "#" + dt.Rows[0]["discount"];
        }

        private static string SaleWayText(string saleWay)
        {
            switch (saleWay)
            {
                case "B": return "代销";
                case "C": return "联营";
                case "D": return "租赁";
                case "F": return "扣率代销";
                default: return "购销";
            }
        }
    }
}
