/*
 * Grid response DTO. The constructor starts rows and footer as empty lists so callers can Add to
 * them; otherInfo stays null until set.
 */
using System.Collections.Generic;

namespace EVMETOR.ESHOP5.WebApi
{
    /// <summary>
    /// 网格数据应答：rows 为一页数据，footer 为合计行，total 为总记录数，otherInfo 为附加信息
    /// </summary>
    public class GridResponseDTO<T> : BaseResponseDTO
    {
        public GridResponseDTO()
        {
            this.rows = new List<T>();
            this.footer = new List<T>();
        }

        public List<T> rows { get; set; }

        public List<T> footer { get; set; }

        public int total { get; set; }

        public List<object> otherInfo { get; set; }
    }
}
