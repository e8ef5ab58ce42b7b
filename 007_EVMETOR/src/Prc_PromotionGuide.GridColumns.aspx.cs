/*
 * Builds the ordered list of grid column definitions for the promotion setup page, chosen from a
 * rule code and an applicability range. GetGridViewColumns puts a row-number column first. It then
 * adds item, brand or class columns according to the range, and after those the rule-specific
 * value columns such as thresholds, discounts and special prices. GetGridViewColumsBCls does the
 * same for a second set of rule codes and adds no range columns. Both methods create new column
 * objects on every call and return them in display order. The only page state read is the
 * chkSubcode check box, which changes the item columns for PS rules.
 */
using System;
using EVMETOR.ESHOP5.Common;
using EVMETOR.ESHOP5.Web;
using EVMETOR.ESHOP5.PublicComponent;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using EVMETOR.WebControl;
using EVMETOR.ESHOP5.BLL;

public partial class ProCode_Prc_PromotionGuide : BasePage
{
    /// <summary>
    /// 适用范围
    /// </summary>
    /// <param name="ruleNo"></param>
    /// <param name="ruleRange"></param>
    /// <returns></returns>
    private List<DataControlField> GetGridViewColumns(string ruleNo,string ruleRange)
    {
        // The list order is the column order. Callers get an empty list, not null, when either
        // argument is missing.
        List<DataControlField> list = new List<DataControlField>();

        // Returning here matters because the ToUpper and Enum.Parse calls below would fail on a
        // null string, and Enum.Parse would also throw on an empty one.
        if (string.IsNullOrEmpty(ruleNo) || string.IsNullOrEmpty(ruleRange))
        {
            return list;
        }

        bool moreSort = false;
        if ((ruleRange.ToUpper() == "I" && ruleNo != "FI" && ruleNo != "FG" && ruleNo != "FT" && ruleNo != "FH"))
        {
            moreSort = true;
        }
        moreSort = false;

        #region 通用列

        //行号
        TemplateFieldEx item_noRow = new TemplateFieldEx();
        // The row-number column is a template field with no DataField. It is the only column added
        // before the range switch, so it is always first in a non-empty result.
        item_noRow.ColName = "row_number";
        item_noRow.HeaderText = "行号";
        item_noRow.ColFlag = 1;
        item_noRow.HeaderStyle.Width = Unit.Pixel(35);
        list.Add(item_noRow);

        //款号
        EditCellField item_no = new EditCellField();
        // item_no is an EditCellField, unlike the BoundFieldEx copy made later for PS rules with
        // chkSubcode checked. Only one of the two is ever added.
        item_no.ColName = "item_no";
        item_no.DataField = "item_no";
        item_no.HeaderText = "款号";
        if (moreSort)
        {
            item_no.SortExpression = "item_no";
        }
        item_no.HeaderStyle.Width = Unit.Pixel(90);

        //子码，款名，花色，尺码
        EditCellField item_barcode = new EditCellField
        {
            ColName = "item_barcode",
            DataField = "item_barcode",
            HeaderText = "子码",
            HeaderStyle =
            {
                Width = Unit.Pixel(100)
            }
        };

        // The common columns built in this region are only candidates. Each one enters the list
        // through the range switch, so most of them go unused for a given range; for example, 全部
        // uses none of them.
        BoundFieldEx item_name = new BoundFieldEx
        {
            ColName = "item_name",
            DataField = "item_name",
            HeaderText = "品名",
            HeaderStyle = {Width = Unit.Pixel(120)}
        };
        if (moreSort)
        {
            item_name.SortExpression = "item_name";
        }
        BoundFieldEx color_name = new BoundFieldEx
        {
            ColName = "color_name",
            DataField = "color_name",
            HeaderText = "花色",
            HeaderStyle = { Width = Unit.Pixel(80) }
        };
        BoundFieldEx size_name = new BoundFieldEx
        {
            ColName = "size_name",
            DataField = "size_name",
            HeaderText = "尺码",
            HeaderStyle = { Width = Unit.Pixel(80) }
        };

        //自编码
        BoundFieldEx item_subno = new BoundFieldEx();
        item_subno.ColName = "item_subno";
        item_subno.DataField = "item_subno";
        item_subno.HeaderText = "自编码";
        item_subno.HeaderStyle.Width = Unit.Pixel(80);
        if (moreSort)
        {
            item_subno.SortExpression = "item_subno";
        }
        //零售价，进价
        BoundFieldEx sale_price = new BoundFieldEx();
        sale_price.ColName = "sale_price";
        sale_price.DataField = "sale_price";
        sale_price.HeaderText = "零售价";
        if (moreSort)
        {
            sale_price.SortExpression = "sale_price";
        }
        sale_price.HeaderStyle.Width = Unit.Pixel(70);
        sale_price.ItemStyle.HorizontalAlign = HorizontalAlign.Right;
        // The two price columns differ only in header, width and PriceGrant kind: retail here and
        // purchase price for in_price. Both use the price format.
        sale_price.GlobalFormat = GlobalFormatType.价格格式;
        sale_price.PriceGrant = PriceGrantType.零售;

        BoundFieldEx in_price = new BoundFieldEx();
        in_price.ColName = "in_price";
        in_price.DataField = "in_price";
        in_price.HeaderText = "进价";
        if (moreSort)
        {
            in_price.SortExpression = "in_price";
        }
        in_price.HeaderStyle.Width = Unit.Pixel(60);
        in_price.ItemStyle.HorizontalAlign = HorizontalAlign.Right;
        in_price.GlobalFormat = GlobalFormatType.价格格式;
        in_price.PriceGrant = PriceGrantType.进价;

        //品牌编码，品牌名称
        EditCellField brand_no = new EditCellField();
        brand_no.ColName = "brand_no";
        brand_no.DataField = "brand_no";
        brand_no.HeaderText = "品牌编码";
        brand_no.HeaderStyle.Width = Unit.Pixel(90);
        brand_no.ByteCount = 6;

        BoundFieldEx brand_name = new BoundFieldEx();
        brand_name.ColName = "brand_name";
        brand_name.DataField = "brand_name";
        brand_name.HeaderText = "品牌名称";
        brand_name.HeaderStyle.Width = Unit.Pixel(130);

        //类别编码，类别名称
        EditCellField cls_no = new EditCellField();
        cls_no.ColName = "cls_no";
        cls_no.DataField = "cls_no";
        cls_no.HeaderText = "类别编码";
        cls_no.HeaderStyle.Width = Unit.Pixel(90);

        BoundFieldEx cls_name = new BoundFieldEx();
        cls_name.ColName = "cls_name";
        cls_name.DataField = "cls_name";
        cls_name.HeaderText = "类别名称";
        cls_name.HeaderStyle.Width = Unit.Pixel(130);

        #endregion

        #region 类别

        // The range string is upper-cased and parsed by name into RULE_RANGE. A value that matches
        // no member name and is not numeric throws ArgumentException here, after the common
        // columns are already built. 全部 adds no range columns, so its grid holds only the row
        // number and the rule columns.
        switch ((RULE_RANGE)Enum.Parse(typeof(RULE_RANGE), ruleRange.ToUpper()))
        {
            case RULE_RANGE.全部:
                break;
            case RULE_RANGE.品牌:
                list.Add(brand_no);
                list.Add(brand_name);
                break;
            case RULE_RANGE.类别:
                list.Add(cls_no);
                list.Add(cls_name);
                break;
            // Item-code and sub-code ranges share one layout. Example: ruleNo PS, range 子码,
            // chkSubcode checked gives row_number, the BoundFieldEx item_no, item_name,
            // item_barcode, color_name, size_name, item_subno, sale_price, in_price, cls_no,
            // cls_name, then spec_price and cnt_qty from the rule switch, which makes 13 columns.
            case RULE_RANGE.货号:
            case RULE_RANGE.子码:
                if (ruleNo == "PS" && chkSubcode.Checked)
                {
                    // For PS with chkSubcode checked, a separate BoundFieldEx with the same column
                    // name, data field and header takes the place of the EditCellField item_no.
                    BoundFieldEx item_no2 = new BoundFieldEx { ColName = "item_no", DataField = "item_no", HeaderText = "款号" };
                    item_no2.HeaderStyle.Width = Unit.Pixel(90);
                    list.Add(item_no2);
                }
                else
                {
                    list.Add(item_no);
                }
                list.Add(item_name);
                // The same condition is tested again so the barcode, color and size columns land
                // after item_name and before item_subno.
                if (ruleNo == "PS" && chkSubcode.Checked)
                {
                    list.AddRange(new List<DataControlField>() { item_barcode, color_name, size_name });
                }
                list.Add(item_subno);
                list.Add(sale_price);
                list.Add(in_price);
                // Class columns follow the item columns for every rule code except the eight
                // listed. Example: FI on 货号 gives item_no, item_name, item_subno, sale_price and
                // in_price with no cls_no or cls_name. The rule switch then adds full_amt,
                // add_amt, row_id, limit_qty and limit_amt.
                if (ruleNo != "MS" && ruleNo != "FS"  && ruleNo != "FR" && ruleNo != "FI" && ruleNo != "FG" && ruleNo != "MP" && ruleNo != "FT" && ruleNo != "FH")
                {
                    list.Add(cls_no);
                    list.Add(cls_name);
                }
                break;
        }

        #endregion

        #region 活动规则

        //买满金额
        EditCellField full_amt = new EditCellField();
        // All rule columns are built on every call, even though each rule code adds only a few of
        // them. Which ones appear depends only on the RULE_NO switch further down.
        full_amt.ColName = "full_amt";
        full_amt.DataField = "full_amt";
        full_amt.HeaderText = "买满金额";
        full_amt.ItemStyle.HorizontalAlign = HorizontalAlign.Right;
        full_amt.HeaderStyle.Width = Unit.Pixel(90);
        full_amt.GlobalFormat = GlobalFormatType.金额格式;
        //组号
        EditCellField group_no = new EditCellField();
        group_no.ColName = "group_no";
        group_no.DataField = "group_no";
        group_no.HeaderText = "组号";
        group_no.HeaderStyle.Width = Unit.Pixel(35);
        // group_no is added only for PG.
        group_no.GlobalFormat = GlobalFormatType.通用;
        group_no.ByteCount = 2;
        //row_id
        EditCellField row_id = new EditCellField();
        row_id.ColName = "row_id";
        row_id.DataField = "row_id";
        row_id.HeaderText = "row_id";
        row_id.HeaderStyle.Width = Unit.Pixel(35);
        row_id.GlobalFormat = GlobalFormatType.通用;
        // row_id is added only for FI and FG on sub-code or item-code ranges. It is the only
        // column here with ColVisible set to false.
        row_id.ColVisible = false;
        //买满数量
        EditCellField full_qty = new EditCellField();
        full_qty.ColName = "full_qty";
        full_qty.DataField = "full_qty";
        full_qty.HeaderText = "买满数量";
        full_qty.ItemStyle.HorizontalAlign = HorizontalAlign.Right;
        full_qty.HeaderStyle.Width = Unit.Pixel(90);
        full_qty.GlobalFormat = GlobalFormatType.整数格式;

        //减少金额
        EditCellField send_amt = new EditCellField();
        send_amt.ColName = "send_amt";
        send_amt.DataField = "send_amt";
        send_amt.HeaderText = "减少金额";
        send_amt.ItemStyle.HorizontalAlign = HorizontalAlign.Right;
        send_amt.HeaderStyle.Width = Unit.Pixel(90);
        send_amt.GlobalFormat = GlobalFormatType.金额格式;

        //减少金额
        EditCellField reduce_amt = new EditCellField();
        reduce_amt.ColName = "reduce_amt";
        reduce_amt.DataField = "reduce_amt";
        reduce_amt.HeaderText = "减少金额";
        reduce_amt.ItemStyle.HorizontalAlign = HorizontalAlign.Right;
        reduce_amt.HeaderStyle.Width = Unit.Pixel(90);
        reduce_amt.GlobalFormat = GlobalFormatType.金额格式;

        //增加金额
        EditCellField add_amt = new EditCellField();
        add_amt.ColName = "add_amt";
        add_amt.DataField = "add_amt";
        add_amt.HeaderText = "增加金额";
        add_amt.ItemStyle.HorizontalAlign = HorizontalAlign.Right;
        add_amt.HeaderStyle.Width = Unit.Pixel(90);
        add_amt.GlobalFormat = GlobalFormatType.金额格式;

        //折扣
        EditCellField discount = new EditCellField();
        discount.ColName = "discount";
        discount.DataField = "discount";
        discount.HeaderText = "折扣";
        discount.ItemStyle.HorizontalAlign = HorizontalAlign.Right;
        discount.HeaderStyle.Width = Unit.Pixel(90);
        discount.GlobalFormat = GlobalFormatType.折扣格式;

        //特价
        EditCellField spec_price = new EditCellField();
        spec_price.ColName = "spec_price";
        spec_price.DataField = "spec_price";
        spec_price.HeaderText = "特价";
        spec_price.ItemStyle.HorizontalAlign = HorizontalAlign.Right;
        spec_price.HeaderStyle.Width = Unit.Pixel(90);
        spec_price.GlobalFormat = GlobalFormatType.价格格式;

        //每单限量
        EditCellField cnt_qty = new EditCellField();
        // cnt_qty is added only for PS, where it follows spec_price.
        cnt_qty.ColName = "limit_qty";
        cnt_qty.DataField = "limit_qty";
        cnt_qty.HeaderText = "每单限量";
        cnt_qty.ItemStyle.HorizontalAlign = HorizontalAlign.Right;
        cnt_qty.HeaderStyle.Width = Unit.Pixel(90);
        cnt_qty.GlobalFormat = GlobalFormatType.整数格式;

        //抵扣积分
        EditCellField vip_num = new EditCellField();
        vip_num.ColName = "vip_num";
        vip_num.DataField = "vip_num";
        vip_num.HeaderText = "抵扣积分";
        vip_num.ItemStyle.HorizontalAlign = HorizontalAlign.Right;
        vip_num.HeaderStyle.Width = Unit.Pixel(90);
        vip_num.GlobalFormat = GlobalFormatType.整数格式;

        //限制赠送数量
        EditCellField limit_qty = new EditCellField();
        // limit_qty and limit_amt are added only by the sub-code and item-code branches of FI and
        // FG.
        limit_qty.ColName = "limit_qty";
        limit_qty.DataField = "limit_qty";
        limit_qty.HeaderText = "限制赠送数量";
        limit_qty.ItemStyle.HorizontalAlign = HorizontalAlign.Right;
        limit_qty.HeaderStyle.Width = Unit.Pixel(70);
        limit_qty.GlobalFormat = GlobalFormatType.整数格式;

        //限制金额
        EditCellField limit_amt = new EditCellField();
        limit_amt.ColName = "limit_amt";
        limit_amt.DataField = "limit_amt";
        limit_amt.HeaderText = "限制金额";
        limit_amt.ItemStyle.HorizontalAlign = HorizontalAlign.Right;
        limit_amt.HeaderStyle.Width = Unit.Pixel(70);
        limit_amt.GlobalFormat = GlobalFormatType.金额格式;

        //金额
        EditCellField pay_amt = new EditCellField();
        pay_amt.ColName = "pay_amt";
        pay_amt.DataField = "pay_amt";
        pay_amt.HeaderText = "金额";
        pay_amt.ItemStyle.HorizontalAlign = HorizontalAlign.Right;
        pay_amt.HeaderStyle.Width = Unit.Pixel(90);
        pay_amt.GlobalFormat = GlobalFormatType.金额格式;
        //赠送数量
        EditCellField send_qty = new EditCellField();
        send_qty.ColName = "send_qty";
        send_qty.DataField = "send_qty";
        send_qty.HeaderText = "赠送数量";
        send_qty.ItemStyle.HorizontalAlign = HorizontalAlign.Right;
        send_qty.HeaderStyle.Width = Unit.Pixel(90);
        send_qty.GlobalFormat = GlobalFormatType.整数格式;
        // ruleNo is upper-cased and parsed into RULE_NO, so an unparseable code throws here. A
        // code that parses but matches no case below adds no rule columns and still returns the
        // range columns.
        switch ((RULE_NO)Enum.Parse(typeof(RULE_NO), ruleNo.ToUpper()))
        {
            //单件折扣
            case RULE_NO.DD:
                // Only the single-item discount sets AutoPostBack to false on its discount column.
                // The other cases leave the property at the field type's default.
                discount.AutoPostBack = false;
                list.Add(discount);
                break;
            //累计金额折扣
            case RULE_NO.DA:
                list.Add(full_amt);
                list.Add(discount);
                break;
            //累计数量折扣
            case RULE_NO.DQ:
                list.Add(full_qty);
                list.Add(discount);
                break;
            // PS pairs the special price with the per-order limit column.
            case RULE_NO.PS:
                list.Add(spec_price);
                list.Add(cnt_qty);
                break;
            case RULE_NO.PQ:
                list.Add(full_qty);
                list.Add(spec_price);

                break;
            case RULE_NO.PE:
                list.Add(spec_price);
                break;

            case RULE_NO.FS:
                    list.Add(full_amt);
                list.Add(send_amt);
                break;
            case RULE_NO.FR:

                list.Add(full_amt);
                // FR adds send_amt only on sub-code, item-code and class ranges. On any other
                // range the rule part of the grid is full_amt alone.
                switch ((RULE_RANGE)Enum.Parse(typeof(RULE_RANGE),ruleRange))
                {
                    case RULE_RANGE.子码:
                    case RULE_RANGE.货号:
                    case RULE_RANGE.类别:
                        
                        list.Add(send_amt);
                        break;  
                    default:
                        break;
                }

                break;
            case RULE_NO.MS:
                list.Add(full_qty);
                list.Add(pay_amt);
                break;
            case RULE_NO.MP:
                // This comparison is case-sensitive, so only an upper-case "I" makes MP add
                // neither of its columns and end the grid after the range columns.
                if (ruleRange == "I") break;
                list.Add(full_qty);
                list.Add(send_qty);
                break;
            case RULE_NO.FI:
                // The default label comes first, but label order does not change matching in C#.
                // Sub-code and item-code ranges take the second branch, which adds the limit
                // columns and row_id; every other range gets only full_amt and add_amt.
                switch ((RULE_RANGE)Enum.Parse(typeof(RULE_RANGE),ruleRange))
                {
                    default:
                        list.Add(full_amt);
                        list.Add(add_amt);
                        break;
                    case RULE_RANGE.子码:
                    case RULE_RANGE.货号:
                        list.Add(full_amt);
                        list.Add(add_amt);
                        list.Add(row_id);
                        list.Add(limit_qty);
                        list.Add(limit_amt);
                        break;  
                }                
                break;
            case RULE_NO.FG:
                // FG differs from FI only on sub-code and item-code ranges, where it starts with
                // full_qty instead of full_amt and has no add_amt. Other ranges get the same
                // full_amt and add_amt pair as FI.
                switch ((RULE_RANGE)Enum.Parse(typeof(RULE_RANGE), ruleRange))
                {
                    default:
                        list.Add(full_amt);
                        list.Add(add_amt);
                        break;
                    case RULE_RANGE.子码:
                    case RULE_RANGE.货号:
                        list.Add(full_qty);
                        list.Add(row_id);
                        list.Add(limit_qty);
                        list.Add(limit_amt);
                        break;
                }   
                break;
            // PG pairs the quantity threshold and special price with the group number column.
            case RULE_NO.PG:
                list.Add(full_qty);
                list.Add(spec_price);
                list.Add(group_no);
                break;
            // PV pairs the special price with the points-deducted column vip_num.
            case RULE_NO.PV:
                list.Add(spec_price);
                list.Add(vip_num);
                break;
            case RULE_NO.FT:
            case RULE_NO.FH:
                // FT and FH share one layout: the spend threshold followed by the reduction
                // amount.
                list.Add(full_amt);
                list.Add(reduce_amt);
                break;

        }


        #endregion

        // The returned fields are new objects from this call, and nothing is stored on the page
        // between calls.
        return list;
    }

