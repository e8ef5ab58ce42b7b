namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 保存操作员前的检查参数（SYSRoleBll.SaveOperaterCheck），值都是字符串
    /// </summary>
    public class SaveCheckParams
    {
        /// <summary>
        /// 角色
        /// </summary>
        public string role_id { get; set; }

        /// <summary>
        /// 区域
        /// </summary>
        public string branch_clsno { get; set; }

        /// <summary>
        /// 机构标志
        /// </summary>
        public string branch_flag { get; set; }

        /// <summary>
        /// 机构
        /// </summary>
        public string branch_no { get; set; }

        /// <summary>
        /// 是否关联营销员：1 是
        /// </summary>
        public string isCheckSaleMan { get; set; }

        /// <summary>
        /// 营销员
        /// </summary>
        public string sale_id { get; set; }

        /// <summary>
        /// 服装超市模式：1 是
        /// </summary>
        public string IsSupermarketMode { get; set; }

        /// <summary>
        /// 项目角色：1 是
        /// </summary>
        public string isProjectRole { get; set; }

        /// <summary>
        /// 列设置来源操作员
        /// </summary>
        public string oper_id { get; set; }

        /// <summary>
        /// 是否指定了列设置来源操作员：1 是
        /// </summary>
        public string srcOperId { get; set; }

        /// <summary>
        /// 要保存的操作员编码
        /// </summary>
        public string new_oper_id { get; set; }

        /// <summary>
        /// 界面状态：ADD 新增，Modify 修改
        /// </summary>
        public string currOper { get; set; }
    }
}
