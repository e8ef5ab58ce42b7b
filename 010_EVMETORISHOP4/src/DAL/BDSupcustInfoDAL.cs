using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using EVMETOR.Common;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 供应商、客户（t_bd_supcust_info）：supcust_flag 'S' 为供应商
    /// </summary>
    public class BDSupcustInfoDAL
    {
        /// <summary>
        /// 机构可用的供应商：supcust_no、sup_name、supcust_clsno（区域）、item_cls_no
        /// </summary>
        /// <param name="supNo">只取此供应商，空为不限</param>
        /// <param name="branchNos">可用机构，空为不限；限定时取未指定机构（branch_grant 为空）或 branch_grant 中有其一的供应商</param>
        /// <param name="srchKey">编码或名称中的文字，空为不限</param>
        public DataTable SelectSupByBranch(string supNo, List<string> branchNos, string srchKey)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            string sql = "select supcust_no, sup_name, supcust_clsno, item_cls_no from t_bd_supcust_info where supcust_flag = 'S'";
            if (!string.IsNullOrEmpty(supNo))
            {
                sql += " and supcust_no = @sup_no";
                parameters.Add(new SqlParameter("@sup_no", supNo.Trim()));
            }
            if (branchNos != null)
            {
                List<string> terms = new List<string>();
                terms.Add("isnull(branch_grant, '') = ''");
                for (int i = 0; i < branchNos.Count; i++)
                {
                    terms.Add("charindex(@branch" + i + ", branch_grant) > 0");
                    parameters.Add(new SqlParameter("@branch" + i, branchNos[i]));
                }
                sql += " and (" + string.Join(" or ", terms) + ")";
            }
            if (!string.IsNullOrEmpty(srchKey))
            {
                sql += " and (supcust_no like @key or sup_name like @key)";
                parameters.Add(new SqlParameter("@key", "%" + srchKey.Trim() + "%"));
            }
            return DbHelperSQL.Query(sql + " order by supcust_no", parameters.ToArray());
        }

        /// <summary>
        /// 编码 supcustNo、类型 flag 的供应商/客户是否存在；branchNos 不为 null 时还须未指定机构（branch_grant 为空）或 branch_grant 中有其一
        /// </summary>
        public bool ExistsByBranch(string supcustNo, string flag, List<string> branchNos)
        {
            List<SqlParameter> parameters = new List<SqlParameter>
            {
                new SqlParameter("@supcust_no", (supcustNo ?? "").Trim()),
                new SqlParameter("@flag", (flag ?? "").Trim())
            };
            string sql = "select count(1) from t_bd_supcust_info where supcust_no = @supcust_no and supcust_flag = @flag";
            if (branchNos != null)
            {
                List<string> terms = new List<string> { "isnull(branch_grant, '') = ''" };
                for (int i = 0; i < branchNos.Count; i++)
                {
                    terms.Add("charindex(@branch" + i + ", branch_grant) > 0");
                    parameters.Add(new SqlParameter("@branch" + i, branchNos[i]));
                }
                sql += " and (" + string.Join(" or ", terms) + ")";
            }
            return DbHelperSQL.GetSingle(sql, parameters.ToArray()).TryInt() > 0;
        }

        /// <summary>
        /// 供应商名称，不存在时为空串
        /// </summary>
        public string GetSupName(string supcustNo)
        {
            object name = DbHelperSQL.GetSingle("select sup_name from t_bd_supcust_info where supcust_no = @supcust_no and supcust_flag = 'S'",
                new SqlParameter("@supcust_no", (supcustNo ?? "").Trim()));
            return name == null ? "" : name.ToString().Trim();
        }

        /// <summary>
        /// 供应商的经营方式 sale_way（A 购销 B 代销 C 联营 D 租赁 F 扣率代销）与扣率 discount；不存在时为空表
        /// </summary>
        public DataTable GetSaleWay(string supcustNo)
        {
            return DbHelperSQL.Query("select sale_way, discount from t_bd_supcust_info where supcust_no = @supcust_no and supcust_flag = 'S'",
                new SqlParameter("@supcust_no", (supcustNo ?? "").Trim()));
        }

        /// <summary>
        /// 编码为 supcustNo、类型 supcust_flag 为 supcustFlag 的往来单位是否存在
        /// </summary>
        public bool Exists(string supcustNo, string supcustFlag)
        {
            object count = DbHelperSQL.GetSingle("select count(1) from t_bd_supcust_info where supcust_no = @supcust_no and supcust_flag = @supcust_flag",
                new SqlParameter("@supcust_no", (supcustNo ?? "").Trim()), new SqlParameter("@supcust_flag", supcustFlag ?? ""));
            return System.Convert.ToInt32(count) > 0;
        }

        /// <summary>
        /// 往来单位的业务：单据（t_im_sheet_master 的 sheet_no）与库存流水（t_im_flow 的 voucher_no）
        /// </summary>
        public DataTable SelectBusiness(string supcustNo)
        {
            return DbHelperSQL.Query("select sheet_no from t_im_sheet_master where supcust_no = @supcust_no " +
                "union all select voucher_no from t_im_flow where supcust_no = @supcust_no", new SqlParameter("@supcust_no", (supcustNo ?? "").Trim()));
        }

        /// <summary>
        /// 编码为 supcustNo 的往来单位行数（供应商与客户都算）
        /// </summary>
        public int CountByNo(string supcustNo)
        {
            object count = DbHelperSQL.GetSingle("select count(1) from t_bd_supcust_info where supcust_no = @supcust_no",
                new SqlParameter("@supcust_no", (supcustNo ?? "").Trim()));
            return System.Convert.ToInt32(count);
        }
    }
}
