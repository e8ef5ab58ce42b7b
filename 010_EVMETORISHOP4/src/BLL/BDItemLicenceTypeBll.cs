/*
 * Business layer for licence types. Each public method forwards its arguments to one
 * BDItemLicenceTypeDAL call and returns that call's result unchanged. It adds no validation,
 * caching or transaction of its own, so any rule about duplicates or missing rows lives in the DAL
 * or the caller.
 */
using System.Data;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 证照类型
    /// </summary>
    public class BDItemLicenceTypeBll
    {
        private readonly BDItemLicenceTypeDAL _dal = new BDItemLicenceTypeDAL();

        /// <summary>
        /// 编号为 typeNo 的证照类型：type_no、type_name、memo
        /// </summary>
        public DataTable Select(string typeNo)
        {
            return _dal.Select(typeNo);
        }

        /// <summary>
        /// 类型编号是否已存在
        /// </summary>
        public bool Exists(t_bd_licence_type model)
        {
            // Only type_no is passed on, so the other fields of the model play no part in the
            // check.
            return _dal.Exists(model.type_no);
        }

        /// <summary>
        /// 新增证照类型，返回影响行数
        /// </summary>
        public int Insert(t_bd_licence_type model)
        {
            return _dal.Insert(model);
        }

        /// <summary>
        /// 修改证照类型的名称与备注，返回影响行数
        /// </summary>
        public int Update(t_bd_licence_type model)
        {
            return _dal.Update(model);
        }

        /// <summary>
        /// 品牌的证照类型：type_no、type_name（品牌未设证照类型时为空表）
        /// </summary>
        public DataTable GetLicenceTypeByBrand(string brand)
        {
            return _dal.GetLicenceTypeByBrand(brand);
        }
    }
}
