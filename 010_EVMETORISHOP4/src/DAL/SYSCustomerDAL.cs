/*
 * Reads, inserts and updates a branch's company-information row in t_sys_customer. One column list
 * feeds both the select and the insert. One parameter builder feeds both the insert and the
 * update, so all three statements stay in step when a column is added.
 */
using System.Data;
using System.Data.SqlClient;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 公司基础信息（t_sys_customer）
    /// </summary>
    public class SYSCustomerDAL
    {
        /// <summary>
        /// The insert binds values by position against this list, so a new column must go here, in
        /// the values clause and in Parameters, at matching places.
        /// </summary>
        private const string Columns = "branch_no, name, man, zip, tel, fax, address, email, acct_no, acct_back, tax_no, acct_name";

        /// <summary>
        /// 机构的公司信息行，没有时为 null
        /// </summary>
        public DataRow GetRow(string branchNo)
        {
            DataTable dt = DbHelperSQL.Query("select " + Columns + " from t_sys_customer where branch_no = @branch_no",
                new SqlParameter("@branch_no", branchNo ?? ""));
            // If several rows match, only the first is returned.
            return dt.Rows.Count > 0 ? dt.Rows[0] : null;
        }

        /// <summary>
        /// 新增一行，返回影响行数
        /// </summary>
        public int Insert(t_sys_customer cus)
        {
            return DbHelperSQL.ExecuteSql("insert into t_sys_customer (" + Columns + ") values (@branch_no, @name, @man, @zip, @tel, @fax, " +
                "@address, @email, @acct_no, @acct_back, @tax_no, @acct_name)", Parameters(cus));
        }

        /// <summary>
        /// 修改机构的一行，返回影响行数
        /// </summary>
        public int Update(t_sys_customer cus)
        {
            return DbHelperSQL.ExecuteSql("update t_sys_customer set name = @name, man = @man, zip = @zip, tel = @tel, fax = @fax, " +
                "address = @address, email = @email, acct_no = @acct_no, acct_back = @acct_back, tax_no = @tax_no, acct_name = @acct_name " +
                "where branch_no = @branch_no", Parameters(cus));
        }

        private static SqlParameter[] Parameters(t_sys_customer cus)
        {
            return new[]
            {
                Value("@branch_no", cus.branch_no), Value("@name", cus.name), Value("@man", cus.man), Value("@zip", cus.zip),
                Value("@tel", cus.tel), Value("@fax", cus.fax), Value("@address", cus.address), Value("@email", cus.email),
                Value("@acct_no", cus.acct_no), Value("@acct_back", cus.acct_back), Value("@tax_no", cus.tax_no),
                Value("@acct_name", cus.acct_name)
            };
        }

        private static SqlParameter Value(string name, string value)
        {
            // A null field becomes DBNull, so the column is written as SQL NULL.
            return new SqlParameter(name, (object)value ?? System.DBNull.Value);
        }
    }
}
