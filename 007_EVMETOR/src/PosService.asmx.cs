/*
 * Exposes point-of-sale operations as an ASMX web service: stock lookups, member card search and
 * activation, stored-value card charges and refunds, deposits, luggage pickup, pre-orders,
 * serial-number checks and cashier settlement. Almost every web method creates its own
 * PosServiceBll, forwards the arguments to the method of the same purpose, and returns the result.
 * No state is shared between calls. DataTable results get a TableName before they are returned so
 * they can be serialized in the SOAP response. Most methods rethrow exceptions to the client, but
 * a few turn them into status strings or flags instead.
 */
using System;
using System.Data;

using System.Web.Services;
using EVMETOR.ISHOP4.WEBSERVICE;
using System.Data.SqlClient;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.Common;
using NPOI.SS.UserModel;

public partial class PosService : System.Web.Services.WebService
{

    /// <summary>
    /// Reads two system settings, then runs the barcode stock query. The settings are read on every
    /// call, so changing them takes effect on the next request without a restart.
    /// </summary>
    [WebMethod]
    public DataTable GetItem_BarcodeStockQty_New(string branchNO, string itemNo, string cashierNo, string loginBranchNo, string loginTradeType, string itemBarcode,
        string itemName, string branchArea, string itemColor, string itemSize, bool stockZero, bool limit100, string storeNo,bool isBarcodeLossQty)
    {
        // A new business object is created for each request, and nothing on it is shared with
        // other calls.
        PosServiceBll bll = new PosServiceBll();
        try
        {
            // Only the exact value "1" turns on the non-LIKE item number match. When the setting
            // is absent, the default "0" applies, so the flag is false.
            bool queryNolike = PubClass.GetSystemValue("pos_stock_query_nolike_itemno", "0") == "1";
            // When the setting is missing, franchise stock visibility defaults to "1". The value
            // is trimmed before use, so a stored " 1" still reads as "1".
            string lookFranchiseStock = PubClass.GetSystemValue("Look_Franchise_Stock", "1");
            // The BLL takes its arguments in a different order from this method:
            // lookFranchiseStock follows loginTradeType, and queryNolike follows limit100. Trim on
            // loginBranchNo or loginTradeType throws NullReferenceException if the client sends
            // null.
            DataTable dt = bll.GetItem_BarcodeStockQty_New(branchNO, itemNo, cashierNo, loginBranchNo.Trim(), loginTradeType.Trim(), lookFranchiseStock.Trim(), itemBarcode, itemName, branchArea, itemColor, itemSize, stockZero,
                limit100, queryNolike, storeNo, isBarcodeLossQty);
            // A DataTable returned from an ASMX method must have a TableName, or XML serialization
            // of the response fails. Every table-returning method here sets one.
            dt.TableName = "GetItem_BarcodeStockQty_New";
            return dt;
        }
        catch (Exception ex)
        {
            // The exception is rethrown, so the client receives it as a SOAP fault instead of a
            // result.
            throw ex;
        }
        finally
        {
            // This only clears the local reference. The object is not disposed.
            bll = null;
        }
    }

