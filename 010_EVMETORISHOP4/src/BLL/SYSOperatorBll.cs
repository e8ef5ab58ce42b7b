/*
 * Business layer for operators. Most methods pass straight through to the operator data-access
 * object; data permissions, deletion and the detail-screen data add logic here. GetDataGrant
 * chooses between full access ("ALL") and a comma-joined list of granted codes, reading the
 * operator's data_grant flag through CommonDAL. DelOperator leaves its result text in the
 * AlterMessage property, so it must be read after the call on the same instance. SltInitData
 * assembles six tables from this DAL and from the brand and class business objects, in the fixed
 * order given in its summary.
 */
using System.Collections.Generic;
using System.Data;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 操作员
    /// </summary>
    public class SYSOperatorBll
    {
        /// <summary>
        /// DAL instance shared by every member of this class.
        /// </summary>
        private readonly SYSOperatorDAL _dal = new SYSOperatorDAL();

        /// <summary>
        /// 允许的商品类别，逗号分隔；"ALL" 为全部
        /// </summary>
        public string GetItemClsDataGrant(string operId)
        {
            // Data type "0" selects category grants; GetItemBrandDataGrant passes "1" for brands.
            return GetDataGrant(operId, "0");
        }

        /// <summary>
        /// 允许的品牌，逗号分隔；"ALL" 为全部
        /// </summary>
        public string GetItemBrandDataGrant(string operId)
        {
            return GetDataGrant(operId, "1");
        }

        /// <summary>
        /// 系统操作员 1001 与 data_grant 为 "1" 的操作员有全部数据权限
        /// </summary>
        private string GetDataGrant(string operId, string dataType)
        {
            // A null or empty id gives an empty string, meaning no grants. This is different from
            // "ALL".
            if (string.IsNullOrEmpty(operId))
            {
                return "";
            }
            // Thanks to the short-circuit ||, the data_grant flag is only read when the id is not
            // 1001. The 1001 comparison trims the id, but the DAL calls receive operId as given.
            if (operId.Trim() == "1001" || CommonDAL.GetOperatorValue(operId, "data_grant").Trim() == "1")
            {
                return "ALL";
            }
            List<string> list = new List<string>();
            foreach (DataRow row in _dal.GetDataGrant(operId, dataType).Rows)
            {
                list.Add(row["data_no"].ToString().Trim());
            }
            // Example: rows with data_no "01 " and "02" give "01,02". An operator without grant
            // rows gets an empty string.
            return string.Join(",", list);
        }

        /// <summary>
        /// 操作员名称，操作员不存在时为空串
        /// </summary>
        public string GetOperatorName(string operId)
        {
            return _dal.GetOperatorName(operId);
        }

        /// <summary>
        /// 删除等操作的结果提示
        /// </summary>
        public string AlterMessage { get; set; }

        /// <summary>
        /// 操作员的密码（已加密）是否为 pwd
        /// </summary>
        public bool ExistsPwd(string operId, string pwd)
        {
            return _dal.CountPwd(operId, pwd) > 0;
        }

        /// <summary>
        /// 修改操作员的登录密码（已加密）
        /// </summary>
        public bool UpdatePwd(string operId, string pwd)
        {
            return _dal.UpdatePwd(operId, pwd) > 0;
        }

        /// <summary>
        /// 按关键字查询操作员：编码、名称、机构、区域中含有 key
        /// </summary>
        public PagingBase SelectQurey(string key, PagingBase pageModel)
        {
            return _dal.SelectByKey(key, pageModel);
        }

        /// <summary>
        /// 全部操作员
        /// </summary>
        public PagingBase SelectAll(PagingBase pageModel)
        {
            // Empty role, area and branch mean no restriction, so SelectByTree returns every
            // operator.
            return _dal.SelectByTree("", "", "", pageModel);
        }

        /// <summary>
        /// 树节点下的操作员：有角色 roleId，或属于区域 areaNo，或属于机构 branchNo；空的条件不限
        /// </summary>
        public PagingBase TVSelect(string roleId, string areaNo, string branchNo, PagingBase pageModel)
        {
            return _dal.SelectByTree(roleId, areaNo, branchNo, pageModel);
        }

        /// <summary>
        /// 删除操作员及其角色与权限，结果提示放在 AlterMessage；系统管理员 1001 不能删除
        /// </summary>
        public bool DelOperator(string operId)
        {
            // The comparison trims, so " 1001 " is refused as well. AlterMessage is set before
            // returning so the caller has a message to show.
            if ((operId ?? "").Trim() == "1001")
            {
                AlterMessage = "系统管理员不能删除！";
                return false;
            }
            // Success means the DAL reported at least one affected row. The id is trimmed before
            // deletion.
            bool ok = _dal.Delete(operId.Trim()) > 0;
            // AlterMessage is overwritten on every call, so it always reflects the latest
            // deletion.
            AlterMessage = ok ? "删除成功！" : "删除失败！";
            return ok;
        }

        /// <summary>
        /// 把操作员 operId 的角色与权限复制给 operIds 中的操作员
        /// </summary>
        public bool CopyOperRightForMuti(string operId, string[] operIds)
        {
            // True if any row was written. With several target operators, this does not show
            // whether each one received the rights.
            return _dal.CopyRight(operId, operIds) > 0;
        }

        /// <summary>
        /// 除 operId 外的操作员：oper_id、oper_name
        /// </summary>
        public DataTable SelectOperators(string operId)
        {
            return _dal.GetOthers(operId);
        }

        /// <summary>
        /// 解除操作员在本店铺（token，GlobalContext.PublicShopCodeToken）下的微营销扫码绑定，解除了返回 true
        /// </summary>
        public bool ReleaseWeiXinBindingOfScan(string operId, string token)
        {
            return _dal.ReleaseScanBinding(operId, token) > 0;
        }

        /// <summary>
        /// 新增操作员及其角色、数据权限、计算机权限（一个事务）
        /// </summary>
        public bool InsertOperator(t_sys_operator oper, DataTable roles, DataTable dataGrant, DataTable macGrant)
        {
            return _dal.Insert(oper, roles, dataGrant, macGrant) > 0;
        }

        /// <summary>
        /// 修改操作员，替换其角色、数据权限（类型 dataType：0 类别 1 品牌）、计算机权限（一个事务）
        /// </summary>
        public bool UpdateOperator(t_sys_operator oper, string operId, DataTable roles, DataTable dataGrant, DataTable macGrant, string dataType)
        {
            return _dal.Update(oper, operId, roles, dataGrant, macGrant, dataType) > 0;
        }

        /// <summary>
        /// 操作员全部数据权限：data_type、data_no
        /// </summary>
        public DataTable SelectDataGrantByOperId(string operId)
        {
            return _dal.GetDataGrantList(operId);
        }

        /// <summary>
        /// 操作员详细界面的初始数据：0 数据权限（data_type、data_no），1 计算机权限（mac_addr），2 全部计算机（mac_id、mac_name、mac_addr），
        /// 3 数据权限类型（没有数据权限时无行），4 一级品牌，5 一级类别（4、5 的列同 BDItemBrandBll.SelectOneItemBrand、BDItemClsBll.SelectOneItemCls）
        /// </summary>
        public DataSet SltInitData(string operId)
        {
            // The order of Tables.Add fixes the indices 0 to 5 described in the summary; inserting
            // a table in between shifts every later index.
            DataSet ds = new DataSet();
            ds.Tables.Add(_dal.GetDataGrantList(operId));
            ds.Tables.Add(_dal.GetOperMacs(operId));
            ds.Tables.Add(_dal.GetMacs());
            ds.Tables.Add(_dal.GetDataGrantType(operId));
            // New brand and class business objects are created on each call to supply tables 4 and
            // 5.
            ds.Tables.Add(new BDItemBrandBll().SelectOneItemBrand());
            ds.Tables.Add(new BDItemClsBll().SelectOneItemCls());
            return ds;
        }

        /// <summary>
        /// 操作员的全部字段
        /// </summary>
        public DataTable SelectOperatorById(string operId)
        {
            return _dal.GetById(operId);
        }

        /// <summary>
        /// 操作员拥有该角色的行：oper_id、role_id（没有时无行）
        /// </summary>
        public DataTable SelectOperatorRole(string operId, string roleId)
        {
            return _dal.GetOperatorRole(operId, roleId);
        }

        /// <summary>
        /// 操作员的角色：role_id、role_name
        /// </summary>
        public DataTable SelectOperRolesByOperId(string operId)
        {
            return _dal.GetOperRoles(operId);
        }

        /// <summary>
        /// 操作员的区域：编码、名称
        /// </summary>
        public DataTable SelectOperAreaByOperId(string operId)
        {
            return _dal.GetOperArea(operId);
        }

        /// <summary>
        /// 操作员的机构：编码、名称
        /// </summary>
        public DataTable SelectBranchByOperId(string operId)
        {
            return _dal.GetOperBranch(operId);
        }

        /// <summary>
        /// 操作员数据权限的类型：0 类别、1 品牌，没有数据权限时为 "All"
        /// </summary>
        public string SelectDataGrantTypeByOperId(string operId)
        {
            DataTable dt = _dal.GetDataGrantType(operId);
            // No row and a DBNull first cell both give "All" (mixed case, unlike the "ALL" from
            // GetDataGrant). Otherwise the first column is returned trimmed, e.g. "0" or "1".
            return dt.Rows.Count == 0 || dt.Rows[0][0] == System.DBNull.Value ? "All" : dt.Rows[0][0].ToString().Trim();
        }

        /// <summary>
        /// 保存增值功能的特殊注册信息（t_sys_special_reg：锁号、账套、功能号一行，再注册时覆盖）
        /// </summary>
        public void SaveRegInfo(string lockKey, string dbName, string funcId, string regInfo)
        {
            _dal.SaveRegInfo(lockKey, dbName, funcId, regInfo);
        }

        /// <summary>
        /// 操作员是否存在且未停用
        /// </summary>
        public bool Exists(string operId)
        {
            // Existence and the not-disabled check are both decided in the DAL.
            return _dal.ExistsActive(operId);
        }
    }
}
