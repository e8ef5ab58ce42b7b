using System.Collections.Generic;

namespace EVMETOR.ESHOP5.Domain.Admin.Contract {
    /// <summary>
    /// One menu alert entry. JalvonorNum is a string, so the count arrives already formatted for
    /// display.
    /// </summary>
    public class TipModData {
        public string ShowType { get; set; }
        public string MenuID { get; set; }
        public string MenuName { get; set; }
        public string MenuUrl { get; set; }
        public bool IsShow { get; set; }
        public bool IsShowNum { get; set; }
        public string JalvonorNum { get; set; }
    }

    /// <summary>
    /// Alert with the message texts themselves. JalvonorList is null unless assigned.
    /// </summary>
    public class MailJalvonorData {
        public string MenuID { get; set; }
        public string MenuName { get; set; }
        public string MenuUrl { get; set; }
        public string JalvonorNum { get; set; }
        public List<string> JalvonorList { get; set; }
    }

    public class TipModDataPrc {
        public string menu_id { get; set; }
        public string menu_name { get; set; }
        public string menu_code { get; set; }
        public string show_num { get; set; }
        /// <summary>
        /// Nullable, so a row with no count can be told apart from a count of zero.
        /// </summary>
        public int? num { get; set; }
        public string param { get; set; }
    }
}
