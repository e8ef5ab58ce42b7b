/*
 * Declares three property attributes that only carry validation and column settings as plain data.
 * None of them checks anything itself, so their effect depends on whatever code reads them by
 * reflection.
 */
using System;

namespace EVMETOR.ESHOP5.Common.Attributes
{
    /// <summary>
    /// 必填验证：ValidCustomberInput 读取 _isRquired
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class RequiredValid : Attribute
    {
        /// <summary>
        /// This is a public field, not a property, so readers reach it by its exact name, and
        /// renaming it breaks them.
        /// </summary>
        public bool _isRquired;

        public RequiredValid(bool isRquired)
        {
            _isRquired = isRquired;
        }
    }

    /// <summary>
    /// 长度范围验证（含两端）：ValidCustomberInput 读取 _minLength、_maxLength
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class LengthValid : Attribute
    {
        /// <summary>
        /// Both bounds are stored exactly as given. Nothing here checks that the minimum is not
        /// above the maximum.
        /// </summary>
        public int _minLength;
        public int _maxLength;

        public LengthValid(int minLength, int maxLength)
        {
            _minLength = minLength;
            _maxLength = maxLength;
        }
    }

    /// <summary>
    /// decimal 列的精度和小数位
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PrecisionAttribute : Attribute
    {
        public byte Precision { get; private set; }
        public byte Scale { get; private set; }

        /// <summary>
        /// The byte parameters limit both values to 0–255. The constructor does not check that
        /// scale is at most precision.
        /// </summary>
        public PrecisionAttribute(byte precision, byte scale)
        {
            Precision = precision;
            Scale = scale;
        }
    }
}
