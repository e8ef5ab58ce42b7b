/*
 * Implements a reusable code picker made of a code box (txtNO), an optional read-only name box
 * (txtName), a combined display box (txtShow) and buttons that open a selection window. On the
 * first request, Page_Load writes client-side handlers into the controls' attributes. UCBaseType
 * and PageName choose the popup page, the Enter-key lookup and the blur behaviour, and Page_Load
 * also looks up the name for any code already in txtNO. Later lookups run two ways.
 * hidQuery_OnClick queries UCCommonBLL and fills the boxes on the server, while the AjaxPro method
 * SelectNoWin runs the same query and returns a JavaScript string that sets the boxes in the
 * browser. In both, a single match fills code and name and may click a hidden button, and zero or
 * several matches clear the boxes or open the full query window.
 */
using System.Data;
using System;
using System.Text;

using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using EVMETOR.Common;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ISHOP4.BLL;

/// <summary>
/// 公共控件，系统中弹出查询窗口的所有界面都用这个控件
/// </summary>
public partial class Controls_UCBaseCode : System.Web.UI.UserControl
{
    EVMETOR.ISHOP4.BLL.SYSRoleBll _objRoleBll = new EVMETOR.ISHOP4.BLL.SYSRoleBll();
    private UCType _ucBaseType; //控件类型 公用或 获取数据
    private PageType _PageName; //应用的界面

    /// <summary>
    /// Inserted into the FilterCondition query parameter of several popup URLs and passed as the
    /// last argument of the Enter-key BaseCodeHidQuery calls. It is read only while Page_Load
    /// builds scripts on the first request, so setting it afterwards has no effect on the client.
    /// It is empty by default.
    /// </summary>
    private string _FilterCondition = "";
    /// <summary>
    /// Default pixel widths of the code and name boxes, 100 and 150. The width setters and
    /// Page_Load both apply them through Unit.Pixel.
    /// </summary>
    private int _noWidth = 100;
    private int _nameWidth = 150;
    /// <summary>
    /// Backing value for ctlEnabled. It is a plain field initialised to true, so every request
    /// starts enabled unless the host sets the property again.
    /// </summary>
    private bool _ctlEnabled = true;
    private bool _TwoShow = true;
    /// <summary>
    /// Client id of a button that is clicked after a lookup finds exactly one match, both in this
    /// document and in a dialog opener. Empty means no button is clicked. It is also sent to the
    /// popups as HidButtonID.
    /// </summary>
    private string _hidButtonID = "";
    /// <summary>
    /// Sent as the txtOtherID query parameter by the default btnOpen script and by the
    /// VipDrawAwardSelect and final-else imgNO/btnNO scripts. The other branches of Page_Load leave
    /// it out of their URLs.
    /// </summary>
    private string _txtOtherID = "";

    SIFunctions comFun = new SIFunctions();

    /// <summary>
    /// 控件类型 公用或 获取数据
    /// </summary>
    public UCType UCBaseType
    {
        get
        {
            return _ucBaseType;
        }
        set
        {
            _ucBaseType = value;
        }
    }

    /// <summary>
    /// 机构号
    /// </summary>
    public string LoginBranchNo { get; set; }

    /// <summary>
    /// Read only in Page_Load. A value other than "0" or "99" lets the Supcust name masking apply,
    /// and any value other than "ItemUpdate" disables txtShow for the bank-type cases. The two
    /// lookup methods use the session TradeType instead of this property.
    /// </summary>
    public string TradeType { get; set; }

    /// <summary>
    /// 应用在哪个界面
    /// </summary>
    public PageType PageName
    {
        get
        {
            return _PageName;
        }
        set
        {
            _PageName = value;
        }
    }

    /// <summary>
    /// 机构号必须的条件
    /// </summary>
    public string FilterCondition
    {
        get
        {
            return _FilterCondition;
        }
        set
        {
            _FilterCondition = value;
        }
    }

    /// <summary>
    /// 编码框长度
    /// </summary>
    public int noWidth
    {
        get
        {
            return _noWidth;
        }
        set
        {
            _noWidth = value;
            // Stores the width and also writes it straight to txtNO. Page_Load applies the stored
            // value again on the first request, so the box gets it even if only the default of 100
            // was ever set.
            txtNO.Width = Unit.Pixel(_noWidth);
        }
    }

    /// <summary>
    /// 名称框长度
    /// </summary>
    public int nameWidth
    {
        get
        {
            return _nameWidth;
        }
        set
        {
            _nameWidth = value;
            // Same write-through as noWidth, for txtName, default 150.
            txtName.Width = Unit.Pixel(_nameWidth);
        }
    }

    /// <summary>
    /// 是否可用
    /// </summary>
    public bool ctlEnabled
    {
        get
        {
            return _ctlEnabled;
        }
        set
        {
            _ctlEnabled = value;
            // Enabling undoes the disabled look. It removes the readonly attributes, restores
            // black text on white in txtNO, and re-enables txtNO, txtShow and btnNO.
            if (_ctlEnabled)
            {
                txtNO.Enabled = true;
                imgNO.Disabled = false;
                txtNO.Attributes.Remove("readonly");
                txtNO.ForeColor = System.Drawing.Color.Black;
                txtNO.BackColor = System.Drawing.Color.White;
                txtShow.Enabled = true;

                txtShow.Attributes.Remove("readonly");
                btnNO.Enabled = true;
            }
            else
            {
                // Disabling marks the two text boxes readonly instead of setting Enabled to false,
                // and HTML readonly fields are still submitted with the form. Only btnNO is
                // actually disabled, and imgNO gets the HTML disabled attribute. Page_Load's
                // Company case reads this flag to remove txtShow's Enter handler.
                txtNO.Attributes.Add("readonly", "readonly");
                imgNO.Disabled = true;
                txtNO.BackColor = System.Drawing.Color.FromArgb(236, 231, 216);
                txtShow.Attributes.Add("readonly", "readonly");
                btnNO.Enabled = false;
            }
        }
    }

    /// <summary>
    /// 自动匹配框控件编码框
    /// </summary>
    public TextBox objNo
    {
        // Lets the host read or set the code box text. The setter swaps the field itself, and
        // every later script and handler uses whichever TextBox it then holds.
        get { return this.txtNO; }
        set { this.txtNO = value; }
    }

    /// <summary>
    /// 自动匹配框控件名称框
    /// </summary>
    public TextBox objName
    {
        get { return this.txtName; }
        set { this.txtName = value; }
    }

    /// <summary>
    /// 自动匹配框控件打开图片
    /// </summary>
    public HtmlImage objImage
    {
        get { return this.imgNO; }
    }

    /// <summary>
    ///自动匹配框控件名称框
    /// </summary>
    public TextBox objTextShow
    {
        get { return this.txtShow; }
        set { this.txtShow = value; }
    }

    /// <summary>
    /// 按钮
    /// </summary>
    public Button objbtnNO
    {
        get { return this.btnNO; }
        set { this.btnNO = value; }
    }

    /// <summary>
    /// 单据类型
    /// </summary>
    public string TransNO { get; set; }

    /// <summary>
    /// 是否是两个框的。
    /// </summary>
    public bool TwoShow
    {
        get
        {
            return _TwoShow;
        }
        set
        {
            _TwoShow = value;
            // Visible=false keeps txtName out of the rendered page. Every generated script checks
            // getElementById for it, so the name id sent to the popups and to BaseCodeHidQuery
            // becomes an empty string.
            if (_TwoShow)
            {
                txtName.Visible = true;
            }
            else
            {
                txtName.Visible = false;
            }
        }
    }


    public string HidButtonID
    {
        get
        {
            return _hidButtonID;
        }
        set
        {
            _hidButtonID = value;
        }
    }
    public string TxtOtherID
    {
        get
        {
            return _txtOtherID;
        }
        set
        {
            _txtOtherID = value;
        }
    }

    /// <summary>
    /// Backing field for IsWorder. In Page_Load only the ItemClass case reads it, adding a keyup
    /// filter and IsWorder=1 to the ItemClsSelect URLs.
    /// </summary>
    private bool Isworder = false;

    public bool IsWorder
    {
        get
        {
            return this.Isworder;
        }
        set
        {
            this.Isworder = value;
        }
    }

    /// <summary>
    /// Attributes added to WebControls and HtmlControls are stored in ViewState, so handlers
    /// written on the first request are still rendered on later postbacks. Attributes.Add with an
    /// existing key replaces the old value, which lets the switch on _ucBaseType overrule onclick
    /// scripts set earlier by the PageName chain.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Kept outside the IsPostBack test so the Controls_UCBaseCode client proxy is emitted on
        // every response. The script that SelectNoWin builds for area operators calls
        // CheckCustomIsBranch through this proxy.
        AjaxPro.Utility.RegisterTypeForAjax(typeof(Controls_UCBaseCode), this.Page);

