/*
 * Promotion rule codes kept as text and read back with Enum.Parse, so renaming or removing a
 * member breaks parsing of codes already stored.
 */
namespace EVMETOR.ESHOP5.BLL
{
    /// <summary>
    /// 促销规则（t_rm_plan_master.rule_no），成员名即规则代码，界面以 Enum.Parse 取得
    /// </summary>
    public enum RULE_NO
    {
        DD,
        DA,
        DQ,
        DM,
        MD,
        MA,
        MQ,
        MS,
        MP,
        MT,
        PS,
        PQ,
        PE,
        PG,
        PV,
        FS,
        FR,
        FI,
        FG,
        FT,
        FH,
        FV
    }
}
