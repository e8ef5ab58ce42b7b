namespace EVMETOR.ISHOP4.WEBSERVICE
{
    /// <summary>
    /// 自动传输批处理（DownloadService.GetTableData）的请求与应答：POS 给门店、机号、表和它已有的变动戳，
    /// 服务把其后的行写成压缩文件，回填文件、行数和新的变动戳
    /// </summary>
    public class DataTransCmd
    {
        /// <summary>门店</summary>
        public string branch_no { get; set; }
        /// <summary>POS 机号</summary>
        public string pos_id { get; set; }
        /// <summary>表名</summary>
        public string table_name { get; set; }
        /// <summary>POS 已有的变动戳（取其后的行；空或 0 取全部）</summary>
        public string old_ts { get; set; }
        /// <summary>本次取到的变动戳（空时为表的最大变动戳）</summary>
        public string target_ts { get; set; }
        /// <summary>压缩文件名（在 webservice/auto/门店_机号/ 下）</summary>
        public string file_name { get; set; }
        /// <summary>行数</summary>
        public int row_count { get; set; }
        /// <summary>成功</summary>
        public bool Success { get; set; }
        /// <summary>消息</summary>
        public string Message { get; set; }
    }
}
