namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 商品成份：组合商品与其成份商品，即 BDItemCombsplitBll（t_bd_item_combsplit）
    /// </summary>
    public class BDItemElementBll : BDItemCombsplitBll
    {
    }
}
