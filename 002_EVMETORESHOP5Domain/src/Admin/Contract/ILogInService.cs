/*
 * Authenticates operators by password, by id alone, or for admin login, each returning an
 * AuthResult; CheckLocalMac takes an earlier AuthResult and a machine code and returns another.
 */
using EVMETOR.ESHOP5.Entity;

namespace EVMETOR.ESHOP5.Domain.Admin.Contract
{
    public interface ILogInService
    {
        AuthResult Authentication(string uId, string uPwd, bool scan = false);
        AuthResult Authentication(string uId);
        AuthResult CheckLocalMac(AuthResult authResult, string mac);
        bool CheckIsProjectRole(string uId);

        AuthResult AuthenticationForAdmLogin(string uId, string uPwd);
    }
}
