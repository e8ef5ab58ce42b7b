namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 商品缺省值设置（新品默认值，t_bd_item_setup）
    /// </summary>
    public class BDItemSetupBll
    {
    }
}
