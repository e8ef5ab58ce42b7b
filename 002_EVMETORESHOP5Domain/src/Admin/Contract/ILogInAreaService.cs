/*
 * Checks a user id and password against a login branch and returns an AuthResult.
 */
namespace EVMETOR.ESHOP5.Domain.Admin.Contract
{
    public interface ILogInAreaService
    {
        AuthResult Authentication(string uId, string uPwd, string loginBranch);
    }
}
