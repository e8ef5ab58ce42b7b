/*
 * The Chinese members alias the letter codes, so Enum.Parse accepts either name, but ToString may
 * return either.
 */
namespace EVMETOR.ESHOP5.BLL
{
    /// <summary>
    /// 促销范围（t_rm_plan_master.range_flag）：成员名即范围代码，界面以 Enum.Parse 取得；中文名称为同值的别名
    /// </summary>
    public enum RULE_RANGE
    {
        A,
        B,
        C,
        I,
        S,
        W,
        O,
        全部 = A,
        品牌 = B,
        类别 = C,
        货号 = I,
        子码 = S
    }
}
