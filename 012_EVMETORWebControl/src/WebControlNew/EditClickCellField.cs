/*
 * Adds a picker button next to the editable column's text box. After EditCellField builds a data
 * cell, a button is appended whose click calls the client PopWindow with the window address, its
 * parameters and the box's client ID. The click handler returns false so the click goes no
 * further.
 */
using System.Web;
using System.Web.UI.WebControls;

namespace EVMETOR.WebControlNew
{
    /// <summary>
    /// 带选择按钮的可编辑列：文本框旁的按钮以 OpenParam 打开 BtnURL 的选择窗口（客户端 PopWindow），选中的值回填文本框
    /// </summary>
    public class EditClickCellField : EVMETOR.WebControl.EditCellField, IDataField
    {
        /// <summary>
        /// 选择窗口的地址
        /// </summary>
        public string BtnURL
        {
            get { return (string)ViewState["BtnURL"] ?? ""; }
            set { ViewState["BtnURL"] = value; }
        }

        /// <summary>
        /// 选择窗口的参数（窗口标题与大小）
        /// </summary>
        public string OpenParam
        {
            get { return (string)ViewState["OpenParam"] ?? ""; }
            set { ViewState["OpenParam"] = value; }
        }

        public override void InitializeCell(DataControlFieldCell cell, DataControlCellType cellType, DataControlRowState rowState, int rowIndex)
        {
            base.InitializeCell(cell, cellType, rowState, rowIndex);
            // Nothing is added unless the base left a TextBox as the cell's first control.
            if (cellType != DataControlCellType.DataCell || cell.Controls.Count == 0 || !(cell.Controls[0] is TextBox))
            {
                return;
            }
            TextBox box = (TextBox)cell.Controls[0];
            System.Web.UI.HtmlControls.HtmlInputButton button = new System.Web.UI.HtmlControls.HtmlInputButton();
            button.Value = "…";
            cell.Controls.Add(button);
            // The onclick is written at PreRender, when the box's ClientID reflects its final
            // place in the row. JavaScriptStringEncode keeps quotes in BtnURL or OpenParam from
            // ending the quoted arguments.
            button.PreRender += (sender, e) =>
            {
                button.Attributes["onclick"] = "PopWindow('" + HttpUtility.JavaScriptStringEncode(BtnURL) + "','"
                    + HttpUtility.JavaScriptStringEncode(OpenParam) + "','" + box.ClientID + "');return false;";
            };
        }

        protected override DataControlField CreateField()
        {
            return new EditClickCellField();
        }
    }
}
