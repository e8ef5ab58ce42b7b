using System;

namespace EVMETOR.ESHOP5.Common
{
    /// <summary>
    /// 设置特性属性 ，用来设置模型的列表头属性名和排序。具体如下
    /// [ColumnNameAttribute("行号")]
    /// [ColumnOrderAttribute(0)]
    /// public int invalid_num { get; set; }
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    public class ColumnNameAttribute : Attribute
    {
        private readonly string name;
        public ColumnNameAttribute(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return name; }
        }
    }

    /// <summary>
    /// 设置特性属性 ，用来设置模型的列表头属性名和排序。具体如下
    /// [ColumnNameAttribute("行号")]
    /// [ColumnOrderAttribute(0)]
    /// public int invalid_num { get; set; }
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    public class ColumnOrderAttribute : Attribute
    {
        /// <summary>
        /// The value is fixed once the attribute is constructed.
        /// </summary>
        private readonly int orderNum;
        public ColumnOrderAttribute(int orderNum)
        {
            this.orderNum = orderNum;
        }

        public int OrderNum
        {
            get { return orderNum; }
        }
    }
}
