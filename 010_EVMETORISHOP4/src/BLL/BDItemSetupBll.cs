using System.Data;
using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 商品缺省值设置（新品默认值，t_bd_item_setup）
    /// </summary>
    public class BDItemSetupBll
    {
        private readonly BDItemSetupDAL _dal = new BDItemSetupDAL();

        /// <summary>
        /// 设置行（如 "default" 新品默认值）是否存在
        /// </summary>
        public bool Exists(string itemNo)
        {
            return _dal.Exists(itemNo);
        }

        /// <summary>
        /// 全部设置行
        /// </summary>
        public DataTable Select()
        {
            return _dal.Select();
        }
    }
}
