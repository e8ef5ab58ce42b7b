namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 审核状态，数值同 ApproveFlag 的编码
    /// </summary>
    public enum ApprovalStatus
    {
        NotApproved = 0,
        Approved = 1,
        Rejected = 2
    }

    /// <summary>
    /// 生日方案类型
    /// </summary>
    public enum PlanType
    {
        Discount = 0,
        Gift = 1
    }

    /// <summary>
    /// 生日方案日期类型
    /// </summary>
    public enum DayType
    {
        Day = 0,
        Week = 1,
        Month = 2
    }
}
