/*
 * Plain data row of seven fields recording a login: operator identifiers and name, a status, IP
 * and prefecture strings, and a login time.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    public class loginlogs : BaseEntity
    {
        public  string oper_guid  { get; set; } // oper_guid
        public  string oper_id  { get; set; } // oper_id
        /// <summary>
        /// Non-nullable, so an unset value holds DateTime.MinValue.
        /// </summary>
        public  DateTime logindate  { get; set; } // logindate
        public  string ip  { get; set; } // ip
        public  string  prefecture  { get; set; } // prefecture
        public  string oper_name { get; set; } // oper_name
        public  string oper_status { get; set; } // oper_status
    }
}
