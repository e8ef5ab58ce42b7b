/// <summary>
/// 操作日期框：时间控件（UCTime）只用起始日期（Text），标记中不显示结束日期
/// </summary>
public class Controls_UCOperDate : Controls_UCTime
{
}
