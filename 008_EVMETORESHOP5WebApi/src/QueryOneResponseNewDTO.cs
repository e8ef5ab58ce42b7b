/*
 * Response wrapper for one queried item with a count, free-form attach text and an attached
 * operation record.
 */
namespace EVMETOR.ESHOP5.WebApi
{
    /// <summary>
    /// 表示按条件查询单条数据输出参数的数据传输对象类
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class QueryOneResponseNewDTO<T> : BaseResponseDTO
    {
        private int _count = 0;

        public T data { get; set; }

        public int count
        {
            get { return _count; }
            set { _count = value; }
        }

        public string AttachInfo {get;set;}

        /// <summary>
        /// Attached operation record; it stays null unless the caller sets it.
        /// </summary>
        public EmobileRecordDTO emobileRecordDTO { get; set; }

    }
}
