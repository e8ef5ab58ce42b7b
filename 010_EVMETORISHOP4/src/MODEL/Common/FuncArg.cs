namespace EVMETOR.ISHOP4.MODEL.Common
{
    /// <summary>
    /// 按规则生成编码时的一段参数（如类别前缀、供应商后几位、年份、总长度、步长）
    /// </summary>
    public class FuncArg
    {
        public FuncArg(string name)
        {
            Name = name;
            Value = "";
        }

        /// <summary>参数名</summary>
        public string Name { get; private set; }

        /// <summary>参数值</summary>
        public string Value { get; set; }

        /// <summary>顺序号：组成编码前缀时按它排列，0 为不指定</summary>
        public int Id { get; set; }

        /// <summary>
        /// 取 value 左边 length 位作参数值（不足 length 位取全部）
        /// </summary>
        public void SubLeft(string value, int length)
        {
            value = (value ?? "").Trim();
            Value = value.Length > length ? value.Substring(0, length) : value;
        }

        /// <summary>
        /// 取 value 右边 length 位作参数值（不足 length 位取全部）
        /// </summary>
        public void SubRight(string value, int length)
        {
            value = (value ?? "").Trim();
            Value = value.Length > length ? value.Substring(value.Length - length) : value;
        }
    }
}
