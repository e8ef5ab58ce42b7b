/*
 * Business layer for a branch's company profile. SelectCustomer maps the one data-layer row into
 * t_sys_customer through Text. Insert and Update pass the model through and return the
 * affected-row count.
 */
using System.Data;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 公司基础信息
    /// </summary>
    public class SYSCustomerBll
    {
        private readonly SYSCustomerDAL _dal = new SYSCustomerDAL();

        /// <summary>
        /// 机构的公司信息，没有时为 null
        /// </summary>
        public t_sys_customer SelectCustomer(string branchNo)
        {
            DataRow row = _dal.GetRow(branchNo);
            // A missing row yields null rather than an empty model, so null tells a branch without
            // a profile apart from one whose fields are all blank.
            if (row == null)
            {
                return null;
            }
            return new t_sys_customer
            {
                branch_no = Text(row, "branch_no"),
                name = Text(row, "name"),
                man = Text(row, "man"),
                zip = Text(row, "zip"),
                tel = Text(row, "tel"),
                fax = Text(row, "fax"),
                address = Text(row, "address"),
                email = Text(row, "email"),
                acct_no = Text(row, "acct_no"),
                acct_back = Text(row, "acct_back"),
                tax_no = Text(row, "tax_no"),
                acct_name = Text(row, "acct_name")
            };
        }

        /// <summary>
        /// 新增公司信息，返回影响行数
        /// </summary>
        public int Insert(t_sys_customer cus)
        {
            return _dal.Insert(cus);
        }

        /// <summary>
        /// 修改公司信息（按机构），返回影响行数
        /// </summary>
        public int Update(t_sys_customer cus)
        {
            return _dal.Update(cus);
        }

        /// <summary>
        /// Turns DBNull into "" so no model field comes back null from a database null; values are
        /// not trimmed.
        /// </summary>
        private static string Text(DataRow row, string column)
        {
            return row[column] == System.DBNull.Value ? "" : row[column].ToString();
        }
    }
}
