/*
 * Holds the generation settings for one coupon set keyed by cert_code, using explicit backing
 * fields so a new instance starts with set defaults rather than nulls. Strings begin as
 * string.Empty, random_num and step begin at 6, and prefix_type begins at "0".
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    [Serializable]
    public class t_rm_giftcert_genset : BaseEntity
    {
        /// <summary>
        /// 优惠券套号 
        /// </summary>		
        private string _cert_code = string.Empty;
        [Key]
        public string cert_code
        {
            get { return _cert_code; }
            // Setters store values unchanged, so a caller can still assign null and overwrite the
            // empty default.
            set { _cert_code = value; }
        }
        /// <summary>
        /// 产生方式 
        /// </summary>		
        private string _gen_type = string.Empty;
        public string gen_type
        {
            get { return _gen_type; }
            set { _gen_type = value; }
        }
        /// <summary>
        /// 随机数 
        /// </summary>		
        private int _random_num = 6;
        /// <summary>
        /// Starts at 6 unless a value is set or loaded.
        /// </summary>
        public int random_num
        {
            get { return _random_num; }
            set { _random_num = value; }
        }
        /// <summary>
        /// 前缀字母 
        /// </summary>		
        private string _prefix = string.Empty;
        public string prefix
        {
            get { return _prefix; }
            set { _prefix = value; }
        }
        /// <summary>
        /// 后缀字母 
        /// </summary>		
        private string _suffiex = string.Empty;
        public string suffiex
        {
            get { return _suffiex; }
            set { _suffiex = value; }
        }
        /// <summary>
        /// 前缀判别方式 
        /// </summary>		
        private string _prefix_type = "0";
        /// <summary>
        /// Defaults to the string "0", not to an empty string like the other text fields.
        /// </summary>
        public string prefix_type
        {
            get { return _prefix_type; }
            set { _prefix_type = value; }
        }
        /// <summary>
        /// 起始编码 
        /// </summary>		
        private string _start_no = string.Empty;
        public string start_no
        {
            get { return _start_no; }
            set { _start_no = value; }
        }
        /// <summary>
        /// 编码增量 
        /// </summary>		
        private int _step = 6;
        /// <summary>
        /// Also starts at 6, independent of random_num; changing one default does not change the
        /// other.
        /// </summary>
        public int step
        {
            get { return _step; }
            set { _step = value; }
        }
    }
}
