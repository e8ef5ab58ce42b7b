/*
 * Authenticates an operator through LogInService, then registers the login with
 * LockOper.LoginSoftV2. Only when both succeed does it store the filled GlobalVar through
 * GlobalContext.SetContext. Missing input and exceptions set success to false. A refused login
 * keeps success true and returns a ValidRetDTO with statu 0 and the reason, so clients must check
 * both fields. GetLink returns the privacy_link system value.
 */
using EVMETOR.ESHOP5.Common;
using EVMETOR.ESHOP5.Domain.Admin.Contract;
using EVMETOR.ESHOP5.Domain.Admin.Implement;
using EVMETOR.ESHOP5.Dto.Base;
using EVMETOR.ESHOP5.PublicComponent;
using Newtonsoft.Json.Linq;
using System;
using System.Web.Http;

namespace EVMETOR.ESHOP5.WebApi.Adm
{
    /// <summary>
    /// 操作员登录：认证、许可证服务登录，成功后把操作员信息放进 Session 和 SessionVar cookie。
    /// </summary>
    public class LoginController : ApiController
    {
        /// <summary>
        /// data: {os_id 操作员编号, pwd 密码, opChkWx 是否扫码登录}；不能登录时 data.statu 为 0，原因在 data.message。
        /// </summary>
        [HttpPost]
        public QueryOneResponseDTO<ValidRetDTO> Login([FromBody]JObject data)
        {
            var responseDto = new QueryOneResponseDTO<ValidRetDTO>();
            try
            {
                // Only os_id is required. A missing pwd is sent as an empty string.
                if (data == null || data["os_id"] == null)
                {
                    responseDto.success = false;
                    responseDto.message = string.Format(Message.ArgNull, "os_id");
                    return responseDto;
                }
                // The id is trimmed, but the password is passed on unchanged. opChkWx defaults to
                // false when absent.
                var operId = (data["os_id"].ToObject<string>() ?? "").Trim();
                var pwd = data["pwd"] == null ? "" : data["pwd"].ToObject<string>();
                var scan = data["opChkWx"] != null && data["opChkWx"].ToObject<bool>();

                ILogInService logInService = new LogInService();
                AuthResult auth = logInService.Authentication(operId, pwd, scan);
                if (auth.ResultType != ValidateResultType.Success)
                    return Refuse(responseDto, auth.Message);

                // Each login gets a new OperGuid, which is passed to LoginSoftV2 below.
                var gvar = new GlobalVar();
                gvar.OperGuid = Guid.NewGuid().ToString();
                gvar.OperId = auth.Operator.oper_id.Trim();
                gvar.OperName = (auth.Operator.oper_name ?? "").Trim();
                gvar.LoginBranchNo = auth.Branch.branch_no.Trim();
                gvar.LoginBranchName = (auth.Branch.branch_name ?? "").Trim();
                gvar.BranchHeader = (auth.Branch.branch_header ?? "").Trim();
                gvar.BranchUp = (auth.Branch.branch_up ?? "").Trim();
                gvar.IsProjectRole = logInService.CheckIsProjectRole(gvar.OperId);

                ISysSettingService sysSetting = new SysSettingService();
                LockOperResult<LockLoginResultData> lockResult;
                string jalvonor;
                // LoginBillNo and OneKey are passed as the new GlobalVar holds them, because
                // nothing above sets them. The last string argument comes from the WEBXKFWDBID
                // system value.
                int exitErr = LockOper.LoginSoftV2(gvar.OperGuid, gvar.OperId, gvar.LoginBranchNo, gvar.LoginBillNo, "",
                    sysSetting.GetSystemValByVarId("WEBXKFWDBID", "", false), out lockResult, out jalvonor, gvar.OneKey);
                // The exit code is checked first, with its text in jalvonor. lockResult is read
                // only after that check passes.
                if (exitErr != 0)
                    return Refuse(responseDto, jalvonor);
                if (lockResult.Code != LockOperResultCode.Normal)
                    return Refuse(responseDto, lockResult.Message);
                // DynamicKey is copied only when the lock service returns one.
                if (lockResult.Data != null && lockResult.Data.DynamicKey != null)
                    gvar.DynamicKey = lockResult.Data.DynamicKey;

                // SetContext runs last, so the stored GlobalVar already has every field, including
                // DynamicKey.
                if (!GlobalContext.SetContext(gvar))
                    return Refuse(responseDto, "保存登录信息失败，请重新登录！");
                // statu 1 with an empty message marks a successful login.
                responseDto.data = new ValidRetDTO { statu = 1, message = "" };
                return responseDto;
            }
            catch (Exception exception)
            {
                responseDto.success = false;
                responseDto.message = exception.Message;
                return responseDto;
            }
        }

        /// <summary>
        /// Refusals reuse the response and leave success true. The reason goes into data with statu
        /// 0.
        /// </summary>
        private static QueryOneResponseDTO<ValidRetDTO> Refuse(QueryOneResponseDTO<ValidRetDTO> responseDto, string message)
        {
            responseDto.data = new ValidRetDTO { statu = 0, message = message };
            return responseDto;
        }

        /// <summary>
        /// 隐私政策链接：{link: 系统参数 privacy_link}
        /// </summary>
        [HttpGet]
        public JObject GetLink()
        {
            // This action has no try/catch, so an error here is left to Web API's own handling.
            ISysSettingService sysSetting = new SysSettingService();
            return new JObject { ["link"] = sysSetting.GetSystemValByVarId("privacy_link", "", false) };
        }
    }
}
