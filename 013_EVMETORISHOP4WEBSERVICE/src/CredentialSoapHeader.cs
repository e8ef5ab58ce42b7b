using System.Web.Services.Protocols;

namespace EVMETOR.ISHOP4.WEBSERVICE
{
    /// <summary>
    /// POS 上传服务（UploadService.asmx）各方法随数据带的凭据
    /// </summary>
    public class CredentialSoapHeader : SoapHeader
    {
    }
}
