namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 积分冲减/兑换的结果：Statues 1 成功，其他为失败的原因类别（-1 操作失败、-2 密码错、-3 未输入会员、-4 会员不存在、
    /// -5 卡不可用、2 礼品有误、3 库存不足、5 积分有误或不足），Message 为提示
    /// </summary>
    public class DoScoreDecReturn
    {
        public int Statues { get; set; }
        public string Message { get; set; }
    }
}
