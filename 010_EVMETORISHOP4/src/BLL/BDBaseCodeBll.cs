namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 基础代码（t_bd_base_code）
    /// </summary>
    public class BDBaseCodeBll
    {
    }
}
