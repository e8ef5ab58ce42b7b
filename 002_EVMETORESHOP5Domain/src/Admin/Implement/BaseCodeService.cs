/*
 * Reads base code rows through an EvmetorRepository that each service instance creates for itself.
 * GetBaseCode matches by type number and code id, and GetSupplyDistModes returns every row whose
 * type is "SW".
 */
using System.Collections.Generic;
using System.Linq;
using EVMETOR.ESHOP5.Domain.Admin.Contract;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Infrastructure.Repositories;

namespace EVMETOR.ESHOP5.Domain.Admin.Implement {
    /// <summary>
    /// 基本代码
    /// </summary>
    public class BaseCodeService : IBaseCodeService {
        #region 实例化调用

        private EvmetorRepository _rep = new EvmetorRepository();

        #endregion

        #region 公共方法
        /// <summary>
        /// 获取基本代码实体
        /// </summary>
        /// <param name="typeNo">类型编号</param>
        /// <param name="codeId">具体编号</param>
        /// <returns></returns>
        public t_bd_base_code GetBaseCode(string typeNo, string codeId) {
            // Both arguments are trimmed before comparing. FirstOrDefault yields null when no row
            // matches, and because no ordering is applied, which of several matching rows comes
            // back is not fixed.
            return _rep.t_bd_base_code.Where(e => e.type_no == typeNo.Trim() && e.code_id == codeId.Trim())
                .FirstOrDefault();
        }

        /// <summary>
        /// 供应链模式
        /// </summary>
        /// <returns></returns>
        public IList<t_bd_base_code> GetSupplyDistModes() {
            return _rep.t_bd_base_code.Where(e => e.type_no == "SW").ToList();
        }
        #endregion
    }
}
