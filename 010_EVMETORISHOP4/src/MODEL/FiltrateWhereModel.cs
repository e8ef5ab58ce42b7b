namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 过滤条件（页面以 JSON 列表提交）：字段 Text、运算 Expression（=、&gt;、含有、左含有、不含…）、值 Value、
    /// 输入格式 Format（"5" 为 SQL 脚本输入框）、与下一条件的连接 Condition（AND/OR）
    /// </summary>
    public class FiltrateWhereModel
    {
        public string _condition;

        public string Condition
        {
            get { return _condition; }
            set { _condition = value; }
        }

        public string Text { get; set; }

        public string Expression { get; set; }

        public string Value { get; set; }

        public string Format { get; set; }
    }
}
