using System;

namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 礼券（券套）类型的设置（表 t_rm_giftcert_baseinfo）；新建时的缺省值见构造函数
    /// </summary>
    public class t_rm_giftcert_baseinfo
    {
        public t_rm_giftcert_baseinfo()
        {
            cert_code = "";
            send_status = "1";
            memo = "";
            cert_type = "1";
            validity_type = "1";
            week = "1111111";
            limit_sendbranch = "0";
            limit_usebranch = "0";
            limit_goods = "0";
            limit_goodstype = "I";
            cert_clsno = "00";
            oper_id = "";
        }

        /// <summary>
        /// 券套编码（四位）
        /// </summary>
        public string cert_code { get; set; }

        /// <summary>
        /// 发放状态：1 允许发放，0 停止发放
        /// </summary>
        public string send_status { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string memo { get; set; }

        /// <summary>
        /// 券类型：1 金额券（面额为元），2 折扣券（面额为折，不大于 1）
        /// </summary>
        public string cert_type { get; set; }

        /// <summary>
        /// 面额
        /// </summary>
        public decimal cert_amt { get; set; }

        /// <summary>
        /// 预发数量，0 为不限
        /// </summary>
        public int pre_nums { get; set; }

        /// <summary>
        /// 有效期类型：1 固定日期（begin_date 至 end_date），2 领券后第 start_day 日起 validity_day 日内有效
        /// </summary>
        public string validity_type { get; set; }

        public DateTime? begin_date { get; set; }

        public DateTime? end_date { get; set; }

        public int start_day { get; set; }

        public int validity_day { get; set; }

        /// <summary>
        /// 可用的星期：七位，周一在前，1 为可用
        /// </summary>
        public string week { get; set; }

        /// <summary>
        /// 限定发放门店（1 是），门店见 t_rm_giftcert_sendbranch
        /// </summary>
        public string limit_sendbranch { get; set; }

        /// <summary>
        /// 限定使用门店（1 是），门店见 t_rm_giftcert_usebranch
        /// </summary>
        public string limit_usebranch { get; set; }

        /// <summary>
        /// 限定使用商品范围（1 是），范围见 t_rm_giftcert_goods
        /// </summary>
        public string limit_goods { get; set; }

        /// <summary>
        /// 限定商品范围的类型：I 商品，C 类别（最大类），B 品牌（最大类）
        /// </summary>
        public string limit_goodstype { get; set; }

        /// <summary>
        /// 会员每日限用张数，0 为不限
        /// </summary>
        public int limituse_day { get; set; }

        /// <summary>
        /// 会员每日限领张数，0 为不限
        /// </summary>
        public int limitget_day { get; set; }

        /// <summary>
        /// 会员限领总张数，0 为不限
        /// </summary>
        public int limitget_all { get; set; }

        /// <summary>
        /// 满多少金额可用
        /// </summary>
        public decimal consume_amt { get; set; }

        /// <summary>
        /// 一次消费可同时使用的张数
        /// </summary>
        public int limit_use_num { get; set; }

        /// <summary>
        /// 卡券类别（t_rm_giftcert_cls）
        /// </summary>
        public string cert_clsno { get; set; }

        public string oper_id { get; set; }
    }
}
