/*
 * Renames a code across its referencing data in one of three modes picked in rblUpdType: "1" item
 * number, "2" supplier/customer code, "3" sub barcode. btnModify_Click runs the mode's checks in
 * order and stops at the first failing one. Each check shows an alert and moves focus. Only when
 * all checks pass does it call UpDataItemData. That method asks BDItemInfoBll.UpdateRefTableData
 * to replace the old value in the column for the mode, logs a t_bd_item_update_flow row, reports
 * how many rows changed and clears the inputs. The system value bi_update_item_set decides whether
 * codes that already have business records may be renamed. The TextChanged handlers fill name
 * boxes by lookup, and rblUpdType_SelectedIndexChanged shows only the inputs for the chosen mode.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using EVMETOR.Common;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ISHOP4.MODEL;

public partial class ProCode_Bas_ItemNoUpdate : BasePage
{
    private BDItemInfoBll _bdb = new BDItemInfoBll();
    private BDSupcustInfoBll _bdSup = new BDSupcustInfoBll();
    private BDItemUpdateFlowDal _buf = new BDItemUpdateFlowDal();
    private BDItemBarcodeBll _bdBarcode = new BDItemBarcodeBll();


    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // On focus the text is selected after a short delay. Pressing Enter moves focus to the
            // new number box after 300 ms and returns false, which stops the key's default action.
            // The lookup depends on the rendered client ID of txtItemNew.
            this.txtItemNo.Attributes.Add("onfocus", "var self = this;setTimeout(function() {self.select();}, 1);");
            this.txtItemNo.Attributes.Add("onkeydown", "if(event.keyCode == 13){setTimeout(function(){" +
                                                "try{document.getElementById('ctl00_MPContent_txtItemNew').focus();}catch(e){}},300);" +
                                                "return false;}");
            this.txtItemNew.Attributes.Add("onfocus", " var self = this;setTimeout(function() {self.select();}, 300);");
        }
    }

    protected void btnModify_Click(object sender, EventArgs e)
    {
        string newItemNo = this.txtItemNew.Text.Trim();
        string itemName = string.Empty;

        // This empty check covers all three modes, since newItemNo is read before the mode is
        // chosen.
        if (newItemNo.Trim() == "")
        {
            Alert("新编号不能为空，请重新修改！", this.Page);
            txtItemNew.Focus();
            return;
        }

        if (rblUpdType.SelectedValue == "1")
        {
            // 款
            string itemNo = this.txtItemNo.Text.Trim();
            itemName = this.txtItemName.Text.Trim();

            // An empty original number while the display box still holds text gives the "does not
            // exist" message; otherwise the "cannot be empty" message is shown.
            if (itemNo.Trim() == "")
            {
                if (txtShowItem.Text.Trim() != "")
                {
                    Alert("原款号不存在，请重新修改！", this.Page);
                    txtShowItem.Focus();
                    return;
                }
                Alert("原款号不能为空，请重新修改！", this.Page);
                txtItemNo.Focus();
                return;
            }
            // The item checks run in this order: the original exists, it is not an out item for
            // the login branch, and the new number is unused both as an item and as an extra
            // barcode.
            if (!_bdb.Exists(itemNo))
            {
                Alert("原款号[" + itemNo + "] 不存在！", this.Page);
                txtItemNo.Focus();
                return;
            }

            //当原款号已经是淘汰款号时,不允许修改
            bool isOut = _bdb.IsOrNotOutItem(GVar.LoginBranchNo, itemNo);
            if (isOut)
            {
                Alert("原款号[" + itemNo + "] 是属于淘汰商品！", this.Page);
                txtItemNo.Focus();
                return;
            }

            if (_bdb.Exists(newItemNo))
            {
                Alert("新款号[" + newItemNo + "] 已存在，请重新修改！", this.Page);
                txtItemNew.Focus();
                return;
            }
            if (_bdb.ExistsBar(newItemNo))
            {
                Alert("新款号[" + newItemNo + "] 已存在相同的商品附加条码,请重新输入！", this.Page);
                txtItemNew.Focus();
                return;
            }

            // The limit is 20 characters, so a 21-character new number is rejected here, after the
            // existence checks have run.
            if (newItemNo.Length > 20)
            {
                Alert("新款号[" + newItemNo + "] 长度不可大于20位，请重新修改！", this.Page);
                txtSupcustNo.Focus();
                return;
            }
            // 2012.10.19 新增加盘点单的临时检验
            BDItemCombsplitBll _bic = new BDItemCombsplitBll();
            // An item that SearchInventory reports as under stocktaking cannot be renamed.
            bool isInven = _bic.SearchInventory(itemNo.Trim()); if (isInven)
            {
                Alert("款号[" + itemNo + "]正在进行盘点，不允许修改", this.Page);
                txtItemNo.Focus();
                return;
            }

            // A null, "0" or empty setting enforces the business check; any other value skips it
            // and allows renaming codes that have records.
            string updateSet = PubClass.GetSystemValue("bi_update_item_set"); //是否可更新已有业务发生的单据
            if (updateSet == null || updateSet == "0" || updateSet == "")
            {
                if (_bdb.CheckBusiness(itemNo))      //是否有业务发生
                {
                    Alert("款号[" + itemNo + "]有业务发生，不允许修改！", this.Page);
                    txtItemNo.Focus();
                    return;
                }
            }
            UpDataItemData(itemNo, newItemNo, itemName, "1");
        }
        else if (this.rblUpdType.SelectedValue == "2")
        {
            //供应商/客户
            string SupCustNo = this.txtSupcustNo.objNo.Text.Trim();

            itemName = this.txtSupcustNo.objName.Text.Trim();
            if (SupCustNo.Trim() == "")
            {
                Alert("原供应商/客户编码不能为空，请重新修改！", this.Page);
                txtSupcustNo.Focus();
                return;
            }
            // The original code must exist under type "S" or "C"; the new code below must exist
            // under neither.
            if (!_bdSup.Exists(SupCustNo, "S") && !_bdSup.Exists(SupCustNo, "C"))
            {
                Alert("原供应商/客户编码[" + SupCustNo + "] 不存在！", this.Page);
                txtSupcustNo.Focus();
                return;
            }
            // When Is_Sup_no_Repeat reports the code as repeated, the rename is refused.
            if (_bdSup.Is_Sup_no_Repeat(SupCustNo))
            {
                Alert(string.Format("存在相同的供应商/客户编码[\"{0}\"],为避免修改错误请联系供应商提供脚本手动修改！", SupCustNo), this.Page);
                txtSupcustNo.Focus();
                return;
            }

            if (_bdSup.Exists(newItemNo, "S") || _bdSup.Exists(newItemNo, "C"))
            {
                Alert("新供应商/客户编码[" + newItemNo + "] 已存在，请重新修改！", this.Page);
                txtSupcustNo.Focus();
                return;
            }
            // The limit is 8 characters here, against 20 for item numbers.
            if (newItemNo.Length > 8)
            {
                Alert("新供应商/客户编码[" + newItemNo + "] 长度不可大于8位，请重新修改！", this.Page);
                txtSupcustNo.Focus();
                return;
            }
            string updateSet = PubClass.GetSystemValue("bi_update_item_set"); //是否可更新已有业务发生的单据
            if (updateSet == null || updateSet == "0" || updateSet == "")
            {
                DataTable dt = null;
                // Any returned row counts as business, which blocks the rename when the setting
                // enforces it.
                dt = _bdSup.CheckBusiness(SupCustNo);              //是否有业务发生
                if (dt.Rows.Count > 0)
                {
                    Alert("供应商/客户编码[" + SupCustNo + "]有业务发生，不允许修改！", this.Page);
                    txtSupcustNo.Focus();
                    return;
                }
            }
            UpDataItemData(SupCustNo, newItemNo, itemName, "2");
        }
        else if (this.rblUpdType.SelectedValue == "3")
        {
            //子码
            string itembarcode = this.txtItemBarCode.Text.Trim();
            itemName = this.txtItemName.Text.Trim();

            if (string.IsNullOrEmpty(itembarcode))
            {
                Alert("原子码不能为空!", this.Page);
                txtItemNo.Focus();
                return;
            }
            if (string.IsNullOrEmpty(newItemNo))
            {
                Alert("新子码不能为空！", this.Page);
                txtItemNew.Focus();
                return;
            }
            // Equal codes are refused before any lookup is made.
            if (itembarcode == newItemNo)
            {
                Alert("原子码和新子码不能相同！", this.Page);
                txtItemNew.Focus();
                return;
            }
            if (!_bdBarcode.Exists(itembarcode))
            {
                Alert("原子码[" + itembarcode + "] 不存在！", this.Page);
                txtItemNo.Focus();
                return;
            }
            if (_bdBarcode.Exists(newItemNo))
            {
                Alert("新子码[" + newItemNo + "] 已存在，请重新修改！", this.Page);
                txtItemNew.Focus();
                return;
            }
            string updateSet = PubClass.GetSystemValue("bi_update_item_set");//是否可更新已有业务发生的单据
            if (updateSet == null || updateSet == "0" || updateSet == "")
            {
                if (_bdBarcode.CheckBusiness(itembarcode)) //是否有业务发生
                {
                    Alert("子码[" + itembarcode + "]有业务发生，不允许修改！", this.Page);
                    txtItemNo.Focus();
                    return;
                }
            }
            UpDataItemData(itembarcode, newItemNo, itemName, "3");
        }

    }
    /// <summary>
    /// mindType selects the column name passed to UpdateRefTableData: "1" item_no, "2" supcust_no,
    /// and any other value item_barcode. The returned row count appears in the message.
    /// </summary>
    private void UpDataItemData(string itemNo, string newItemNo, string itemName, string mindType)
    {

        int rows;
        if (mindType == "1")
            rows = _bdb.UpdateRefTableData("item_no", itemNo, newItemNo);
        else if (mindType == "2")
            rows = _bdb.UpdateRefTableData("supcust_no", itemNo, newItemNo);
        else
            rows = _bdb.UpdateRefTableData("item_barcode", itemNo, newItemNo);

        #region 新增2条数据加入到商品更新表

        t_bd_item_update_flow t = new t_bd_item_update_flow();
        t.new_itemno = newItemNo;
        t.old_itemno = itemNo;
        t.oper_date = DateTime.Now;
        t.oper_id = GVar.OperId;
        t.item_name = itemName;
        t.flag = "2";// ==新编号==
        // The log type mirrors mindType, and any value other than "1" or "2" is stored as "3".
        if (mindType == "1")
            t.type = "1";
        else if (mindType == "2") { t.type = "2"; }
        else { t.type = "3"; };
        // The memo is written to the log row unchanged, without trimming.
        t.memo = this.txtMemo.Text;
        _buf.Insert(t);
        #endregion
        string message;
        if (mindType == "1")
            message = "款号[" + itemNo + "] 更新为[" + newItemNo + "]成功！共有 " + rows.ToString() + " 条记录被更新！";
        else if (mindType == "2")
            message = "供应商/客户/客户编码[" + itemNo + "] 更新为[" + newItemNo + "]成功！共有 " + rows.ToString() + " 条记录被更新！";
        else
            message = "子码[" + itemNo + "] 更新为[" + newItemNo + "]成功！共有 " + rows.ToString() + " 条记录被更新！";

        Alert(message, this.Page);

        // The inputs are cleared only after the update and the log insert have both returned.
        txtItemNo.Text = "";
        txtItemNew.Text = "";
        txtItemName.Text = "";
        txtSupcustNo.objNo.Text = "";
        txtSupcustNo.objName.Text = "";
        this.txtMemo.Text = "";

    }




    /// <summary>
    /// Fills the name from an Item lookup on the trimmed number.
    /// </summary>
    protected void txtItemNo_TextChanged(object sender, EventArgs e)
    {
        this.txtItemName.Text = PubClass.GetBaseName(this.txtItemNo.Text.Trim(), BaseType.Item);
    }
    /// <summary>
    /// Each branch hides the inputs of the other modes and clears the shared text. The else branch
    /// covers "3" and any other value.
    /// </summary>
    protected void rblUpdType_SelectedIndexChanged(object sender, EventArgs e)
    {

        if (this.rblUpdType.SelectedValue == "1")
        {
            this.txtItemNo.Visible = true;
            this.imgBtnItem.Visible = true;
            this.txtItemName.Visible = true;
            this.txtSupcustNo.Visible = false;
            this.txtItemBarCode.Visible = false; ;
            this.txtShowItem.Visible = true;
            this.btnNO.Visible = true;
            this.txtItemNo.Text = "";
            this.txtItemNew.Text = "";
            this.txtItemName.Text = "";
            this.txtSupcustNo.objNo.Text = "";
            this.txtSupcustNo.objName.Text = "";
        }
        else if (this.rblUpdType.SelectedValue == "2")
        {
            this.txtItemNo.Visible = false;
            this.imgBtnItem.Visible = false;
            this.txtItemName.Visible = false;
            this.txtSupcustNo.Visible = true;
            this.txtItemBarCode.Visible = false;
            this.txtShowItem.Visible = false;
            this.btnNO.Visible = false;
            this.txtItemNo.Text = "";
            this.txtItemNew.Text = "";
            this.txtItemName.Text = "";
            this.txtSupcustNo.objNo.Text = "";
            this.txtSupcustNo.objName.Text = "";

        }
        else
        {
            this.txtItemNo.Visible = false;
            this.imgBtnItem.Visible = false;
            this.txtItemName.Visible = false;
            this.txtShowItem.Visible = false;
            this.btnNO.Visible = false;
            this.txtSupcustNo.Visible = false;
            this.txtItemBarCode.Visible = true;
            this.txtItemNo.Text = "";
            this.txtItemNew.Text = "";
            this.txtItemName.Text = "";
            this.txtSupcustNo.objNo.Text = "";
            this.txtSupcustNo.objName.Text = "";
        }
    }
    /// <summary>
    /// The lookup uses txtItemNo rather than this box's own text, with BaseType.ItemAll. For
    /// example, number A001 with name Shirt shows "[A001]Shirt".
    /// </summary>
    protected void txtShowItem_TextChanged(object sender, EventArgs e)
    {
        string itemNo = txtItemNo.Text.Trim(), itemName;
        itemName = PubClass.GetBaseName(itemNo, BaseType.ItemAll);
        // An empty name clears the display box, which makes btnModify_Click report "does not
        // exist" when the number is then empty.
        if (!string.IsNullOrEmpty(itemName))
        {
            txtShowItem.Text = string.Format("[{0}]{1}", itemNo, itemName.Trim()); ;
        }
        else
        {
            txtShowItem.Text = string.Empty;
            Alert("商品[" + itemNo + "]不存在或已淘汰，不允许修改！", this.Page);
        }
    }

    /// <summary>
    /// The barcode is first resolved to its item number, and that number's name is then looked up.
    /// A name found fills txtItemName; otherwise txtShowItem is cleared and an alert is shown.
    /// </summary>
    protected void txtItemBarCode_TextChanged(object sender, EventArgs e)
    {
        string strBarcodeNo = ((TextBox)sender).Text;
        string itemNo;
        string itemName;
        itemNo = _bdBarcode.GetItemNo(strBarcodeNo);
        itemName = PubClass.GetBaseName(itemNo, BaseType.ItemAll);
        if (!string.IsNullOrEmpty(itemName))
        {
            txtItemName.Text = itemName.Trim(); ;
        }
        else
        {
            txtShowItem.Text = string.Empty;
            Alert("子码[" + strBarcodeNo + "]不存在，不允许修改！", this.Page);
        }
    }
}