    /// <summary>
    /// Builds the grid columns for a second group of rule codes, keyed only by ruleNo. ruleRange
    /// must be non-empty but does not otherwise change the result. An unrecognised code does not
    /// throw here, unlike in GetGridViewColumns; it yields only the row-number column.
    /// </summary>
    private List<DataControlField> GetGridViewColumsBCls(string ruleNo,string ruleRange)
    {
        List<DataControlField> list = new List<DataControlField>();

        // Same guard as in the other method. Here it chiefly keeps a null ruleNo away from the
        // ToUpper call below, since ruleRange is not read again.
        if (string.IsNullOrEmpty(ruleNo) || string.IsNullOrEmpty(ruleRange))
        {
            return list;
        }

        #region 通用列

        //行号
        TemplateFieldEx item_noRow = new TemplateFieldEx();
        item_noRow.ColName = "row_number";
        item_noRow.HeaderText = "行号";
        item_noRow.ColFlag = 1;
        item_noRow.HeaderStyle.Width = Unit.Pixel(35);
        list.Add(item_noRow);

        //品牌编码，品牌名称
        EditCellField brand_no = new EditCellField();
        brand_no.ColName = "brand_no";
        brand_no.DataField = "brand_no";
        brand_no.HeaderText = "品牌编号";
        brand_no.HeaderStyle.Width = Unit.Pixel(90);

        BoundFieldEx brand_name = new BoundFieldEx();
        brand_name.ColName = "brand_name";
        brand_name.DataField = "brand_name";
        brand_name.HeaderText = "品牌名称";
        brand_name.HeaderStyle.Width = Unit.Pixel(150);

        //买满金额
        EditCellField full_amt = new EditCellField();
        full_amt.ColName = "full_amt";
        full_amt.DataField = "full_amt";
        full_amt.HeaderText = "买满金额";
        full_amt.ItemStyle.HorizontalAlign = HorizontalAlign.Right;
        full_amt.HeaderStyle.Width = Unit.Pixel(90);
        full_amt.GlobalFormat = GlobalFormatType.金额格式;
        //买满数量
        EditCellField full_qty = new EditCellField();
        full_qty.ColName = "full_qty";
        full_qty.DataField = "full_qty";
        full_qty.HeaderText = "买满数量";
        full_qty.ItemStyle.HorizontalAlign = HorizontalAlign.Right;
        full_qty.HeaderStyle.Width = Unit.Pixel(130);
        full_qty.GlobalFormat = GlobalFormatType.整数格式;
        //折扣
        EditCellField discount = new EditCellField();
        discount.ColName = "discount";
        discount.DataField = "discount";
        discount.HeaderText = "折扣";
        discount.ItemStyle.HorizontalAlign = HorizontalAlign.Right;
        discount.HeaderStyle.Width = Unit.Pixel(90);
        discount.GlobalFormat = GlobalFormatType.折扣格式;

        //特价
        EditCellField spec_price = new EditCellField();
        spec_price.ColName = "spec_price";
        spec_price.DataField = "spec_price";
        spec_price.HeaderText = "特价";
        spec_price.ItemStyle.HorizontalAlign = HorizontalAlign.Right;
        spec_price.HeaderStyle.Width = Unit.Pixel(90);
        spec_price.GlobalFormat = GlobalFormatType.价格格式;

        //赠送数量
        EditCellField send_qty = new EditCellField();
        send_qty.ColName = "send_qty";
        send_qty.DataField = "send_qty";
        send_qty.HeaderText = "赠送数量";
        send_qty.ItemStyle.HorizontalAlign = HorizontalAlign.Right;
        send_qty.HeaderStyle.Width = Unit.Pixel(90);
        send_qty.GlobalFormat = GlobalFormatType.整数格式;


        //减少金额
        EditCellField reduce_amt = new EditCellField();
        reduce_amt.ColName = "reduce_amt";
        reduce_amt.DataField = "reduce_amt";
        reduce_amt.HeaderText = "减少金额";
        reduce_amt.ItemStyle.HorizontalAlign = HorizontalAlign.Right;
        reduce_amt.HeaderStyle.Width = Unit.Pixel(130);
        reduce_amt.GlobalFormat = GlobalFormatType.整数格式;

        #endregion
        // The switch compares strings directly, with no enum parse. Example: ruleNo "md" is
        // upper-cased to MD and gives row_number, brand_no, brand_name and discount, which makes
        // four columns.
        switch (ruleNo.ToUpper())
        {
            //买满金额特惠
            case "MA":
                list.Add(full_amt);
                list.Add(discount);
                break;
            //买满数量特惠
            case "DM":
            // DM and MQ share one case and produce identical columns: full_qty then discount.
            case "MQ":
                list.Add(full_qty);
                list.Add(discount);
                break;
            //买品牌累计金额(件数)享折扣
            case "MD":
                // MD is the only code here that adds the brand columns, and it adds no threshold
                // column before discount.
                list.Add(brand_no);
                list.Add(brand_name);
                list.Add(discount);
                break;
            case "MP":
                list.Add(full_qty);
                list.Add(send_qty);
                break;
            case "MT":
                list.Add(full_qty);
                list.Add(spec_price);
                break;
            case "FV":
                list.Add(full_amt);
                list.Add(reduce_amt);
                break;

        }

        // For FV the result is row_number, full_amt and reduce_amt. For MP it is row_number,
        // full_qty and send_qty.
        return list;
    }
}
