using System;

namespace EVMETOR.ISHOP4.WEBSERVICE.Model
{
    /// <summary>
    /// 会员储值记录查询条件
    /// </summary>
    public class QuerySaveList
    {
        /// <summary>卡ID</summary>
        public string cardId { get; set; }
        /// <summary>卡号</summary>
        public string cardNo { get; set; }
        /// <summary>门店</summary>
        public string branchNo { get; set; }
        /// <summary>开始时间</summary>
        public DateTime? beginDate { get; set; }
        /// <summary>结束时间</summary>
        public DateTime? endDate { get; set; }
    }
}
