/*
 * Stores every column setting in the field's ViewState so it survives postbacks, with defaults
 * applied on read. GridViewEx, ColumnsSetting and DataFieldFormat read these settings through
 * IDataField and ISumField. Display formatting goes through DataFieldFormat when a global format
 * is set.
 */
using System.Web.UI.WebControls;

namespace EVMETOR.WebControl
{
    /// <summary>
    /// GridViewEx 的绑定列，ColName 为列设置（t_sys_columns.col_name）中的列名
    /// </summary>
    public class BoundFieldEx : BoundField, IDataField, ISumField
    {
        public string ColName
        {
            // Unset reads as an empty string, which ColumnsSetting treats as a column not to store
            // or restore.
            get { return (string)ViewState["ColName"] ?? ""; }
            set { ViewState["ColName"] = value; }
        }

        public bool ColVisible
        {
            // Forwards to Visible, so callers working through IDataField (the price-right check)
            // hide the column itself.
            get { return Visible; }
            set { Visible = value; }
        }

        public GlobalFormatType GlobalFormat
        {
            get { return (GlobalFormatType)(ViewState["GlobalFormat"] ?? GlobalFormatType.None); }
            set { ViewState["GlobalFormat"] = value; }
        }

        public string GlobalFormatString
        {
            // When no explicit string is stored, the mask is recomputed from GlobalFormat on every
            // read, so it follows the current system parameters instead of being fixed.
            get { return (string)ViewState["GlobalFormatString"] ?? DataFieldFormat.MaskOf(GlobalFormat); }
            set { ViewState["GlobalFormatString"] = value; }
        }

        public PriceGrantType PriceGrant
        {
            get { return (PriceGrantType)(ViewState["PriceGrant"] ?? PriceGrantType.None); }
            set { ViewState["PriceGrant"] = value; }
        }

        public bool IsSum
        {
            get { return (bool)(ViewState["IsSum"] ?? false); }
            set { ViewState["IsSum"] = value; }
        }

        public int SumDec
        {
            // Defaults to two decimals for the footer total.
            get { return (int)(ViewState["SumDec"] ?? 2); }
            set { ViewState["SumDec"] = value; }
        }

        decimal? ISumField.SumValue
        {
            // Null means the footer total is summed from DtSource; a value set by
            // ColumnsSetting.SetDicSum replaces that sum until GridViewEx.DataSumRefresh clears
            // it.
            get { return (decimal?)ViewState["SumValue"]; }
            set { ViewState["SumValue"] = value; }
        }

        /// <summary>
        /// 有 GlobalFormat 时按其格式串显示
        /// </summary>
        protected override string FormatDataValue(object dataValue, bool encode)
        {
            // An explicit DataFormatString wins over GlobalFormat, and None or NoFormat keep the
            // base formatting.
            if (GlobalFormat == GlobalFormatType.None || GlobalFormat == GlobalFormatType.NoFormat || !string.IsNullOrEmpty(DataFormatString))
            {
                return base.FormatDataValue(dataValue, encode);
            }
            string text = DataFieldFormat.Format(dataValue, GlobalFormatString);
            // Encoding is applied after formatting, so a mask never sees HTML entities.
            return encode ? System.Web.HttpUtility.HtmlEncode(text) : text;
        }
    }
}
