/*
 * Groups the sizes under one color. The constructor starts size_group as an empty list, so callers
 * can add sizes without a null check.
 */
using System.Collections.Generic;

namespace EVMETOR.ESHOP5.Application.Core
{
    /// <summary>
    /// 货号下的一个颜色及其尺码
    /// </summary>
    public class ColorDTO
    {
        public ColorDTO()
        {
            this.size_group = new List<SizeDTO>();
        }

        public string color_id { get; set; }
        public string color_name { get; set; }
        public List<SizeDTO> size_group { get; set; }
    }
}
