namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 证照类型（t_bd_licence_type）
    /// </summary>
    public class t_bd_licence_type
    {
        /// <summary>类型编号</summary>
        public string type_no { get; set; }

        /// <summary>证照名称</summary>
        public string type_name { get; set; }

        /// <summary>备注</summary>
        public string memo { get; set; }
    }
}
