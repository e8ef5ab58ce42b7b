/*
 * Loads a t_sys_operator by id and reports whether an operator is blocked or holds a project role.
 */
using EVMETOR.ESHOP5.Entity;

namespace EVMETOR.ESHOP5.Domain.Admin.Contract
{
    public interface IOperService
    {
        t_sys_operator GetOperator(string operId);

        bool CheckIsBlockUp(t_sys_operator oper);

        bool CheckIsProjectRole(string operId);

    }
}
