/*
 * Pairs a branch_no with a branch_sub and gives the pair a nullable short branch_level; none of
 * the three properties is marked as a key.
 */
using EVMETOR.ESHOP5.Common;
using System.ComponentModel.DataAnnotations;
using EVMETOR.ESHOP5.Common.Attributes;
using System.ComponentModel.DataAnnotations.Schema;


namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 实体类t_bd_branch_level 。(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    public class t_bd_branch_level : BaseEntity
    {
        public string branch_no { get; set; }

        public string branch_sub { get; set; }

        public short? branch_level { get; set; }
    }
}
