using System.Data;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 商品缺省值设置（新品默认值，t_bd_item_setup）
    /// </summary>
    public class BDItemSetupBll
    {
        private readonly BDItemSetupDAL _dal = new BDItemSetupDAL();

        /// <summary>
        /// 货号为 itemNo 的设置行（缺省值行为 "default"）是否存在
        /// </summary>
        public bool Exists(string itemNo)
        {
            return _dal.Exists(itemNo);
        }

        /// <summary>
        /// 全部设置行（t_bd_item_setup 的各列）
        /// </summary>
        public DataTable Select()
        {
            return _dal.Select();
        }

        /// <summary>
        /// 新增设置行，返回影响的行数
        /// </summary>
        public int Insert(t_bd_item_setup model)
        {
            return _dal.Insert(model);
        }

        /// <summary>
        /// 按货号修改设置行，返回影响的行数
        /// </summary>
        public int Update(t_bd_item_setup model)
        {
            return _dal.Update(model);
        }
    }
}