        // All wiring below runs once. On postbacks the attributes come back from ViewState and the
        // name is not looked up again, so a code the user changes is resolved only by
        // hidQuery_OnClick or SelectNoWin.
        if (!IsPostBack)
        {
            // On Enter, BaseCodeHidQuery receives this box's id, the name box id (or '' when
            // txtName is not rendered), btnOpen's id, the type and page names, HidButtonID and
            // FilterCondition. The handler then returns false so the key does not submit the form.
            // The txtShow copy passes txtShow's own id as the first argument.
            txtNO.Attributes.Add("onkeydown", "if(event.keyCode==13){ if(document.getElementById('" + txtName.ClientID + "')!=null){BaseCodeHidQuery(this.id,'" + txtName.ClientID + "', '" + btnOpen.ClientID + "','" + _ucBaseType.ToString() + "','" + PageName.ToString() + "','" + HidButtonID.ToString() + "','" + FilterCondition.ToString() + "');}else{BaseCodeHidQuery(this.id,'','" + btnOpen.ClientID + "','" + _ucBaseType.ToString() + "','" + PageName.ToString() + "','" + HidButtonID.ToString() + "','" + FilterCondition.ToString() + "');} return false; }");
            txtShow.Attributes.Add("onkeydown", "if(event.keyCode==13){ if(document.getElementById('" + txtName.ClientID + "')!=null){BaseCodeHidQuery(this.id,'" + txtName.ClientID + "', '" + btnOpen.ClientID + "','" + _ucBaseType.ToString() + "','" + PageName.ToString() + "','" + HidButtonID.ToString() + "','" + FilterCondition.ToString() + "');}else{BaseCodeHidQuery(this.id,'','" + btnOpen.ClientID + "','" + _ucBaseType.ToString() + "','" + PageName.ToString() + "','" + HidButtonID.ToString() + "','" + FilterCondition.ToString() + "');} return false; }");

            // Default btnOpen script. It opens UCBaseCode.aspx through OpenQueryWindow with
            // txtNO's id as the first argument, hidQuery's client id as BtnID, and the ids of
            // txtShow, txtNO and txtName. For a Branch picker the URL starts
            // .../CommonPage/UCBaseCode.aspx?UCBaseType=Branch&BtnID=<hidQuery id>. Several cases
            // below replace this string before it is attached.
            string openQueryWindow = "var nameID='';if(document.getElementById('" + txtName.ClientID + "')!=null){ nameID='" + txtName.ClientID + "';}  OpenQueryWindow('" + txtNO.ClientID + "','" + Settings.Path + "/CommonPage/UCBaseCode.aspx?" + "UCBaseType=" + this._ucBaseType.ToString().Trim() + "&BtnID=" + hidQuery.ClientID + "&PageName=" + this.PageName.ToString().Trim() + "&HidButtonID=" + this.HidButtonID.ToString().Trim() + "&FilterCondition=" + FilterCondition.ToString() + "&txtShow=" + txtShow.ClientID + "&txtNO=" + txtNO.ClientID + "&txtOtherID=" + _txtOtherID + "&txtName='+nameID); return false;";

            // Blur handlers: when a box's value trims to empty, txtName is cleared if rendered,
            // and clearing txtShow also empties txtNO. ValueCardBags gets no blur handler in this
            // chain.
            if (this.UCBaseType == UCType.VipNoPwdNew)
            {
                txtNO.Attributes.Add("onblur", "if(trim(this.value)==''){ if(document.getElementById('" + txtName.ClientID + "')!=null){document.getElementById('" + txtName.ClientID + "').value='';} }}");
                txtShow.Attributes.Add("onblur", "if(trim(this.value)==''){document.getElementById('" + txtNO.ClientID + "').value=''; if(document.getElementById('" + txtName.ClientID + "')!=null){document.getElementById('" + txtName.ClientID + "').value='';} }}");
            }
            else if (this.UCBaseType == UCType.ItemWholeSale)
            {
                txtNO.Attributes.Add("onblur", "if(trim(this.value)==''){ if(document.getElementById('" + txtName.ClientID + "')!=null){document.getElementById('" + txtName.ClientID + "').value='';} }");
                txtShow.Attributes.Add("onblur", "if(trim(this.value)==''){document.getElementById('" + txtNO.ClientID + "').value=''; if(document.getElementById('" + txtName.ClientID + "')!=null){document.getElementById('" + txtName.ClientID + "').value='';} }");
            }
            else if (this.UCBaseType == UCType.ValueCardBags)
            {
                // For ValueCardBags the Enter handlers are written again with the same text and no
                // blur handlers are added. Emptying a box therefore leaves the other boxes as they
                // are.
                txtNO.Attributes.Add("onkeydown", "if(event.keyCode==13){ if(document.getElementById('" + txtName.ClientID + "')!=null){BaseCodeHidQuery(this.id,'" + txtName.ClientID + "', '" + btnOpen.ClientID + "','" + _ucBaseType.ToString() + "','" + PageName.ToString() + "','" + HidButtonID.ToString() + "','" + FilterCondition.ToString() + "');}else{BaseCodeHidQuery(this.id,'','" + btnOpen.ClientID + "','" + _ucBaseType.ToString() + "','" + PageName.ToString() + "','" + HidButtonID.ToString() + "','" + FilterCondition.ToString() + "');} return false; }");
                txtShow.Attributes.Add("onkeydown", "if(event.keyCode==13){ if(document.getElementById('" + txtName.ClientID + "')!=null){BaseCodeHidQuery(this.id,'" + txtName.ClientID + "', '" + btnOpen.ClientID + "','" + _ucBaseType.ToString() + "','" + PageName.ToString() + "','" + HidButtonID.ToString() + "','" + FilterCondition.ToString() + "');}else{BaseCodeHidQuery(this.id,'','" + btnOpen.ClientID + "','" + _ucBaseType.ToString() + "','" + PageName.ToString() + "','" + HidButtonID.ToString() + "','" + FilterCondition.ToString() + "');} return false; }");
            }
            else if (this.UCBaseType == UCType.Employee && PageName == PageType.SO)
            {
                // For an Employee picker on the SO page, the filter argument is the live value of
                // the element with id txtBranchNo_txtNO, read when Enter is pressed, instead of
                // FilterCondition. The lookup therefore follows whatever branch is on the page at
                // that moment.
                txtNO.Attributes.Add("onkeydown", "if(event.keyCode==13){ if(document.getElementById('" + txtName.ClientID + "')!=null){BaseCodeHidQuery(this.id,'" + txtName.ClientID + "', '" + btnOpen.ClientID + "','" + _ucBaseType.ToString() + "','" + PageName.ToString() + "','" + HidButtonID.ToString() + "', document.getElementById('txtBranchNo_txtNO').value);}else{BaseCodeHidQuery(this.id,'','" + btnOpen.ClientID + "','" + _ucBaseType.ToString() + "','" + PageName.ToString() + "','" + HidButtonID.ToString() + "', document.getElementById('txtBranchNo_txtNO').value);} return false; }");
                txtShow.Attributes.Add("onkeydown", "if(event.keyCode==13){ if(document.getElementById('" + txtName.ClientID + "')!=null){BaseCodeHidQuery(this.id,'" + txtName.ClientID + "', '" + btnOpen.ClientID + "','" + _ucBaseType.ToString() + "','" + PageName.ToString() + "','" + HidButtonID.ToString() + "',document.getElementById('txtBranchNo_txtNO').value);}else{BaseCodeHidQuery(this.id,'','" + btnOpen.ClientID + "','" + _ucBaseType.ToString() + "','" + PageName.ToString() + "','" + HidButtonID.ToString() + "', document.getElementById('txtBranchNo_txtNO').value);} return false; }");

                txtNO.Attributes.Add("onblur", "if(trim(this.value)==''){ if(document.getElementById('" + txtName.ClientID + "')!=null){document.getElementById('" + txtName.ClientID + "').value='';} } if(checkObject(this,6)){return false;}");
                txtShow.Attributes.Add("onblur", "if(trim(this.value)==''){document.getElementById('" + txtNO.ClientID + "').value='';  if(document.getElementById('" + txtName.ClientID + "')!=null){document.getElementById('" + txtName.ClientID + "').value='';} }");
            }
            else
            {
                // Besides clearing on an empty value, txtNO's blur calls the page function
                // checkObject(this,6) and returns false when that call is truthy. txtShow's blur
                // has no such call.
                txtNO.Attributes.Add("onblur", "if(trim(this.value)==''){ if(document.getElementById('" + txtName.ClientID + "')!=null){document.getElementById('" + txtName.ClientID + "').value='';} } if(checkObject(this,6)){return false;}");
                txtShow.Attributes.Add("onblur", "if(trim(this.value)==''){document.getElementById('" + txtNO.ClientID + "').value='';  if(document.getElementById('" + txtName.ClientID + "')!=null){document.getElementById('" + txtName.ClientID + "').value='';} }");
            }

            // Second chain, selected by page, for the imgNO and btnNO click scripts. VIPDrawAward
            // and retailBackDraw read a branch number from a fixed host element
            // (ctl00_CPHSheetMaster_txtBranchIN_txtNO or ..._txtBranchOut_txtNO) and send it as
            // ApplyBranchNo, empty when that element is absent. Neither sends FilterCondition nor
            // txtOtherID.
            if (PageName == PageType.VIPDrawAward)
            {
                imgNO.Attributes.Add("onclick", "var nameID=''; if(document.getElementById('" + txtName.ClientID + "')!=null){ nameID='" + txtName.ClientID + "';}var branchno='';if(document.getElementById('ctl00_CPHSheetMaster_txtBranchIN_txtNO')!=null){branchno=document.getElementById('ctl00_CPHSheetMaster_txtBranchIN_txtNO').value};   OpenQueryWindow('','" + Settings.Path + "/CommonPage/UCBaseCode.aspx?UCBaseType=" + this._ucBaseType.ToString().Trim() + "&BtnID=" + hidQuery.ClientID + "&PageName=" + this.PageName.ToString().Trim() + "&HidButtonID=" + this.HidButtonID.ToString().Trim() + "&txtShow=" + txtShow.ClientID + "&txtNO=" + txtNO.ClientID + "&ApplyBranchNo='+branchno+'&txtName='+nameID);return false;");
                btnNO.Attributes.Add("onclick", "var nameID=''; if(document.getElementById('" + txtName.ClientID + "')!=null){ nameID='" + txtName.ClientID + "';}var branchno='';if(document.getElementById('ctl00_CPHSheetMaster_txtBranchIN_txtNO')!=null){branchno=document.getElementById('ctl00_CPHSheetMaster_txtBranchIN_txtNO').value};   OpenQueryWindow('','" + Settings.Path + "/CommonPage/UCBaseCode.aspx?UCBaseType=" + this._ucBaseType.ToString().Trim() + "&BtnID=" + hidQuery.ClientID + "&PageName=" + this.PageName.ToString().Trim() + "&HidButtonID=" + this.HidButtonID.ToString().Trim() + "&txtShow=" + txtShow.ClientID + "&txtNO=" + txtNO.ClientID + "&ApplyBranchNo='+branchno+'&txtName='+nameID);return false;");
            }
            else if (PageName == PageType.retailBackDraw)
            {
                imgNO.Attributes.Add("onclick", "var nameID=''; if(document.getElementById('" + txtName.ClientID + "')!=null){ nameID='" + txtName.ClientID + "';}var branchno='';if(document.getElementById('ctl00_CPHSheetMaster_txtBranchOut_txtNO')!=null){branchno=document.getElementById('ctl00_CPHSheetMaster_txtBranchOut_txtNO').value};   OpenQueryWindow('','" + Settings.Path + "/CommonPage/UCBaseCode.aspx?UCBaseType=" + this._ucBaseType.ToString().Trim() + "&BtnID=" + hidQuery.ClientID + "&PageName=" + this.PageName.ToString().Trim() + "&HidButtonID=" + this.HidButtonID.ToString().Trim() + "&txtShow=" + txtShow.ClientID + "&txtNO=" + txtNO.ClientID + "&ApplyBranchNo='+branchno+'&txtName='+nameID); return false;");
                btnNO.Attributes.Add("onclick", "var nameID=''; if(document.getElementById('" + txtName.ClientID + "')!=null){ nameID='" + txtName.ClientID + "';}var branchno='';if(document.getElementById('ctl00_CPHSheetMaster_txtBranchOut_txtNO')!=null){branchno=document.getElementById('ctl00_CPHSheetMaster_txtBranchOut_txtNO').value};   OpenQueryWindow('','" + Settings.Path + "/CommonPage/UCBaseCode.aspx?UCBaseType=" + this._ucBaseType.ToString().Trim() + "&BtnID=" + hidQuery.ClientID + "&PageName=" + this.PageName.ToString().Trim() + "&HidButtonID=" + this.HidButtonID.ToString().Trim() + "&txtShow=" + txtShow.ClientID + "&txtNO=" + txtNO.ClientID + "&ApplyBranchNo='+branchno+'&txtName='+nameID);return false;");
            }
            else if (this.UCBaseType == UCType.Employee && PageName == PageType.SO)
            {
                // Like the Employee/SO Enter handler, the FilterCondition in this URL is the value
                // of txtBranchNo_txtNO at click time.
                imgNO.Attributes.Add("onclick", "var nameID=''; if(document.getElementById('" + txtName.ClientID + "')!=null){ nameID='" + txtName.ClientID + "';}   OpenQueryWindow('','" + Settings.Path + "/CommonPage/UCBaseCode.aspx?UCBaseType=" + this._ucBaseType.ToString().Trim() + "&BtnID=" + hidQuery.ClientID + "&PageName=" + this.PageName.ToString().Trim() + "&HidButtonID=" + this.HidButtonID.ToString().Trim() + "&FilterCondition='+document.getElementById('txtBranchNo_txtNO').value+'&txtShow=" + txtShow.ClientID + "&txtNO=" + txtNO.ClientID + "&txtName='+nameID);return false;");
                btnNO.Attributes.Add("onclick", "var nameID=''; if(document.getElementById('" + txtName.ClientID + "')!=null){ nameID='" + txtName.ClientID + "';}   OpenQueryWindow('','" + Settings.Path + "/CommonPage/UCBaseCode.aspx?UCBaseType=" + this._ucBaseType.ToString().Trim() + "&BtnID=" + hidQuery.ClientID + "&PageName=" + this.PageName.ToString().Trim() + "&HidButtonID=" + this.HidButtonID.ToString().Trim() + "&FilterCondition='+document.getElementById('txtBranchNo_txtNO').value+'&txtShow=" + txtShow.ClientID + "&txtNO=" + txtNO.ClientID + "&txtName='+nameID);return false;");

                // btnOpen gets the same branch-following URL, but it reads the value with jQuery's
                // $('#txtBranchNo_txtNO').val(), so the host page must load jQuery for this
                // picker.
                openQueryWindow = "var nameID='';if(document.getElementById('" + txtName.ClientID + "')!=null){ nameID='" + txtName.ClientID + "';}  OpenQueryWindow('" + txtNO.ClientID + "','" + Settings.Path + "/CommonPage/UCBaseCode.aspx?" + "UCBaseType=" + this._ucBaseType.ToString().Trim() + "&BtnID=" + hidQuery.ClientID + "&PageName=" + this.PageName.ToString().Trim() + "&HidButtonID=" + this.HidButtonID.ToString().Trim() + "&FilterCondition='+$('#txtBranchNo_txtNO').val()+'&txtShow=" + txtShow.ClientID + "&txtNO=" + txtNO.ClientID + "&txtName='+nameID); return false;";
            }
            else if (PageName == PageType.VipDrawAwardSelect)
            {
                // Same scripts as the final else: FilterCondition and txtOtherID come from this
                // control. Unlike btnOpen's script, these pass an empty first argument to
                // OpenQueryWindow instead of txtNO's id.
                imgNO.Attributes.Add("onclick", "var nameID=''; if(document.getElementById('" + txtName.ClientID + "')!=null){ nameID='" + txtName.ClientID + "';}   OpenQueryWindow('','" + Settings.Path + "/CommonPage/UCBaseCode.aspx?UCBaseType=" + this._ucBaseType.ToString().Trim() + "&BtnID=" + hidQuery.ClientID + "&PageName=" + this.PageName.ToString().Trim() + "&HidButtonID=" + this.HidButtonID.ToString().Trim() + "&FilterCondition=" + FilterCondition.ToString() + "&txtShow=" + txtShow.ClientID + "&txtNO=" + txtNO.ClientID + "&txtOtherID=" + _txtOtherID + "&txtName='+nameID);return false;");
                btnNO.Attributes.Add("onclick", "var nameID=''; if(document.getElementById('" + txtName.ClientID + "')!=null){ nameID='" + txtName.ClientID + "';}   OpenQueryWindow('','" + Settings.Path + "/CommonPage/UCBaseCode.aspx?UCBaseType=" + this._ucBaseType.ToString().Trim() + "&BtnID=" + hidQuery.ClientID + "&PageName=" + this.PageName.ToString().Trim() + "&HidButtonID=" + this.HidButtonID.ToString().Trim() + "&FilterCondition=" + FilterCondition.ToString() + "&txtShow=" + txtShow.ClientID + "&txtNO=" + txtNO.ClientID + "&txtOtherID=" + _txtOtherID + "&txtName='+nameID);return false;");
            }
            else
            {
                imgNO.Attributes.Add("onclick", "var nameID=''; if(document.getElementById('" + txtName.ClientID + "')!=null){ nameID='" + txtName.ClientID + "';}   OpenQueryWindow('','" + Settings.Path + "/CommonPage/UCBaseCode.aspx?UCBaseType=" + this._ucBaseType.ToString().Trim() + "&BtnID=" + hidQuery.ClientID + "&PageName=" + this.PageName.ToString().Trim() + "&HidButtonID=" + this.HidButtonID.ToString().Trim() + "&FilterCondition=" + FilterCondition.ToString() + "&txtShow=" + txtShow.ClientID + "&txtNO=" + txtNO.ClientID + "&txtOtherID=" + _txtOtherID + "&txtName='+nameID);return false;");
                btnNO.Attributes.Add("onclick", "var nameID=''; if(document.getElementById('" + txtName.ClientID + "')!=null){ nameID='" + txtName.ClientID + "';}   OpenQueryWindow('','" + Settings.Path + "/CommonPage/UCBaseCode.aspx?UCBaseType=" + this._ucBaseType.ToString().Trim() + "&BtnID=" + hidQuery.ClientID + "&PageName=" + this.PageName.ToString().Trim() + "&HidButtonID=" + this.HidButtonID.ToString().Trim() + "&FilterCondition=" + FilterCondition.ToString() + "&txtShow=" + txtShow.ClientID + "&txtNO=" + txtNO.ClientID + "&txtOtherID=" + _txtOtherID + "&txtName='+nameID);return false;");
            }

            // Attached here for every type. The switch below attaches btnOpen again for the cases
            // that build their own popup URL.
            btnOpen.Attributes.Add("onclick", openQueryWindow);

            // Applied again so the stored widths reach the boxes even if the width setters never
            // ran.
            txtNO.Width = Unit.Pixel(_noWidth);
            txtName.Width = Unit.Pixel(_nameWidth);
            // BaseType is parsed from the name of the UCType member, case-sensitively. A UCType
            // value with no BaseType member of exactly the same name makes Enum.Parse throw
            // ArgumentException on the first request.
            BaseType btType = (BaseType)Enum.Parse(typeof(BaseType), this._ucBaseType.ToString(), false);
            // A page's Load event fires before its child controls' Load. A code the host puts into
            // objNo.Text in its own Page_Load is therefore already here and gets its name looked
            // up.
            string getName = PubClass.GetBaseName(txtNO.Text, btType);
            txtName.Text = getName;
            // The name box is display-only; its text comes from this lookup or from the lookup
            // methods below.
            txtName.Attributes.Add("readonly", "readonly");


            // The display text is built only when a code is present; otherwise txtShow keeps its
            // current text.
            if (!string.IsNullOrEmpty(txtNO.Text))
            {
                // Display text is [code]name: code K10008 with name 019专柜 gives [K10008]019专柜. The
                // cases below may replace it.
                txtShow.Text = "[" + txtNO.Text.Trim() + "]" + txtName.Text.Trim();
                // For VipDrawAwardSelect a comma is appended to the code and the display shows
                // only that, so A01 becomes A01, in both boxes. Because this runs only on the
                // first request, the comma is added once.
                if (this.PageName == PageType.VipDrawAwardSelect)
                {
                    txtNO.Text = txtNO.Text.Trim() + ",";
                    txtShow.Text = txtNO.Text;
                }

                // VipGiftEasyCashCabbage shows the bare trimmed code without a bracketed name.
                if (_ucBaseType == UCType.VipGiftEasyCashCabbage)
                {
                    txtShow.Text = txtNO.Text.Trim();
                }
                else if (LoginBranchNo != "0000" && _ucBaseType == UCType.Supcust)
                {
                    // Outside branch 0000, a Supcust name is masked when GetIsSupVisible for the
                    // branch returns "0" and TradeType is neither "0" nor "99". For example,
                    // branch 0101 with flag "0" and TradeType "20" shows [S001]****. This format
                    // uses the untrimmed code.
                    var isNotShowItem = CommonDAL.GetIsSupVisible(LoginBranchNo) == "0" && TradeType != "0" && TradeType != "99";
                    txtShow.Text = string.Format("[{0}]{1}", txtNO.Text, isNotShowItem ? "****" : txtName.Text.Trim());
                }
            }

            // 鼠标提示
            switch (_ucBaseType)
            {
                // Every case below sets txtNO's tooltip. Cases that also write imgNO, btnNO or
                // btnOpen scripts replace what the two chains above assigned.
                case UCType.SaleMan:
                    txtNO.Attributes.Add("title", "请输入收银员的编码");
                    break;
                case UCType.User:
                    txtNO.Attributes.Add("title", "请输入操作员的编码");
                    break;
                // Custom and Supplier open CustomSelect.aspx through OpenQueryWindow2. On
                // RetailDraw the handlers are first written with a confirm prompt shown when a
                // code is already present, whose message says that changing the customer changes
                // the unit prices of the chosen items.
                case UCType.Custom:
                    txtNO.Attributes.Add("title", "请输入客户的编码");
                    if (PageName == PageType.RetailDraw)
                    {
                        imgNO.Attributes.Add("onclick", "if(document.getElementById('" + txtNO.ClientID + "').value!='') {if(!confirm('变动客户,将变动所选商品的单价,请确认是否变更?')) {return false;}} var nameID=''; if(document.getElementById('" + txtName.ClientID + "')!=null){ nameID='" + txtName.ClientID + "';}   OpenQueryWindow('','" + Settings.Path + "/CommonPage/CustomSelect.aspx?UCBaseType=" + this._ucBaseType.ToString().Trim() + "&BtnID=" + hidQuery.ClientID + "&PageName=" + this.PageName.ToString().Trim() + "&HidButtonID=" + this.HidButtonID.ToString().Trim() + "&txtShow=" + txtShow.ClientID + "&txtNO=" + txtNO.ClientID + "&txtName='+nameID);return false;");
                        btnNO.Attributes.Add("onclick", "if(document.getElementById('" + txtNO.ClientID + "').value!='') {if(!confirm('变动客户,将变动所选商品的单价,请确认是否变更?')) {return false;}} var nameID=''; if(document.getElementById('" + txtName.ClientID + "')!=null){ nameID='" + txtName.ClientID + "';}   OpenQueryWindow('','" + Settings.Path + "/CommonPage/CustomSelect.aspx?UCBaseType=" + this._ucBaseType.ToString().Trim() + "&BtnID=" + hidQuery.ClientID + "&PageName=" + this.PageName.ToString().Trim() + "&HidButtonID=" + this.HidButtonID.ToString().Trim() + "&txtShow=" + txtShow.ClientID + "&txtNO=" + txtNO.ClientID + "&txtName='+nameID);return false;");
                    }

                    imgNO.Attributes.Add("onclick", "var nameID=''; if(document.getElementById('" + txtName.ClientID + "')!=null){ nameID='" + txtName.ClientID + "';}   OpenQueryWindow2('','" + Settings.Path + "/CommonPage/CustomSelect.aspx?UCBaseType=" + this._ucBaseType.ToString().Trim() + "&BtnID=" + hidQuery.ClientID + "&PageName=" + this.PageName.ToString().Trim() + "&HidButtonID=" + this.HidButtonID.ToString().Trim() + "&txtShow=" + txtShow.ClientID + "&txtNO=" + txtNO.ClientID + "&txtName='+nameID);return false;");
                    btnNO.Attributes.Add("onclick", "var nameID=''; if(document.getElementById('" + txtName.ClientID + "')!=null){ nameID='" + txtName.ClientID + "';}   OpenQueryWindow2('','" + Settings.Path + "/CommonPage/CustomSelect.aspx?UCBaseType=" + this._ucBaseType.ToString().Trim() + "&BtnID=" + hidQuery.ClientID + "&PageName=" + this.PageName.ToString().Trim() + "&HidButtonID=" + this.HidButtonID.ToString().Trim() + "&txtShow=" + txtShow.ClientID + "&txtNO=" + txtNO.ClientID + "&txtName='+nameID);return false;");
                    //修改这个因为要区分
                    openQueryWindow = "var nameID='';if(document.getElementById('" + txtName.ClientID + "')!=null){ nameID='" + txtName.ClientID + "';}  OpenQueryWindow2('" + txtNO.ClientID + "','" + Settings.Path + "/CommonPage/CustomSelect.aspx?" + "UCBaseType=" + this._ucBaseType.ToString().Trim() + "&BtnID=" + hidQuery.ClientID + "&PageName=" + this.PageName.ToString().Trim() + "&HidButtonID=" + this.HidButtonID.ToString().Trim() + "&txtShow=" + txtShow.ClientID + "&txtNO=" + txtNO.ClientID + "&txtName='+nameID); return false;";

                    // openQueryWindow was replaced, so btnOpen must be attached again for the new
                    // URL to be used.
                    btnOpen.Attributes.Add("onclick", openQueryWindow);
                    break;
                // Supplier uses the same tooltip text and CustomSelect.aspx flow as Custom; only
                // UCBaseType in the query string differs.
                case UCType.Supplier:
                    txtNO.Attributes.Add("title", "请输入客户的编码");
                    if (PageName == PageType.RetailDraw)
                    {
                        imgNO.Attributes.Add("onclick", "if(document.getElementById('" + txtNO.ClientID + "').value!='') {if(!confirm('变动客户,将变动所选商品的单价,请确认是否变更?')) {return false;}} var nameID=''; if(document.getElementById('" + txtName.ClientID + "')!=null){ nameID='" + txtName.ClientID + "';}   OpenQueryWindow('','" + Settings.Path + "/CommonPage/CustomSelect.aspx?UCBaseType=" + this._ucBaseType.ToString().Trim() + "&BtnID=" + hidQuery.ClientID + "&PageName=" + this.PageName.ToString().Trim() + "&HidButtonID=" + this.HidButtonID.ToString().Trim() + "&txtShow=" + txtShow.ClientID + "&txtNO=" + txtNO.ClientID + "&txtName='+nameID);return false;");
                        btnNO.Attributes.Add("onclick", "if(document.getElementById('" + txtNO.ClientID + "').value!='') {if(!confirm('变动客户,将变动所选商品的单价,请确认是否变更?')) {return false;}} var nameID=''; if(document.getElementById('" + txtName.ClientID + "')!=null){ nameID='" + txtName.ClientID + "';}   OpenQueryWindow('','" + Settings.Path + "/CommonPage/CustomSelect.aspx?UCBaseType=" + this._ucBaseType.ToString().Trim() + "&BtnID=" + hidQuery.ClientID + "&PageName=" + this.PageName.ToString().Trim() + "&HidButtonID=" + this.HidButtonID.ToString().Trim() + "&txtShow=" + txtShow.ClientID + "&txtNO=" + txtNO.ClientID + "&txtName='+nameID);return false;");
                    }

                    imgNO.Attributes.Add("onclick", "var nameID=''; if(document.getElementById('" + txtName.ClientID + "')!=null){ nameID='" + txtName.ClientID + "';}   OpenQueryWindow2('','" + Settings.Path + "/CommonPage/CustomSelect.aspx?UCBaseType=" + this._ucBaseType.ToString().Trim() + "&BtnID=" + hidQuery.ClientID + "&PageName=" + this.PageName.ToString().Trim() + "&HidButtonID=" + this.HidButtonID.ToString().Trim() + "&txtShow=" + txtShow.ClientID + "&txtNO=" + txtNO.ClientID + "&txtName='+nameID); return false;");
                    btnNO.Attributes.Add("onclick", "var nameID=''; if(document.getElementById('" + txtName.ClientID + "')!=null){ nameID='" + txtName.ClientID + "';}   OpenQueryWindow2('','" + Settings.Path + "/CommonPage/CustomSelect.aspx?UCBaseType=" + this._ucBaseType.ToString().Trim() + "&BtnID=" + hidQuery.ClientID + "&PageName=" + this.PageName.ToString().Trim() + "&HidButtonID=" + this.HidButtonID.ToString().Trim() + "&txtShow=" + txtShow.ClientID + "&txtNO=" + txtNO.ClientID + "&txtName='+nameID); return false;");
                    openQueryWindow = "var nameID='';if(document.getElementById('" + txtName.ClientID + "')!=null){ nameID='" + txtName.ClientID + "';}  OpenQueryWindow2('" + txtNO.ClientID + "','" + Settings.Path + "/CommonPage/CustomSelect.aspx?" + "UCBaseType=" + this._ucBaseType.ToString().Trim() + "&BtnID=" + hidQuery.ClientID + "&PageName=" + this.PageName.ToString().Trim() + "&HidButtonID=" + this.HidButtonID.ToString().Trim() + "&txtShow=" + txtShow.ClientID + "&txtNO=" + txtNO.ClientID + "&txtName='+nameID); return false;";

                    btnOpen.Attributes.Add("onclick", openQueryWindow);
                    break;
                // Supcust opens SupcustSelect.aspx through OpenQueryWindow5. On PurchaseDraw the
                // handlers are first written with a confirm prompt shown when a code is present,
                // saying the chosen items' prices will change.
                case UCType.Supcust:
                    txtNO.Attributes.Add("title", "请输入供应商的编码或助记码");
                    if (PageName == PageType.PurchaseDraw)
                    {
                        imgNO.Attributes.Add("onclick", "if(document.getElementById('" + txtNO.ClientID + "').value!='') {if(!confirm('变动供应商,将变动所选商品的价格,请确认是否变更?')) {return false;}} var nameID=''; if(document.getElementById('" + txtName.ClientID + "')!=null){ nameID='" + txtName.ClientID + "';}   OpenQueryWindow5('','" + Settings.Path + "/CommonPage/SupcustSelect.aspx?UCBaseType=" + this._ucBaseType.ToString().Trim() + "&BtnID=" + hidQuery.ClientID + "&PageName=" + this.PageName.ToString().Trim() + "&HidButtonID=" + this.HidButtonID.ToString().Trim() + "&txtShow=" + txtShow.ClientID + " &txtNO=" + txtNO.ClientID + "&txtName='+nameID); return false;");
                        btnNO.Attributes.Add("onclick", "if(document.getElementById('" + txtNO.ClientID + "').value!='') {if(!confirm('变动供应商,将变动所选商品的价格,请确认是否变更?')) {return false;}} var nameID=''; if(document.getElementById('" + txtName.ClientID + "')!=null){ nameID='" + txtName.ClientID + "';}   OpenQueryWindow5('','" + Settings.Path + "/CommonPage/SupcustSelect.aspx?UCBaseType=" + this._ucBaseType.ToString().Trim() + "&BtnID=" + hidQuery.ClientID + "&PageName=" + this.PageName.ToString().Trim() + "&HidButtonID=" + this.HidButtonID.ToString().Trim() + "&txtShow=" + txtShow.ClientID + " &txtNO=" + txtNO.ClientID + "&txtName='+nameID); return false;");
                    }

                    imgNO.Attributes.Add("onclick", "var nameID=''; if(document.getElementById('" + txtName.ClientID + "')!=null){ nameID='" + txtName.ClientID + "';}   OpenQueryWindow5('','" + Settings.Path + "/CommonPage/SupcustSelect.aspx?UCBaseType=" + this._ucBaseType.ToString().Trim() + "&BtnID=" + hidQuery.ClientID + "&PageName=" + this.PageName.ToString().Trim() + "&HidButtonID=" + this.HidButtonID.ToString().Trim() + "&txtShow=" + txtShow.ClientID + "&txtNO=" + txtNO.ClientID + "&txtName='+nameID); return false;");
                    btnNO.Attributes.Add("onclick", "var nameID=''; if(document.getElementById('" + txtName.ClientID + "')!=null){ nameID='" + txtName.ClientID + "';}   OpenQueryWindow5('','" + Settings.Path + "/CommonPage/SupcustSelect.aspx?UCBaseType=" + this._ucBaseType.ToString().Trim() + "&BtnID=" + hidQuery.ClientID + "&PageName=" + this.PageName.ToString().Trim() + "&HidButtonID=" + this.HidButtonID.ToString().Trim() + "&txtShow=" + txtShow.ClientID + "&txtNO=" + txtNO.ClientID + "&txtName='+nameID);  return false;");
                    openQueryWindow = "var nameID='';if(document.getElementById('" + txtName.ClientID + "')!=null){ nameID='" + txtName.ClientID + "';}  OpenQueryWindow5('" + txtNO.ClientID + "','" + Settings.Path + "/CommonPage/SupcustSelect.aspx?" + "UCBaseType=" + this._ucBaseType.ToString().Trim() + "&BtnID=" + hidQuery.ClientID + "&PageName=" + this.PageName.ToString().Trim() + "&HidButtonID=" + this.HidButtonID.ToString().Trim() + "&txtShow=" + txtShow.ClientID + "&txtNO=" + txtNO.ClientID + "&txtName='+nameID); return false;";

                    btnOpen.Attributes.Add("onclick", openQueryWindow);
                    break;
                case UCType.Employee:
                    txtNO.Attributes.Add("title", "请输入营业员的编码");
                    break;
                // Item class pickers use ItemClsSelect.aspx through OpenQueryWindow4. On
                // ValueCardRecharge_Multi only the tooltip is set and the default scripts stay.
                // The page is compared by its enum name as a string.
                case UCType.ItemClass:
                    txtNO.Attributes.Add("title", "请输入商品类别的编码");
                    
                    if (this.PageName.ToString() != "ValueCardRecharge_Multi")
                    {
                        if (IsWorder)
                        {
                            // With IsWorder on, each keyup strips every character outside A-Z, a-z
                            // and 0-9, then calls the page function limitLength(this,2). The popup
                            // URLs also carry IsWorder=1.
                            txtNO.Attributes.Add("onkeyup", "try{value=value.replace(/[^A-Za-z0-9]/g,'');}catch(e){};limitLength(this,2)");
                            imgNO.Attributes.Add("onclick", "var nameID=''; if(document.getElementById('" + txtName.ClientID + "')!=null){ nameID='" + txtName.ClientID + "';}   OpenQueryWindow4('','" + Settings.Path + "/CommonPage/ItemClsSelect.aspx?UCBaseType=" + this._ucBaseType.ToString().Trim() + "&BtnID=" + hidQuery.ClientID + "&PageName=" + this.PageName.ToString().Trim() + "&HidButtonID=" + this.HidButtonID.ToString().Trim() + "&txtShow=" + txtShow.ClientID + "&txtNO=" + txtNO.ClientID + "&IsWorder=1&txtName='+nameID); return false;");
                            btnNO.Attributes.Add("onclick", "var nameID=''; if(document.getElementById('" + txtName.ClientID + "')!=null){ nameID='" + txtName.ClientID + "';}   OpenQueryWindow4('','" + Settings.Path + "/CommonPage/ItemClsSelect.aspx?UCBaseType=" + this._ucBaseType.ToString().Trim() + "&BtnID=" + hidQuery.ClientID + "&PageName=" + this.PageName.ToString().Trim() + "&HidButtonID=" + this.HidButtonID.ToString().Trim() + "&txtShow=" + txtShow.ClientID + "&txtNO=" + txtNO.ClientID + "&IsWorder=1&txtName='+nameID); return false;");
                            //修改这个因为要区分
                            openQueryWindow = "var nameID='';if(document.getElementById('" + txtName.ClientID + "')!=null){ nameID='" + txtName.ClientID + "';}  OpenQueryWindow4('" + txtNO.ClientID + "','" + Settings.Path + "/CommonPage/ItemClsSelect.aspx?" + "UCBaseType=" + this._ucBaseType.ToString().Trim() + "&BtnID=" + hidQuery.ClientID + "&PageName=" + this.PageName.ToString().Trim() + "&HidButtonID=" + this.HidButtonID.ToString().Trim() + "&txtShow=" + txtShow.ClientID + "&txtNO=" + txtNO.ClientID + "&IsWorder=1&txtName='+nameID); return false;";
                            btnOpen.Attributes.Add("onclick", openQueryWindow);
                        }
                        else
                        {
                            imgNO.Attributes.Add("onclick", "var nameID=''; if(document.getElementById('" + txtName.ClientID + "')!=null){ nameID='" + txtName.ClientID + "';}   OpenQueryWindow4('','" + Settings.Path + "/CommonPage/ItemClsSelect.aspx?UCBaseType=" + this._ucBaseType.ToString().Trim() + "&BtnID=" + hidQuery.ClientID + "&PageName=" + this.PageName.ToString().Trim() + "&HidButtonID=" + this.HidButtonID.ToString().Trim() + "&txtShow=" + txtShow.ClientID + "&txtNO=" + txtNO.ClientID + "&txtName='+nameID);return false;");
                            btnNO.Attributes.Add("onclick", "var nameID=''; if(document.getElementById('" + txtName.ClientID + "')!=null){ nameID='" + txtName.ClientID + "';}   OpenQueryWindow4('','" + Settings.Path + "/CommonPage/ItemClsSelect.aspx?UCBaseType=" + this._ucBaseType.ToString().Trim() + "&BtnID=" + hidQuery.ClientID + "&PageName=" + this.PageName.ToString().Trim() + "&HidButtonID=" + this.HidButtonID.ToString().Trim() + "&txtShow=" + txtShow.ClientID + "&txtNO=" + txtNO.ClientID + "&txtName='+nameID); return false;");
                            //修改这个因为要区分
                            openQueryWindow = "var nameID='';if(document.getElementById('" + txtName.ClientID + "')!=null){ nameID='" + txtName.ClientID + "';}  OpenQueryWindow4('" + txtNO.ClientID + "','" + Settings.Path + "/CommonPage/ItemClsSelect.aspx?" + "UCBaseType=" + this._ucBaseType.ToString().Trim() + "&BtnID=" + hidQuery.ClientID + "&PageName=" + this.PageName.ToString().Trim() + "&HidButtonID=" + this.HidButtonID.ToString().Trim() + "&txtShow=" + txtShow.ClientID + "&txtNO=" + txtNO.ClientID + "&txtName='+nameID); return false;";

                            btnOpen.Attributes.Add("onclick", openQueryWindow);
                        }
                    }

                    break;
                case UCType.Branch:
                    txtNO.Attributes.Add("title", "请输入分店区域的编码");
                    break;
                // Company: when the control is disabled, txtShow loses its Enter handler, so Enter
                // there no longer starts a lookup. txtNO keeps its handler.
                case UCType.Company:
                    if (!ctlEnabled)
                    {
                        txtShow.Attributes.Remove("onkeydown");
                    }
                    txtNO.Attributes.Add("title", "请输入分店的编码");
                    break;
                case UCType.Payer:
                    txtNO.Attributes.Add("title", "请输入经手人的编码");
                    break;
                case UCType.Post:
                    txtNO.Attributes.Add("title", "请输入职务编码");
                    break;
                case UCType.Code:
                    txtNO.Attributes.Add("title", "请输入代码编号");
                    break;
                case UCType.ItemDept:
                    txtNO.Attributes.Add("title", "请输入柜组编码");
                    break;
                case UCType.ItemPlace:
                    txtNO.Attributes.Add("title", "请输入岗位编码");
                    break;
                case UCType.ItemClass1:
                    txtNO.Attributes.Add("title", "请输入原因编号");
                    break;
                case UCType.ItemCombsplit:
                    txtNO.Attributes.Add("title", "请输入复合商品编号");
                    break;
                case UCType.SupcustCustom:
                    txtNO.Attributes.Add("title", "请输入供应商或者是客户的编码");
                    break;
                case UCType.Brand:
                    txtNO.Attributes.Add("title", "请输入品牌编码");
                    break;

                case UCType.CertType:
                    txtNO.Attributes.Add("title", "请输入证照类型编码");
                    break;
                case UCType.InvBatch:
                    txtNO.Attributes.Add("title", "请输入盘点批号编码");
                    break;
                case UCType.SYS_Role:
                    txtNO.Attributes.Add("title", "请输入角色编码");
                    break;
                case UCType.TransNo:
                    txtNO.Attributes.Add("title", "请输入单号");
                    break;
                // Item pickers open ItemSelect.aspx directly with showModalDialog instead of the
                // OpenQueryWindow helpers. On ValueCardRecharge_Multi only a tooltip is set.
                case UCType.ItemWholeSale:
                    if (this.PageName.ToString() != "ValueCardRecharge_Multi")
                    {
                        // mark is sent as pageName to ItemSelect.aspx. It is the page's own name
                        // for RetailSaleDraw and InstorageQuery, and empty for every other page.
                        var mark = "";
                        if (PageName == PageType.RetailSaleDraw)
                        {
                            mark = PageName.ToString().Trim();
                        }
                        if (PageName == PageType.InstorageQuery)
                        {
                            mark = PageName.ToString().Trim();
                        }
                        // Three variants follow: Default, ItemUpdate and every other page. They
                        // differ mainly in the MasterSel value sent (2, 3 and 1) and in whether a
                        // selection is also passed to SetItemName.
                        if (PageName == PageType.Default)
                        {
                            // Enter first calls the page function GetItemInfo with the typed code
                            // and the code and name box ids, and stops if it returns a truthy
                            // value. Otherwise it opens ItemSelect.aspx modally with the code as
                            // item_no and writes any non-empty returned value into txtNO.
                            txtNO.Attributes.Add("title", "请输入商品款号");
                            //支持回车
                            txtNO.Attributes.Add("onkeydown", "if(event.keyCode==13){if (GetItemInfo(document.getElementById('" + txtNO.ClientID + "').value,'" + txtNO.ClientID + "','" + txtName.ClientID + "')) return ;" +
                                "var url='" + Settings.Path + "/CommonPage/ItemSelect.aspx?mutilFlag=0&pageName=" + mark + "&TransNO=" + TransNO + "&item_no=' + document.getElementById('" + txtNO.ClientID + "').value + ''; var result=showModalDialog(url,'subpage','dialogHeight=463px;dialogWidth=774px; center=yes; scroll=no; resizable=no; status=no;');" +
                                "if(result == null) return;if(result.length <= 0) return;document.getElementById('" + txtNO.ClientID + "').value=result;" +
                                "return false; }");
                            // The txtShow variant does the same with the display box's value and
                            // writes the result back into txtShow. Its URL also carries the txtNo
                            // and txtShow ids.
                            txtShow.Attributes.Add("onkeydown", "if(event.keyCode==13){if (GetItemInfo(document.getElementById('" + txtShow.ClientID + "').value,'" + txtNO.ClientID + "','" + txtName.ClientID + "')) return ;" +
                               "var url='" + Settings.Path + "/CommonPage/ItemSelect.aspx?mutilFlag=0&MasterSel=2&txtNo=" + txtNO.ClientID + "&txtShow=" + txtShow.ClientID + "&pageName=" + mark + "&TransNO=" + TransNO + "&item_no=' + document.getElementById('" + txtShow.ClientID + "').value + ''; var result=showModalDialog(url,'subpage','dialogHeight=463px;dialogWidth=774px; center=yes; scroll=no; resizable=no; status=no;');" +
                               "if(result == null) return;if(result.length <= 0) return;document.getElementById('" + txtShow.ClientID + "').value=result;" +
                               "return false; }");

                            txtNO.Attributes.Add("onclick", "if(event.keyCode==13){if (GetItemInfo(document.getElementById('" + txtNO.ClientID + "').value,'" + txtNO.ClientID + "','" + txtName.ClientID + "')) return ;var url='" + Settings.Path + "/CommonPage/ItemSelect.aspx?mutilFlag=0&pageName=" + mark + "&TransNO=" + TransNO + "&TransNO='" + TransNO + "'&item_no=' + document.getElementById('" + txtNO.ClientID + "').value + ''; var result=showModalDialog(url,'subpage','dialogHeight=463px;dialogWidth=774px; center=yes; scroll=no; resizable=no; status=no');if(result == null) return;if(result.length <= 0) return;document.getElementById('" + txtNO.ClientID + "').value=result; return false;}");

                            StringBuilder builder = new StringBuilder();
                            // The URL is wrapped in single quotes so it can be placed directly
                            // inside showModalDialog(...). Placeholders {2}, {4} and {5} take
                            // txtNO's id, TransNO and txtShow's id. The imgNO and btnNO handlers
                            // built from it discard the dialog's return value.
                            builder.AppendFormat("'{0}/CommonPage/ItemSelect.aspx?mutilFlag=0&MasterSel=2&pageName={1}&txtNo={2}&txtShow={5}&TransNO={4}'", Settings.Path, mark, txtNO.ClientID, txtName.ClientID, TransNO, txtShow.ClientID);
                            imgNO.Attributes.Add("onclick", string.Format("var result=showModalDialog({0},'subpage','dialogHeight=463px;dialogWidth=774px; center=yes; scroll=no; resizable=no; status=no');return false;", builder.ToString()));
                            btnNO.Attributes.Add("onclick", string.Format("var result=showModalDialog({0},'subpage','dialogHeight=463px;dialogWidth=774px; center=yes; scroll=no; resizable=no; status=no');return false;", builder.ToString()));

                            // btnOpen sends only pageName and HidButtonID and copies a non-empty
                            // result into txtNO.
                            btnOpen.Attributes.Add("onclick", "var url='" + Settings.Path + "/CommonPage/ItemSelect.aspx?mutilFlag=0&pageName=" + mark + "&HidButtonID=" + HidButtonID + "'; var result=showModalDialog(url,'subpage','dialogHeight=463px;dialogWidth=774px; center=yes; scroll=no; resizable=no; status=no');if(result == null) return;if(result.length <= 0) return;document.getElementById('" + txtNO.ClientID + "').value=result; return false;");
                        }
                        else if (PageName == PageType.ItemUpdate)
                        {
                            // ItemUpdate repeats the Default wiring with MasterSel=3, and its
                            // image and button URL also carries txtName's id.
                            txtNO.Attributes.Add("title", "请输入商品款号");
                            //支持回车
                            txtNO.Attributes.Add("onkeydown", "if(event.keyCode==13){if (GetItemInfo(document.getElementById('" + txtNO.ClientID + "').value,'" + txtNO.ClientID + "','" + txtName.ClientID + "')) return ;" +
                                "var url='" + Settings.Path + "/CommonPage/ItemSelect.aspx?mutilFlag=0&pageName=" + mark + "&TransNO=" + TransNO + "&item_no=' + document.getElementById('" + txtNO.ClientID + "').value + ''; var result=showModalDialog(url,'subpage','dialogHeight=463px;dialogWidth=774px; center=yes; scroll=no; resizable=no; status=no');" +
                                "if(result == null) return;if(result.length <= 0) return;document.getElementById('" + txtNO.ClientID + "').value=result;" +
                                "return false; }");
                            txtShow.Attributes.Add("onkeydown", "if(event.keyCode==13){if (GetItemInfo(document.getElementById('" + txtShow.ClientID + "').value,'" + txtNO.ClientID + "','" + txtName.ClientID + "')) return ;" +
                               "var url='" + Settings.Path + "/CommonPage/ItemSelect.aspx?mutilFlag=0&MasterSel=3&txtNo=" + txtNO.ClientID + "&txtShow=" + txtShow.ClientID + "&pageName=" + mark + "&TransNO=" + TransNO + "&item_no=' + document.getElementById('" + txtShow.ClientID + "').value + ''; var result=showModalDialog(url,'subpage','dialogHeight=463px;dialogWidth=774px; center=yes; scroll=no; resizable=no; status=no');" +
                               "if(result == null) return;if(result.length <= 0) return;document.getElementById('" + txtShow.ClientID + "').value=result;" +
                               "return false; }");

                            txtNO.Attributes.Add("onclick", "if(event.keyCode==13){if (GetItemInfo(document.getElementById('" + txtNO.ClientID + "').value,'" + txtNO.ClientID + "','" + txtName.ClientID + "')) return ;var url='" + Settings.Path + "/CommonPage/ItemSelect.aspx?mutilFlag=0&pageName=" + mark + "&TransNO=" + TransNO + "&TransNO='" + TransNO + "'&item_no=' + document.getElementById('" + txtNO.ClientID + "').value + ''; var result=showModalDialog(url,'subpage','dialogHeight=463px;dialogWidth=774px; center=yes; scroll=no; resizable=no; status=no');if(result == null) return;if(result.length <= 0) return;document.getElementById('" + txtNO.ClientID + "').value=result; return false;}");

                            StringBuilder builder = new StringBuilder();
                            builder.AppendFormat("'{0}/CommonPage/ItemSelect.aspx?mutilFlag=0&MasterSel=3&pageName={1}&txtNo={2}&txtShow={5}&TransNO={4}&txtName={3}'", Settings.Path, mark, txtNO.ClientID, txtName.ClientID, TransNO, txtShow.ClientID);
                            imgNO.Attributes.Add("onclick", string.Format("var result=showModalDialog({0},'subpage','dialogHeight=463px;dialogWidth=774px; center=yes; scroll=no; resizable=no; status=no');return false;", builder.ToString()));
                            btnNO.Attributes.Add("onclick", string.Format("var result=showModalDialog({0},'subpage','dialogHeight=463px;dialogWidth=774px; center=yes; scroll=no; resizable=no; status=no');return false;", builder.ToString()));


                            btnOpen.Attributes.Add("onclick", "var url='" + Settings.Path + "/CommonPage/ItemSelect.aspx?mutilFlag=0&pageName=" + mark + "&HidButtonID=" + HidButtonID + "'; var result=showModalDialog(url,'subpage','dialogHeight=463px;dialogWidth=774px; center=yes; scroll=no; resizable=no; status=no');if(result == null) return;if(result.length <= 0) return;document.getElementById('" + txtNO.ClientID + "').value=result; return false;");
                        }
                        else
                        {
                            // For all other pages, Enter and btnOpen also call the page function
                            // SetItemName with the result and the name box id after a selection.
                            // The URLs carry MasterSel=1.
                            txtNO.Attributes.Add("title", "请输入商品款号");

                            //支持回车
                            txtNO.Attributes.Add("onkeydown", "if(event.keyCode==13){if (GetItemInfo(document.getElementById('" + txtNO.ClientID + "').value,'" + txtNO.ClientID + "','" + txtName.ClientID + "')) return ;" +
                                "var url='" + Settings.Path + "/CommonPage/ItemSelect.aspx?mutilFlag=0&pageName=" + mark + "&item_no=' + document.getElementById('" + txtNO.ClientID + "').value + ''; var result=showModalDialog(url,'subpage','dialogHeight=463px;dialogWidth=774px; center=yes; scroll=no; resizable=no; status=no');" +
                                "if(result == null) return;if(result.length <= 0) return;document.getElementById('" + txtNO.ClientID + "').value=result;SetItemName(result,'" + txtName.ClientID + "');" +
                                "return false; }");
                            txtShow.Attributes.Add("onkeydown", "if(event.keyCode==13){if (GetItemInfo(document.getElementById('" + txtShow.ClientID + "').value,'" + txtNO.ClientID + "','" + txtName.ClientID + "')) return ;" +
                                "var url='" + Settings.Path + "/CommonPage/ItemSelect.aspx?mutilFlag=0&MasterSel=1&txtNo=" + txtNO.ClientID + "&txtShow=" + txtShow.ClientID + "&txtName=" + txtName.ClientID + "&pageName=" + mark + "&TransNO=" + TransNO + "&item_no=' + document.getElementById('" + txtShow.ClientID + "').value + ''; var result=showModalDialog(url,'subpage','dialogHeight=463px;dialogWidth=774px; center=yes; scroll=no; resizable=no; status=no');" +
                                "if(result == null) return;if(result.length <= 0) return;document.getElementById('" + txtShow.ClientID + "').value=result;" +
                                "return false; }");

                            txtNO.Attributes.Add("onclick", "if(event.keyCode==13){if (GetItemInfo(document.getElementById('" + txtNO.ClientID + "').value,'" + txtNO.ClientID + "','" + txtName.ClientID + "')) return ;" +
                                "var url='" + Settings.Path + "/CommonPage/ItemSelect.aspx?mutilFlag=0&pageName=" + mark + "&item_no=' + document.getElementById('" + txtNO.ClientID + "').value + ''; var result=showModalDialog(url,'subpage','dialogHeight=463px;dialogWidth=774px; center=yes; scroll=no; resizable=no; status=no');" +
                                "if(result == null) return;if(result.length <= 0) return;document.getElementById('" + txtNO.ClientID + "').value=result;SetItemName(result,'" + txtName.ClientID + "'); return false;}");

                            StringBuilder builder = new StringBuilder();
                            builder.AppendFormat("'{0}/CommonPage/ItemSelect.aspx?mutilFlag=0&MasterSel=1&pageName={1}&txtShow={5}&txtNo={2}&txtName={3}&TransNO={4}'", Settings.Path, mark, txtNO.ClientID, txtName.ClientID, TransNO, txtShow.ClientID);
                            imgNO.Attributes.Add("onclick", string.Format("var result=showModalDialog({0},'subpage','dialogHeight=463px;dialogWidth=774px; center=yes; scroll=no; resizable=no; status=no'); return false;", builder.ToString()));
                            btnNO.Attributes.Add("onclick", string.Format("var result=showModalDialog({0},'subpage','dialogHeight=463px;dialogWidth=774px; center=yes; scroll=no; resizable=no; status=no'); return false;", builder.ToString()));


                            btnOpen.Attributes.Add("onclick", "var url='" + Settings.Path + "/CommonPage/ItemSelect.aspx?mutilFlag=0&pageName=" + mark + "&HidButtonID=" + HidButtonID + "'; var result=showModalDialog(url,'subpage','dialogHeight=463px;dialogWidth=774px; center=yes; scroll=no; resizable=no; status=no');if(result == null) return;if(result.length <= 0) return;document.getElementById('" + txtNO.ClientID + "').value=result;SetItemName(result,'" + txtName.ClientID + "'); return false;");
                        }
                    }
                    else
                    {
                        // On ValueCardRecharge_Multi only this tooltip is set, and the handlers
                        // from the chains above remain.
                        txtNO.Attributes.Add("title", "请输入商品货号");
                    }
                    break;
                case UCType.PayWay:
                    txtNO.Attributes.Add("title", "请输入付款方式代码");
                    break;
                case UCType.VipRank:
                    txtNO.Attributes.Add("title", "请输入会员等级代码");
                    break;
                // VipClass and VipClassYN share this branch and open UCBaseCodeAll.aspx. The Y, N
                // and ALL pseudo-codes these types accept are added by the lookup methods, not
                // here.
                case UCType.VipClass:
                case UCType.VipClassYN:
                    txtNO.Attributes.Add("title", "请输入会员等级代码");
                    //按钮               
                    imgNO.Attributes.Add("onclick", "var nameID=''; if(document.getElementById('" + txtName.ClientID + "')!=null){ nameID='" + txtName.ClientID + "';}   OpenQueryWindow('','" + Settings.Path + "/CommonPage/UCBaseCodeAll.aspx?UCBaseType=" + this._ucBaseType.ToString().Trim() + "&BtnID=" + hidQuery.ClientID + "&PageName=" + this.PageName.ToString().Trim() + "&HidButtonID=" + this.HidButtonID.ToString().Trim() + "&txtShow=" + txtShow.ClientID + "&txtNO=" + txtNO.ClientID + "&txtName='+nameID); return false;");
                    btnNO.Attributes.Add("onclick", "var nameID=''; if(document.getElementById('" + txtName.ClientID + "')!=null){ nameID='" + txtName.ClientID + "';}   OpenQueryWindow('','" + Settings.Path + "/CommonPage/UCBaseCodeAll.aspx?UCBaseType=" + this._ucBaseType.ToString().Trim() + "&BtnID=" + hidQuery.ClientID + "&PageName=" + this.PageName.ToString().Trim() + "&HidButtonID=" + this.HidButtonID.ToString().Trim() + "&txtShow=" + txtShow.ClientID + "&txtNO=" + txtNO.ClientID + "&txtName='+nameID);return false;");
                    openQueryWindow = "var nameID='';if(document.getElementById('" + txtName.ClientID + "')!=null){ nameID='" + txtName.ClientID + "';}  OpenQueryWindow('" + txtNO.ClientID + "','" + Settings.Path + "/CommonPage/UCBaseCodeAll.aspx?" + "UCBaseType=" + this._ucBaseType.ToString().Trim() + "&BtnID=" + hidQuery.ClientID + "&PageName=" + this.PageName.ToString().Trim() + "&HidButtonID=" + this.HidButtonID.ToString().Trim() + "&txtShow=" + txtShow.ClientID + "&txtNO=" + txtNO.ClientID + "&txtName='+nameID); return false;";

                    btnOpen.Attributes.Add("onclick", openQueryWindow);
                    break;
                case UCType.SheetType:
                    txtNO.Attributes.Add("title", "请输入收支类型代码");
                    break;
                case UCType.VipDraw:
                    txtNO.Attributes.Add("title", "请输入会员ID");
                    break;
                case UCType.VipTopic:      //主题ID
                    txtNO.Attributes.Add("title", "请输入主题ID");
                    break;

                case UCType.VipNoPwdNew:
                    txtNO.Attributes.Add("title", "请输入会员ID");
                    break;
                case UCType.ItemPriSetType:
                    txtNO.Attributes.Add("title", "请输入促销类型代码");
                    break;
                case UCType.ItemPriSetScope:
                    txtNO.Attributes.Add("title", "请输入促销范围代码");
                    break;
                case UCType.BankClass:
                case UCType.BankFile:
                case UCType.BankAcct:
                case UCType.BankTrans:
                case UCType.BankCross:
                case UCType.SodbCross:
                case UCType.VipGiftCoupontypeNo:
                case UCType.BankCrossRecharge:
                case UCType.BankCrossConsume:
                case UCType.BanCrossCrossBankSend:
                case UCType.BranonCrossCrossBranchSend:
                case UCType.BankCrossRefund:
                case UCType.BankCrossTransfer:
                case UCType.BranchCrossRecharge:
                case UCType.BranchCrossConsume:
                    {
                        // The bank-type cases open BasicCodeSelect.aspx through OpenQueryWindow2.
                        // txtShow is disabled unless TradeType is "ItemUpdate". A disabled TextBox
                        // renders with the HTML disabled attribute, so the browser does not submit
                        // its text.
                        if (TradeType != "ItemUpdate")
                        {
                            txtShow.Enabled = false;
                        }

                        txtNO.Attributes.Add("title", "请输入编码");
                        imgNO.Attributes.Add("onclick", "var nameID=''; if(document.getElementById('" + txtName.ClientID + "')!=null){ nameID='" + txtName.ClientID + "';}   OpenQueryWindow2('','" + Settings.Path + "/CommonPage/BasicCodeSelect.aspx?UCBaseType=" + this._ucBaseType.ToString().Trim() + "&BtnID=" + hidQuery.ClientID + "&PageName=" + this.PageName.ToString().Trim() + "&HidButtonID=" + this.HidButtonID.ToString().Trim() + "&txtShow=" + txtShow.ClientID + "&txtNO=" + txtNO.ClientID + "&txtName='+nameID);return false;");
                        btnNO.Attributes.Add("onclick", "var nameID=''; if(document.getElementById('" + txtName.ClientID + "')!=null){ nameID='" + txtName.ClientID + "';}   OpenQueryWindow2('','" + Settings.Path + "/CommonPage/BasicCodeSelect.aspx?UCBaseType=" + this._ucBaseType.ToString().Trim() + "&BtnID=" + hidQuery.ClientID + "&PageName=" + this.PageName.ToString().Trim() + "&HidButtonID=" + this.HidButtonID.ToString().Trim() + "&txtShow=" + txtShow.ClientID + "&txtNO=" + txtNO.ClientID + "&txtName='+nameID); return false;");
                        //修改这个因为要区分
                        openQueryWindow = "var nameID='';if(document.getElementById('" + txtName.ClientID + "')!=null){ nameID='" + txtName.ClientID + "';}  OpenQueryWindow2('" + txtNO.ClientID + "','" + Settings.Path + "/CommonPage/BasicCodeSelect.aspx?" + "UCBaseType=" + this._ucBaseType.ToString().Trim() + "&BtnID=" + hidQuery.ClientID + "&PageName=" + this.PageName.ToString().Trim() + "&HidButtonID=" + this.HidButtonID.ToString().Trim() + "&txtShow=" + txtShow.ClientID + "&txtNO=" + txtNO.ClientID + "&txtName='+nameID); return false;";

                        btnOpen.Attributes.Add("onclick", openQueryWindow);
                    }
                    break;
                case UCType.ChkClass:
                case UCType.ChkFile:
                case UCType.ChkAcct:
                case UCType.ChkTrans:
                case UCType.ChkCross:
                case UCType.ChkCrossBankBank:
                case UCType.ChkCrossBranchBranch:
                case UCType.ChkCrossBranch:
                case UCType.ChkCrossBankSend:
                case UCType.ChkCrossBranchSend:
                    {
                        // The check-type cases are wired like the bank types, but txtShow is
                        // disabled on every page.
                        txtShow.Enabled = false;
                        txtNO.Attributes.Add("title", "请输入编码");

                        imgNO.Attributes.Add("onclick", "var nameID=''; if(document.getElementById('" + txtName.ClientID + "')!=null){ nameID='" + txtName.ClientID + "';}   OpenQueryWindow2('','" + Settings.Path + "/CommonPage/BasicCodeSelect.aspx?UCBaseType=" + this._ucBaseType.ToString().Trim() + "&BtnID=" + hidQuery.ClientID + "&PageName=" + this.PageName.ToString().Trim() + "&HidButtonID=" + this.HidButtonID.ToString().Trim() + "&txtShow=" + txtShow.ClientID + "&txtNO=" + txtNO.ClientID + "&txtName='+nameID);return false;");
                        btnNO.Attributes.Add("onclick", "var nameID=''; if(document.getElementById('" + txtName.ClientID + "')!=null){ nameID='" + txtName.ClientID + "';}   OpenQueryWindow2('','" + Settings.Path + "/CommonPage/BasicCodeSelect.aspx?UCBaseType=" + this._ucBaseType.ToString().Trim() + "&BtnID=" + hidQuery.ClientID + "&PageName=" + this.PageName.ToString().Trim() + "&HidButtonID=" + this.HidButtonID.ToString().Trim() + "&txtShow=" + txtShow.ClientID + "&txtNO=" + txtNO.ClientID + "&txtName='+nameID); return false;");
                        //修改这个因为要区分
                        openQueryWindow = "var nameID='';if(document.getElementById('" + txtName.ClientID + "')!=null){ nameID='" + txtName.ClientID + "';}  OpenQueryWindow2('" + txtNO.ClientID + "','" + Settings.Path + "/CommonPage/BasicCodeSelect.aspx?" + "UCBaseType=" + this._ucBaseType.ToString().Trim() + "&BtnID=" + hidQuery.ClientID + "&PageName=" + this.PageName.ToString().Trim() + "&HidButtonID=" + this.HidButtonID.ToString().Trim() + "&txtShow=" + txtShow.ClientID + "&txtNO=" + txtNO.ClientID + "&txtName='+nameID); return false;";

                        btnOpen.Attributes.Add("onclick", openQueryWindow);
                    }
                    break;
                case UCType.ItemPlaceNew:
                    txtNO.Attributes.Add("title", "请输入编码");

                    // ItemPlaceNew opens ItemPlaceSelect.aspx through OpenQueryWindow2 and
                    // attaches btnOpen again.
                    imgNO.Attributes.Add("onclick", "var nameID=''; if(document.getElementById('" + txtName.ClientID + "')!=null){ nameID='" + txtName.ClientID + "';}   OpenQueryWindow2('','" + Settings.Path + "/CommonPage/ItemPlaceSelect.aspx?UCBaseType=" + this._ucBaseType.ToString().Trim() + "&BtnID=" + hidQuery.ClientID + "&PageName=" + this.PageName.ToString().Trim() + "&HidButtonID=" + this.HidButtonID.ToString().Trim() + "&txtShow=" + txtShow.ClientID + "&txtNO=" + txtNO.ClientID + "&txtName='+nameID);return false;");
                    btnNO.Attributes.Add("onclick", "var nameID=''; if(document.getElementById('" + txtName.ClientID + "')!=null){ nameID='" + txtName.ClientID + "';}   OpenQueryWindow2('','" + Settings.Path + "/CommonPage/ItemPlaceSelect.aspx?UCBaseType=" + this._ucBaseType.ToString().Trim() + "&BtnID=" + hidQuery.ClientID + "&PageName=" + this.PageName.ToString().Trim() + "&HidButtonID=" + this.HidButtonID.ToString().Trim() + "&txtShow=" + txtShow.ClientID + "&txtNO=" + txtNO.ClientID + "&txtName='+nameID); return false;");
                    openQueryWindow = "var nameID='';if(document.getElementById('" + txtName.ClientID + "')!=null){ nameID='" + txtName.ClientID + "';}  OpenQueryWindow2('" + txtNO.ClientID + "','" + Settings.Path + "/CommonPage/ItemPlaceSelect.aspx?" + "UCBaseType=" + this._ucBaseType.ToString().Trim() + "&BtnID=" + hidQuery.ClientID + "&PageName=" + this.PageName.ToString().Trim() + "&HidButtonID=" + this.HidButtonID.ToString().Trim() + "&txtShow=" + txtShow.ClientID + "&txtNO=" + txtNO.ClientID + "&txtName='+nameID); return false;";

                    btnOpen.Attributes.Add("onclick", openQueryWindow);
                    break;
                // Types without a case get no tooltip and keep the scripts from the two chains
                // above.
                default:
                    break;
            }
        }

    }

    [AjaxPro.AjaxMethod]
    /// <summary>
    /// 维护商品list名称
    /// </summary>
    /// <param name="item_no"></param>
    /// <returns></returns>
    public string GetItemInfo(string item_no)
    {

        // Callable from the browser through the AjaxPro proxy; it returns the empty string for
        // every item_no.
        return "";

    }
    [AjaxPro.AjaxMethod]
    /// <summary>
    /// 根据商品分类编号，得到商品分类名称
    /// </summary>
    /// <param name="item_clsno"></param>
    /// <returns></returns>
    public string GetItemCls(string item_clsno)
    {

        // Returns the empty string for every item_clsno.
        return "";
    }

    [AjaxPro.AjaxMethod]
    /// <summary>
    /// 维护商品list名称
    /// </summary>
    /// <param name="item_no"></param>
    /// <param name="txtNameID"></param>
    /// <returns></returns>
    public string SetItemName(string item_no, string txtNameID)
    {

        // Returns the empty string whatever item_no and txtNameID are.
        string str = "";

        return str;
    }

    [AjaxPro.AjaxMethod]
    /// <summary>
    /// 根据商品分类编号，得到商品分类名称
    /// </summary>
    /// <param name="item_clsno"></param>
    /// <param name="txtClsNameID"></param>
    /// <returns></returns>
    public string SetItemClsName(string item_clsno, string txtClsNameID)
    {
        // Returns the empty string whatever arguments are passed.
        string str = "";

        return str;
    }

    /// <summary>
    /// Server-side counterpart of SelectNoWin, run on a postback from the hidQuery button, whose id
    /// Page_Load gives the popups as BtnID. It looks up the typed code, sets txtNO and txtName
    /// directly and registers follow-up script through BasePage.RegisterJs instead of returning it.
    /// </summary>
    protected void hidQuery_OnClick(object sender, EventArgs e)
    {
        // Only the first page of at most ten rows is fetched. The row count decides the outcome,
        // so a code with more than ten matches still counts as several matches.
        PagingBase pb = null;
        PagingBase pagingBase = new PagingBase();
        //重新定义分页属性
        pagingBase.PageSize = 10;
        pagingBase.PageIndex = 0;               //点击第一页的时候为0，从前台反映过来为第一页
        pagingBase.OrderStr = "";

        // A blank code skips the query and falls through to clearing code, name and HidBranchType
        // at the end.
        if (txtNO.Text.Trim() != "")
        {
            // These locals hide the LoginBranchNo and TradeType properties, so the query uses the
            // session values from BasePage.GVar rather than what the host set on the control.
            string LoginBranchNo = BasePage.GVar.LoginBranchNo;
            string OperId = BasePage.GVar.OperId;
            string TradeType = BasePage.GVar.TradeType;

            //改成：判断是区域管理员，并且是登录到总公司
            if (LoginBranchNo == "0000" && BasePage.GVar.IsAreaOper)
            {
                // An area operator logged in at branch 0000 queries as their area number with
                // TradeType "99". An operator whose area is A05 queries as A05.
                LoginBranchNo = BasePage.GVar.CBranchAearNo;
                //如果是区域查询，界面单据类型约束为99，表示区域，而20表示总部。
                TradeType = "99";
            }
            // Extra conditions for GetBaseCode: the session sale_flag, turned into a string by
            // appending "", and sale_id.
            var condition = new System.Collections.Generic.Dictionary<string, string>();
            condition.Add("sale_flag", BasePage.GVar.Sale_flag + "");
            condition.Add("sale_id", BasePage.GVar.Sale_id);

            // The result table is used as returned. Column 1 must hold the code and column 2 the
            // name, as the single-match step reads them by position.
            pb = UCCommonBLL.GetBaseCode(_ucBaseType, PageName, LoginBranchNo, txtNO.Text, "G", "", OperId, TradeType, BasePage.GVar.IsVipOnly, pagingBase, condition);
            DataTable dt = pb.ResultDt;

            //特殊处理分类页面的事情
            if (_ucBaseType == UCType.VipClass)
            {
                // When nothing matches, VipClass accepts the pseudo-codes Y, N and ALL in any
                // letter case and adds them as one synthetic row (1, code, label, empty). Typing n
                // yields code N with 非会员, which then counts as one match. Rows.Add throws if the
                // table has fewer than four columns.
                if (dt.Rows.Count == 0)
                {
                    if (txtNO.Text.Trim().ToUpper() == "Y")
                    {
                        dt.Rows.Add(1, "Y", "所有会员", string.Empty);
                    }
                    else if (txtNO.Text.Trim().ToUpper() == "N")
                    {
                        dt.Rows.Add(1, "N", "非会员", string.Empty);
                    }
                    else if (txtNO.Text.Trim().ToUpper() == "ALL")
                    {
                        dt.Rows.Add(1, "ALL", "不再限制", string.Empty);
                    }
                }
            }
            else if (_ucBaseType == UCType.VipClassYN && dt.Rows.Count == 0 && txtNO.Text.Trim().ToUpper() == "Y")
            {
                // VipClassYN accepts only the Y pseudo-code.
                dt.Rows.Add(1, "Y", "所有会员", string.Empty);
            }

            // With exactly one row, its trimmed code and its name go into the boxes, the optional
            // hidden button is clicked, the name box gets focus, and the method returns.
            if (dt.Rows.Count == 1)
            {

                string js = "";

                txtNO.Text = dt.Rows[0][1].ToString().Trim();
                txtName.Text = dt.Rows[0][2].ToString();

                //判断是否存在按钮HIDbtnID，是则触发按钮HIDbtnID
                if (this._hidButtonID.ToString().Trim() != "")
                {
                    // Clicks the HidButtonID element in the dialog opener, reached through
                    // window.dialogArguments when this page is itself a showModalDialog window,
                    // and also in the current document. The try/catch swallows any script error,
                    // such as an opener without the expected document.
                    string script = @" try{ if (window.dialogArguments != null) { var father = window.dialogArguments.document.getElementById('" + this._hidButtonID.ToString().Trim() + @"'); if (father != null){ father.click();} } var myhidbtn = document.getElementById('" + this._hidButtonID.ToString().Trim() + @"'); if (myhidbtn != null){ myhidbtn.click();} }catch(e){}";
                    js += script;
                }
                BasePage.RegisterJs(js + " try{document.getElementById('" + txtName.ClientID.Trim() + "').focus();}catch(e){}", this.Page);
                return;
            }

            // No match clears code, name and HidBranchType; several matches keep the typed code.
            if (dt.Rows.Count < 1)
            {
                txtNO.Text = "";
                txtName.Text = "";
                HidBranchType.Text = "";
            }
            // For zero or several matches, the script empties the name box when it exists and
            // clicks btnOpen. The full query window then opens with the typed code, or with an
            // empty box when nothing matched.
            BasePage.RegisterJs("try{if(document.getElementById('" + txtName.ClientID + "')!=null){document.all." + txtName.ClientID + ".value='';document.all." + btnOpen.ClientID + ".click();}else{document.all." + btnOpen.ClientID + ".click();}}catch(e){}", this.Page);
            return;
        }

        // Reached only when the code is blank.
        txtNO.Text = "";
        txtName.Text = "";
        HidBranchType.Text = "";
    }

    /// <summary>
    /// 检测客户是否是指定门店的客户
    /// </summary>
    /// <param name="supcustNo"></param>
    /// <param name="branchNo"></param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public string CheckCustomIsBranch(string supcustNo, string branchNo)
    {
        // Called from the browser by the script SelectNoWin builds for area operators. A null or
        // empty answer from the data layer becomes "0", which that script treats as a customer
        // outside the branch.
        BDItemCombsplitBll objItemCombsplit = new BDItemCombsplitBll();

        string strresult = "0";
        strresult = objItemCombsplit.GetCheckCustomIsBranch(supcustNo, branchNo);
        strresult = string.IsNullOrEmpty(strresult) ? "0" : strresult;
        return strresult;
    }

    private static string JsEncode(string value)
    {
        return HttpUtility.JavaScriptStringEncode(value);
    }

    /// <summary>
    /// 在编码框失去焦点的时候进行自动查找并且返回，比如“K10008”找出对应的名称“019专柜”出来
    /// </summary>
    [AjaxPro.AjaxMethod]
    public string SelectNoWin(string strNo, string txtNoID, string txtNameID, string btnID,
     string ucBaseType, string pageName, string hidbuttonid)
    {
        // Returns JavaScript text that fills or clears the boxes in the browser. The caller passes
        // element ids, so one method can serve either txtNO or txtShow. Blank input returns a
        // clearing script. A bank, check or Supcust lookup with no match returns the empty string.
        string str = "";
        PagingBase pb = null;
        // As in hidQuery_OnClick, only the first page of ten rows is requested.
        PagingBase pagingBase = new PagingBase();
        //重新定义分页属性
        pagingBase.PageSize = 10;
        pagingBase.PageIndex = 0;
        pagingBase.OrderStr = "";
        //如果编码框不为空
        if (strNo.Trim() != "")
        {
            //进行自动匹配
            string LoginBranchNo = BasePage.GVar.LoginBranchNo;
            string OperId = BasePage.GVar.OperId;
            string TradeType = BasePage.GVar.TradeType;

            //判断是区域管理员，并且是登录到总公司
            if (LoginBranchNo == "0000" && BasePage.GVar.IsAreaOper)
            {
                // Same area-operator substitution as the postback handler: TradeType "99" and the
                // operator's area number in place of 0000.
                LoginBranchNo = BasePage.GVar.CBranchAearNo;
                //如果是区域查询，界面单据类型约束为99，表示区域，而20表示总部。
                TradeType = "99";
            }

            // Type and page arrive as enum member names. Enum.Parse is case-sensitive here and
            // throws for a name that is not defined.
            UCType ucType = (UCType)Enum.Parse(typeof(UCType), ucBaseType, false);
            PageType page = (PageType)Enum.Parse(typeof(PageType), pageName, false);

            var condition = new System.Collections.Generic.Dictionary<string, string>();
            condition.Add("sale_flag", BasePage.GVar.Sale_flag.ToString());
            condition.Add("sale_id", BasePage.GVar.Sale_id);
            // Besides sale_flag and sale_id, the session's item class data grant is passed to the
            // query.
            condition.Add("ItemClsDataGrant", BasePage.GVar.ItemClsDataGrant);
            pb = UCCommonBLL.GetBaseCode(ucType, page, LoginBranchNo, strNo.Trim(), "G", "", OperId, TradeType, BasePage.GVar.IsVipOnly, pagingBase, condition);

            //处理精确查询
            DataTable dt = new DataTable();
            // When system value SOExactQueryCustom is "1", a Custom or Supplier lookup prefers an
            // exact hit. It takes a single row whose 客户编码 equals strNo as passed (not trimmed),
            // else a single row whose sub_no equals it. Quotes are doubled because
            // DataTable.Select parses a filter expression. Without exactly one hit, the full
            // result is used.
            if (CommonDAL.GetSystemValue("SOExactQueryCustom", "0") == "1")
            {
                if (ucType == UCType.Custom || ucType == UCType.Supplier)
                {
                    var newRow = pb.ResultDt.Clone();
                    var rows1 = pb.ResultDt.Select(" 客户编码='" + strNo.Replace("'", "''") + "'");
                    var rows2 = pb.ResultDt.Select(" sub_no='" + strNo.Replace("'", "''") + "'");
                    if (rows1.Length == 1)
                    {
                        newRow.ImportRow(rows1[0]);
                    }
                    else if (rows2.Length == 1)
                    {
                        newRow.ImportRow(rows2[0]);
                    }

                    if (newRow == null || newRow.Rows.Count <= 0)
                    {
                        dt = pb.ResultDt;
                    }
                    else
                    {
                        dt = newRow;
                    }
                }
                else
                {
                    dt = pb.ResultDt;
                }
            }
            else
            {
                dt = pb.ResultDt;
            }
            //特殊处理分类页面的事情
            if (ucType == UCType.VipClass)
            {
                // Same Y, N and ALL pseudo-codes as hidQuery_OnClick, matched on the trimmed,
                // upper-cased input.
                if (dt.Rows.Count == 0)
                {
                    if (strNo.Trim().ToUpper() == "Y")
                    {
                        dt.Rows.Add(1, "Y", "所有会员", string.Empty);
                    }
                    else if (strNo.Trim().ToUpper() == "N")
                    {
                        dt.Rows.Add(1, "N", "非会员", string.Empty);
                    }
                    else if (strNo.Trim().ToUpper() == "ALL")
                    {
                        dt.Rows.Add(1, "ALL", "不再限制", string.Empty);
                    }
                }
            }
            else if (ucType == UCType.VipClassYN && dt.Rows.Count == 0 && strNo.Trim().ToUpper() == "Y")
            {
                dt.Rows.Add(1, "Y", "所有会员", string.Empty);
            }
            //如果没找到，说明编码不存在，则名称框和hide框都为空。

            if (dt.Rows.Count == 0 && ucType == UCType.Supcust)
                return "";
            // For these types, and Supcust just above, no match returns an empty script, so
            // nothing is cleared and btnID is not clicked.
            if (dt.Rows.Count == 0 && ucType == UCType.BankClass)
                return "";
            if (dt.Rows.Count == 0 && ucType == UCType.BankFile)
                return "";
            if (dt.Rows.Count == 0 && ucType == UCType.BankAcct)
                return "";
            if (dt.Rows.Count == 0 && ucType == UCType.BankTrans)
                return "";
            if (dt.Rows.Count == 0 && ucType == UCType.BankCross)
                return "";
            if (dt.Rows.Count == 0 && ucType == UCType.SodbCross)
                return "";
            if (dt.Rows.Count == 0 && ucType == UCType.ChkClass)
                return "";
            if (dt.Rows.Count == 0 && ucType == UCType.ChkFile)
                return "";
            if (dt.Rows.Count == 0 && ucType == UCType.ChkAcct)
                return "";
            if (dt.Rows.Count == 0 && ucType == UCType.ChkTrans)
                return "";
            if (dt.Rows.Count == 0 && ucType == UCType.ChkCross)
                return "";
            if (dt.Rows.Count == 0 && ucType == UCType.ChkCrossBankBank)
                return "";
            if (dt.Rows.Count == 0 && ucType == UCType.ChkCrossBranchBranch)
                return "";
            if (dt.Rows.Count == 0 && ucType == UCType.ChkCrossBranch)
                return "";
            if (dt.Rows.Count == 0 && ucType == UCType.ChkCrossBankSend)
                return "";
            if (dt.Rows.Count == 0 && ucType == UCType.ChkCrossBranchSend)
                return "";

            // For one row, the script assigns the boxes and then appends, in order, the
            // hidden-button click, the amount fill and the branch check, each only when its
            // condition holds.
            if (dt.Rows.Count == 1)
            {
                string js = "";

                // When the caller passed the display box id, the code box id comes from replacing
                // every txtShow with txtNO, so ctl00_x_txtShow becomes ctl00_x_txtNO. The display
                // box then gets [code]name. This depends on both boxes sharing their
                // naming-container prefix.
                if (txtNoID.Contains("txtShow"))
                {
                    var txtNoHide = txtNoID;
                    txtNoID = txtNoID.Replace("txtShow", "txtNO");
                    var showtxt = string.Format("[{0}]{1}", dt.Rows[0][1].ToString().Trim(), dt.Rows[0][2].ToString());
                    js += "document.getElementById('" + JsEncode(txtNoHide) + "').value='" + JsEncode(showtxt) + "';";
                }

                js += "document.getElementById('" + JsEncode(txtNoID) + "').value='" + JsEncode(dt.Rows[0][1].ToString().Trim()) + "';";

                // The name box is filled and focused only when a name id was given. The Enter
                // handler sends '' when txtName is not rendered.
                if (txtNameID.Trim() != "")
                {
                    js += " document.getElementById('" + JsEncode(txtNameID) + "').value='" + JsEncode(dt.Rows[0][2].ToString()) + "';" + "try{document.getElementById('" + JsEncode(txtNameID) + "').focus();}catch(e){}";
                }
                //判断是否存在按钮hidbuttonid，是则触发按钮hidbuttonid
                if (hidbuttonid.Trim() != "")
                {
                    string script = @" try{ if (window.dialogArguments != null) { var father = window.dialogArguments.document.getElementById('" + JsEncode(hidbuttonid.Trim()) + @"'); if (father != null){ father.click();} } var myhidbtn = document.getElementById('" + JsEncode(hidbuttonid.Trim()) + @"'); if (myhidbtn != null){ myhidbtn.click();} }catch(e){}";
                    js += script;
                }
                // On VipRecharge a value-card bag also fills txtCertAmt with column 4 as a
                // two-decimal amount, so 12.5 gives 12.50. VipRechargeCertbags fills
                // txtSendCertbagsPrice from column 3. The null checks skip either element when the
                // host page lacks it.
                if (pageName == "VipRecharge" && ucType == UCType.ValueCardBags)
                {
                    var script = " try{ var _txtOther = document.getElementById('txtCertAmt'); if (_txtOther != null){ $(_txtOther).val('" + SIString.TryDec(dt.Rows[0][4].ToString(), 0).ToString("0.00") + "');} }catch(e){} ";
                    js += script;
                }
                //充值赠礼品券设置面额
                if (pageName == "VipRechargeCertbags" && ucType == UCType.ValueCardBags)
                {
                    var script = " try{ var _txtOther = document.getElementById('txtSendCertbagsPrice'); if (_txtOther != null){ $(_txtOther).val('" + SIString.TryDec(dt.Rows[0][3].ToString(), 0).ToString("0.00") + "');} }catch(e){} ";
                    js += script;
                }

                // adm_customer_type is read with "3" as the default. Only "2" turns on the branch
                // check below, and only for a Custom lookup by an area operator logged in at 0000.
                string custom_type = SIString.TryStr(PubClass.GetSystemValue("adm_customer_type", "3"));

                //当为客户界面的时候检查是否有输入客户管理权限非0为不受限制， 0为只能输入本门店的客户
                if (ucType == UCType.Custom && BasePage.GVar.IsAreaOper && custom_type == "2" && BasePage.GVar.LoginBranchNo == "0000")
                {
                    // The generated script reads ctl00_hidTransNO and checks only document types
                    // SS, SO and RI, using the branch typed in
                    // ctl00_CPHSheetMaster_txtBranchNo_txtNO. If a branch is present it calls
                    // CheckCustomIsBranch synchronously through the AjaxPro proxy (.value). A "0"
                    // reply shows an alert and empties the code and name boxes.
                    js += @"var transNo = document.all.ctl00_hidTransNO.value;";

                    //如果是批发销售或门店盘点或门店调价单中的事情，必须进行检查
                    js += @"if(transNo == 'SS' || transNo == 'SO' || transNo == 'RI'){";
                    //检查是不是本门店的客户
                    js += @"  var branchNo = trim(document.all.ctl00_CPHSheetMaster_txtBranchNo_txtNO.value);";
                    js += @"if(branchNo != ''){";
                    js += @"  var result = Controls_UCBaseCode.CheckCustomIsBranch('" + JsEncode(dt.Rows[0][1].ToString().Trim()) + @"', branchNo).value;";
                    js += @"if (result == '0') {";
                    js += "   alert('[" + JsEncode(dt.Rows[0][1].ToString().Trim()) + @"]不是['+branchNo+']仓库所管理的客户！');";
                    js += @"   document.getElementById('" + JsEncode(txtNoID) + "').value='';";
                    js += @"   document.getElementById('" + JsEncode(txtNameID) + "').value='';";
                    js += @"}}} ";
                }

                str = js;
            }
            else
            {
                //三种类型，一种是专柜，一种是总部商品类型，一种是门店商品类型， 如果是门店商品类型应该检查，重名判断
                if (ucType == UCType.Company)
                {
                    // A Company lookup that returns exactly two rows, one of them with code ALL,
                    // is resolved to the other row: rows ALL and K10008 give K10008. The script is
                    // built like the single-match case without the amount or branch checks and
                    // returned at once. Any other Company result falls through to the
                    // several-matches handling.
                    if (dt.Rows.Count == 2)
                    {
                        //如果是专柜中的
                        if (dt.Rows[0][1].ToString().Trim().ToUpper() == "ALL" || dt.Rows[1][1].ToString().Trim().ToUpper() == "ALL")
                        {
                            string js = string.Empty;
                            if (dt.Rows[0][1].ToString().Trim().ToUpper() == "ALL")
                            {
                                //第二个是专柜
                                if (txtNoID.Contains("txtShow"))
                                {
                                    var txtNoHide = txtNoID;
                                    txtNoID = txtNoID.Replace("txtShow", "txtNO");
                                    var showtxt = string.Format("[{0}]{1}", dt.Rows[1][1].ToString().Trim(), dt.Rows[1][2].ToString());
                                    js = "document.getElementById('" + JsEncode(txtNoHide) + "').value='" + JsEncode(showtxt) + "';";
                                }
                                js += "document.getElementById('" + JsEncode(txtNoID) + "').value='" + JsEncode(dt.Rows[1][1].ToString().Trim()) + "';";
                                if (txtNameID.Trim() != "")
                                {
                                    str = js + " document.getElementById('" + JsEncode(txtNameID) + "').value='" + JsEncode(dt.Rows[1][2].ToString()) + "';" + "try{document.getElementById('" + JsEncode(txtNameID) + "').focus();}catch(e){}";
                                }
                                else
                                {
                                    str = js;
                                }

                                if (hidbuttonid.Trim() != "")
                                {
                                    str += @" try{ if (window.dialogArguments != null) { var father = window.dialogArguments.document.getElementById('" + JsEncode(hidbuttonid.Trim()) + @"'); if (father != null){ father.click();} } var myhidbtn = document.getElementById('" + JsEncode(hidbuttonid.Trim()) + @"'); if (myhidbtn != null){ myhidbtn.click();} }catch(e){}";
                                }
                            }
                            else
                            {
                                //第一个是专柜
                                if (txtNoID.Contains("txtShow"))
                                {
                                    var txtNoHide = txtNoID;
                                    txtNoID = txtNoID.Replace("txtShow", "txtNO");
                                    var showtxt = string.Format("[{0}]{1}", dt.Rows[0][1].ToString().Trim(), dt.Rows[0][2].ToString());
                                    js = "document.getElementById('" + JsEncode(txtNoHide) + "').value='" + JsEncode(showtxt) + "';";
                                }
                                js += "document.getElementById('" + JsEncode(txtNoID) + "').value='" + JsEncode(dt.Rows[0][1].ToString().Trim()) + "';";
                                if (txtNameID.Trim() != "")
                                {
                                    str = js + " document.getElementById('" + JsEncode(txtNameID) + "').value='" + JsEncode(dt.Rows[0][2].ToString()) + "';" + "try{document.getElementById('" + JsEncode(txtNameID) + "').focus();}catch(e){}";
                                }
                                else
                                {
                                    str = js;
                                }

                                if (hidbuttonid.Trim() != "")
                                {
                                    str += @" try{ if (window.dialogArguments != null) { var father = window.dialogArguments.document.getElementById('" + JsEncode(hidbuttonid.Trim()) + @"'); if (father != null){ father.click();} } var myhidbtn = document.getElementById('" + JsEncode(hidbuttonid.Trim()) + @"'); if (myhidbtn != null){ myhidbtn.click();} }catch(e){}";
                                }
                            }
                            return str;
                        }
                    }
                }

                // Zero rows for the remaining types: clear the display box (when its id was
                // passed), the code box and the name box.
                if (dt.Rows.Count < 1)
                {
                    if (txtNoID.Contains("txtShow"))
                    {
                        var txtNoHide = txtNoID;
                        txtNoID = txtNoID.Replace("txtShow", "txtNO");
                        str = "document.getElementById('" + JsEncode(txtNoHide) + "').value='';";
                    }
                    else
                    {
                        str = "";
                    }
                    str += " document.getElementById('" + JsEncode(txtNoID) + "').value='';";
                    if (txtNameID != "")
                    {
                        str += "document.getElementById('" + JsEncode(txtNameID) + "').value='';";
                    }
                }
                // For zero or several rows, click the element named by btnID so the full query
                // window opens, after emptying the name box when it exists.
                if (txtNameID != "")
                {
                    str += " try{if(document.getElementById('" + JsEncode(txtNameID) + "')!=null){document.getElementById('" + JsEncode(txtNameID) + "').value='';document.getElementById('" + JsEncode(btnID) + "').click();}else{document.getElementById('" + JsEncode(btnID) + "').click();}}catch(e){}";
                }
                else
                {
                    str += " document.getElementById('" + JsEncode(btnID) + "').click();";
                }
            }
        }
        //如果编码框中为空
        else
        {
            // Blank input clears the display box (when its id was given), the code box and the
            // named name box. No lookup runs and no window opens.
            if (txtNoID.Contains("txtShow"))
            {
                var txtNoHide = txtNoID;
                txtNoID = txtNoID.Replace("txtShow", "txtNO");
                str = "document.getElementById('" + JsEncode(txtNoHide) + "').value='';";
            }
            else
            {
                str = "";
            }
            str += "document.getElementById('" + JsEncode(txtNoID) + "').value='';";
            if (txtNameID != "")
            {
                str += "document.getElementById('" + JsEncode(txtNameID) + "').value='';";
            }
        }

        return str;
    }
}
