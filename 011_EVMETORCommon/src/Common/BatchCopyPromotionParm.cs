using System.Collections.Generic;

namespace EVMETOR.Common.Common
{
    /// <summary>
    /// 促销批量复制参数：把复制门店（Old_Branch）的有效促销方案复制到目标门店（New_Branch）
    /// </summary>
    public class BatchCopyPromotionParm
    {
        /// <summary>
        /// 复制门店
        /// </summary>
        public string Old_Branch { get; set; }

        /// <summary>
        /// 目标门店
        /// </summary>
        public List<string> New_Branch { get; set; }
    }
}
