namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 分页方式：Sql 为查询语句外套分页，StoreProce 为存储过程的结果分页（两者都由 DbHelperSQL.QueryPaging 在结果上分页）
    /// </summary>
    public enum PagnationMethod
    {
        Sql = 0,
        StoreProce = 1
    }
}
