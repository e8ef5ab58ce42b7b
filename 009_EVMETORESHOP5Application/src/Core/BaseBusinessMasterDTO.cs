/*
 * Carries the header fields of a business document: sheet and transaction numbers, branch,
 * operator, operation and work dates, approval flag, order status, total amount, memo and a
 * time_stamp byte array, with dates and amount nullable.
 */
using System;

namespace EVMETOR.ESHOP5.Application.Core
{
    /// <summary>
    /// 业务单据表头，字段与 BaseBusinessMaster 同名
    /// </summary>
    public class BaseBusinessMasterDTO
    {
        public string sheet_no { get; set; }
        public string trans_no { get; set; }
        public string branch_no { get; set; }
        public string oper_id { get; set; }
        public DateTime? oper_date { get; set; }
        public DateTime? work_date { get; set; }
        public string approve_flag { get; set; }
        public string order_status { get; set; }
        public decimal? sheet_amt { get; set; }
        public string memo { get; set; }
        public byte[] time_stamp { get; set; }
    }
}
