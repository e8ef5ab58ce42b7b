/*
 * Exposes POS back-office operations as ASMX SOAP web methods covering deposits, purchase sheets,
 * stored-value cards, member plus plans, face-ID binding, system settings and licence checks. Most
 * methods build a new business-layer object per call (usually PosServiceBll), forward the
 * parameters unchanged and return its result, so the business rules live in those objects. Methods
 * that return a DataTable usually set its TableName first, because ASMX can only serialize a named
 * DataTable. Methods that take a JSON string deserialize it with Newtonsoft.Json and return a
 * serialized WSResponse. ValidateCode, which is not a web method, is the shared licence check
 * behind FunCheck31 and FunCheck18.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Data;

using System.Collections.Generic;
using EVMETOR.ISHOP4.WEBSERVICE;
using EVMETOR.ISHOP4.WEBSERVICE.Model;
using EVMETOR.ISHOP4.WEBSERVICE.Model.Vip;
using Newtonsoft.Json;
using EVMETOR.Common;
using EVMETOR.ISHOP4.BLL;
using Newtonsoft.Json.Linq;
using EVMETOR.ESHOP5.WebApi.Adm;
using EVMETOR.ESHOP5.Common;


/// <summary>
/// PosService 的摘要说明
/// </summary>
public partial class PosService : System.Web.Services.WebService
{
    #region 定金业务

    /// <summary> 定金发售
    /// </summary>
    [WebMethod]
    public bool InCertbagFlow(string card_id, string card_no, string flow_no, string oper_id, string sale_man,
        string branch_no, decimal amt, string pay_way, string pay_card, DataTable certDetail,
        ref string err, string checkdata
        )
    {
        // Passes every argument to the business layer in the same order. Because err is passed by
        // ref, any message the business layer writes reaches the SOAP caller alongside the bool
        // result.
        PosServiceBll bll = new PosServiceBll();
        return bll.InCertbagFlow(card_id, card_no, flow_no, oper_id, sale_man, branch_no, amt, pay_way, pay_card,
           certDetail, ref err, checkdata);
    }

    /// <summary> 限额定金扣除前校验
    /// </summary>
    [WebMethod]
    public bool CertbagFlowValidator(string card_id, List<string> certbags_ids,DataTable certDetail, ref string message)
    {
        // The id list and detail table are checked together by the business layer, and its
        // explanation comes back through message.
        PosServiceBll bll = new PosServiceBll();
        return bll.CertbagFlowValidator(card_id, certbags_ids,certDetail,ref message);
    }

    #endregion

    #region 进货单存储接口

    /// <summary>  存储进货单
    /// </summary>
    /// <param name="operId">操作者</param>
    /// <param name="currentBranchNo">当前机构</param>
    /// <param name="supplierNo">供应商编号</param>
    /// <param name="wareHouse">仓位编号</param>
    /// <param name="buyer">采购员</param>
    /// <param name="memo">备注</param>
    /// <param name="expirationOfPay">预计支付日期</param>
    /// <param name="details">商品明细</param>
    /// <param name="message">处理消息</param>
    [WebMethod]
    public bool SaveSOSheet(string operId, string currentBranchNo,
        string supplierNo, string supplierSaleWay, string wareHouse, string buyer,
        string memo, DateTime expirationOfPay, DataTable details, ref string message
        )
    {
        // The remaining arguments are forwarded in declared order, with message by ref so the
        // business layer's text is returned to the caller.
        PosServiceBll bll = new PosServiceBll();
        return bll.SaveSOSheet(operId, currentBranchNo, supplierNo, wareHouse, buyer, memo, expirationOfPay, details, ref message);
    }

    /// <summary> 审核进货单
    /// </summary>
    [WebMethod]
    public bool ApproveSOSheet(string sheetNo, string operId, string branchNo, string memo, out string message)
    {
        // message is an out parameter, so the business layer has to assign it on every path before
        // this method can return.
        PosServiceBll bll = new PosServiceBll();
        return bll.ApproveSOSheet(sheetNo, operId, branchNo, memo,out message);
    }

    #endregion

    #region 定制证书

    /// <summary> 批发价格校验接口
    /// </summary>
    [WebMethod]
    public DataTable GetWsPrice(DataTable condition, DataTable items)
    {
        // The table from the business layer is returned as is; its TableName is not set here, so
        // any naming comes from the business layer.
        PosServiceBll bll = new PosServiceBll();
        return bll.GetWsPrice(condition, items);
    }
    #endregion

    #region 支付方式有效性

    /// <summary>
    /// 支付方式有效性
    /// </summary>
    [WebMethod]
    public string GetPayMethodValidity()
    {
        PosServiceBll bll = new PosServiceBll();
        // Any exception from the business layer is rethrown, so the caller gets a SOAP fault. The
        // finally block only drops the local reference.
        try
        {
            return bll.GetPayMethodValidity();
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

    #region 获取优惠抽奖数据

    /// <summary>
    /// Unlike most methods here, failures are logged and swallowed, so a null DataSet is the
    /// caller's only sign of an error.
    /// </summary>
    [WebMethod]
    public DataSet GetDrawInfo()
    {
        PosServiceBll bll = new PosServiceBll();
        DataSet ds = null;
        try
        {
            ds = bll.GetDrawInfo();
            return ds;
        }
        catch (Exception ex)
        {
            // Only the exception message is logged, not the stack trace.
            SaveErrorLog(ex.Message);
        }
        return null;
    }

    #endregion

    #region 更新奖品损耗
    /// <summary>
    /// 更新奖品损耗
    /// </summary>
    [WebMethod]
    public bool UpdateLotteryLoss(DataTable data)
    {
        // Uses UploadBll rather than PosServiceBll. There is no try block, so exceptions reach the
        // caller directly as SOAP faults.
        UploadBll bll = new UploadBll();
        return bll.UpdateLotteryLoss(data);
    }

    #endregion

    #region 获得卡预存记录

    /// <summary>
    /// The returned table is renamed before it goes back to the caller. If the business layer
    /// returns null, the TableName assignment throws, and that exception is rethrown to the caller.
    /// </summary>
    [WebMethod]
    public DataTable GetSpecSavList(string cardId, bool isPay)
    {
        PosServiceBll bll = new PosServiceBll();
        try
        {
            DataTable dt = bll.GetSpecSavList(cardId, isPay);//isPay 是否包含已完成交易的记录
            // ASMX will not serialize a DataTable with no name, and the fixed name also lets the
            // client identify the table in the response.
            dt.TableName = "GetSpecSavList";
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
    /// Looks up a single record by its numeric flow id, using the same rename-and-rethrow pattern
    /// as GetSpecSavList.
    /// </summary>
    [WebMethod]
    public DataTable GetSpecSav(decimal flowId)
    {
        PosServiceBll bll = new PosServiceBll();
        try
        {
            DataTable dt = bll.GetSpecSav(flowId);
            dt.TableName = "GetSpecSav";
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
    /// The ids arrive as one string and are passed through whole; any splitting is left to the
    /// business layer.
    /// </summary>
    [WebMethod]
    public DataTable GetSpecSavByFlowNo(string specSavFlowIds)
    {
        PosServiceBll bll = new PosServiceBll();
        try
        {
            DataTable dt = bll.GetSpecSavByFlowNo(specSavFlowIds);
            dt.TableName = "GetSpecSavByFlowNo";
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

    #region 获取定金充值信息

    /// <summary>
    /// Same pattern again: fetch by flow number, name the table, rethrow any failure.
    /// </summary>
    [WebMethod]
    public DataTable GetSpecSavPayFlow(string flowNo)
    {
        PosServiceBll bll = new PosServiceBll();
        try
        {
            DataTable dt = bll.GetSpecSavPayFlow(flowNo);
            dt.TableName = "GetSpecSavPayFlow";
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

    #region 获得成本管理名称

    /// <summary>
    /// err is a local variable, so any error text the business layer writes is discarded and the
    /// caller sees only the returned string. There is no exception handling, so failures become
    /// SOAP faults.
    /// </summary>
    [WebMethod]
    public string GetItemClassNames(string items)
    {
        RMVipInfoBll bll = new RMVipInfoBll();
        string err = string.Empty;
        string s = bll.GetItemClassNames(items, ref err);
        bll = null;
        return s;
    }

    /// <summary>
    /// Works the same way as GetItemClassNames but calls the brand lookup; error text is dropped
    /// here too.
    /// </summary>
    [WebMethod]
    public string GetItemBrandNames(string items)
    {
        RMVipInfoBll bll = new RMVipInfoBll();
        string err = string.Empty;
        string s = bll.GetItemBrandNames(items, ref err);
        bll = null;
        return s;
    }

    /// <summary>
    /// Works the same way as the two methods above but returns item names.
    /// </summary>
    [WebMethod]
    public string GetItemNames(string items)
    {
        RMVipInfoBll bll = new RMVipInfoBll();
        string err = string.Empty;
        string s = bll.GetItemNames(items, ref err);
        bll = null;

        return s;
    }
    #endregion

    #region 获取机构批发销售流水

    /// <summary>
    /// flowNos is passed as one string, and the resulting table is renamed for serialization.
    /// </summary>
    [WebMethod]
    public DataTable GetGZSaleFlow(string flowNos)
    {
        PosServiceBll bll = new PosServiceBll();
        try
        {
            DataTable dt = bll.GetGZSaleFlow(flowNos);
            dt.TableName = "GetGZSaleFlow";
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

    #region 存储卡储值及积分
    /// <summary>
    /// 存储卡储值（不分充返）
    /// </summary>
    [WebMethod]
    public decimal SavCardPlusAmtBySpecial(SavCardPlusAmtBySpecialDTO savDTO, ref string mess)
    {
        // On failure, mess is set to the exception message before the exception is rethrown to the
        // caller.
        PosServiceBll bll = new PosServiceBll();
        try
        {
            return bll.SavCardPlusAmtBySpecial(savDTO,ref mess);
        }
        catch (Exception ex)
        {
            mess = ex.Message;
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }

    
    /// <summary>
    /// Works the same way as SavCardPlusAmtBySpecial but with the add-amount DTO and business
    /// method.
    /// </summary>
    [WebMethod]
    public decimal SavCardAddAmtBySpecial(SavCardAddAmtBySpecialDTO savDTO, ref string mess)
    {
        PosServiceBll bll = new PosServiceBll();
        try
        {
            return bll.SavCardAddAmtBySpecial(savDTO, ref mess);
        }
        catch (Exception ex)
        {
            mess = ex.Message;
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }

    /// <summary>
    /// Same error handling for the return variant: mess gets the exception text, then the exception
    /// is rethrown.
    /// </summary>
    [WebMethod]
    public decimal SavCardRerutnAddAmtBySpecial(SavCardRerutnAddAmtBySpecialDTO dto, ref string mess)
    {
        PosServiceBll bll = new PosServiceBll();
        try
        {
            return bll.SavCardRerutnAddAmtBySpecial(dto, ref mess);
        }
        catch (Exception ex)
        {
            mess = ex.Message;
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }
    /// <summary>
    /// 存储卡储值（不分充返）
    /// </summary>
    [WebMethod]
    public bool SavCardAddAmtByJson(string jsonStr)
    {
        // Parses the JSON into the DTO and reuses SavCardAddAmtByParam with an empty checkdata.
        // Every exception, from malformed JSON or from the business layer, becomes false, so the
        // caller cannot tell a parse error from a failed top-up.
        try
        {
            SavCardAddAmtDTO savDTO = JsonConvert.DeserializeObject<SavCardAddAmtDTO>(jsonStr);
            return SavCardAddAmtByParam(savDTO, "");
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Also published on its own, so SOAP clients can send the DTO directly together with their own
    /// checkdata instead of using the JSON entry point.
    /// </summary>
    [WebMethod]
    public bool SavCardAddAmtByParam(SavCardAddAmtDTO saveDto,string checkdata)
    {
        PosServiceBll bll = new PosServiceBll();
        try
        {
            return bll.SavCardAddAmtByParam(saveDto, checkdata);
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

    #region 会员卡储值记录查询

    /// <summary>
    /// Queries by a condition string and a time range. The table is named after the payflow table
    /// rather than after the method.
    /// </summary>
    [WebMethod]
    public DataTable QueryRechargeRecords(string condition, DateTime beginTime, DateTime endTime)
    {
        PosServiceBll bll = new PosServiceBll();
        try
        {
            DataTable dt = bll.QueryRechargeRecords(condition, beginTime, endTime);
            dt.TableName = "t_rm_payflow";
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

    #region 会员卡存取记录生成烟草数据

    /// <summary>
    /// 会员卡存お潮愀啊
    /// </summary>
    [WebMethod]
    public string CreateSavePay(string jsonString)
    {
        // result is created before the try so the catch block has an object to fill. On success it
        // is replaced by the business layer's WSResponse, and on failure IsError and Message are
        // set, so deserialization and business errors come back as JSON instead of SOAP faults.
        WSResponse result = new WSResponse();
        PosServiceBll bll = new PosServiceBll();
        try
        {
            PosPayData data = JsonConvert.DeserializeObject<PosPayData>(jsonString);
            result = bll.CreateSavePay(data);
        }
        catch (Exception ex)
        {
            result.IsError = true;
            result.Message = ex.Message;
        }
        finally
        {
            bll = null;
        }
        return JsonConvert.SerializeObject(result);
    }

    /// <summary>
    /// 会员卡存取作废
    /// </summary>
    [WebMethod]
    public string CancelSavePay(string jsonString)
    {
        // Same JSON-in, WSResponse-out pattern as CreateSavePay, calling the cancel operation
        // instead.
        WSResponse result = new WSResponse();
        PosServiceBll bll = new PosServiceBll();
        try
        {
            PosPayData data = JsonConvert.DeserializeObject<PosPayData>(jsonString);
            result = bll.CancelSavePay(data);
        }
        catch (Exception ex)
        {
            result.IsError = true;
            result.Message = ex.Message;
        }
        finally
        {
            bll = null;
        }
        return JsonConvert.SerializeObject(result);
    }

    #endregion

    #region OL积分商城的积分兑礼

    /// <summary>
    /// Forwards the item table, the send flag and the amount to the business layer, with
    /// errJalvonor by ref carrying the business layer's message back.
    /// </summary>
    [WebMethod]
    public bool OLScoreUpdateStock(DataTable olScoreItem,
        bool isSend, string branchNo, string card_id,
        string operId, decimal adAcc, ref string errJalvonor)
    {
        PosServiceBll bll = new PosServiceBll();
        try
        {
            return bll.OLScoreUpdateStock(olScoreItem, isSend, branchNo, card_id, operId, adAcc,   ref  errJalvonor);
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
    /// 参考商品获取商品条码
    /// </summary>
    [WebMethod]
    public DataTable OLScoreItembarcode(string oLScoreFlowNo,
        string item_no)
    {
        // dt is declared outside the try, but it is only used inside it. A null result from the
        // business layer throws at the TableName assignment, and that exception is rethrown.
        PosServiceBll bll = new PosServiceBll();
        DataTable dt = null;
        try
        {
            dt = bll.OLScoreItembarcode(oLScoreFlowNo, item_no);
            dt.TableName = "OLScoreItembarcode";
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

    #region 新惠卡plus

    /// <summary>
    /// Returns the business layer's DataSet unchanged; any renaming of its tables is up to the
    /// business layer.
    /// </summary>
    [WebMethod]
    public DataSet GetVipPlusPlanAndInfo(string cardId, string cardType)
    {
        PosServiceBll bll = new PosServiceBll();
        try
        {
            DataSet ds = bll.GetVipPlusPlanAndInfo(cardId,cardType);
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
    /// Returns the business layer's validation text for the plan and card pair as is.
    /// </summary>
    [WebMethod]
    public string PlusCertValidate(string plusNo, string cardId)
    {
        PosServiceBll bll = new PosServiceBll();
        try
        {
            string remarks = bll.PlusCertValidate(plusNo, cardId);
            return remarks;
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
    /// The payment table is forwarded along with the card, plan, flow, branch, cashier and sale
    /// identifiers, and the business layer's bool is returned unchanged.
    /// </summary>
    [WebMethod]
    public bool BuyVipPlus(string cardId,string plusNo, string flowNo, string branchNo, string casherNo, string saleId, DataTable dtPayFlow)
    {
        PosServiceBll bll = new PosServiceBll();
        try
        {
            bool b = bll.BuyVipPlus(cardId, plusNo, flowNo, branchNo,casherNo,saleId, dtPayFlow);
            return b;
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
    /// Unlike GetSpecSav, a null table is checked for and passed back to the caller as null rather
    /// than causing an exception.
    /// </summary>
    [WebMethod]
    public DataTable GetVipPlusInfo(string cardId)
    {
        PosServiceBll bll = new PosServiceBll();
        try
        {
            DataTable dt = bll.GetVipPlusInfo(cardId);
            if (dt != null)
                dt.TableName = "GetVipPlusInfo";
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
    /// Uses the same null-tolerant naming as GetVipPlusInfo.
    /// </summary>
    [WebMethod]
    public DataTable GetVipPlusPlanSendSet(string cardId)
    {
        PosServiceBll bll = new PosServiceBll();
        try
        {
            DataTable dt = bll.GetVipPlusPlanSendSet(cardId);
            if (dt != null)
                dt.TableName = "GetVipPlusPlanSendSet";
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
    /// Uses the same null-tolerant naming as GetVipPlusInfo.
    /// </summary>
    [WebMethod]
    public DataTable GetVipCertificate(string cardId)
    {
        PosServiceBll bll = new PosServiceBll();
        try
        {
            DataTable dt = bll.GetVipCertificate(cardId);
            if (dt != null)
                dt.TableName = "GetVipCertificate";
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
    /// giftcert_nos is passed as a single string, and any splitting of it is left to the business
    /// layer.
    /// </summary>
    [WebMethod]
    public bool RefundVipPlus(string cardId,  string flowNo, string giftcert_nos, string branchNo, string casherNo, string saleId, DataTable dtPayFlow)
    {
        PosServiceBll bll = new PosServiceBll();
        try
        {
            bool b = bll.RefundVipPlus(cardId, flowNo, giftcert_nos, branchNo,casherNo,saleId, dtPayFlow);
            return b;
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
    /// Returns the business layer's decimal directly, with exceptions rethrown.
    /// </summary>
    [WebMethod]
    public decimal GetPlusCurrentMonthAmount(string cardId)
    {
        PosServiceBll bll = new PosServiceBll();
        try
        {
            return bll.GetPlusCurrentMonthAmount(cardId);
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
    /// There is no null check here, and the table is named PlusLimit rather than after the method,
    /// so clients must look for that name.
    /// </summary>
    [WebMethod]
    public DataTable GetPlusConsume(string cardId, string itemNo)
    {
        PosServiceBll bll = new PosServiceBll();
        try
        {
            DataTable dt = bll.GetPlusConsume(cardId, itemNo);
            dt.TableName = "PlusLimit";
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
    /// Uses the same null-tolerant naming as GetVipPlusInfo.
    /// </summary>
    [WebMethod]
    public DataTable GetPlusBuyRecord(string cardId)
    {
        PosServiceBll bll = new PosServiceBll();
        try
        {
            DataTable dt = bll.GetPlusBuyRecord(cardId);
            if (dt != null)
                dt.TableName = "GetPlusBuyRecord";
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
    /// Forwards to the business layer's GetSystemValue, passing both the id and strSystemValue.
    /// </summary>
    [WebMethod]
    public string GetDBSystemValue(string systemId, string strSystemValue)
    {
        PosServiceBll bll = new PosServiceBll();
        try
        {
            return bll.GetSystemValue(systemId, strSystemValue);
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
    /// Takes a comma-separated list of system ids and returns a JSON object that maps each id to
    /// its value, each looked up with an empty second argument. For example, "a,b" gives
    /// {"a":…,"b":…}. A null or empty input gives "{}". Split does not trim, so " b" is a separate
    /// key that keeps its leading space.
    /// </summary>
    [WebMethod]
    public string GetDBSystemValueByJson(string systemIdStr)
    {
        PosServiceBll bll = new PosServiceBll();
        Dictionary<string, string> dic = new Dictionary<string, string>();
        try
        {
            if (!string.IsNullOrEmpty(systemIdStr))
            {
                string[] systemIdArr = systemIdStr.Split(',');
                if (systemIdArr != null && systemIdArr.Length>0)
                {
                    foreach (string sysm in systemIdArr)
                    { 
                      // Dictionary.Add throws on a repeated id. The catch then returns only the
                      // entries added so far, so "a,b,a" yields just a and b.
                      dic.Add(sysm, bll.GetSystemValue(sysm, ""));    
                    }
                }
            }
            return JsonConvert.SerializeObject(dic);
        }
        catch (Exception)
        {
            // Any failure, whether a duplicate id or a business-layer error, returns the partial
            // dictionary instead of raising a fault.
            return JsonConvert.SerializeObject(dic);
        }
        finally
        {
            bll = null;
        }
    }

    #region 微信小程序人脸识别VIP登录

    /// <summary>
    /// 是否存在jsf的ID
    /// </summary>
    [WebMethod]
    public bool IsExistJsfID(string jsf_id,  bool iswx = true)
    {
        // iswx defaults to true, so callers that omit it get the same branch as BindFaceId's
        // default.
        PosServiceBll bll = new PosServiceBll();
        try
        {
            return bll.IsExistJsfID( jsf_id, iswx);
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
    /// 根据jfs的ID获得卡ID
    /// </summary>
    /// <returns>如果为空，则该ID尚未使用</returns>
    [WebMethod]
    public string GetCardIdByJsfID(string jsf_id,  bool iswx = true)
    {
        // Returns the business layer's card id string unchanged, with the same iswx default.
        PosServiceBll bll = new PosServiceBll();
        try
        {
            return bll.GetCardIdByJsfID( jsf_id, iswx);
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
    /// 绑定或解绑
    /// </summary>
    /// <param name="cardId">卡ID</param>
    /// <param name="faceId">jsfid</param>
    /// <param name="isBind">true绑定，false解绑</param>
    /// <param name="iswx">true是微信，false是支付宝</param>
    [WebMethod]
    public bool BindFaceId(string cardId, string faceId, bool isBind = true, bool iswx = true)
    {
        // The bind and unbind choice and the platform flag are both forwarded; the business layer
        // decides what the returned bool means.
        PosServiceBll bll = new PosServiceBll();
        try
        {
            return bll.BindFaceId(cardId, faceId, isBind,  iswx);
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

    #region 办卡有礼
    [WebMethod]
    public DataTable GetNewCardSendCouponInfo(string cardId)
    {
        // Same rename-and-rethrow pattern; a null result throws at the TableName assignment.
        PosServiceBll bll = new PosServiceBll();
        DataTable dt = null;
        try
        {
            dt = bll.GetNewCardSendCouponInfo(cardId);
            dt.TableName = "GetNewCardSendCouponInfo";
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

    #region 会员卡储值记录查询

    [WebMethod]
    public DataTable GetVipRechargeList(string jsonString)
    {
        // Parses the JSON into QuerySaveList and returns the business layer's table without
        // renaming it here.
        PosServiceBll bll = new PosServiceBll();
        try
        {
            QuerySaveList data = JsonConvert.DeserializeObject<QuerySaveList>(jsonString);
            DataTable dt = bll.GetVipRechargeList(data);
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

    #region 存储卡储值冲账

    [WebMethod]
    public string InverseRecharge(string jsonString)
    {
        // Same WSResponse pattern as CreateSavePay: errors are reported inside the JSON rather
        // than thrown.
        WSResponse result = new WSResponse();
        PosServiceBll bll = new PosServiceBll();
        try
        {
            RechargeInfo data = JsonConvert.DeserializeObject<RechargeInfo>(jsonString);
            result = bll.InverseRecharge(data);
        }
        catch (Exception ex)
        {
            result.IsError = true;
            result.Message = ex.Message;
        }
        finally
        {
            bll = null;
        }
        return JsonConvert.SerializeObject(result);
    }
    #endregion

    #region 获得授权信息
    [WebMethod]
    public string GetGrantInfoSoftV2(
          string operId
          , string branchNo
          , string tradeV
        )
    {
        // Calls the class's GrantInfoSoftV2 with an empty first argument, 0 and empty strings for
        // the fields this endpoint does not take, and lets it fill r by ref. err is discarded, and
        // only r is serialized to JSON. The finally block is empty.
        string js = "";
        try
        {
            LockOperResult<LockGrantResultData> r = new LockOperResult<LockGrantResultData>();
            string err = string.Empty;
            this.GrantInfoSoftV2("", operId, branchNo, 0, tradeV, "", ref r, ref err);
            js = JsonConvert.SerializeObject(r);
            return js;
        }
        catch (Exception ex)
        { throw ex; }
        finally
        {
        }
    }

    [WebMethod]
    public DataTable GetHistorySaleAmtAndSaleCount(string startDate, string endDate)
    {
        // A null result is replaced with an empty table, so callers always get a named table even
        // when there is no data.
        PosServiceBll bll = new PosServiceBll();
        try
        {
            DataTable dt = bll.GetHistorySaleAmtAndSaleCount(startDate, endDate);
            if (dt == null)
                dt = new DataTable();
            dt.TableName = "GetHistorySaleAmtAndSaleCount";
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

    #region 通用机构授权函数
    /// <summary>
    /// Shared licence check for a numbered feature, returning true only when ValueAddedFunV2
    /// returns 0. The system variable id is "vafunc_" plus the key, so "31" becomes "vafunc_31",
    /// with "23" as the single exception that maps to "vafunc_yzf".
    /// </summary>
    public bool ValidateCode(string key
      , string branch_no
      , string oper_id
        , ref string message)
    {
        try
        {
            string funcKey = string.Format("vafunc_{0}", key);
            switch (key)
            {
                case "23":
                    funcKey = "vafunc_yzf";
                    break;
            }
            // The variable id is passed as a SQL parameter, and a missing row is handled through
            // TryStr with an empty default.
            string CurrCode = EVMETOR.Common.SIString.TryStr(DBHelper.GetSingle("select sys_var_value from t_sys_system as s where s.sys_var_id = @sys_var_id ",
                new System.Data.SqlClient.SqlParameter[] { new System.Data.SqlClient.SqlParameter("@sys_var_id", funcKey) }), "");
            string strBackInfo = string.Empty;
            int iBackValue = -1;
            EVMETOR.ESHOP5.Common.LockOperResult<bool> r = new EVMETOR.ESHOP5.Common.LockOperResult<bool>();
            LockOperResult<LockLoginResultData> l = new LockOperResult<LockLoginResultData>();
            // The stored code and the key go to ValueAddedFunV2 along with the branch, 0 and empty
            // strings. It writes its explanation into strBackInfo, and l is filled by ref but not
            // read here.
            iBackValue = this.ValueAddedFunV2(key, CurrCode, branch_no, 0, ""
              , "", ref l, ref strBackInfo);
            // A non-zero return is a failure. The message comes from ValueAddedFunV2 when it gave
            // one, and the fixed licence-invalid text is used otherwise.
            if (iBackValue != 0)
            {
                if (!string.IsNullOrEmpty(strBackInfo))
                    message = strBackInfo;
                else
                    message = "许可证号无效！";
                return false;
            }
            else
            {
                return true;
            }
        }
        catch (Exception ex)
        {
            // The full exception text, stack trace included, goes into message, and execution
            // falls through to return false.
            message = ex.ToString();
        }
        return false;
    }

    /// <summary>
    /// Checks key 31, which ValidateCode maps to the system variable "vafunc_31".
    /// </summary>
    [WebMethod]
    /// <summary>
    /// 存储卡赊销功能授权
    /// </summary>
    public bool FunCheck31(string branch_no, string oper_id, ref string message)
    {
        return ValidateCode("31", branch_no, oper_id, ref message);
    }

    /// <summary>
    /// Checks key 18, which ValidateCode maps to "vafunc_18".
    /// </summary>
    [WebMethod]
    /// <summary>
    /// 卡券充值功能授权
    /// </summary>
    public bool FunCheck18(string branch_no, string oper_id, ref string message)
    {
        return ValidateCode("18", branch_no, oper_id, ref message);
    }
    #endregion

    #region 连接国家数据局
    [WebMethod]
    public string GetPrivacyLink()
    {
        // The controller's JObject is returned as JSON text through ToString. There is no error
        // handling, so exceptions become SOAP faults.
        LoginController controller = new LoginController();
       JObject obj =  controller.GetLink();
        return obj.ToString();
    }
    #endregion

    #region POS返利支付

    /// <summary>
    /// 返利支付
    /// </summary>
    [WebMethod]
    public string VipRebateSav(string jsonString)
    {
        // Same WSResponse pattern as CreateSavePay, calling the rebate operation.
        WSResponse result = new WSResponse();
        PosServiceBll bll = new PosServiceBll();
        try
        {
            PosPayData data = JsonConvert.DeserializeObject<PosPayData>(jsonString);
            result = bll.VipRebateSav(data);
        }
        catch (Exception ex)
        {
            result.IsError = true;
            result.Message = ex.Message;
        }
        finally
        {
            bll = null;
        }
        return JsonConvert.SerializeObject(result);
    }

    #endregion

    /// <summary>
    /// 获取商品数量
    /// </summary>
    [WebMethod]
    public DataTable GetBarcodeInventory(string branchNo, string itemNo)
    {
        // A missing or whitespace-only branch or item returns null before any business object is
        // created, so callers must treat null as "no query made".
        if (string.IsNullOrWhiteSpace(branchNo))
        {
            return null;
        }
        if (string.IsNullOrWhiteSpace(itemNo))
        {
            return null;
        }
        EVMETOR.ISHOP4.WEBSERVICE.BLL.ItemBarcodeBll bll = new EVMETOR.ISHOP4.WEBSERVICE.BLL.ItemBarcodeBll();
        DataTable stockInfoDt = bll.GetItemBarcodeStockQty(branchNo, itemNo);
        return stockInfoDt;
    }

    /// <summary>
    /// static readonly, so one instance is shared by all PosService objects.
    /// </summary>
    private static readonly string DefaultUserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; SV1; .NET CLR 1.1.4322; .NET CLR 2.0.50727)";

    /// <summary>
    /// A plain property bag whose property names are used exactly as written when Newtonsoft.Json
    /// serializes it with default settings.
    /// </summary>
    public class SavCardPlusAmtDto
    {
        public string branchNo { get; set; }
        public bool isManageByArea { get; set; }
        public string cardId { get; set; }
        public string cardNo { get; set; }
        public string password { get; set; }
        public decimal payAmt { get; set; }
        public bool bPayNeedPass { get; set; }
        public string flowNO { get; set; }
        public string cashierNo { get; set; }
        public bool bIsStudy { get; set; }
        public string PayCardNum { get; set; }
    }

    /// <summary>
    /// All three members are strings, so Result carries its payload as unparsed text.
    /// </summary>
    public class ReturnJalvonor
    {
        public string ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public string Result { get; set; }
    }

    /// <summary>
    /// Has the same shape as ReturnJalvonor, but Result is typed as TakeOutInfo, so Newtonsoft.Json
    /// can deserialize the nested object directly.
    /// </summary>
    public class RetReturnJalvonor
    {
        public string ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public PosService.TakeOutInfo Result { get; set; }
    }

    /// <summary>
    /// All three statuses and the order id are kept as plain strings, so no mapping to enums or
    /// numbers happens on deserialization.
    /// </summary>
    public class TakeOutInfo
    {
        public string orderId { get; set; }
        public string status { get; set; }
        public string refundStatus { get; set; }
    }

}
