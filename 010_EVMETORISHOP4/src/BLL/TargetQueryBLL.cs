/*
 * Static front for sales targets over one shared TargetQueryDAL. It reads a target for an object,
 * period and target type, checks whether that key already exists, and inserts or updates targets.
 * It also checks that the object codes a target can be set for exist: branch, class, brand,
 * salesperson, operator and warehouse. ExistsSaleTarget lets a caller choose between
 * InsertSaleTarget and UpdateSaleTarget for the same key. Every method forwards its arguments to
 * the DAL unchanged and returns the DAL's result as is.
 */
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 销售目标：按目标类型（分店、类别、品牌、营业员、业务员、仓库）与期间（年、月）保存的销售与毛利目标
    /// </summary>
    public class TargetQueryBLL
    {
        /// <summary>
        /// One DAL instance is created when the class is first used, and every call to this static
        /// class shares it.
        /// </summary>
        private static readonly TargetQueryDAL _dal = new TargetQueryDAL();

        /// <summary>
        /// 某对象某期间（yearMonth 为 yyyy 或 yyyy-MM，timeType 1 年、0 月）某目标类型的销售目标，没有时为 null
        /// </summary>
        public static t_da_sale_target GetSaleTarget(string yearMonth, string codeId, string planType, string timeType)
        {
            // The DAL's result is returned untouched, so null means no target is stored for this
            // combination of period, object, target type and time type.
            return _dal.GetSaleTarget(yearMonth, codeId, planType, timeType);
        }

        /// <summary>
        /// 是否已有相同的销售目标（同对象、目标类型与期间）
        /// </summary>
        public static bool ExistsSaleTarget(string yearMonth, string codeId, string planType, string timeType)
        {
            return _dal.ExistsSaleTarget(yearMonth, codeId, planType, timeType);
        }

        /// <summary>
        /// 新增销售目标
        /// </summary>
        public static int InsertSaleTarget(t_da_sale_target model)
        {
            return _dal.InsertSaleTarget(model);
        }

        /// <summary>
        /// 修改销售目标的金额与备注
        /// </summary>
        public static int UpdateSaleTarget(t_da_sale_target model)
        {
            return _dal.UpdateSaleTarget(model);
        }

        /// <summary>
        /// 分店是否有效（存在、不是仓库、在登录机构可见的范围内）
        /// </summary>
        public static bool ExistsBranchNo(string branchNo, string loginBranchNo, string tradeType, bool isAreaOper, string operId)
        {
            // The branch, salesperson, operator and warehouse checks also take the login branch,
            // trade type, area-operator flag and operator id. Visibility is decided entirely by
            // the DAL; this layer adds no rule of its own.
            return _dal.ExistsBranchNo(branchNo, loginBranchNo, tradeType, isAreaOper, operId);
        }

        /// <summary>
        /// 类别是否存在
        /// </summary>
        public static bool ExistsCLS(string clsNo)
        {
            // Class and brand checks take no login context, so they test existence only and not
            // visibility.
            return _dal.ExistsCLS(clsNo);
        }

        /// <summary>
        /// 品牌是否存在
        /// </summary>
        public static bool ExistsBrand(string brandNo)
        {
            return _dal.ExistsBrand(brandNo);
        }

        /// <summary>
        /// 营业员是否有效（存在、属于登录机构可见的机构）
        /// </summary>
        public static bool ExistsSaleID(string saleId, string loginBranchNo, string tradeType, bool isAreaOper, string operId)
        {
            return _dal.ExistsSaleID(saleId, loginBranchNo, tradeType, isAreaOper, operId);
        }

        /// <summary>
        /// 业务员（操作员）是否有效（存在、属于登录机构可见的机构）
        /// </summary>
        public static bool ExistsOperator(string operatorId, string loginBranchNo, string tradeType, bool isAreaOper, string operId)
        {
            return _dal.ExistsOperator(operatorId, loginBranchNo, tradeType, isAreaOper, operId);
        }

        /// <summary>
        /// 仓库是否有效（存在、在登录机构可见的范围内）
        /// </summary>
        public static bool ExistsWarehouse(string branchNo, string loginBranchNo, string tradeType, bool isAreaOper, string operId)
        {
            return _dal.ExistsWarehouse(branchNo, loginBranchNo, tradeType, isAreaOper, operId);
        }
    }
}
