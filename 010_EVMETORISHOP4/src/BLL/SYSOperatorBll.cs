using System.Collections.Generic;
using System.Data;
using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 操作员
    /// </summary>
    public class SYSOperatorBll
    {
        private readonly SYSOperatorDAL _dal = new SYSOperatorDAL();

        /// <summary>
        /// 允许的商品类别，逗号分隔；"ALL" 为全部
        /// </summary>
        public string GetItemClsDataGrant(string operId)
        {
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
            if (string.IsNullOrEmpty(operId))
            {
                return "";
            }
            if (operId.Trim() == "1001" || CommonDAL.GetOperatorValue(operId, "data_grant").Trim() == "1")
            {
                return "ALL";
            }
            List<string> list = new List<string>();
            foreach (DataRow row in _dal.GetDataGrant(operId, dataType).Rows)
            {
                list.Add(row["data_no"].ToString().Trim());
            }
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
        /// 操作员的全部字段
        /// </summary>
        public DataTable SelectOperatorById(string operId)
        {
            return _dal.GetById(operId);
        }

        /// <summary>
        /// 操作员是否存在且未停用
        /// </summary>
        public bool Exists(string operId)
        {
            return _dal.ExistsActive(operId);
        }
    }
}
