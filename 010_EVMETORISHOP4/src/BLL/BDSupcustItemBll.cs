using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 供应商商品：商品取主供应商的经营方式
    /// </summary>
    public class BDSupcustItemBll
    {
        private readonly BDSupcustItemDAL _dal = new BDSupcustItemDAL();

        /// <summary>
        /// 供应商的经营方式与扣率："经营方式名称#扣率"，如 "联营#0.15"；
        /// 经营方式 A 购销、B 代销、C 联营、D 租赁、F 扣率代销（其他按购销）。供应商不存在时为空串
        /// </summary>
        public string selSupFlag2(string supNo)
        {
            System.Data.DataTable dt = _dal.GetSaleWay(supNo);
            if (dt.Rows.Count == 0)
            {
                return "";
            }
            string name;
            switch (dt.Rows[0]["sale_way"].ToString().Trim())
            {
                case "B": name = "代销"; break;
                case "C": name = "联营"; break;
                case "D": name = "租赁"; break;
                case "F": name = "扣率代销"; break;
                default: name = "购销"; break;
            }
            return name + "#" + dt.Rows[0]["discount"].ToString().Trim();
        }
    }
}
