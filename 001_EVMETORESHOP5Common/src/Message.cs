namespace EVMETOR.ESHOP5.Common
{
    /// <summary>
    /// 提示信息资源
    /// </summary>
    public static class Message
    {
        /// <summary>{0} 参数名</summary>
        public static string ArgNull { get { return "{0}不能为空"; } }

        /// <summary>{0} 字段名，{1} 最小长度，{2} 最大长度</summary>
        public static string LengthArangeString { get { return "{0}的长度必须在{1}到{2}之间"; } }

        /// <summary>{0} 实体类型名，{1} 实体状态</summary>
        public static string DbEntityValidationError { get { return "实体类型\"{0}\"（状态\"{1}\"）验证失败：\r\n"; } }

        /// <summary>{0} 属性名，{1} 错误信息</summary>
        public static string DbEntityValidationErrorMessage { get { return "- 属性\"{0}\"：{1}\r\n"; } }

        public static string LargerMaxLengthString { get { return "输入的内容超过了最大长度"; } }
    }
}
