/*
 * Plain data object for one operation record: flow, product and operation type, a lock key,
 * client, customer, area, agent, branch, operator, role and the operation time.
 */
using EVMETOR.ESHOP5.Common;
using System;
using Newtonsoft.Json;

namespace EVMETOR.ESHOP5.WebApi
{
    public class EmobileRecordDTO
    {
        public int Flow_id { get; set; }
        public string Product_type { get; set; }
        public string Oper_type { get; set; }
        public string Lock_key { get; set; }
        //用来描述一个业务在一个门店终端的同一时间唯一性，比如可以是流水号+领班ID(指领班登录) 或者 领班ID(指领班在接待台登录)

        public int ClientNumber { get; set; }

        public string Customer { get; set; }

        public string Area { get; set; }
        public string Agent { get; set; }
        public int BranchNumber { get; set; }
        public string Oper_id { get; set; }
        public string Role_id { get; set; }

        /// <summary>
        /// Oper_date is read and written through the project's own EvmetorDateTimeConverter instead
        /// of Newtonsoft's default date handling.
        /// </summary>
        [JsonConverter(typeof(EVMETOR.ESHOP5.Common.EvmetorDateTimeConverter))]
        public DateTime Oper_date { get; set; }
    }
}
