/*
 * Marketing plan header together with its member, gift-item and certificate lists, with each line
 * tied to the plan by plan_no. Clone produces a copy whose three lists and their elements are new
 * objects, so a plan can be duplicated and edited without changing the original. Scalar fields are
 * copied by value, and strings are shared but immutable.
 */
using System;
using System.Collections.Generic;

namespace EVMETOR.ISHOP4.MODEL.Vip
{
    /// <summary>
    /// 会员营销方案（t_vip_mk_plan_master）：方案号、名称、备注、类型（1 新会员、2 生命周期、3 生日、4 沉睡、5 群、9 自定义）、
    /// 筛选条件 find_cond（JSON；群方案为群编号列表）、赠送类型 send_type（四位 0/1：商品、礼券、金额、文本）、赠品数量、
    /// 赠送金额、营销文本、赠品有效期、审核标志及制单、审核、终止信息；vips、items、certs 为方案的会员、赠品和礼券
    /// </summary>
    [Serializable]
    public class t_vip_mk_plan_master : ICloneable
    {
        public string plan_no { get; set; }
        public string plan_name { get; set; }
        public string plan_memo { get; set; }
        public string Plan_type { get; set; }
        public string find_cond { get; set; }
        public string send_type { get; set; }
        public int? send_num { get; set; }
        public decimal? send_amt { get; set; }
        public string send_content { get; set; }
        public string Cert_code { get; set; }
        public DateTime? Send_begin_date { get; set; }
        public DateTime? Send_end_date { get; set; }
        public string approve_flag { get; set; }
        public string branch_flag { get; set; }
        public string oper_man { get; set; }
        public string oper_name { get; set; }
        public DateTime? oper_date { get; set; }
        public string confirm_man { get; set; }
        public string confirm_name { get; set; }
        public DateTime? confirm_date { get; set; }
        public string stop_manname { get; set; }
        public DateTime? stop_date { get; set; }
        public List<t_vip_mk_plan_vip> vips { get; set; }
        public List<t_vip_mk_plan_item> items { get; set; }
        public List<t_vip_mk_plan_cert> certs { get; set; }

        /// <summary>
        /// 复制方案（会员、赠品、礼券列表各自复制一份）
        /// </summary>
        public object Clone()
        {
            // MemberwiseClone copies every field, including the list references. The next three
            // lines replace those references with new lists.
            t_vip_mk_plan_master copy = (t_vip_mk_plan_master)MemberwiseClone();
            // ConvertAll builds a new list of cloned elements, and a null list stays null. For
            // example, a plan with 3 vips gives a copy holding 3 new t_vip_mk_plan_vip objects.
            copy.vips = vips == null ? null : vips.ConvertAll(v => (t_vip_mk_plan_vip)v.Clone());
            copy.items = items == null ? null : items.ConvertAll(v => (t_vip_mk_plan_item)v.Clone());
            copy.certs = certs == null ? null : certs.ConvertAll(v => (t_vip_mk_plan_cert)v.Clone());
            return copy;
        }
    }
}
