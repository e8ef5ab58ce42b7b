namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 会员卡状态（t_rm_vip_info.card_status 的数值）
    /// </summary>
    public enum CardStatus
    {
        /// <summary>0 正常</summary>
        Normal = 0,
        /// <summary>2 挂失</summary>
        Reporting_loss = 2,
        /// <summary>3 作废</summary>
        Invalid = 3,
        /// <summary>4 黑名单</summary>
        Blacklist = 4,
        /// <summary>5 无效</summary>
        UnInvalid = 5,
        /// <summary>9 未激活</summary>
        Noactivated = 9
    }
}
