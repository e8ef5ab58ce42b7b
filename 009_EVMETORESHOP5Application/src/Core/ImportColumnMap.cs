namespace EVMETOR.ESHOP5.Application.Core
{
    /// <summary>
    /// 导入文件的列与明细字段的对应：column 为文件中的列（有表头时为列名，否则为从 0 开始的列序号），field 为明细字段名
    /// </summary>
    public class ImportColumnMap
    {
        public string column { get; set; }
        public string field { get; set; }
    }
}
