namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 机构的储值授权（t_sys_saving_grant）：每个周期 grant_type（y 年、s 季、m 月）可充值的金额 grant_amt
    /// </summary>
    public class t_sys_saving_grant
    {
        public decimal grant_amt { get; set; }
        public string grant_type { get; set; }
    }
}
