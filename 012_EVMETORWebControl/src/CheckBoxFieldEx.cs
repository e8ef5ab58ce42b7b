/*
 * Carries the same ViewState-backed column settings as BoundFieldEx, so GridViewEx can hide, find
 * and total the column through IDataField and ISumField. The cell still renders as CheckBoxField's
 * check box, and nothing here reads GlobalFormat for display.
 */
using System.Web.UI.WebControls;

namespace EVMETOR.WebControl
{
    /// <summary>
    /// GridViewEx 的复选框列
    /// </summary>
    public class CheckBoxFieldEx : CheckBoxField, IDataField, ISumField
    {
        public string ColName
        {
            // ColumnsSetting saves and restores only BoundFieldEx columns, so a ColName here
            // serves column lookup and SetDicSum, not stored settings.
            get { return (string)ViewState["ColName"] ?? ""; }
            set { ViewState["ColName"] = value; }
        }

        public bool ColVisible
        {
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
            // A footer total from DtSource parses each value's text as a decimal, so boolean text
            // adds nothing and the total stays 0 unless SetDicSum supplies one.
            get { return (bool)(ViewState["IsSum"] ?? false); }
            set { ViewState["IsSum"] = value; }
        }

        public int SumDec
        {
            get { return (int)(ViewState["SumDec"] ?? 2); }
            set { ViewState["SumDec"] = value; }
        }

        decimal? ISumField.SumValue
        {
            get { return (decimal?)ViewState["SumValue"]; }
            set { ViewState["SumValue"] = value; }
        }
    }
}
