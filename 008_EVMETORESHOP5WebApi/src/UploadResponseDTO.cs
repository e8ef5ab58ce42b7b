/*
 * Upload response giving the server path of the stored file, its extension and original name.
 */
namespace EVMETOR.ESHOP5.WebApi
{
    /// <summary>
    /// 上传应答：fileServerPath 为服务器上保存的文件，fileExtension 为扩展名（不含点），fileName 为原文件名
    /// </summary>
    public class UploadResponseDTO : BaseResponseDTO
    {
        public string fileServerPath { get; set; }

        public string fileExtension { get; set; }

        public string fileName { get; set; }
    }
}
