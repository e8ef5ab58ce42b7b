namespace EVMETOR.WebControlNew
{
    /// <summary>
    /// 新版列表控件的数据列（列设置名 ColName 等同 EVMETOR.WebControl.IDataField）
    /// </summary>
    public interface IDataField : EVMETOR.WebControl.IDataField
    {
    }
}
