namespace EVMETOR.ESHOP5.WebApi
{
    /// <summary>
    /// 导出应答：filePath 为生成文件的下载地址（相对网站根，如 ExportFiles/xxx.xlsx）
    /// </summary>
    public class ExportResponseDTO : BaseResponseDTO
    {
        public string filePath { get; set; }
    }
}
