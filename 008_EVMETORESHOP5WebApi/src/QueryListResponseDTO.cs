/*
 * Response wrapper for list queries: typed items in data, untyped rows in a DataTable, an optional
 * summary row, a type tag and extra info.
 */
using EVMETOR.ESHOP5.Application.Core;
using EVMETOR.ESHOP5.Common;
using System.Collections.Generic;
using System.Data;

namespace EVMETOR.ESHOP5.WebApi
{
    public class QueryListResponseDTO<T> : BaseResponseDTO
    {
        public QueryListResponseDTO()
        {
            this.data = new List<T>();
            // data and rows start empty. sum, Type and otherInfo stay null until the caller sets
            // them.
            this.rows = new DataTable();
        }

        public List<T> data { get; set; }

        public DataTable rows { get; set; }

        public T sum { get; set; }

        public string Type { get; set; }

        public List<object> otherInfo { get; set; }
    }

}
