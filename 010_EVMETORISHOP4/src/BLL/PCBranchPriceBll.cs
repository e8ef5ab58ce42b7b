namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 分店价格（t_pc_branch_price）
    /// </summary>
    public class PCBranchPriceBll
    {
    }
}
