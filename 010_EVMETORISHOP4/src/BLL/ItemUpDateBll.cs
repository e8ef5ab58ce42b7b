using System.Data;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ISHOP4.MODEL.Bas;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 商品批量修改：按条件选商品（商品批量修改页）或按款号列表选商品（批改其他页，方法名带 Other）
    /// </summary>
    public class ItemUpDateBll
    {
        private readonly ItemUpDateDAL _dal = new ItemUpDateDAL();

        /// <summary>
        /// 按条件选中的商品在机构 branch_no 是否有库存不为 0 的（设为淘汰前检查）
        /// </summary>
        public bool CheckItemStockForElimination(Itemupdate model)
        {
            return _dal.ExistsStock(model);
        }

        /// <summary>
        /// 款号列表中的商品在机构 branch_no 是否有库存不为 0 的（设为淘汰前检查）
        /// </summary>
        public bool CheckItemStockForEliminationOther(Itemupdate model)
        {
            return _dal.ExistsStock(model);
        }

        /// <summary>
        /// 以按条件选中的商品为成份的组合商品：comb_item_no
        /// </summary>
        public DataTable GetCombineByItemNos(Itemupdate model)
        {
            return _dal.SelectCombItems(model);
        }

        /// <summary>
        /// 按条件选中的商品改为 model 的各项：没有选中商品时返回 0，否则改好后返回选中的商品个数
        /// </summary>
        public int UpdItems(Itemupdate model)
        {
            int count = _dal.CountItems(model);
            if (count > 0)
            {
                _dal.Update(model);
            }
            return count;
        }

        /// <summary>
        /// 款号列表中的商品改为 model 的各项：没有商品时返回 0，否则改好后返回商品个数
        /// </summary>
        public int UpdItemsOther(Itemupdate model)
        {
            return UpdItems(model);
        }

        /// <summary>
        /// 停售、淘汰、停购后：以按条件选中的商品为成份的自动转货商品在所改机构也改为该状态，返回影响的行数
        /// </summary>
        public int UpdateItemSaleFlag(Itemupdate model)
        {
            return _dal.UpdateCombSaleFlag(model);
        }

        /// <summary>
        /// 停售、淘汰、停购后：以款号列表中的商品为成份的自动转货商品在所改机构也改为该状态，返回影响的行数
        /// </summary>
        public int UpdateItemSaleFlagOther(Itemupdate model)
        {
            return _dal.UpdateCombSaleFlag(model);
        }
    }
}
