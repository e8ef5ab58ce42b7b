/*
 * Report controller base for grouped summary reports; it adds nothing and passes the report
 * service to BaseReportController.
 */
using EVMETOR.ESHOP5.Application.Core;

namespace EVMETOR.ESHOP5.WebApi
{
    /// <summary>
    /// 分组汇总报表的控制器基类：动作与报表相同，分组与汇总由报表的 SQL 给出
    /// </summary>
    public abstract class BaseGroupReportController<TDTO> : BaseReportController<TDTO> where TDTO : new()
    {
        protected BaseGroupReportController(BaseReportAppService<TDTO> reportAS) : base(reportAS)
        {
        }
    }
}
