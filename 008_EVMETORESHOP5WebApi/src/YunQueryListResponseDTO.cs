/*
 * List response whose data holds untyped objects instead of T.
 */
using EVMETOR.ESHOP5.Application.Core;
using EVMETOR.ESHOP5.Common;
using System.Collections.Generic;

namespace EVMETOR.ESHOP5.WebApi
{
    public class YunQueryListResponseDTO<T> : QueryListResponseDTO<T>
    {
        /// <summary>
        /// Hides the inherited List&lt;T&gt; data. The base constructor still fills that inherited
        /// list, while this one starts empty.
        /// </summary>
        public List<object> data { get; set; }
        public YunQueryListResponseDTO()
        {
            this.data = new List<object>();
        }
    }
}
