using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 会员标签(rm_vip_info_tag) 
    /// </summary>
    [Serializable]
    public class t_rm_vip_info_tag : BaseEntity
    {
        /// <summary>
        /// 会员编号 
        /// </summary>		
        [Key, Column(Order = 0)]
        public string card_id
        {
            // card_id and tag_id together link one member to one tag and form the key.
            get;
            set;
        }
        /// <summary>
        /// 标签编号 
        /// </summary>		
        [Key, Column(Order = 1)]
        public string tag_id
        {
            get;
            set;
        }
        /// <summary>
        /// 操作人员 
        /// </summary>		
        public string oper_id
        {
            get;
            set;
        }
        /// <summary>
        /// 操作日期 
        /// </summary>		
        public DateTime? oper_date
        {
            get;
            set;
        }
    }
}
