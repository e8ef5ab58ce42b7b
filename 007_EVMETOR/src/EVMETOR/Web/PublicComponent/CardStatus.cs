/*
 * Maps the stored card status codes to names, with alias members so each screen's own naming
 * resolves to the same numeric value.
 */
namespace EVMETOR.Web.PublicComponent
{
    /// <summary>
    /// 会员卡状态（t_rm_vip_info.card_status）：0 正常，2 挂失，3 作废，4 黑名单，5 无效，9 未激活。
    /// 卡操作界面用小写名称，储值界面用 NormalUse、Loss、Invalid（作废）、BlackList，积分冲减/兑换界面用 Normal、Reporting_loss、Blacklist、UnInvalid、Noactivated
    /// </summary>
    public enum CardStatus
    {
        normal = 0,
        loseReport = 2,
        cancellation = 3,
        blackList = 4,
        invalid = 5,
        notActive = 9,
        /// <summary>
        /// Aliases share numeric values, so casts and comparisons agree across names, but turning a
        /// value back into a name may yield any alias.
        /// </summary>
        NormalUse = normal,
        Loss = loseReport,
        Invalid = cancellation,
        BlackList = blackList,
        // 积分冲减/兑换界面用的名称
        Normal = normal,
        Reporting_loss = loseReport,
        Blacklist = blackList,
        UnInvalid = invalid,
        Noactivated = notActive
    }
}