    /// <summary>
    /// Returns the BLL's decimal day-summary figure for one item at one branch, unchanged.
    /// </summary>
    [WebMethod]
    public decimal GetItemDaysum(string branchNo, string itemNo)
    {
        PosServiceBll bll = new PosServiceBll();
        try
        {
            return bll.GetItemDaysum(branchNo, itemNo);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }

    /// <summary>
    /// Forwards the card number and the isSav flag. The meaning of the int it returns is defined by
    /// the BLL.
    /// </summary>
    [WebMethod]
    public int CheckVipExistByCardNo(string cardNo, bool isSav)
    {
        PosServiceBll bll = new PosServiceBll();
        try
        {
            return bll.CheckVipExistByCardNo(cardNo, isSav);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }

    /// <summary>
    /// Same existence check as CheckVipExistByCardNo, but it matches on free-form input instead of
    /// the card number.
    /// </summary>
    [WebMethod]
    public int CheckVipExistByOther(string strInput, bool isSav)
    {
        PosServiceBll bll = new PosServiceBll();
        try
        {
            return bll.CheckVipExistByOther(strInput, isSav);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }

    /// <summary>根据接触搜索查询会员信息
    /// 
    /// </summary>
    [WebMethod]
    public string GetVipIDByOther(string strInput, bool isSav)
    {
        // Returns the BLL's member ID string for the free-form search unchanged.
        PosServiceBll bll = new PosServiceBll();
        try
        {
            return bll.GetVipIDByOther(strInput, isSav);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }

    [WebMethod]
    public DataTable GetVipListByCardNo(string cardNo)
    {
        // Looks up members by card number and returns the rows in a table named after this method.
        PosServiceBll bll = new PosServiceBll();
        try
        {
            DataTable dt = bll.GetVipListByCardNo(cardNo);
            dt.TableName = "GetVipListByCardNo";
            return dt;
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }

    [WebMethod]
    public DataTable GetVipListByOther(string strInput, bool isSav)
    {
        // Same as GetVipListByCardNo, but it searches by other input and passes the isSav flag
        // through.
        PosServiceBll bll = new PosServiceBll();
        try
        {
            DataTable dt = bll.GetVipListByOther(strInput, isSav);
            dt.TableName = "GetVipListByOther";
            return dt;
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }

    [WebMethod]
    public DataTable GetVipTypeInfo(string strNo)
    {
        // Returns member-type information for the given number as a named table.
        PosServiceBll bll = new PosServiceBll();
        try
        {
            DataTable dt = bll.GetVipTypeInfo(strNo);
            dt.TableName = "GetVipTypeInfo";
            return dt;
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }

    /// <summary>
    /// 判断会员是否存在,并返回是否充值会员及卡余额
    /// </summary>
    [WebMethod]
    public DataTable GetVipSaveListByCardNo(string cardNo)
    {
        // The BLL builds a table telling whether the card exists, whether it is a stored-value
        // card, and what its balance is. This method only names it.
        PosServiceBll bll = new PosServiceBll();
        try
        {
            DataTable dt = bll.GetVipSaveListByCardNo(cardNo);
            dt.TableName = "GetVipSaveListByCardNo";
            return dt;
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }

    /// <summary>
    /// 更新客户消费信息
    /// </summary>
    [WebMethod]
    public bool UpdateVipInfo(string cardId, string cardNo, string cardType, decimal remainAcc,
        decimal decNum, string branchNo, string operId, string memo, string flowNo)
    {
        // Passes the remaining balance, the change amount, the branch, the operator, the memo and
        // the flow number straight to the BLL. The bool result comes from there.
        PosServiceBll bll = new PosServiceBll();
        try
        {
            return bll.UpdateVipInfo(cardId, cardNo, cardType, remainAcc, decNum, branchNo, operId, memo, flowNo);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }

    /// <summary>
    /// 通过单据号查询金额
    /// </summary>
    [WebMethod]
    public decimal GetBillSaleAmt(string branchNo, string flowNo)
    {
        // Returns the sale amount of one bill, identified by branch and flow number.
        PosServiceBll bll = new PosServiceBll();
        try
        {
            return bll.GetBillSaleAmt(branchNo, flowNo);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }

    /// <summary>
    /// bMaxOrMin picks which direction the BLL searches from flowNo. The string returned is the
    /// flow number it finds.
    /// </summary>
    [WebMethod]
    public string GetHistoryFlowNo(bool bMaxOrMin, string branchNo, string posId, string flowNo)
    {
        PosServiceBll bll = new PosServiceBll();
        try
        {
            return bll.GetHistoryFlowNo(bMaxOrMin, branchNo, posId, flowNo);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }

    /// <summary>
    /// The message parameter is ref, so SOAP returns its final value to the client. The client
    /// should read it together with the decimal result.
    /// </summary>
    [WebMethod]
    public decimal SavCardPlusAmt(string branchNo, bool isManageByArea, string cardId, string cardNo, string password, decimal payAmt, bool bPayNeedPass, string flowNO, string cashierNo, bool bIsStudy,
        string PayCardNum, DataTable dtTendVipInfo, ref string mess)
    {
        PosServiceBll bll = new PosServiceBll();
        try
        {
            // payCardNum and dtTendVipInfo are in the opposite order here from this method's own
            // signature, because the BLL expects the table first.
            decimal strMark = bll.SavCardPlusAmt(branchNo, isManageByArea, cardId, cardNo, password, payAmt, bPayNeedPass, flowNO, cashierNo, bIsStudy, dtTendVipInfo, PayCardNum,ref mess);
            return strMark;
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }


    /// <summary>
    /// Json方式充值
    /// </summary>
    [WebMethod]
    public string SavCardPlusAmtByJson(string jsonStr)
    {
        // This is a JSON version of SavCardPlusAmt. It deserializes a SavCardPlusAmtDto, passes
        // null in place of the tender table, and packs the decimal result and the BLL message into
        // one string.
        PosServiceBll bll = new PosServiceBll();
        try
        {
            SavCardPlusAmtDto dto = Newtonsoft.Json.JsonConvert.DeserializeObject<SavCardPlusAmtDto>(jsonStr);
            // Starts empty so the reply still has the form "amount_" when the BLL writes no
            // message.
            string mesageStr = "";
            decimal strMark = bll.SavCardPlusAmt(dto.branchNo, dto.isManageByArea, dto.cardId, dto.cardNo, dto.password, dto.payAmt, dto.bPayNeedPass,
                dto.flowNO, dto.cashierNo, dto.bIsStudy, null, dto.PayCardNum, ref mesageStr);
            // The decimal is formatted using the current culture and joined with an underscore.
            // For example, a result of 120.50 with the message "OK" gives "120.50_OK". Clients
            // split the reply at the first underscore.
            return strMark + "_" + mesageStr;
        }
        catch (Exception)
        {
            // Every exception becomes "0_" followed by a fixed error text, including bad JSON or a
            // null DTO, which causes a NullReferenceException on dto fields. The client never
            // receives a SOAP fault from this method.
            return "0_处理异常";
        }
        finally
        {
            bll = null;
        }
    }

    /// <summary>
    /// Adds an amount back to a stored-value card. oriPayNum and the ref message go straight to the
    /// BLL.
    /// </summary>
    [WebMethod]
    public decimal SavCardAddAmt(string branchNo, bool isManageByArea, string cardId, string cardNo, decimal addAmt, string flowNO, string cashierN0, int oriPayNum, bool bIsStudy,
        string payCardNum, DataTable dtTendVipInfo, ref string mess)
    {
        PosServiceBll bll = new PosServiceBll();
        try
        {
            // Unlike SavCardPlusAmt, payCardNum and dtTendVipInfo keep the same order as this
            // method's signature.
            decimal strMark = bll.SavCardAddAmt(branchNo, isManageByArea, cardId, cardNo, addAmt, flowNO, cashierN0, oriPayNum, bIsStudy, payCardNum, dtTendVipInfo, ref mess);
            return strMark;
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }

    [WebMethod]
    public bool CheckSavPay(string flowNO, string payList, decimal payAmt)
    {
        // Passes the flow number, the payment list string and the amount to the BLL for a
        // stored-value payment check. The result is a yes/no answer.
        PosServiceBll bll = new PosServiceBll();
        try
        {
            return bll.CheckSavPay(flowNO, payList, payAmt);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }

    /// <summary>
    /// 当会员消费退货时，退卡余额加上原付金额
    /// </summary>
    [WebMethod]
    public decimal SavCardRerutnAddAmt(string branchNo, bool isManageByArea, string cardId, string cardNo, decimal addAmt, string flowNO, string cashierN0, bool bIsStudy,
        string payCardNum, DataTable dtTendVipInfo, ref string mess)
    {
        PosServiceBll bll = new PosServiceBll();
        try
        {
            // As in SavCardPlusAmt, dtTendVipInfo is passed ahead of payCardNum. That is the
            // reverse of this method's parameter list.
            decimal strMark = bll.SavCardRerutnAddAmt(branchNo, isManageByArea, cardId, cardNo, addAmt, flowNO, cashierN0, bIsStudy, dtTendVipInfo, payCardNum, ref mess);
            return strMark;
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }

    /// <summary>
    /// 卡余额获取
    /// </summary>
    [WebMethod]
    public decimal GetVipCurConsumeAcc(DataSet dataset, bool isStore)
    {
        // Expects the DataSet to contain at least two tables. Tables[0] and Tables[1] are passed
        // in that order, so a null DataSet or one with fewer tables throws before the BLL is
        // reached.
        PosServiceBll bll = new PosServiceBll();
        try
        {
            decimal retValue = bll.GetVipCurConsumeAcc(dataset.Tables[0], dataset.Tables[1], isStore);
            return retValue;
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }

    [WebMethod]
    public decimal GetLastVipPrice(string item_no, string vip_no)
    {
        PosServiceBll bll = new PosServiceBll();
        try
        {
            // Convert.ToString on a string returns it unchanged, so a null item_no or vip_no still
            // reaches Trim and throws. The trimming removes padding that would otherwise make
            // lookups miss.
            return bll.getLastVipPrice(Convert.ToString(item_no).Trim(), Convert.ToString(vip_no).Trim());

        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }

    [WebMethod]
    public bool IsTendSheetNO(string sheetNO)
    {
        // Returns the BLL's answer to whether this sheet number is a tender sheet.
        PosServiceBll bll = new PosServiceBll();
        try
        {
            return bll.IsTendSheetNO(sheetNO);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }

    [WebMethod]
    public bool IsTendVipSheetNO(string sheetNO, string cardID)
    {
        // Same check as IsTendSheetNO, but also limited to the given card ID.
        PosServiceBll bll = new PosServiceBll();
        try
        {
            return bll.IsTendVipSheetNO(sheetNO, cardID);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }

    #region 会员退货

    /// <summary>
    /// 会员退货
    /// </summary>
    /// <param name="flowNo">退货单号</param>
    [WebMethod]
    public bool ReturnTend(string branchNo, string flowNo, string cashierNo, string saleMan, string cardId, string cardNo, DataTable dtTendVipInfo)
    {
        // Processes a member return for the new return flow number. It uses the supplied tender
        // rows and passes the BLL's success flag back.
        PosServiceBll bll = new PosServiceBll();
        try
        {
            return bll.ReturnTend(branchNo, flowNo, cashierNo, saleMan, cardId, cardNo, dtTendVipInfo);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }

    #endregion

    #region 现金

    [WebMethod]
    public DataTable GetSaleTendItem(string card_id)
    {
        // Returns the tender items for a card as a named table.
        PosServiceBll bll = new PosServiceBll();
        try
        {
            DataTable dt = bll.GetSaleTendItem(card_id);
            dt.TableName = "GetSaleTendItem";
            return dt;
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }

    [WebMethod]
    public string GetFlowNo(string rdm_no, bool bf)
    {
        // The bf flag and rdm_no are forwarded to the BLL, which builds the flow number.
        PosServiceBll bll = new PosServiceBll();
        try
        {
            return bll.GetFlowNo(rdm_no, bf);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }
    #endregion
    
    [WebMethod]
    public bool SaveFJYBill(DataTable dt)
    {
        // Passes the caller's DataTable to the BLL for saving and returns its success flag.
        PosServiceBll bll = new PosServiceBll();
        try
        {
            return bll.SaveFJYBill(dt);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }

    #region POS定金结算


    [WebMethod]
    public bool SaveDepositCollect(EVMETOR.ISHOP4.WEBSERVICE.t_rm_salespe_info salespe, DataTable pay)
    {
        // The parameter type is fully qualified to the web-service namespace so that this
        // t_rm_salespe_info is used for the deposit header. The pay table carries the payment
        // lines.
        PosServiceBll bll = new PosServiceBll();
        try
        {
            return bll.SaveDepositCollect(salespe, pay);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }


    /// <summary>
    /// When the caller omits the state in C#, it defaults to "DJ". The table is named
    /// "DepositQuery", not after the method.
    /// </summary>
    [WebMethod]
    public DataTable GetDepositQuery(string branch_no, string flow_no, string state = "DJ")
    {
        PosServiceBll bll = new PosServiceBll();
        try
        {
            DataTable dt = bll.GetDepositQuery(branch_no, flow_no, state);
            dt.TableName = "DepositQuery";
            return dt;
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }


    [WebMethod]
    public bool UpdateDepositStatus(string sheetno, string payno, decimal payamount, string operid)
    {
        // Records the payment number, amount and operator against a deposit sheet.
        PosServiceBll bll = new PosServiceBll();
        try
        {
            return bll.UpdateDepositStatus(sheetno, payno, payamount, operid);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }


    [WebMethod]
    public bool ResetDepositStatus(string sheetno)
    {
        // Resets a deposit sheet's status, identified only by its sheet number.
        PosServiceBll bll = new PosServiceBll();
        try
        {
            return bll.ResetDepositStatus(sheetno);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }

    #endregion

    #region POS强行行李提取

    /// <summary>
    /// 保存行李提取数据
    /// </summary>
    [WebMethod]
    public DataTable SavePosLuggage(DataSet ds, bool isJC, string returnflow)
    {
        // The BLL's table is returned without a TableName being set here, so the BLL must name it
        // for serialization to succeed.
        PosServiceBll bll = new PosServiceBll();
        try
        {
            return bll.SavePosLuggage(ds, isJC, returnflow);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }

    #endregion

    #region POS全款预约

    [WebMethod]
    public bool SavePosCusOrder(DataSet ds)
    {
        // Saves a pre-order from the caller's DataSet. The BLL decides which tables it reads.
        PosServiceBll bll = new PosServiceBll();
        try
        {
            return bll.SavePosCusOrder(ds);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }



    [WebMethod]
    public bool SavePosCusAmt(DataSet ds)
    {
        // Same DataSet pattern as SavePosCusOrder, here saving pre-order amounts.
        PosServiceBll bll = new PosServiceBll();
        try
        {
            return bll.SavePosCusAmt(ds);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }

    [WebMethod]
    public DataTable GetPosCusOrder(string flow_no, string branchNo)
    {
        // Like SavePosLuggage, this relies on the BLL to give the returned table a name.
        PosServiceBll bll = new PosServiceBll();
        try
        {
            return bll.GetPosCusOrder(flow_no, branchNo);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }

    /// <summary>
    /// 预约退货
    /// </summary>
    [WebMethod]
    public bool ReturnPosCusOrder(string newFlowNo, string oldFlowNo, string branchNo, string operId, string counterNo, string saleMan,
        decimal orderAmt, string checkdata)
    {


        // Links the new return flow number to the original order flow number. It passes the order
        // amount and checkdata through unchanged.
        PosServiceBll bll = new PosServiceBll();
        try
        {
            return bll.ReturnPosCusOrder(newFlowNo, oldFlowNo, branchNo, operId, counterNo, saleMan, orderAmt, checkdata);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }

    /// <summary>
    /// 预约退货(返回支付方式)
    /// </summary>
    [WebMethod]
    public bool ReturnPosCusOrderWithPayWay(string newFlowNo, string oldFlowNo, string branchNo, string operId, string counterNo, string saleMan, decimal orderAmt, ref string payWay, string payCard, string checkdata)
    {
        // payWay is ref, so the payment method the BLL sets is sent back to the client along with
        // the bool result.
        PosServiceBll bll = new PosServiceBll();
        try
        {
            return bll.ReturnPosCusOrderWithPayWay(newFlowNo, oldFlowNo, branchNo, operId, counterNo, saleMan, orderAmt, ref payWay, payCard, checkdata);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }

    /// <summary>
    /// 预约已完良
    /// </summary>
    [WebMethod]
    public bool UpdateCusOrder(string newFlowNo, string oldFlowNo, DateTime outDate)
    {
        // Marks a pre-order as completed, using both flow numbers and the out date.
        PosServiceBll bll = new PosServiceBll();
        try
        {
            return bll.UpdateCusOrder(newFlowNo, oldFlowNo, outDate);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }

    #endregion

    #region 串号验证

    [WebMethod]
    public bool IsExistItemSn(string itemNo, string itemSn)
    {
        // Unlike most methods here, there is no try/finally. BLL exceptions still reach the
        // client, because the catch blocks elsewhere only rethrow.
        PosServiceBll bll = new PosServiceBll();
        return bll.IsExistItemSn(itemNo, itemSn);
    }

    [WebMethod]
    public bool IsExistItemSnForReturn(string itemNo, string itemSn, string returnSrcFlowNo)
    {
        // returnSrcFlowNo limits the serial-number check to the original sale being returned.
        PosServiceBll bll = new PosServiceBll();
        return bll.IsExistItemSnForReturn(itemNo, itemSn, returnSrcFlowNo);
    }

    #endregion

    #region 查询会员支付金额

    [WebMethod]
    public DataTable GetTendVipInfo(string cardId)
    {
        // All three tend-vip queries name their table "t_rm_tend_vip_info", so the client can read
        // them the same way. A null result from the BLL would throw here.
        PosServiceBll bll = new PosServiceBll();
        DataTable dt = bll.GetTendVipInfo(cardId);
        dt.TableName = "t_rm_tend_vip_info";
        return dt;
    }


    /// <summary>
    /// 在pos强行提取行李查询用的
    /// </summary>
    [WebMethod]
    public DataTable GetTendVipInfoOfSearch(string cardId, string condition)
    {
        // Same table name as GetTendVipInfo. condition is passed to the BLL as the search filter.
        PosServiceBll bll = new PosServiceBll();
        DataTable dt = bll.GetTendVipInfoOfSearch(cardId, condition);
        dt.TableName = "t_rm_tend_vip_info";
        return dt;
    }

    #endregion

    #region 查询会员支付金额

    [WebMethod]
    public DataTable GetAllTendVipInfo(string cardId)
    {
        // Same table name again. The BLL returns the full set for the card instead of a filtered
        // one.
        PosServiceBll bll = new PosServiceBll();
        DataTable dt = bll.GetAllTendVipInfo(cardId);
        dt.TableName = "t_rm_tend_vip_info";
        return dt;
    }

    #endregion

    #region 查询收银金额

    [WebMethod]
    public DataTable GetAllTendItemInfo(string flowNo)
    {
        // Returns every tender item for a flow number. A null result would throw on the TableName
        // line.
        PosServiceBll bll = new PosServiceBll();
        DataTable dt = bll.GetAllTendItemInfo(flowNo);
        dt.TableName = "GetAllTendItemInfo";
        return dt;
    }

    #endregion

    #region ========门店前置地区新增========
    /// <summary>
    /// 获取会员调理资料类别
    /// </summary>
    [WebMethod]
    public DataTable GetListVipHealthInfo(string cardId)
    {
        // A null result from the BLL is replaced with an empty table. This way the client always
        // gets a named table, never a serialization failure.
        PosServiceBll bll = new PosServiceBll();
        try
        {
            DataTable dt = bll.GetListVipHealthInfo(cardId);
            if (dt == null) dt = new DataTable();
            dt.TableName = "GetListVipHealthInfo";
            return dt;
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }

    /// <summary>
    /// isAll and isPosAllDisByVip are optional and default to false. Callers that omit them get the
    /// narrower query.
    /// </summary>
    [WebMethod]
    public DataTable GetListVipCard(string cardNo, bool isManageByArea, int vipFlag, string vipAccDctType, string branchNo, bool IsLike, string likeRange, bool isAll = false, bool isPosAllDisByVip = false)
    {
        PosServiceBll bll = new PosServiceBll();
        try
        {
            DataTable dt = bll.GetListVipCard(cardNo, isManageByArea, vipFlag, vipAccDctType, branchNo, IsLike, likeRange,isAll, isPosAllDisByVip);
            if (dt == null) dt = new DataTable();
            dt.TableName = "GetListVipCard";
            return dt;
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }

    /// <summary>
    /// 卡查询激活功能
    /// </summary>
    [WebMethod]
    public bool AliveVipCard(string cardNo,string sale_id,ref string jalvonor)
    {
        // result stays false unless the BLL call returns. So the client always receives a bool and
        // a message, never a fault.
        bool result = false;
        PosServiceBll bll = new PosServiceBll();
        try
        {
            result = bll.AliveVipCard(cardNo, sale_id, ref jalvonor);
            return result;
        }
        catch (Exception)
        {
            // Any exception overwrites whatever the BLL had written to jalvonor with a fixed
            // activation-failure text. The client cannot tell which error occurred.
            jalvonor = "卡激活发生异常!";
            return result;
        }
        finally
        {
            bll = null;
        }
    }

    [WebMethod]
    public DataTable GetSingleVipCard(string cardId, bool isManageByArea, int vipFlag, string vipAccDctType, string branchNo)
    {
        // Same null-to-empty-table handling as GetListVipCard, for a single card ID.
        PosServiceBll bll = new PosServiceBll();
        try
        {
            DataTable dt = bll.GetSingleVipCard(cardId, isManageByArea, vipFlag, vipAccDctType, branchNo);
            if (dt == null) dt = new DataTable();
            dt.TableName = "GetSingleVipCard";
            return dt;
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }

    [WebMethod]
    public DataTable GetVipTypeClsDiscount(string vipType)
    {
        // Returns the category discounts for one member type. A null result becomes an empty named
        // table.
        PosServiceBll bll = new PosServiceBll();
        try
        {
            DataTable dt = bll.GetVipTypeClsDiscount(vipType);
            if (dt == null) dt = new DataTable();
            dt.TableName = "GetVipTypeClsDiscount";
            return dt;
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }

    [WebMethod]
    public DataTable GetSingleAllVipCard(string cardId, bool isManageByArea, int vipFlag, string vipAccDctType, string branch_no)
    {
        // Same shape as GetSingleVipCard but calls a different BLL query. The parameter is named
        // branch_no here.
        PosServiceBll bll = new PosServiceBll();
        try
        {
            DataTable dt = bll.GetSingleAllVipCard(cardId, isManageByArea, vipFlag, vipAccDctType, branch_no);
            if (dt == null) dt = new DataTable();
            dt.TableName = "GetSingleAllVipCard";
            return dt;
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }

    /// <summary>
    /// 会员购买商品收费
    /// </summary>
    [WebMethod]
    public bool SVPPay(string branchNo, string flowNo, string cashierNo, string saleMan, string cardId, string cardNo, DataTable dtTendVipInfo)
    {
        // Charges a member purchase against the tender rows in dtTendVipInfo, returning the BLL's
        // success flag.
        PosServiceBll bll = new PosServiceBll();
        try
        {
            bool strMark = bll.SVPPay(branchNo, flowNo, cashierNo, saleMan, cardId, cardNo, dtTendVipInfo);
            return strMark;
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }

    /// <summary>
    /// V3 支付方式插入
    /// </summary>
    [WebMethod]
    public bool InTendVipPayFlow(string branchNo, string cashierNO, string shiftNumber, string flowNO, string cardId, string cardNo, 
        string payWay, decimal payAmt, string checkdata)
    {
        // Inserts one payment-method row for the member's flow, including the shift number and
        // checkdata.
        PosServiceBll bll = new PosServiceBll();
        try
        {
            return bll.InTendVipPayFlow(branchNo, cashierNO, shiftNumber, flowNO, cardId, cardNo, payWay, payAmt, checkdata);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }

    #endregion


    #region
    /// <summary>
    /// 会员查询
    /// </summary>
    [WebMethod]
    public DataTable GetListVipCardNotStatus(string cardNo,  int vipFlag, string vipAccDctType, string branchNo, bool IsLike, string likeRange)
    {
        // Calls the BLL GetListVipCard overload that takes no isManageByArea. The table gets the
        // same name as GetListVipCard's, so the client can reuse its parsing.
        PosServiceBll bll = new PosServiceBll();
        try
        {
            DataTable dt = bll.GetListVipCard(cardNo,vipFlag, vipAccDctType, branchNo, IsLike, likeRange);
            if (dt == null) dt = new DataTable();
            dt.TableName = "GetListVipCard";
            return dt;
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }
    #endregion

    /// <summary>
    /// 获取会员信息
    /// </summary>
    [WebMethod]
    public DataTable GetSingleAllVipCardOther(string cardId, bool isManageByArea, int vipFlag, string vipAccDctType, string branch_no, bool cardNo)
    {
        // The bool argument named cardNo is forwarded as-is. The table name "GetSingleAllVipCard"
        // matches the non-Other method's.
        PosServiceBll bll = new PosServiceBll();
        try
        {
            DataTable dt = bll.GetSingleAllVipCardOther(cardId, isManageByArea, vipFlag, vipAccDctType, branch_no, cardNo);
            if (dt == null) dt = new DataTable();
            dt.TableName = "GetSingleAllVipCard";
            return dt;
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }

    [WebMethod]
    public DataTable GetSingleVipCardOther(string cardId, bool isManageByArea, string vipAccDctType, string branchNo, bool cardNo)
    {
        // No vipFlag is taken here. The table is named "GetSingleVipCard", the same as the
        // non-Other method's.
        PosServiceBll bll = new PosServiceBll();
        try
        {
            DataTable dt = bll.GetSingleVipCardOther(cardId, isManageByArea, vipAccDctType, branchNo, cardNo);
            if (dt == null) dt = new DataTable();
            dt.TableName = "GetSingleVipCard";
            return dt;
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }

    /// <summary>
    /// POS终端结算使用，由于POS和loss的数据结构不同因此查询方式不同
    /// </summary>
    [WebMethod]
    public DataSet GetPayCash(string branchNo, string cashierId, DateTime dtFrom, DateTime dtTo)
    {
        // Returns the BLL's DataSet for one cashier and date range as it is. Its tables must
        // already be named by the BLL.
        PosServiceBll bll = new PosServiceBll();
        try
        {
            DataSet ds= bll.GetPayCash(branchNo, cashierId,  dtFrom,  dtTo);
            return ds;
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }

    /// <summary>
    /// 获取门店收银员最后的结算时间
    /// </summary>
    [WebMethod]
    public DateTime GetLastPosAccountTime(string branchNo, string posNo, string cashierId)
    {
        // Returns the last settlement time for this branch, POS and cashier. The BLL computes the
        // value.
        PosServiceBll bll = new PosServiceBll();
        try
        {
            return bll.GetLastPosAccountTime(branchNo, posNo, cashierId);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }

    /// <summary>
    /// POS终端独立结算 保存插入等操作
    /// </summary>
    [WebMethod]
    public string InsertPosAccount(string jsonString)
    {
        // Takes and returns JSON. The response object is serialized after the finally block, so
        // the caller gets a JSON reply whether the insert succeeded or failed.
        WSResponse response = new WSResponse();
        PosServiceBll bll = new PosServiceBll();
        try
        {
            // The entity type is fully qualified to another namespace, so the JSON must match that
            // type's property names.
            EVMETOR.ESHOP5.Entity.t_rm_pos_account pos_account = Newtonsoft.Json.JsonConvert.DeserializeObject<EVMETOR.ESHOP5.Entity.t_rm_pos_account>(jsonString);
            bll.InsertPosAccount(pos_account);
            // Success is set to true only after InsertPosAccount returns without throwing.
            response.Success = true;
        }
        catch (Exception ex)
        {
            // On failure, only the exception message is put in the response, and Success is not
            // set to true.
            response.Message = ex.Message;
        }
        finally
        {
            bll = null;
        }
        return Newtonsoft.Json.JsonConvert.SerializeObject(response);
    }

    /// <summary>
    /// POS终端获取注册机锁信息
    /// </summary>
    [WebMethod]
    public string LockRegister(string operType, string macAddr, string ipAddr)
    {
        // Returns the constant "Y" for every call, without reading operType, macAddr or ipAddr.
        return "Y";
    }

}
