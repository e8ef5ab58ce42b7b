namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 供应商、客户（t_bd_supcust_info）：界面由供应商表的行转成的对象
    /// </summary>
    public class t_bd_supcust_info
    {
        /// <summary>编码</summary>
        public string supcust_no { get; set; }

        /// <summary>S 供应商，C 客户</summary>
        public string supcust_flag { get; set; }

        /// <summary>名称</summary>
        public string sup_name { get; set; }

        /// <summary>所属机构（总部的为 "0000"，加盟商的为其机构号）</summary>
        public string branch_grant { get; set; }
    }
}
