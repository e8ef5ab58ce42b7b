/*
 * Model for building a code from named parts. FuncArgCollection hands out FuncArg entries by name.
 * Each part's Value is either set directly or cut from a source string with SubLeft or SubRight,
 * and Id fixes its place. FuncResult carries the outcome back to the caller.
 */
using System;
using System.Collections.Generic;

namespace EVMETOR.ISHOP4.MODEL.Common
{
    /// <summary>
    /// 编码生成的一个参数：名称、取值，以及在编码中的顺序 Id（按 Id 排序后依次拼接）
    /// </summary>
    public class FuncArg : IComparable<FuncArg>
    {
        public FuncArg(string name)
        {
            Name = name;
            // Value starts empty, not null, so an unset part adds nothing when the parts are
            // concatenated.
            Value = string.Empty;
        }

        public string Name { get; private set; }

        public string Value { get; set; }

        /// <summary>
        /// 在编码中的顺序
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 取 val 左边 length 位（不足取全部）为值
        /// </summary>
        public void SubLeft(string val, int length)
        {
            val = val ?? string.Empty;
            // For example, "ABCDEF" with length 3 gives "ABC", "AB" with length 3 stays "AB", and
            // null gives "".
            Value = val.Length > length ? val.Substring(0, length) : val;
        }

        /// <summary>
        /// 取 val 右边 length 位（不足取全部）为值
        /// </summary>
        public void SubRight(string val, int length)
        {
            val = val ?? string.Empty;
            // For example, "ABCDEF" with length 3 gives "DEF", taken from index 6 - 3 = 3.
            Value = val.Length > length ? val.Substring(val.Length - length) : val;
        }

        public int CompareTo(FuncArg other)
        {
            // Any instance sorts after null. Otherwise parts sort ascending by Id, and equal Ids
            // compare as 0.
            return other == null ? 1 : Id.CompareTo(other.Id);
        }
    }

    /// <summary>
    /// 编码生成的参数表：按名称取参数，没有时新建并加在末尾
    /// </summary>
    public class FuncArgCollection : List<FuncArg>
    {
        public FuncArg this[string name]
        {
            get
            {
                // Looks names up by exact, case-sensitive match. Reading an unknown name adds a
                // new entry with Id 0, so even a plain read can grow the collection.
                FuncArg arg = Find(a => a.Name == name);
                if (arg == null)
                {
                    arg = new FuncArg(name);
                    Add(arg);
                }
                return arg;
            }
        }
    }

    /// <summary>
    /// 编码生成的结果：成功与否、失败的提示、生成的值
    /// </summary>
    public class FuncResult
    {
        public bool Success { get; set; }

        public string Message { get; set; }

        public object Value { get; set; }
    }
}
