using System;

namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 盘点批号（表 t_im_check_init，单据类型 PD）：申请的盘点范围、仓库与状态
    /// </summary>
    public class t_im_check_init : EVMETOR.ESHOP5.Entity.t_im_check_init
    {
        /// <summary>盘点范围：0 全场，1 单品，2 类别，3 品牌（EVMETOR.Common.CheckRange）</summary>
        public string oper_range { get; set; }

        /// <summary>申请人</summary>
        public string oper_id { get; set; }

        /// <summary>申请时间</summary>
        public DateTime oper_date { get; set; }

        /// <summary>申请机构</summary>
        public string branch_flag { get; set; }

        /// <summary>盘点仓库</summary>
        public string branch_no { get; set; }

        /// <summary>类别盘点的类别、品牌盘点的品牌，逗号分隔</summary>
        public string check_cls { get; set; }

        /// <summary>审核标志：0 未审核，1 已审核</summary>
        public string approve_flag { get; set; }

        /// <summary>盘点开始时间（库存快照的时间）</summary>
        public DateTime start_time { get; set; }

        /// <summary>结束标志：0 未结束，1 已结束</summary>
        public string com_flag { get; set; }

        /// <summary>打印次数</summary>
        public int print_num { get; set; }

        /// <summary>备注</summary>
        public string memo { get; set; }
    }
}
