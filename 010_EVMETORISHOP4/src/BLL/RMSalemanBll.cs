namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 营销员（t_rm_saleman）。操作员详细界面建有实例，关联营销员经由代码选择控件完成，不调用本类的成员
    /// </summary>
    public class RMSalemanBll
    {
    }
}
