/*
 * Checks three helpers without the database: the attribute rules that
 * ValidCustomberInput<T>.ValidateInput reads from an entity, the row window GridPager works out
 * for its two paging styles, and the string extensions that parse decimals and dates. Each test
 * builds its input in place and asserts on the return value and, for validation, on the message
 * passed by ref.
 */
using EVMETOR.ESHOP5.Common;
using EVMETOR.ESHOP5.Common.Extensions;
using EVMETOR.ESHOP5.Entity;
using Xunit;

namespace EVMETOR.ESHOP5.Tests
{
    public class ValidCustomberInputTests
    {
        /// <summary>
        /// Only id and name vary, so each test breaks exactly one rule; memo is set to empty text
        /// rather than left null.
        /// </summary>
        private static t_bd_age_group Group(string id, string name)
        {
            return new t_bd_age_group { age_id = id, age_name = name, memo = "" };
        }

        [Fact]
        public void Accepts_entity_whose_rules_hold_and_leaves_message()
        {
            // Seeded with a marker so the test can show that a passing validation leaves the ref
            // message as it was.
            string message = "unchanged";
            Assert.True(ValidCustomberInput<t_bd_age_group>.ValidateInput(Group("01", "少年"), ref message));
            Assert.Equal("unchanged", message);
        }

        [Fact]
        public void Refuses_missing_required_value_by_display_name()
        {
            string message = null;
            // A name of one space counts as missing, and the message is Message.ArgNull filled
            // with the property's display name.
            Assert.False(ValidCustomberInput<t_bd_age_group>.ValidateInput(Group("01", " "), ref message));
            Assert.Equal(string.Format(Message.ArgNull, "年龄段"), message);
        }

        [Fact]
        public void Refuses_value_outside_length_range()
        {
            string message = null;
            // "12345" has five characters, one more than the upper bound 4 that the expected range
            // message names.
            Assert.False(ValidCustomberInput<t_bd_age_group>.ValidateInput(Group("12345", "少年"), ref message));
            Assert.Equal(string.Format(Message.LengthArangeString, "编号ID", 2, 4), message);
        }
    }

    public class GridPagerTests
    {
        [Fact]
        public void InitFrist_gives_inclusive_one_based_rows()
        {
            // Page 3 of 60 rows as inclusive one-based row numbers: (3 - 1) * 60 + 1 = 121 through
            // 3 * 60 = 180.
            var pager = new GridPager(3, 60) { PageType = PageType.InitFrist };
            Assert.Equal(121, pager.RowFrom);
            Assert.Equal(180, pager.RowTo);
        }

        [Fact]
        public void Default_gives_offset_and_page_size_and_clamps_page()
        {
            var pager = new GridPager(3, 60);
            // Here RowFrom is the zero-based offset (3 - 1) * 60 = 120 and RowTo holds the page
            // size, not an end row.
            Assert.Equal(120, pager.RowFrom);
            Assert.Equal(60, pager.RowTo);
            // Page 0 gives 0 rather than (0 - 1) * 20 = -20, the same offset page 1 would give.
            Assert.Equal(0, new GridPager(0, 20).RowFrom);
        }
    }

    public class FrameworkExtensionsTests
    {
        /// <summary>
        /// Expected values come as double because a decimal cannot be an attribute argument; the
        /// test converts them.
        /// </summary>
        [Theory]
        [InlineData("12.50", 12.5)]
        [InlineData("-3", -3)]
        public void ToDecimal_reads_numbers(string input, double expected)
        {
            Assert.Equal((decimal)expected, input.ToDecimal());
        }

        [Theory]
        [InlineData("")]
        [InlineData("abc")]
        public void ToDecimal_gives_null_for_empty_or_non_numeric(string input)
        {
            Assert.Null(input.ToDecimal());
        }

        [Fact]
        public void IsDecimal_honours_allowMinus_and_IsDateTime_rejects_blank()
        {
            // With allowMinus false a leading minus fails while the unsigned number passes;
            // whitespace alone is not a date.
            Assert.False("-1.2".IsDecimal(false));
            Assert.True("1.2".IsDecimal(false));
            Assert.False("  ".IsDateTime());
            Assert.True("2026-12-13".IsDateTime());
        }
    }
}
