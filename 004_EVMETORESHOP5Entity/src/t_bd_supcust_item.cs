/*
 * Maps one item-to-supplier link with agreed, ceiling, floor and last prices, plus free-text and
 * numeric slots.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 未分类
    /// </summary>
    public class t_bd_supcust_item : BaseEntity
    {
        /// <summary>
        /// The key has three parts: item_no, supcust_no and supcust_flag. supcust_flag is declared
        /// last in the class but has Column Order 2, so an item may link once to each
        /// number-and-flag pair.
        /// </summary>
        [Key, Column(Order = 0)]
        public string item_no { get; set; }

        [Key, Column(Order = 1)]
        public string supcust_no { get; set; }

        public decimal? appointed_price { get; set; }

        public decimal? top_price { get; set; }

        public decimal? bottom_price { get; set; }

        public decimal? last_price { get; set; }

        public string sale_way { get; set; }

        public DateTime? contract_date { get; set; }

        public string memo { get; set; }

        public string other1 { get; set; }

        public string other2 { get; set; }

        public string other3 { get; set; }

        public decimal? num1 { get; set; }

        public decimal? num2 { get; set; }

        public decimal? num3 { get; set; }

        public string direct_flag { get; set; }

        public string default_flag { get; set; }

        [Key, Column(Order = 2)]
        public string supcust_flag { get; set; }

    }
}
