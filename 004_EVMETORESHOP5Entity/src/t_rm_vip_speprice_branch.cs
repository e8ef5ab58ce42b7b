/*
 * Links a special-price sheet to a branch; the (sheet_no, branch_no) key lets one sheet list many
 * branches, each only once.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// t_rm_vip_speprice_branch
    /// </summary>
    [Serializable]
    public class t_rm_vip_speprice_branch : BaseEntity
    {
        [Key]
        [Column(Order = 0)]
        public string sheet_no { get; set; }

        [Key]
        [Column(Order = 1)]
        public string branch_no { get; set; }
    }
}
