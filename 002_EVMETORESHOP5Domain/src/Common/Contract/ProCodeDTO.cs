/*
 * Carries one item number with nine string property codes, pro_code1 to pro_code9, as a flat shape
 * with no logic or validation of its own.
 */
namespace EVMETOR.ESHOP5.Domain.Common.Contract
{
    public class ProCodeDTO
    {
        public string item_no { get; set; }
        public string pro_code1 { get; set; }
        public string pro_code2 { get; set; }
        public string pro_code3 { get; set; }
        public string pro_code4 { get; set; }
        public string pro_code5 { get; set; }
        public string pro_code6 { get; set; }
        public string pro_code7 { get; set; }
        public string pro_code8 { get; set; }
        public string pro_code9 { get; set; }
    }
}
