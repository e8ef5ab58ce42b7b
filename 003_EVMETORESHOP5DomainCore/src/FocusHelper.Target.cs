/*
 * Tells the caller which row, through key values, and which field to focus after a failed check.
 */
using System.Collections.Generic;

namespace EVMETOR.ESHOP5.Domain.Core
{
    public class FocusHelper
    {
        public Dictionary<string, string> key { get; set; }

        public string field { get; set; }

        public object data { get; set; }
        
    }
}
