/*
 * User control with a start date text box and an optional end date text box. Text and Text2 expose
 * their values, and the other properties push settings straight into the child inputs: size,
 * disabled state, visibility of the end cell, select-on-focus and placeholder. On the first load,
 * the stored widths are also applied as CSS pixel widths.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Controls_UCTime : System.Web.UI.UserControl
{
    /// <summary>
    /// Defaults used for Page_Load's CSS width when BeginWidth or EndWidth is never set; left
    /// unchanged, the boxes get 200px and 100px.
    /// </summary>
    private int _beginWidth = 200;
    private int _endWidth = 100;
    private bool _ctlEnabled = true;
    private bool _twoDate = true;
    #region 起始时间和结束时间文本属性
    public string Text
    {
        get
        {
            return this.txtBeginTime.Value;
        }
        set
        {
            this.txtBeginTime.Value = value;
        }
    }

    public string Text2
    {
        get
        {
            return this.txtEndTime.Value;
        }
        set
        {
            this.txtEndTime.Value = value;
        }
    }
    #endregion

    #region 起始时间和结束时间设置
    /// <summary>
    /// Sets both the field and the input's size attribute, so a value set before the first load
    /// also becomes the CSS width.
    /// </summary>
    public int BeginWidth
    {
        get { return _beginWidth; }
        set
        {
            _beginWidth = value;
            txtBeginTime.Size = _beginWidth;
        }
    }

    public int EndWidth
    {
        get { return _endWidth; }
        set
        {
            _endWidth = value;
            txtEndTime.Size = _endWidth;
        }
    }
    #endregion

    #region 控件可用设置
    /// <summary>
    /// True enables both boxes and false disables both; there is no way to disable just one.
    /// </summary>
    public bool ctlEnabled
    {
        get { return _ctlEnabled; }
        set
        {
            _ctlEnabled = value;
            if (_ctlEnabled == true)
            {
                txtBeginTime.Disabled = false;
                txtEndTime.Disabled = false;
            }
            else
            {
                txtBeginTime.Disabled = true;
                txtEndTime.Disabled = true;
            }
        }
    }
    #endregion

    #region 是否时间段
    /// <summary>
    /// False hides the cell holding the end box, making the control a single date; Text2 still
    /// returns that box's value.
    /// </summary>
    public bool TwoDate
    {
        get
        {
            return _twoDate;
        }
        set
        {
            _twoDate = value;
            if (_twoDate == true)
            {
                tdEnd.Visible = true;
            }
            else
            {
                tdEnd.Visible = false;
            }
        }
    }
    #endregion

    /// <summary>
    /// Widths are written into the style only on the first request, not on postbacks.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            txtBeginTime.Style.Add("width", _beginWidth + "px");
            txtEndTime.Style.Add("width", _endWidth + "px");
        }
    }

    /// <summary>
    /// 点击日期框时选中框中的日期，便于改写（日期框仍是文本框，所示的日期与键入的日期原样保存）
    /// </summary>
    public bool IsUseClickEvent
    {
        // Reports only the start box's onfocus, while the setter changes both boxes.
        get { return txtBeginTime.Attributes["onfocus"] != null; }
        set
        {
            foreach (HtmlInputText box in new[] { txtBeginTime, txtEndTime })
            {
                if (value)
                {
                    box.Attributes["onfocus"] = "this.select();";
                }
                else
                {
                    box.Attributes.Remove("onfocus");
                }
            }
        }
    }

    /// <summary>
    /// 日期格式（日期框的输入提示）
    /// </summary>
    public string Format
    {
        // Read from the start box; the setter writes the same placeholder to both.
        get { return txtBeginTime.Attributes["placeholder"]; }
        set
        {
            txtBeginTime.Attributes["placeholder"] = value;
            txtEndTime.Attributes["placeholder"] = value;
        }
    }
}
