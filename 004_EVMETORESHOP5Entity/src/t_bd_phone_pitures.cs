using System;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 实体类t_bd_phone_pitures 。(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class t_bd_phone_pitures
    {
        /// <summary>
        /// Unlike the other entity classes here, this one is [Serializable], does not derive from
        /// BaseEntity and has no key attribute; Id is a plain string.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 图片名称
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 显示排序
        /// </summary>
        public string position { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int sort { get; set; }

        /// <summary>
        /// 图片路径
        /// </summary>
        public string pitures_path { get; set; }

        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime? oper_date { get; set; }

        /// <summary>
        /// 操作人
        /// </summary>
        public string oper_id { get; set; }
    }
}
