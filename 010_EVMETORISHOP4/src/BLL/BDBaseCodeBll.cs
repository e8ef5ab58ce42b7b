using System.Data;
using EVMETOR.ISHOP4.DAL;
namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 基础代码（t_bd_base_code）
    /// </summary>
    public class BDBaseCodeBll
    {

        private readonly BDBaseCodeDAL _dal = new BDBaseCodeDAL();

        /// <summary>
        /// 商品的尺码：code_id、code_name
        /// </summary>
        public DataTable SizeList(string itemNo)
        {
            return _dal.GetItemSizes(itemNo);
        }

        /// <summary>
        /// 商品的颜色：code_id、code_name
        /// </summary>
        public DataTable ColorList(string itemNo)
        {
            return _dal.GetItemColors(itemNo);
        }

        /// <summary>
        /// 一种类型的基础代码（如计次类型 JC）：code_id、code_name，按编码
        /// </summary>
        public DataTable Select(string typeNo)
        {
            return _dal.Select(typeNo);
        }
    }
}
