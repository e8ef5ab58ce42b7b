/*
 * Bulk-edits and imports the detail grids of a promotion page: the handlers recompute special
 * prices, stamp one discount or quantity onto many rows, and load item codes from an uploaded text
 * file into the main detail grid or the gift grid. Each button handler first checks
 * IsRightToUpdate and shows an alert instead of editing when it is false. Edits work directly on
 * each grid's DtSource table and then call DataTableBing to redraw. The price and batch handlers
 * finish by setting IsDetailDataChange and putting "2" into hidCurrentPage, and the import only
 * adds rows while hidCurrentPage holds "2". MasterModel.rule_no and range_flag decide which grid,
 * column and rows each edit touches.
 */
using EVMETOR.Common;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.WebControl;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public partial class ProCode_Prc_PromotionGuide : BasePage
{
    #region 按钮事件

    /// <summary>
    /// Recomputes spec_price for every row with a non-empty item_no, using the pricing mode picked
    /// by the radio buttons and the rate typed for that mode. When no mode button is checked, type
    /// stays 0, so each item's spec_price is set to 0.
    /// </summary>
    protected void btnGetData_Click(object sender, EventArgs e)
    {
        if (!this.IsRightToUpdate)
        {
            Alert("当前状态下不能编辑明细！", this.Page);
            return;
        }
        string item_no = "";
        decimal item_price = 0, after_dis_price = 0, cost_price = 0, sale_price = 0, rate = 0;
        int type = 0, proNumL = 0;
        string vip_type = string.Empty;

        // proNumLen holds the number of decimal places; text that is not an integer becomes -1,
        // which later means no rounding is applied.
        if (!int.TryParse(proNumLen.Text.ToString().Trim(), out proNumL)) proNumL = -1;
        // Each radio button maps to a numeric type used in the loop below, and the rate is read
        // from that mode's own input box.
        if (this.rboCheckJH.Checked)
        {
            type = 2;
            rate = SIString.TryDec(proJH.Value.ToString());
        }
        else if (this.rboCheckJXC.Checked)
        {
            type = 3;
            rate = SIString.TryDec(proJXC.Value.ToString());
        }
        else if (this.rboCheckSale.Checked)
        {
            type = 1;
            rate = SIString.TryDec(proSale.Value.ToString());
        }
        else if (this.rboCheckZJTJ.Checked)
        {
            type = 4;
            rate = SIString.TryDec(proZJTJ.Value.ToString());
        }
        else if (this.rboCheckVip.Checked)
        {
            // Only the VIP mode reads ddlVip, whose value names the price column looked up as
            // item_price.
            type = 5;
            vip_type = ddlVip.SelectedValue.Trim();
            rate = SIString.TryDec(proVip.Value.ToString());
        }
        // Without a VIP choice the lookup falls back to the vip_price column, so item_price is
        // fetched for every row even in the other modes.
        if (string.IsNullOrEmpty(vip_type)) vip_type = "vip_price";


        for (int i = 0; i < gvList.DtSource.Rows.Count; i++)
        {
            DataRow dr = gvList.DtSource.Rows[i];
            item_no = dr["item_no"].ToString();
            if (item_no != "")
            {
                after_dis_price = 0;
                // All three prices are looked up per item for the login branch, whichever mode is
                // active.
                sale_price = PubClass.GetSalePrice(item_no.Trim(), GVar.LoginBranchNo);
                cost_price = PubClass.GetPrice(item_no.Trim(), "price", GVar.TradeType, GVar.LoginBranchNo);
                item_price = PubClass.GetPrice(item_no.Trim(), vip_type, GVar.TradeType, GVar.LoginBranchNo);
                if (type == 1)
                {
                    // Mode 1 takes a percentage of the sale price: sale 20 at rate 80 gives 16.
                    after_dis_price = sale_price * (rate / 100);
                }
                else if (type == 2)
                {
                    // Mode 2 marks up the cost price: cost 10 at rate 20 gives 10 × 1.2 = 12.
                    after_dis_price = cost_price * ((rate / 100)+1);
                }
                else if (type == 3)
                {
                    // Mode 3 places the price rate percent of the way from cost to sale: cost 10,
                    // sale 20, rate 50 gives 10 + 10 × 0.5 = 15.
                    after_dis_price = cost_price + (sale_price - cost_price) * (rate / 100);
                }
                else if (type == 4)
                {
                    // Mode 4 uses the typed number itself as the special price.
                    after_dis_price = rate;
                }
                else if (type == 5)
                {
                    // Mode 5 takes a percentage of the chosen VIP price column: 18 at rate 90
                    // gives 16.2.
                    after_dis_price = item_price * (rate / 100);
                }

                // Only 0 to 4 decimal places are honoured, and any other value stores the
                // unrounded result. decimal.Round rounds midpoints to even, so with 2 places
                // 16.665 becomes 16.66 and 16.666 becomes 16.67.
                if (proNumL < 0 || proNumL > 4)
                {
                    dr["spec_price"] = after_dis_price;
                }
                else
                {
                    after_dis_price = decimal.Round(after_dis_price, proNumL);
                    dr["spec_price"] = after_dis_price;
                }
                gvList.DtSource.Rows[i]["spec_price"] = after_dis_price;
            }
        }
        // The grid is redrawn from the edited table, and hidCurrentPage is set to "2", the value
        // UploadAndImportFile requires before it adds rows.
        gvList.DataTableBing();
        this.IsDetailDataChange = true;
        hidCurrentPage.Text = "2";
    }
    /// <summary>
    /// “批量设置折扣”按钮事件
    /// </summary>
    /// <param name="sender">事件对象</param>
    /// <param name="e">参数</param>
    protected void btnPatchDis_Click(object sender, EventArgs e)
    {
        if (!this.IsRightToUpdate)
        {
            Alert("当前状态下不能编辑明细！", this.Page);
            return;
        }
        // The discount is copied as raw text into each target cell without parsing or range
        // checks, so any conversion is left to the DataTable column.
        string strDis = txtDis.Value.ToString();
        // With chkM checked, the value goes to the brand grids for rule MD or to gvSetBCls for
        // other rules; without it, the value goes to gvList.
        if (this.chkM.Checked)
        {
            if (MasterModel.rule_no == "MD")
            {
                #region 买打折
                // Returns silently when the grid has no table or no discount column; in that case
                // nothing is marked as changed.
                if (this.gvBrand.DtSource == null) return;
                if (!this.gvBrand.DtSource.Columns.Contains("discount")) return;

                // Every gvBrand row with a brand_no is updated, but in gvBrandOther only rows
                // whose row_id equals the selected gvList row id are updated.
                string row_id = hidtxtSelectsGvlistRowID.Text;

                for (int i = 0; i < gvBrand.DtSource.Rows.Count; i++)
                {
                    if (gvBrand.DtSource.Rows[i]["brand_no"].ToString().Trim() == "")
                        continue;
                    gvBrand.DtSource.Rows[i]["discount"] = strDis;
                }
                gvBrand.DataTableBing();
                for (int i = 0; i < gvBrandOther.DtSource.Rows.Count; i++)
                {
                    if (gvBrandOther.DtSource.Rows[i]["brand_no"].ToString().Trim() == "")
                        continue;
                    if (gvBrandOther.DtSource.Rows[i]["row_id"].ToString().Trim() != row_id.ToString())
                        continue;
                    gvBrandOther.DtSource.Rows[i]["discount"] = strDis;
                }
                gvBrandOther.DataTableBing();
                #endregion
            }
            else
            {
                if (this.gvSetBCls.DtSource == null) return;
                if (!this.gvSetBCls.DtSource.Columns.Contains("discount")) return;

                for (int i = 0; i < gvSetBCls.DtSource.Rows.Count; i++)
                {
                    // A row is skipped when the column that marks it as filled is blank for the
                    // current flags. That column is full_qty for range B, C and I, full_amt for W
                    // or O under MA, and full_qty for W or O under MQ. Any other combination
                    // updates every row.
                    if ((MasterModel.range_flag == "B" || MasterModel.range_flag == "C" || MasterModel.range_flag == "I") && gvSetBCls.DtSource.Rows[i]["full_qty"].ToString().Trim() == "")
                        continue;
                    else if ((MasterModel.range_flag == "W" || MasterModel.range_flag == "O") && MasterModel.rule_no == "MA" && gvSetBCls.DtSource.Rows[i]["full_amt"].ToString().Trim() == "")
                        continue;
                    else if ((MasterModel.range_flag == "W" || MasterModel.range_flag == "O") && MasterModel.rule_no == "MQ" && gvSetBCls.DtSource.Rows[i]["full_qty"].ToString().Trim() == "")
                        continue;

                    gvSetBCls.DtSource.Rows[i]["discount"] = strDis;
                }
                gvSetBCls.DataTableBing();
            }
        }
        else
        {
            if (this.gvList.DtSource == null) return;
            if (!this.gvList.DtSource.Columns.Contains("discount")) return;

            for (int i = 0; i < gvList.DtSource.Rows.Count; i++)
            {
                if (MasterModel.range_flag == "A")
                {
                    if (this.rdoDA.Checked)
                    {
                        if (gvList.DtSource.Rows[i]["full_amt"].ToString().Trim() == "")
                            continue;
                    }
                    else if (this.rdoDQ.Checked)
                    {
                        if (gvList.DtSource.Rows[i]["full_qty"].ToString().Trim() == "")
                            continue;
                    }
                    else if (gvList.DtSource.Rows[i]["discount"].ToString().Trim() == "")
                        continue;
                }
                else if (MasterModel.range_flag == "B" && gvList.DtSource.Rows[i]["brand_no"].ToString().Trim() == "")
                    continue;
                else if (MasterModel.range_flag == "C" && gvList.DtSource.Rows[i]["cls_no"].ToString().Trim() == "")
                    continue;
                else if (MasterModel.range_flag == "I" && gvList.DtSource.Rows[i]["item_no"].ToString().Trim() == "")
                    continue;
                gvList.DtSource.Rows[i]["discount"] = strDis;
            }
            gvList.DataTableBing();
        }

        // Reached on both branches unless one of the early returns fired.
        this.IsDetailDataChange = true;
        hidCurrentPage.Text = "2";
    }
    /// <summary>
    /// “批量设置数量”按钮事件
    /// </summary>
    /// <param name="sender">事件对象</param>
    /// <param name="e">参数</param>
    protected void btnPatchNum_Click(object sender, EventArgs e)
    {
        if (!this.IsRightToUpdate)
        {
            Alert("当前状态下不能编辑明细！", this.Page);
            return;
        }
        // The quantity must convert to a positive number, but the raw text, not t_qty, is what
        // gets stored in full_qty.
        decimal t_qty = 0;
        string strQty = txtNum.Value;
        t_qty = SIString.TryDec(strQty);
        if (t_qty <= 0)
        {
            Alert("数量应该大于0！", this.Page);
            return;
        }

        string colName = "full_qty";
        if (this.gvList.DtSource == null) return;
        if (!this.gvList.DtSource.Columns.Contains(colName)) return;

        for (int i = 0; i < gvList.DtSource.Rows.Count; i++)
        {
            string item_no = SIString.TryStr(gvList.DtSource.Rows[i]["item_no"]);

            if (string.IsNullOrEmpty(item_no))
            {
                continue;
            }

            // Rows change only when rdoD and rdoDQ are both checked and range_flag is I. Otherwise
            // the loop writes nothing, yet the grid is still rebound and marked as changed below.
            if (this.rdoD.Checked
                && this.rdoDQ.Checked
                && MasterModel.range_flag == "I")
            {
                gvList.DtSource.Rows[i][colName] = strQty;
            }
        }
        gvList.DataTableBing();
        this.IsDetailDataChange = true;
        hidCurrentPage.Text = "2";
    }

    /// <summary>
    /// 从文件中导入商品
    /// </summary>
    /// <param name="sender">事件对象</param>
    /// <param name="e">参数</param>
    protected void btnUploadItemNo_Click(object sender, EventArgs e)
    {
        if (!this.IsRightToUpdate)
        {
            Alert("当前状态下不能编辑明细！", this.Page);
            return;
        }
        // hideFileName carries the chosen file's name; without it the import is refused before
        // anything is uploaded.
        string fileName = hideFileName.Value.Trim();

        if (string.IsNullOrEmpty(fileName))
        {
            Alert("请先选择要导入的文件，然后再导入!", this.Page);
            return;
        }
        // Passing chkSubcode.Checked as isbarcode makes the import match each code against the
        // item's barcode list and detect duplicates by item_barcode instead of item_no.
        UploadAndImportFile(fileName, "fileUploadItemNo", chkSubcode.Checked);
    }

    protected void btnUploadSendItemNo_Click(object sender, EventArgs e)
    {
        if (!this.IsRightToUpdate)
        {
            Alert("当前状态下不能编辑明细！", this.Page);
            return;
        }

        // For FI and FG rules the gift items relate to detail rows, so gvList must already hold
        // rows before importing.
        if (MasterModel.rule_no == "FI" || MasterModel.rule_no == "FG")
        {
            if (gvList.DtSource == null)
            {
                Alert("请先添加明细商品信息！", this.Page);
                return;
            }
            if (gvList.DtSource.Rows.Count < 1)
            {
                Alert("请先添加明细商品信息！", this.Page);
                return;
            }
            var row_id = hidtxtSelectsGvlistRowID.Text;

            int iRowId = SIString.TryInt(row_id);
            // Outside range A a selected row is required, and an id that converts to 0 or is null
            // or empty counts as no selection.
            if (MasterModel.range_flag != "A" && (iRowId == 0 || row_id == null || row_id == ""))
            {
                Alert("请先选择一行明细商品信息！", this.Page);
                return;
            }
            // The selected value is replaced by GetGvlistRowID's result, and outside range A a
            // result of "0" is rejected.
            row_id = GetGvlistRowID(iRowId);

            if (MasterModel.range_flag != "A" && row_id == "0")
            {
                Alert("请先添加选中行，明细商品信息！", this.Page);
                return;
            }
            // In range A the conditions are read from the first gvList row: FI needs a non-zero
            // full_amt or add_amt, and FG needs a non-zero full_qty.
            if (MasterModel.range_flag == "A")
            {
                if (MasterModel.rule_no == "FI")
                {
                    decimal full_amt = SIString.TryDec(gvList.DtSource.Rows[0]["full_amt"]);
                    decimal add_amt = SIString.TryDec(gvList.DtSource.Rows[0]["add_amt"]);
                    if (add_amt == 0 && full_amt == 0)
                    {
                        Alert("请先设置买满金额和增加金额，明细商品信息！", this.Page);
                        return;
                    }
                }
                if (MasterModel.rule_no == "FG")
                {
                    decimal full_Qty = SIString.TryDec(gvList.DtSource.Rows[0]["full_qty"]);
                    if (full_Qty == 0)
                    {
                        Alert("请先设置买满数量，明细商品信息！", this.Page);
                        return;
                    }
                }
            }
        }

        string fileName = hideFileName.Value.Trim();

        if (string.IsNullOrEmpty(fileName))
        {
            Alert("请先选择要导入的文件，然后再导入!", this.Page);
            return;
        }
        // Gift imports never use barcode matching.
        UploadAndImportFile(fileName, "fileUploadSendItemNo", false);
    }
    /// <summary>
    /// 上传文件并导入相应数据
    /// </summary>
    /// <param name="fileName">上传的文件名称</param>
    /// <param name="strUploadType">上传类型</param>
    private void UploadAndImportFile(string fileName, string strUploadType, bool isbarcode = false)
    {
        // The upload folder comes from the ChartImageHandler app setting: its third ';'-separated
        // segment with the first four characters dropped, mapped to a server path. Any exception
        // there, such as a missing key or too few segments, aborts the import with an alert.
        string fileUploadPath = string.Empty;
        try
        {
            fileUploadPath = Server.MapPath(ConfigurationManager.AppSettings["ChartImageHandler"].Split(';')[2].Substring(4));
        }
        catch
        {
            Alert("Web.config配置文件中上传路径ChartImageHandler未配置正确!", this.Page);
            return;
        }
        // The folder is created on first use.
        if (!Directory.Exists(fileUploadPath))
        {
            Directory.CreateDirectory(fileUploadPath);
        }

        string fn = System.IO.Path.GetFileNameWithoutExtension(fileName);
        string ext = System.IO.Path.GetExtension(fileName);
        string strDt = DateTime.Now.ToString("yyyyMMddhhmmss");
        // A timestamp is inserted between the name and the extension, so the saved name differs
        // from the client name; a file already at that path is deleted first.
        string serverfilename = $"{fn}{strDt}{ext}";

        string serverFilePath = Path.Combine(fileUploadPath, serverfilename);
        if (File.Exists(serverFilePath)) File.Delete(serverFilePath);
        //如果导入的文件不是文本文件，则退出
        if (!ext.ToUpper().Equals(".TXT"))
        {
            // ToUpper makes the extension check case-insensitive, and any other extension stops
            // here before the file is saved.
            Alert("导入的格式不正确，只能导入.TXT文件!", this.Page);
            return;
        }
        // strUploadType picks which FileUpload control supplies the posted file and must match one
        // of these two names exactly.
        if (strUploadType.Equals("fileUploadItemNo"))
        {
            fileUploadItemNo.PostedFile.SaveAs(serverFilePath);
        }
        if (strUploadType.Equals("fileUploadSendItemNo"))
        {
            fileUploadSendItemNo.PostedFile.SaveAs(serverFilePath);
        }
        string[] str = new string[0];
        ArrayList items = new ArrayList();
        // Each line is split on the first separator kind it contains, checked in the order tab,
        // comma, space. Field 0 is the item code and field 1 is the price. A line with no
        // separator becomes {line, "0"}, so "A001" yields code A001 with price 0, and an empty
        // line is stored as an empty code.
        using (StreamReader sr = new StreamReader(serverFilePath))
        {
            string aLine;

            while ((aLine = sr.ReadLine()) != null)
            {
                if (aLine.Contains('\t'))
                {
                    str = aLine.Split('\t');
                    items.Add(str);
                }
                else if (aLine.Contains(','))
                {
                    str = aLine.Split(',');
                    items.Add(str);
                }
                else if (aLine.Contains(' '))
                {
                    str = aLine.Split(' ');
                    items.Add(str);
                }
                else
                {
                    str = new string[2] { aLine, "0" };
                    items.Add(str);
                }

                // Reading stops after the first line that splits into more than four fields; that
                // line has already been added.
                if (str.Length > 4)
                {
                    break;
                }
            }
        }
        // The saved copy is removed once read, and only the parsed fields are kept.
        if (File.Exists(serverFilePath))
        {
            File.Delete(serverFilePath);
        }

        // The branch is the text before the first '|' in txtBranchList. It is checked only after
        // the file has been read, and without it nothing is imported.
        var branch_no = this.txtBranchList.Text.Split('|')[0];
        if (string.IsNullOrEmpty(branch_no))
        {
            Alert("请选择分店!", this.Page);
            return;
        }
        // Codes that GetItemNoByKey cannot resolve go to errItemNos, and items whose branch status
        // has sale_flag 1 or 2 go to stopItems. Both lists are reported in alerts after the loop.
        BDItemInfoBll itemBll = new BDItemInfoBll();
        List<string> errItemNos = new List<string>();
        List<string> stopItems = new List<string>(); //已停购或已淘汰的商品
        if (items.Count > 0)
        {
            string subItemNo = string.Empty;
            string itemNo = string.Empty;
            string currentPrice = "0";
            for (int i = 0; i < items.Count; i++)
            {
                itemNo = ((string[])items[i])[0];
                subItemNo = itemBll.GetItemNoByKey(itemNo);
                if (string.IsNullOrEmpty(subItemNo))
                {
                    errItemNos.Add(itemNo);
                    continue;
                }
                // The status check applies only when exactly one status row comes back; zero or
                // several rows let the item through.
                DataTable dtSaleFlag = itemBll.GetItemStatus(subItemNo, branch_no);
                if (dtSaleFlag != null && dtSaleFlag.Rows.Count == 1)
                {
                    string strSaleFlag = dtSaleFlag.Rows[0]["sale_flag"].ToString().Trim();
                    if (strSaleFlag == "2" || strSaleFlag == "1")
                    {
                        stopItems.Add(itemNo);
                        continue;
                    }
                }
                //条码处理
                DataTable dtBarcodeData = null;
                // In barcode mode the file code must equal one of the item's item_barcode values
                // at this branch. Quotes are doubled so the code can sit inside the DataTable
                // filter string.
                if (isbarcode)
                {
                    dtBarcodeData = itemBll.GetItemBarcodeData(subItemNo, branch_no);
                    if (null == dtBarcodeData || dtBarcodeData.Rows.Count < 1
                    || dtBarcodeData.Select(" item_barcode = '" + itemNo.Replace("'", "''") + "'").Length < 1)
                    {
                        errItemNos.Add(itemNo);
                        continue;
                    }
                }
                // Rows are added only while hidCurrentPage holds "2"; otherwise codes are still
                // checked and reported, but no grid changes.
                if (this.hidCurrentPage.Text == "2")
                {
                    if (strUploadType.Equals("fileUploadSendItemNo"))
                    {
                        // A missing gvSend table ends the whole import, including the error
                        // alerts.
                        if (this.gvSend.DtSource == null)
                        {
                            return;
                        }

                        var row_id = SIString.TryInt(hidtxtSelectsGvlistRowID.Text);

                        BDItemInfoBll getBll = new BDItemInfoBll();

                        // A trailing row with a blank item_no is dropped before adding, except
                        // when range_flag is A and rule_no is found in the text "FI/FG".
                        if (this.gvSend.DtSource.Rows.Count > 0)
                        {
                            if (!(MasterModel.range_flag == "A" && "FI/FG".Contains(MasterModel.rule_no)))
                            {
                                if (SIString.TryStr(this.gvSend.DtSource.Rows[gvSend.DtSource.Rows.Count - 1]["item_no"]).Trim() == string.Empty)
                                {
                                    gvSend.DtSource.Rows.RemoveAt(gvSend.DtSource.Rows.Count - 1);
                                }
                            }
                        }

                        DataRow drinISend = null;
                        // An item already in gvSend is skipped, so a code repeated in the file
                        // adds only one row.
                        if (gvSend.DtSource.Select("item_no = '" + subItemNo + "'").Length <= 0)
                        {
                            // When the item info is found, the new gift row gets its name, unit,
                            // prices formatted with GVar.PriceFormat and a quantity of 1. For FI
                            // and FG it is tied to the selected detail row through row_id.
                            drinISend = gvSend.DtSource.NewRow();

                            drinISend["item_no"] = subItemNo;
                            string bno = txtBranchList.Text.Split('|')[0];
                            var r = getBll.GetItemInfoForPromote(subItemNo, bno);

                            if (r != null)
                            {
                                drinISend["item_name"] = r["item_name"];
                                drinISend["unit_no"] = r["unit_no"];
                                drinISend["in_price"] = Convert.ToDecimal(r["price"]).ToString(GVar.PriceFormat);

                                drinISend["sale_price"] = Convert.ToDecimal(r["sale_price"]).ToString(GVar.PriceFormat);
                                drinISend["qty"] = Convert.ToDecimal(1).ToString(GVar.NumberFormat);

                                if (MasterModel.rule_no == "FI" || MasterModel.rule_no == "FG")
                                {
                                    drinISend["row_id"] = row_id;
                                }
                            }

                            if (drinISend != null)
                            {
                                string[] strCol = (string[])items[i];
                                // The line's parsed fields are handed to setColData with the new
                                // row before the row is added.
                                setColData(gvSend, drinISend, strCol);
                                this.gvSend.DtSource.Rows.Add(drinISend);
                            }

                            if (gvSend.DtSource != null && gvSend.DtSource.Rows.Count > 0)
                            {
                                // Rows with a blank item_no are removed after each addition, and
                                // the gift grid is rebound once per added item.
                                for (int j = 0; j < gvSend.DtSource.Rows.Count; j++)
                                {
                                    if (SIString.TryStr(this.gvSend.DtSource.Rows[j]["item_no"]).Trim() == string.Empty)
                                    {
                                        gvSend.DtSource.Rows.Remove(gvSend.DtSource.Rows[j]);
                                    }
                                }
                            }
                            gvSend.DataTableBing();
                        }
                    }
                    else
                    {
                        // currentPrice keeps its last value when a line's second field is blank,
                        // so a line ending in a tab inherits the previous line's price. A line
                        // without separators sets it to "0".
                        string[] strCol = (string[])items[i];
                        if (strCol.Count() >= 2 && !string.IsNullOrEmpty(strCol[1].Trim()))
                            currentPrice = strCol[1].Trim();

                        // Detail rows are added only for range_flag I; for other ranges gvList is
                        // just rebound.
                        if (this.MasterModel.range_flag == "I")
                        {
                            BDItemInfoBll getBll = new BDItemInfoBll();
                            if (!isbarcode)
                            {
                                // One trailing row with no item_no is dropped. An item_no already
                                // in the grid is skipped with continue, which also skips the
                                // rebind for that line.
                                if (this.gvList.DtSource.Rows.Count > 0
                               && SIString.TryStr(this.gvList.DtSource.Rows[this.gvList.DtSource.Rows.Count - 1]["item_no"]).Trim() == string.Empty)
                                {
                                    gvList.DtSource.Rows.RemoveAt(this.gvList.DtSource.Rows.Count - 1);
                                }

                                DataRow[] drsExistingItems = this.gvList.DtSource.Select(" item_no = '" + subItemNo + "'");
                                if (drsExistingItems.Length > 0) continue;

                                DataRow drNew = this.gvList.DtSource.NewRow();

                                drNew["item_no"] = subItemNo;

                                var row = getBll.GetItemInfoForPromote(subItemNo, branch_no);

                                if (row != null)
                                {
                                    drNew["item_name"] = row["item_name"];
                                    drNew["item_subno"] = row["item_subno"];
                                    drNew["sale_price"] = Convert.ToDecimal(row["sale_price"]).ToString(GVar.PriceFormat);
                                    drNew["in_price"] = Convert.ToDecimal(row["price"]).ToString(GVar.PriceFormat);
                                    // spec_price is filled from currentPrice when the column
                                    // exists, and text that does not parse as a decimal becomes 0.
                                    if (gvList.DtSource.Columns.Contains("spec_price"))
                                    {
                                        decimal testnum = 0;
                                        if (false == decimal.TryParse(currentPrice.Trim(), out testnum))
                                            testnum = 0;
                                        drNew["spec_price"] = testnum.ToString(GVar.PriceFormat);
                                    }
                                }

                                // For FI and FG each new row takes the next row_id:
                                // hidtxtSelectsRowID plus one, or Get_gvlistCol() plus one when it
                                // is empty. The new id is written back, so successive lines
                                // continue from it, for example 3 gives 4 and then 5.
                                if (MasterModel.rule_no == "FI" || MasterModel.rule_no == "FG")
                                {
                                    string selectrow_ids = this.hidtxtSelectsRowID.Text;
                                    int max_rowid = 0;
                                    if (string.IsNullOrEmpty(selectrow_ids) || selectrow_ids == "")
                                    {
                                        max_rowid = (Convert.ToInt32(Get_gvlistCol()) + 1);
                                    }
                                    else
                                    {
                                        max_rowid = SIString.TryInt(selectrow_ids) + 1;
                                    }
                                    hidtxtSelectsRowID.Text = max_rowid.ToString();
                                    drNew["row_id"] = max_rowid;
                                }

                                this.setColData(this.gvList, drNew, strCol);
                                // setColData applies the line's fields and SetColNumber runs on
                                // the row before it joins the table.
                                this.SetColNumber(drNew);

                                this.gvList.DtSource.Rows.Add(drNew);

                                DataTable dt = gvList.DtSource;

                                // Blank rows are removed by restarting the scan from 0 after each
                                // removal. Blank rows are then appended until the table holds
                                // PageSize rows: with PageSize 10 and 3 items, 7 are added, and
                                // with 10 or more items none are.
                                for (int j = 0; j < dt.Rows.Count; j++)
                                {
                                    if (dt.Rows[j]["item_no"].ToString().Trim() == "")
                                    {
                                        dt.Rows.RemoveAt(j);
                                        j = -1;
                                    }
                                }
                                int existedrows = dt.Rows.Count;
                                for (int j = 0; j < gvList.PageSize - existedrows; j++)
                                {
                                    dt.Rows.Add(dt.NewRow());
                                }
                                gvList.DtSource = dt;
                            }
                            else
                            {
                                // Barcode mode checks the trailing row and duplicates by
                                // item_barcode instead, so one item can appear once per distinct
                                // barcode.
                                if (this.gvList.DtSource.Rows.Count > 0
                                  && SIString.TryStr(this.gvList.DtSource.Rows[this.gvList.DtSource.Rows.Count - 1]["item_barcode"]).Trim() == string.Empty)
                                {
                                    gvList.DtSource.Rows.RemoveAt(this.gvList.DtSource.Rows.Count - 1);
                                }
                                DataRow[] drsExistingItems = this.gvList.DtSource.Select(" item_barcode = '" + itemNo.Replace("'", "''") + "'");
                                if (drsExistingItems.Length > 0) continue;
                                DataRow drNew = this.gvList.DtSource.NewRow();

                                drNew["item_no"] = subItemNo;

                                var row = getBll.GetItemInfoForPromote(subItemNo, branch_no);
                                // row2 is the barcode record already confirmed by the check above.
                                // Its barcode, colour and size are copied only when the item info
                                // row is found.
                                DataRow row2 = dtBarcodeData.Select(" item_barcode = '" + itemNo.Replace("'", "''") + "'")[0];
                                if (row != null)
                                {
                                    drNew["item_name"] = row["item_name"];
                                    drNew["item_subno"] = row["item_subno"];
                                    drNew["sale_price"] = Convert.ToDecimal(row["sale_price"]).ToString(GVar.PriceFormat);
                                    drNew["in_price"] = Convert.ToDecimal(row["price"]).ToString(GVar.PriceFormat);
                                    if (gvList.DtSource.Columns.Contains("spec_price"))
                                    {
                                        decimal testnum = 0;
                                        if (false == decimal.TryParse(currentPrice.Trim(), out testnum))
                                            testnum = 0;
                                        drNew["spec_price"] = testnum.ToString(GVar.PriceFormat);
                                    }
                                    drNew["item_barcode"] = row2["item_barcode"];
                                    drNew["color_name"] = row2["color_name"];
                                    drNew["size_name"] = row2["size_name"];
                                }

                                // Row ids advance the same way as in item mode.
                                if (MasterModel.rule_no == "FI" || MasterModel.rule_no == "FG")
                                {
                                    string selectrow_ids = this.hidtxtSelectsRowID.Text;
                                    int max_rowid = 0;
                                    if (string.IsNullOrEmpty(selectrow_ids) || selectrow_ids == "")
                                    {
                                        max_rowid = (Convert.ToInt32(Get_gvlistCol()) + 1);
                                    }
                                    else
                                    {
                                        max_rowid = SIString.TryInt(selectrow_ids) + 1;
                                    }
                                    hidtxtSelectsRowID.Text = max_rowid.ToString();
                                    drNew["row_id"] = max_rowid;
                                }


                                this.setColData(this.gvList, drNew, strCol);
                                this.SetColNumber(drNew);

                                this.gvList.DtSource.Rows.Add(drNew);

                                // The table is compacted and padded to PageSize the same way as in
                                // item mode.
                                DataTable dt = gvList.DtSource;

                                for (int j = 0; j < dt.Rows.Count; j++)
                                {
                                    if (dt.Rows[j]["item_no"].ToString().Trim() == "")
                                    {
                                        dt.Rows.RemoveAt(j);
                                        j = -1;
                                    }
                                }
                                int existedrows = dt.Rows.Count;
                                for (int j = 0; j < gvList.PageSize - existedrows; j++)
                                {
                                    dt.Rows.Add(dt.NewRow());
                                }
                                gvList.DtSource = dt;
                            }
                        }

                        // gvList is rebound after every imported line that reaches this point.
                        gvList.DataTableBing();
                    }
                }
            }

            // Both alerts are raised when both lists are non-empty.
            if (errItemNos.Count > 0)
            {
                Alert("商品档案中不存在以下商品：" + string.Join(",", errItemNos.ToArray()), this.Page);
            }
            if (stopItems.Count > 0)
            {
                Alert("以下商品已淘汰或已停购：" + string.Join(",", stopItems.ToArray()), this.Page);
            }
        }
        else
        {
            // Shown only when the file had no lines at all, since even empty lines are stored.
            Alert("文件为空，请重新导入！", this.Page);
        }
    }

    #endregion 按钮事件

    #region gvList的事件
    /// <summary>
    /// 【明细商品】RowDataBound事件
    /// </summary>
    /// <param name="sender">事件对象</param>
    /// <param name="e">参数</param>
    protected void gvList_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        // Only data rows are styled, and only when both in_price and spec_price columns exist.
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            //如果有特价设置项，则增加条件
            if (gvList.DtSource.Columns.Contains("in_price")
                && gvList.DtSource.Columns.Contains("spec_price"))
            {
                //特价列编号
                int ColNum = 0;
                // ColNum becomes the index of the column headed 特价; if no column has that header,
                // it ends equal to the column count.
                foreach (DataControlField col in gvList.Columns)
                {
                    if (col.HeaderText.Equals("特价"))
                    {
                        break;
                    }
                    ColNum++;
                }

                //当特价小于进价时
                decimal dJin = SIString.TryDec(gvList.DtSource.Rows[e.Row.RowIndex]["in_price"]);
                // The table row is read at the grid row's RowIndex, so the grid and DtSource are
                // expected to list rows in the same order. A special price below the purchase
                // price paints the cell red with a tooltip; otherwise the cell is reset to white
                // with an empty title.
                decimal dTe = SIString.TryDec(gvList.DtSource.Rows[e.Row.RowIndex]["spec_price"]);
                if (dTe < dJin)
                {
                    e.Row.Cells[ColNum].BackColor = Color.Red;
                    e.Row.Cells[ColNum].Attributes.Add("title", "特价金额低于进价金额");
                }
                else
                {
                    e.Row.Cells[ColNum].BackColor = Color.White;
                    e.Row.Cells[ColNum].Attributes.Add("title", "");
                }
            }
        }
    }
    #endregion gvList事件


    /// <summary>
    /// Rebuilds a gift grid's table without blank rows: FT and FH rules use gvGiftCert keyed by
    /// cert_code, and every other rule uses gvSend keyed by item_no.
    /// </summary>
    private void BindGvSend()
    {
        if (this.MasterModel.rule_no == "FT" || this.MasterModel.rule_no == "FH")
        {
            if (gvGiftCert == null || gvGiftCert.DtSource == null) return;
            // Columns are re-added by name only, so every column in the new table is string-typed
            // and each value is copied through ToString.
            DataTable dtForSend = new DataTable();
            foreach (DataColumn dc in gvGiftCert.DtSource.Columns)
            {
                dtForSend.Columns.Add(dc.ColumnName);
            }

            foreach (DataRow dr in gvGiftCert.DtSource.Rows)
            {
                string cert_code = dr["cert_code"].ToString().Trim();
                if (!string.IsNullOrEmpty(cert_code))
                {
                    DataRow row = dtForSend.NewRow();
                    foreach (DataColumn dc in gvGiftCert.DtSource.Columns)
                    {
                        row[dc.ColumnName] = dr[dc.ColumnName].ToString();
                    }
                    dtForSend.Rows.Add(row);
                }
            }
            // The filtered copy replaces DtSource, so rows with an empty key are gone after the
            // rebind.
            gvGiftCert.DtSource = dtForSend;
            gvGiftCert.DataTableBing();
        }
        else
        {
            if (gvSend == null || gvSend.DtSource == null) return;
            DataTable dtForSend = new DataTable();
            foreach (DataColumn dc in gvSend.DtSource.Columns)
            {
                dtForSend.Columns.Add(dc.ColumnName);
            }

            foreach (DataRow dr in gvSend.DtSource.Rows)
            {
                string item_no = dr["item_no"].ToString().Trim();
                if (!string.IsNullOrEmpty(item_no))
                {
                    DataRow row = dtForSend.NewRow();
                    foreach (DataColumn dc in gvSend.DtSource.Columns)
                    {
                        row[dc.ColumnName] = dr[dc.ColumnName].ToString();
                    }
                    dtForSend.Rows.Add(row);
                }
            }
            // The gvSend branch copies rows the same way, keeping only rows with an item_no.
            gvSend.DtSource = dtForSend;
            gvSend.DataTableBing();
        }
    }
}
