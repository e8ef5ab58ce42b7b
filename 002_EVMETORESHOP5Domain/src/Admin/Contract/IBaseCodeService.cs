using System.Collections.Generic;
using EVMETOR.ESHOP5.Entity;

namespace EVMETOR.ESHOP5.Domain.Admin.Contract {
    /// <summary>
    /// 基本代码
    /// Looks up base code rows by type number and code id.
    /// </summary>
    public interface IBaseCodeService {
        /// <summary>
        /// 获取基本代码实体
        /// </summary>
        /// <param name="typeNo">类型编号</param>
        /// <param name="codeId">具体编号</param>
        /// <returns></returns>
        t_bd_base_code GetBaseCode(string typeNo, string codeId);

        /// <summary>
        /// 供应链模式
        /// </summary>
        /// <returns></returns>
        IList<t_bd_base_code> GetSupplyDistModes();
    }
}
