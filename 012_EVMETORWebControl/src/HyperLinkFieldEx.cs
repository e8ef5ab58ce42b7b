/*
 * Renders a link column for GridViewEx whose column settings live in ViewState, so they survive
 * postbacks. Each data cell gets a HyperLink that is filled in during the cell's DataBinding from
 * the row's data item. Its text goes through FormatDataTextValue, which applies the GlobalFormat
 * mask unless an explicit DataTextFormatString is set. Initialize runs before each bind; it clears
 * two private HyperLinkField fields by reflection and then hands over to the base.
 */
using System.Web.UI.WebControls;

namespace EVMETOR.WebControl
{
    /// <summary>
    /// GridViewEx 的链接列，有 GlobalFormat 时链接文字按其格式串显示
    /// </summary>
    public class HyperLinkFieldEx : HyperLinkField, IDataField, ISumField
    {
        public string ColName
        {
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
            // An explicitly set string wins; otherwise the mask is looked up from GlobalFormat on
            // every read, so changing GlobalFormat later changes the mask too.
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
            // Defaults to two decimal places when never set.
            get { return (int)(ViewState["SumDec"] ?? 2); }
            set { ViewState["SumDec"] = value; }
        }

        decimal? ISumField.SumValue
        {
            get { return (decimal?)ViewState["SumValue"]; }
            set { ViewState["SumValue"] = value; }
        }

        /// <summary>
        /// 数据单元格的链接在每次绑定时按列名取文字与地址（DataTextField、DataNavigateUrlFields 及其格式串），
        /// 同一请求中列表再绑定到另一个数据表时也取得到（不沿用上一个数据表的列）
        /// </summary>
        public override void InitializeCell(DataControlFieldCell cell, DataControlCellType cellType, DataControlRowState rowState, int rowIndex)
        {
            if (cellType != DataControlCellType.DataCell)
            {
                base.InitializeCell(cell, cellType, rowState, rowIndex);
                return;
            }
            // The static Text, NavigateUrl and Target are the starting values, and they stay in
            // place when the matching data fields are empty.
            HyperLink link = new HyperLink { Text = Text, NavigateUrl = NavigateUrl, Target = Target };
            cell.Controls.Add(link);
            // The handler captures this cell and link, so each row reads its own data item at bind
            // time rather than when the cell is built.
            cell.DataBinding += (sender, e) =>
            {
                object item = System.Web.UI.DataBinder.GetDataItem(cell.BindingContainer);
                if (DataTextField.Length > 0)
                {
                    link.Text = FormatDataTextValue(System.Web.UI.DataBinder.GetPropertyValue(item, DataTextField));
                }
                if (DataNavigateUrlFields.Length > 0)
                {
                    // Values keep the order of DataNavigateUrlFields: with the fields id,type, the
                    // format string's {0} gets id and {1} gets type.
                    object[] values = new object[DataNavigateUrlFields.Length];
                    for (int i = 0; i < values.Length; i++)
                    {
                        values[i] = System.Web.UI.DataBinder.GetPropertyValue(item, DataNavigateUrlFields[i]);
                    }
                    link.NavigateUrl = FormatDataNavigateUrlValue(values);
                }
            };
        }

        protected override string FormatDataTextValue(object dataTextValue)
        {
            // With any other GlobalFormat and no DataTextFormatString, the value goes to
            // DataFieldFormat.Format with the mask. Setting DataTextFormatString, or leaving
            // GlobalFormat at None or NoFormat, falls back to the base formatting.
            if (GlobalFormat == GlobalFormatType.None || GlobalFormat == GlobalFormatType.NoFormat || !string.IsNullOrEmpty(DataTextFormatString))
            {
                return base.FormatDataTextValue(dataTextValue);
            }
            return DataFieldFormat.Format(dataTextValue, GlobalFormatString);
        }

        /// <summary>
        /// 列表每次绑定数据前调用。.NET 的 HyperLinkField 在此清除上次绑定时取得的字段描述；Mono 的不清除，
        /// 同一请求内列表换一个数据表再绑定时仍用旧表的列而出错，这里替它清除（.NET 上无此私有字段，不做任何事）
        /// </summary>
        public override bool Initialize(bool enableSorting, System.Web.UI.Control control)
        {
            // If HyperLinkField has no non-public instance field by one of these names, GetField
            // returns null and that name is skipped.
            foreach (string name in new[] { "textProperty", "urlProperties" })
            {
                System.Reflection.FieldInfo cache = typeof(HyperLinkField).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                if (cache != null)
                {
                    cache.SetValue(this, null);
                }
            }
            return base.Initialize(enableSorting, control);
        }
    }
}
