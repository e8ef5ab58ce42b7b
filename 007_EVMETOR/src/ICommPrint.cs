/// <summary>
/// 报表母版（RptMasterPage）打印时由内容页取打印数据：PrintSheet 给传入的 CommReport 填 dtdata（及标题等）
/// </summary>
public interface ICommPrint
{
    void PrintSheet(object printModel);
}
