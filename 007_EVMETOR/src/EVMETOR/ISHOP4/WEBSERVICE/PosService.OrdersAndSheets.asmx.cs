/*
 * Exposes POS web methods over ASMX for gift certificates, weighed goods, price changes, members,
 * online and big-customer orders, stock sheets and sale lookups. Most methods create a fresh
 * PosServiceBll for each call, pass their arguments through unchanged, and return the result,
 * sometimes after naming the returned DataTable. Failures are mostly rethrown to the caller; a few
 * methods instead turn them into a message or a logged null. The two take-out order methods do
 * more: they normalize the platform code, resolve the online branch through the business layer,
 * pick an endpoint from appSettings, POST a JSON body through CreatePostHttpResponse, and read the
 * reply into the nested ReturnJalvonor or RetReturnJalvonor types. CreatePostHttpResponse
 * reassigns the certificate validation callback for the whole application domain on every call.
 */
using EVMETOR.Common;
using EVMETOR.ESHOP5.PublicComponent;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http.Headers;
using System.Text;
using System.Web;
using System.Web.Services;
using EVMETOR.ISHOP4.WEBSERVICE.Model;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;
using System.Net.Security;
using EVMETOR.ISHOP4.WEBSERVICE;
using System.Security.Cryptography;

namespace EVMETOR.ISHOP4.WEBSERVICE
{
    /// <summary>
    /// PosService 的摘要说明
    /// </summary>
    public partial class PosService : System.Web.Services.WebService
    {
        #region /// 返送的数据格式
        /// <summary>
        /// 返送的数据格式
        /// </summary>
        public class ReturnJalvonor
        {
            /// <summary>
            /// 返回成功的信息提示
            /// </summary>
            public string Jalvonor { get; set; }
            /// <summary>
            /// 返送的错误信息
            /// </summary>
            public string ErrorCode { get; set; }
            /// <summary>
            /// 包含事件原因或失败原因描述
            /// </summary>
            public string ErrorMessage { get; set; }

        }

        /// <summary>
        /// 返送的数据格式
        /// </summary>
        public class RetReturnJalvonor
        {
            /// <summary>
            /// 返回成功的状态
            /// </summary>
            public TakeOutInfo Result { get; set; }
            /// <summary>
            /// 返送的错误信息
            /// </summary>
            public string ErrorCode { get; set; }
            /// <summary>
            /// 包含事件原因或失败原因描述
            /// </summary>
            public string ErrorMessage { get; set; }

        }

        /// <summary>
        /// Shape of the Result object inside a query reply. Json.NET fills status and refundStatus
        /// by name, and QueryOrderState copies both out through its ref parameters when Result is
        /// present.
        /// </summary>
        public class TakeOutInfo
        {
            public string status { get; set; }
            public string refundStatus { get; set; }
        }
        #endregion


        #region 读取限额配置
        /// <summary>
        /// 读取限额配置
        /// </summary>
        /// <param name="cert_code">限额编号</param>
        /// <param name="branch_no">门店编号</param>
        [WebMethod]
        public DataTable GetCertLimitItems(string cert_code, string branch_no, ref string Jalvonor)
        {
            PosServiceBll oBll = new PosServiceBll();
            try
            {
                DataTable dt = new DataTable();
                dt = oBll.GetCertLimitItems(cert_code, branch_no);
                // ASMX serializes a DataTable through XmlSerializer, which refuses a table with no
                // name, so the table is named before it is returned. A null result from the
                // business layer throws here instead and is rethrown below.
                dt.TableName = "GetCertLimitItems";
                return dt;
            }
            catch (Exception ex)
            {
                // Any failure, including a null table at the naming step, goes back to the SOAP
                // caller as a fault.
                throw ex;
            }
            finally
            {
                oBll = null;
            }
        }
        #endregion

        #region 礼金券支付
        /// <summary>
        /// 礼金券支付
        /// </summary>
        /// <param name="card_id"></param>
        /// <param name="card_no"></param>
        /// <param name="GWQAmt"></param>
        /// <param name="BranchNo"></param>
        /// <param name="flowNo"></param>
        /// <param name="cashierNO"></param>
        /// <returns></returns>
        [WebMethod]
        public bool LGQPay(string card_id, string card_no, decimal GWQAmt, string BranchNo, string flowNo,string cashierNO)
        {
            PosServiceBll oBll = new PosServiceBll();
            try
            {
              // Card id, card number, amount, branch, flow number and cashier go through
              // unchanged. The boolean outcome and any exception come straight from the business
              // layer.
              return oBll.LGQPay(card_id,card_no,GWQAmt,BranchNo,flowNo,cashierNO);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                oBll = null;
            }
        }
        #endregion 

        #region 礼券信息
        /// <summary>
        /// 获取礼券信息
        /// </summary>
        [WebMethod]
        public DataTable GetGiftNewOther(string card_id)
        {
            PosServiceBll oBll = new PosServiceBll();
            try
            {
                // Unlike most table-returning methods here, this table is returned without setting
                // TableName, so it keeps whatever name the business layer gave it.
                return oBll.GetGiftNewOther(card_id);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                oBll = null;
            }
        }

        /// <summary>
        /// 按券号和类型获取礼券
        /// </summary>
        [WebMethod]
        public t_rm_gift_certificate GetGiftInfoOther(string giftNo, string giftType)
        {
            PosServiceBll oBll = new PosServiceBll();
            try
            {
                // Calls the business layer's GetGiftInfo with the same two arguments. The
                // certificate object is returned as-is for ASMX to serialize.
                return oBll.GetGiftInfo(giftNo, giftType);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                oBll = null;
            }
        }
        #endregion

        #region 称重商品
        /// <summary>
        /// 获取商品条码信息
        /// </summary>
        [WebMethod]
        public DataTable GetItemBarCodeInfo(string itemNo, string itemBarCode, string branchNo, bool blEmpty)
        {
            PosServiceBll oBll = new PosServiceBll();
            try
            {
                DataTable dt = oBll.GetItemBarCodeInfo(itemNo, itemBarCode, branchNo, blEmpty);
                // Named so the client can find the table by this name in the serialized result.
                // blEmpty goes to the business layer unchanged.
                dt.TableName = "GetItemBarCodeInfo";
                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                oBll = null;
            }
        }

        /// <summary>
        /// 插入商品流水
        /// </summary>
        [WebMethod]
        public int InserGoodsFlowForWeight(DataTable dtVipGood, DataTable dtMainItems, string branchNo, string card_id, string operId, decimal adAcc)
        {
            PosServiceBll oBll = new PosServiceBll();
            try
            {
                // Flattens the main-item table into one dictionary that holds two kinds of key per
                // row.
                Dictionary<string, string> mainItems = new Dictionary<string, string>();
                // A null or empty table leaves the dictionary empty rather than null, so the
                // business layer always receives a dictionary on this path.
                if (dtMainItems != null && dtMainItems.Rows.Count > 0)
                {
                    foreach (DataRow row in dtMainItems.Rows)
                    {
                        // The first key is the plain item number, mapped to its combined item
                        // number. Dictionary.Add throws on a repeated key, so two rows with the
                        // same item_no make the call fail through the catch below.
                        mainItems.Add(SIString.TryStr(row["item_no"]), SIString.TryStr(row["comb_item_no"]));
                        // The second key joins both numbers with '#' and maps to item_qty, with
                        // "1" as TryStr's second argument. Example: a row with item_no A1,
                        // comb_item_no B2 and item_qty 3 yields the entries A1→B2 and A1#B2→3.
                        mainItems.Add(SIString.TryStr(row["item_no"]) + "#" + SIString.TryStr(row["comb_item_no"]), SIString.TryStr(row["item_qty"], "1"));
                    }
                }
                // Passes the built dictionary and false as the last argument.
                return oBll.InserGoodsFlowForWeight(dtVipGood, mainItems, branchNo, card_id, operId, adAcc, false);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                oBll = null;
            }
        }

        /// <summary>
        /// 插入商品流水（Json方式）
        /// </summary>
        [WebMethod]
        public int InserGoodsFlowForWeightByJson(string branchNo, string card_id, string operId, decimal adAcc)
        {
            PosServiceBll oBll = new PosServiceBll();
            try
            {
                // Sends null for both the goods table and the main-item dictionary and true for
                // the final flag. This is the inverse of InserGoodsFlowForWeight, which passes a
                // built dictionary and false.
                return oBll.InserGoodsFlowForWeight(null, null, branchNo, card_id, operId, adAcc, true);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                oBll = null;
            }
        }

        /// <summary>
        /// 获取称重商品条码信息
        /// </summary>
        [WebMethod]
        public DataTable GetItemBarCodeInfoForWeight(string itemNo, string itemBarCode, string branchNo, bool blEmpty)
        {
            PosServiceBll oBll = new PosServiceBll();
            try
            {
                DataTable dt = oBll.GetItemBarCodeInfoForWeight(itemNo, itemBarCode, branchNo, blEmpty);
                // The weight-specific lookup names its table after the web method, just like the
                // plain barcode lookup above.
                dt.TableName = "GetItemBarCodeInfoForWeight";
                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                oBll = null;
            }
        }

        /// <summary>
        /// 获取自动转换的主商品
        /// </summary>
        [WebMethod]
        public DataTable GetAutoConvertMainItems(string[] itemNos)
        {
            // Uses PCPriceFlowMasterBll rather than PosServiceBll; the item number array is
            // forwarded unchanged.
            PCPriceFlowMasterBll oBll = new PCPriceFlowMasterBll();
            try
            {
                DataTable dt = oBll.GetAutoConvertMainItemsDT(itemNos);
                // The table name here is the business method's name, GetAutoConvertMainItemsDT,
                // not the web method's.
                dt.TableName = "GetAutoConvertMainItemsDT";
                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                oBll = null;
            }
        }

        /// <summary>
        /// 获取商品库存
        /// </summary>
        [WebMethod]
        public decimal GetItemStockQtyForWeight(string branchNo, string itemNo)
        {
            PosServiceBll oBll = new PosServiceBll();
            try
            {
                // The decimal quantity comes straight from the business layer; no rounding or
                // range check is applied here.
                return oBll.GetItemStockQtyForWeight(branchNo, itemNo);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                oBll = null;
            }
        }

        /// <summary>
        /// 获取商品条码库存
        /// </summary>
        [WebMethod]
        public decimal GetItemBarcodeStockQtyForWeight(string branchNo, string itemNo, string barcode)
        {
            PosServiceBll oBll = new PosServiceBll();
            try
            {
                return oBll.GetItemBarcodeStockQtyForWeight(branchNo, itemNo, barcode);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                oBll = null;
            }
        }

        /// <summary>
        /// 商品转换
        /// </summary>
        [WebMethod]
        public string ItemConvert(string itemNo)
        {
            PosServiceBll oBll = new PosServiceBll();
            try
            {
                // Returns the business layer's converted value as a string without checking it.
                return oBll.ItemConvert(itemNo);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                oBll = null;
            }
        }

        /// <summary>
        /// 按会员获取商品
        /// </summary>
        [WebMethod]
        public DataTable GetGoodsByVipForWeight(string branchNo, decimal vipNum)
        {
            PosServiceBll oBll = new PosServiceBll();
            try
            {
                DataTable dt = oBll.GetGoodsByVipForWeight(branchNo, vipNum);
                // Only this method replaces a null result with an empty table. The caller
                // therefore receives an empty named table instead of a fault when the business
                // layer returns null.
                if (dt == null)
                {
                    dt = new DataTable();
                }
                dt.TableName = "GetGoodsByVipForWeight";
                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                oBll = null;
            }
        }

        /// <summary>
        /// 获取会员礼券信息
        /// </summary>
        [WebMethod]
        public DataTable GetVipGiftCertInfoForWeight(string cardId)
        {
            PosServiceBll oBll = new PosServiceBll();
            try
            {
                DataTable dt = oBll.GetVipGiftCertInfoForWeight(cardId);
                dt.TableName = "GetVipGiftCertInfoForWeight";
                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                oBll = null;
            }
        }

        /// <summary>
        /// 保存销售记录
        /// </summary>
        [WebMethod]
        public DataTable SavePosLuggageForWeight(DataSet ds, bool isJC, string returnflow)
        {
            PosServiceBll oBll = new PosServiceBll();
            try
            {
                // The data set, the isJC flag and the return flow number go through unchanged. The
                // business layer's result table is returned without setting its name.
                return oBll.SavePosLuggageForWeight(ds, isJC, returnflow);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                oBll = null;
            }
        }
        #endregion

        #region 修改售价
        /// <summary>
        /// 修改售价
        /// </summary>
        [WebMethod]
        public bool ChangeSalePrice(string itemNo, string branchNo, string operID, decimal oldSalePrice, decimal newSalePrice, string computerName, ref string errorJalvonor)
        {
            // Starts false, so any exception leaves the method reporting failure.
            bool flag = false;
            try
            {
                PosServiceBll oBll = new PosServiceBll();
                // The business object is created inside the try, so a failure in its constructor
                // is also caught and reported through errorJalvonor.
                flag = oBll.ChangeSalePrice(itemNo, branchNo, operID, oldSalePrice, newSalePrice, computerName);
            }
            catch (Exception ex)
            {
                // Unlike most methods here, errors are not rethrown. The exception message goes to
                // the ref parameter and false is returned, so callers must read both the result
                // and the message.
                errorJalvonor = ex.Message;
            }
            return flag;
        }
        #endregion

        #region 会员相关
        /// <summary>
        /// 获取会员最近三次消费
        /// </summary>
        [WebMethod]
        public DataTable GetVipSaleOfThree(string card_id)
        {
            try
            {
                // Created inside the try, so failures while building the business object are
                // logged as well.
                PosServiceBll oBll = new PosServiceBll();
                DataTable dt = oBll.GetVipSaleOfThree(card_id);
                // The table is named GetVipSaleOfThreeInfo, which differs from the web method's
                // name.
                dt.TableName = "GetVipSaleOfThreeInfo";
                return dt;
            }
            catch (Exception ex)
            {
                // Errors are logged through SaveErrorLog and the caller receives null instead of a
                // fault, so a null result means the lookup failed.
                SaveErrorLog(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// 上传会员生日计划流水
        /// </summary>
        [WebMethod]
        public bool UploadVipBirthdayPlanFlow(DataTable dtFlow)
        {
            PosServiceBll oBll = new PosServiceBll();
            try
            {
                return oBll.UploadVipBirthdayPlanFlow(dtFlow);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                oBll = null;
            }
        }

        /// <summary>
        /// 会员是否已享受生日折扣
        /// </summary>
        [WebMethod]
        public bool IsTheMembersEnjoyedABirthdayDiscount(string vipCardId)
        {
            PosServiceBll oBll = new PosServiceBll();
            try
            {
                return oBll.IsTheMembersEnjoyedABirthdayDiscount(vipCardId);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                oBll = null;
            }
        }
        #endregion

        #region 订单相关
        /// <summary>
        /// 按条件获取订单
        /// </summary>
        [WebMethod]
        public DataTable GetCHOrderNewByWhere(string currentBranchNo, string branchNo, string strwhere)
        {
            PosServiceBll oBll = new PosServiceBll();
            try
            {
                // strwhere is forwarded exactly as given; how it is applied to the query is
                // decided in the business layer.
                return oBll.GetCHOrderNewByWhere(currentBranchNo, branchNo, strwhere);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                oBll = null;
            }
        }

        /// <summary>
        /// 按条件获取待退订单
        /// </summary>
        [WebMethod]
        public DataTable GetToRetCHOrderByWhere(string currentBranchNo, string branchNo, string strwhere)
        {
            PosServiceBll oBll = new PosServiceBll();
            try
            {
                return oBll.GetToRetCHOrderByWhere(currentBranchNo, branchNo, strwhere);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                oBll = null;
            }
        }

        /// <summary>
        /// 处理订单
        /// </summary>
        [WebMethod]
        public bool DealCHOrder(string sheet_no, string orderState, string backReason)
        {
            PosServiceBll oBll = new PosServiceBll();
            try
            {
                return oBll.DealCHOrder(sheet_no, orderState, backReason);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                oBll = null;
            }
        }

        /// <summary>
        /// 更新订单状态
        /// </summary>
        [WebMethod]
        public bool UpdateCHOrderNewState(string strType, string sheet_no, string curFlowID, string modify_oper)
        {
            PosServiceBll oBll = new PosServiceBll();
            try
            {
                return oBll.UpdateCHOrderNewState(strType, sheet_no, curFlowID, modify_oper);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                oBll = null;
            }
        }

        /// <summary>
        /// 获取订单明细
        /// </summary>
        [WebMethod]
        public DataTable GetCHOrderNewDetail(string sheet_no)
        {
            PosServiceBll oBll = new PosServiceBll();
            try
            {
                return oBll.GetCHOrderNewDetail(sheet_no);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                oBll = null;
            }
        }

        /// <summary>
        /// 检查新订单
        /// </summary>
        [WebMethod]
        public string CheckNewChOrderNew(string branchNo)
        {
            PosServiceBll oBll = new PosServiceBll();
            try
            {
                return oBll.CheckNewChOrderNew(branchNo);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                oBll = null;
            }
        }
        #endregion

        #region 更新订单的配送状态

        /// <summary>
        /// 更新订单的配送状态
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public bool UpdateOrderState(string funcName, string online_billno, string businessType, string reason, string offline_branchNo, ref string errJalvonor, ref string errStatus,bool isDemo)
        {
            // Starts true, so a missing endpoint setting, or a reply that parses to null, reports
            // success.
            bool flag = true;
            PosServiceBll oBll = new PosServiceBll();
            try
            {
                string branch = string.Empty;
                // Collapses any longer platform code containing EL to "EL" before the branch
                // lookup. Example: "ELM" has a trimmed length of 3 and contains EL, so it becomes
                // "EL". A two-letter "EL" is left for the next step.
                if (businessType.Trim().Length > 2 && businessType.Trim().Contains("EL"))
                {
                    businessType = "EL";
                }
                // Runs before the rename below, so the branch lookup receives "EL" while the JSON
                // body receives "ELM".
                branch = oBll.GetLineBranchNo(businessType, offline_branchNo);
                // The match is case-insensitive, so "el" also becomes "ELM". The comparison does
                // not trim, so a value like " EL" passes through both steps unchanged.
                if (businessType.ToUpper() == "EL")
                {
                    businessType = "ELM"; //饿了么
                }
                string url = string.Empty;
                // isDemo selects TakeOutTestUrl instead of TakeOutUrl. When the chosen key is
                // absent, the method returns true without contacting any endpoint.
                if (isDemo)
                {
                    if (ConfigurationManager.AppSettings["TakeOutTestUrl"] == null)
                    {
                        return flag;
                    }
                    url = SIString.TryStr(ConfigurationManager.AppSettings["TakeOutTestUrl"]);
                }
                else
                {
                    if (ConfigurationManager.AppSettings["TakeOutUrl"] == null)
                    {
                        return flag;
                    }
                    url = SIString.TryStr(ConfigurationManager.AppSettings["TakeOutUrl"]);
                }
                // The JSON body carries the bill number, the resolved branch, the platform code,
                // funcName as pattern, and the reason. Json.NET uses the anonymous type's property
                // names as the field names.
                var obj = new { online_billno = online_billno, branch_no = branch, platformIndex = businessType, pattern = funcName, reason = reason };
                // CreatePostHttpResponse returns the error response for an HTTP error status and
                // null when GetResponse fails with no response. In the null case the next call
                // throws, and the catch rethrows it.
                HttpWebResponse req = PosService.CreatePostHttpResponse(url, JsonConvert.SerializeObject(obj));
                Stream res = req.GetResponseStream();
                StreamReader reader = new StreamReader(res, Encoding.UTF8);
                var str = reader.ReadToEnd();
                // The reply body is read as UTF-8 and mapped onto ReturnJalvonor; fields absent
                // from the JSON stay null.
                ReturnJalvonor rm = JsonConvert.DeserializeObject<ReturnJalvonor>(str);
                if (rm != null)
                {
                    // An empty or missing ErrorCode counts as failure with a fixed order-not-found
                    // message, and errStatus is left as the caller passed it.
                    if (string.IsNullOrEmpty(rm.ErrorCode))
                    {
                        flag = false;
                        errJalvonor = "没有找到这个订单";
                    }
                    else
                    {
                        // Compares the lowercased code with the literal "sucess"; any other value
                        // is failure. The server's message goes to errJalvonor and the lowercased
                        // code to errStatus. Example: ErrorCode "FAIL" gives false and errStatus
                        // "fail".
                        if (rm.ErrorCode.ToLower() != "sucess")
                        {
                            string status = rm.ErrorCode.ToLower();
                            flag = false;
                            errJalvonor = rm.ErrorMessage;
                            errStatus = status;
                        }
                    }
                }
                return flag;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                oBll = null;
            }
        }

        /// <summary>
        /// 查询订单的配送状态
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public bool QueryOrderState(string funcName, string online_billno, string businessType, string reason, string offline_branchNo, ref string errJalvonor, ref string errStatus,ref string Status,ref string refundStatus, bool isDemo)
        {
           // This value is replaced by the deserialized reply below and is only read after a null
           // check.
           RetReturnJalvonor rrm = new RetReturnJalvonor();
            bool flag = true;
            PosServiceBll oBll = new PosServiceBll();
            try
            {
                string branch = string.Empty;
                // Same platform-code normalization, branch lookup and endpoint choice as
                // UpdateOrderState, including the early true return when the setting is missing.
                if (businessType.Trim().Length > 2 && businessType.Trim().Contains("EL"))
                {
                    businessType = "EL";
                }
                branch = oBll.GetLineBranchNo(businessType, offline_branchNo);
                if (businessType.ToUpper() == "EL")
                {
                    businessType = "ELM"; //饿了么
                }
                string url = string.Empty;
                if (isDemo)
                {
                    if (ConfigurationManager.AppSettings["TakeOutTestUrl"] == null)
                    {
                        return flag;
                    }
                    url = SIString.TryStr(ConfigurationManager.AppSettings["TakeOutTestUrl"]);
                }
                else
                {
                    if (ConfigurationManager.AppSettings["TakeOutUrl"] == null)
                    {
                        return flag;
                    }
                    url = SIString.TryStr(ConfigurationManager.AppSettings["TakeOutUrl"]);
                }
                // The body fields match UpdateOrderState, so one endpoint setting serves both
                // methods. Only funcName and the reply shape differ.
                var obj = new { online_billno = online_billno, branch_no = branch, platformIndex = businessType, pattern = funcName, reason = reason };
                HttpWebResponse req = PosService.CreatePostHttpResponse(url, JsonConvert.SerializeObject(obj));
                Stream res = req.GetResponseStream();
                StreamReader reader = new StreamReader(res, Encoding.UTF8);
                var str = reader.ReadToEnd();
                // Deserializes into RetReturnJalvonor so the nested Result object, with status and
                // refundStatus, is read too.
                rrm = JsonConvert.DeserializeObject<RetReturnJalvonor>(str);
                if (rrm != null)
                {
                    // Unlike UpdateOrderState, an empty ErrorCode sets failure without writing any
                    // message or status.
                    if (string.IsNullOrEmpty(rrm.ErrorCode))
                    {
                        flag = false;
                    }
                    else
                    {
                        // Any code other than "sucess" after lowercasing is failure. errStatus
                        // gets that code and errJalvonor gets the server message.
                        if (rrm.ErrorCode.ToLower() != "sucess")
                        {
                            flag = false;
                            errStatus = rrm.ErrorCode.ToLower();
                            errJalvonor = rrm.ErrorMessage;
                        }
                    }
                    // Result is read whether or not the call succeeded, so Status and refundStatus
                    // can be filled even when false is returned. When Result is absent, both keep
                    // the caller's values.
                    TakeOutInfo takeOutInfo = rrm.Result;
                    if (takeOutInfo != null) {
                        Status = takeOutInfo.status;   //待确认，订单配送中，订单退款中，订单已退款，订单已完成
                        refundStatus = takeOutInfo.refundStatus;  //退款中，退款成功
                    }
                }
                return flag;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                oBll = null;
            }
        }


        /// <summary>
        /// 更新退货申请状态
        /// </summary>
        /// <param name="orderno"></param>
        /// <param name="branchNo"></param>
        /// <param name="businessType">外送类型，饿了么USRM</param>
        /// <param name="orderState"></param>
        /// <returns></returns>
        [WebMethod]
        public bool UpdateRetApplyState(string orderno, string branchNo,string businessType, string orderState)
        {
            PosServiceBll oBll = new PosServiceBll();
            try
            {
                // businessType goes through here without the EL normalization used by the two
                // take-out methods above.
                return oBll.UpdateRetApplyState(orderno, branchNo, businessType, orderState);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                oBll = null;
            }
        }

        /// <summary>
        /// 证书成功回调结果
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="certificate"></param>
        /// <param name="chain"></param>
        /// <param name="errors"></param>
        /// <returns></returns>
        private static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            // Any name mismatch, unavailable certificate or chain error makes this return false,
            // which aborts the HTTPS request with a WebException.
            return errors == SslPolicyErrors.None; //仅接受有效证书
        }
        /// <summary>
        /// Posts a JSON string to url and returns the HTTP response. For a non-success status it
        /// returns the error response, so callers can still read the body. The caller receives the
        /// response and its stream.
        /// </summary>
        public static HttpWebResponse CreatePostHttpResponse(string url, string parameters)
        {
            HttpWebRequest request = null;
            //HTTPSQ请求  
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
            // The callback assigned above applies to every HTTPS request in the application
            // domain, not only this one, and is reassigned on each call.
            request = WebRequest.Create(url) as HttpWebRequest;
            request.ProtocolVersion = HttpVersion.Version10;
            request.Method = "POST";
            request.ContentType = "application/json;charset=utf-8";
            request.UserAgent = DefaultUserAgent;
            // Adds a header literally named ContentLength that carries the UTF-8 byte count of the
            // body. Example: a body of two Chinese characters counts as 6 bytes.
            request.Headers.Add("ContentLength", Encoding.UTF8.GetBytes(parameters).Length.ToString());
            // Getting the request stream opens the connection. Connection and certificate failures
            // therefore surface here as a WebException, which this method does not catch.
            Stream stream = request.GetRequestStream();
            // A StreamWriter with no encoding argument writes UTF-8 without a byte-order mark,
            // matching the charset declared in ContentType.
            StreamWriter sw = new StreamWriter(stream);
            try
            {
                sw.Write(parameters);
            }
            finally
            {
                // Disposing the writer flushes the buffered text and closes the request stream.
                // HttpWebRequest needs the body complete and closed before GetResponse is called.
                if (sw != null)
                    ((IDisposable)sw).Dispose();
            }
            HttpWebResponse rsp;
            try
            {
                rsp = request.GetResponse() as HttpWebResponse;
            }
            catch (WebException ex)
            {
                // An HTTP error status arrives as a WebException whose Response still holds the
                // server's reply, so the caller can parse an error body. When no response exists,
                // for example on a timeout, this is null.
                rsp = ex.Response as HttpWebResponse;
            }
            return rsp;
        }
        #endregion

        #region 根据盘点日期期间，获取无条件盘盈商品信息
        /// <summary>
        /// 根据盘点日期期间，获取无条件盘盈商品信息
        /// </summary>
        /// <param name="t1">开始日期</param>
        /// <param name="t2">截至日期</param>
        /// <param name="branchNo">门店</param>
        [WebMethod]
        public DataTable GetPXItemInfo(DateTime t1, DateTime t2, string branchNo)
        {
            PosServiceBll oBll = new PosServiceBll();
            try
            {
                // The two dates go through without any check that t1 comes before t2.
                DataTable dt = oBll.GetPXItemInfo(t1, t2, branchNo);
                dt.TableName = "PXItemInfo";
                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                oBll = null;
            }
        }
        #endregion

        #region 大客户相关

        /// <summary>
        /// 插入大客户信息接口
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public bool InsertCSFlow(t_rm_salecust_send send)
        {
            PosServiceBll oBll = new PosServiceBll();
            try
            {
                // The record object is forwarded whole; none of its fields are checked here.
                return oBll.InsertCSFlow(send);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                oBll = null;
            }
        }

        /// <summary>
        /// 更新大客户状态
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public bool UpdateCSFlow(string sheet_no)
        {
            PosServiceBll oBll = new PosServiceBll();
            try
            {
                return oBll.UpdateCSFlow(sheet_no);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                oBll = null;
            }
        }

        /// <summary>
        /// Returns detail rows by branch, pay_flag and flow_no exactly as the business layer builds
        /// them, without naming the table.
        /// </summary>
        [WebMethod]
        public DataTable GetCSOrderNewDetail(string branch_no, string pay_flag, string flow_no)
        {
            PosServiceBll oBll = new PosServiceBll();
            try
            {
                return oBll.GetCSOrderNewDetail(branch_no, pay_flag, flow_no);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                oBll = null;
            }
        }
        #endregion

        #region 获取销售信息
        /// <summary>
        /// 获取销售信息
        /// </summary>
        /// <param name="branchNo"></param>
        /// <param name="flowNo"></param>
        /// <returns></returns>
        [WebMethod]
        public DataTable GetSaleFlowInfo(string branchNo, string flowNo)
        {
            PosServiceBll oBll = new PosServiceBll();
            try
            {
                return oBll.GetSaleFlowInfo(branchNo, flowNo);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                oBll = null;
            }
        }

        /// <summary>
        /// 获取付款明细
        /// </summary>
        /// <param name="branchNo"></param>
        /// <param name="flowNo"></param>
        /// <returns></returns>
        [WebMethod]
        public DataTable GetPayFlowDetails(string branchNo, string flowNo)
        {
            PosServiceBll oBll = new PosServiceBll();
            try
            {
                return oBll.GetPayFlowDetails(branchNo, flowNo);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                oBll = null;
            }
        }

        /// <summary>
        /// Forwards the branch and flow number to the business layer's WsGetSelect and returns its
        /// table unchanged; exceptions are rethrown.
        /// </summary>
        [WebMethod]
        public DataTable WsGetSelect(string branchNo, string flowNo) 
        {
            PosServiceBll oBll = new PosServiceBll();
            try
            {
                return oBll.WsGetSelect(branchNo, flowNo);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                oBll = null;
            }
        }

        /// <summary>
        /// Converts the business layer's integer result into a boolean for the client.
        /// </summary>
        [WebMethod]
        public bool CusSend_Update(t_rm_salecust_send send)
        {
            PosServiceBll oBll = new PosServiceBll();
            try
            {
                // Only a positive count is success. Example: 1 gives true, while 0 or any negative
                // value gives false.
                return oBll.CusSend_Update(send) > 0;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                oBll = null;
            }
        }

        /// <summary>
        /// Reports whether the business layer finds the given payment flow number; the value is
        /// passed without trimming or validation.
        /// </summary>
        [WebMethod]
        public bool IsExistEvmetorPayFlowNo(string value) 
        {
            PosServiceBll oBll = new PosServiceBll();
            try
            {
                return oBll.IsExistEvmetorPayFlowNo(value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                oBll = null;
            }
        }
        #endregion 

        #region 保存销售记录
        /// <summary>
        /// 保存销售记录
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public bool SavePosJcItemStock(DataTable dtSale, bool isJC)
        {
            PosServiceBll oBll = new PosServiceBll();
            try
            {
                // Forwards the sale table and the isJC flag; the boolean result and any exception
                // come from the business layer.
                return oBll.SavePosJcItemStock(dtSale, isJC);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                oBll = null;
            }
        }
        #endregion

        #region 采购入库
        /// <summary>
        /// 获取供应商
        /// </summary>
        [WebMethod]
        public DataTable GetSupplies(string branchNo)
        {
            // The methods in this region have no try block, so business-layer exceptions reach the
            // SOAP caller directly.
            PosServiceBll oBll = new PosServiceBll();
            return oBll.GetSupplies(branchNo);
        }

        /// <summary>
        /// 按供应商获取供应商
        /// </summary>
        [WebMethod]
        public DataTable GetSuppliesByFilter(string branchNo, string supNo)
        {
            PosServiceBll oBll = new PosServiceBll();
            return oBll.GetSuppliesByFilter(branchNo, supNo);
        }

        /// <summary>
        /// 获取客户
        /// </summary>
        [WebMethod]
        public DataTable GetCustomersByFilter(string branchNo, string supNo, string operId)
        {
            PosServiceBll oBll = new PosServiceBll();
            return oBll.GetCustomersByFilter(branchNo, supNo, operId);
        }
        /// <summary>
        /// 保存配送单
        /// </summary>
        [WebMethod]
        public bool SaveDoSheet(string receiveBranchNo, string outWareHouse, string consigner, string operId,
           string branchNo, string memo, DataTable details, out string message)
        {
            PosServiceBll oBll = new PosServiceBll();
            // The out message is assigned by the business layer and serialized back to the client
            // along with the boolean result.
            return oBll.SaveDoSheet(receiveBranchNo, outWareHouse, consigner, operId, branchNo, memo, details, out message);
        }

        /// <summary>
        /// 获取条码包装装率信息
        /// </summary>
        /// <param name="itemList">商品编号列表</param>
        [WebMethod]
        public DataTable GetPackageRatioList(DataTable itemList)
        {
            PosServiceBll oBll = new PosServiceBll();
            // The item list table is forwarded whole, and the returned table is not renamed here.
            return oBll.GetPackageRatioList(itemList);
        }

        /// <summary>
        /// 保存采购入库单据及明细
        /// </summary>
        [WebMethod]
        public bool SavePiSheet(string operId, string currentBranchNo, string supplierNo, string supplierSaleWay, string wareHouse, string buyer, string memo,
            DateTime expirationOfPay, DataTable details, ref string message)
        {
            PosServiceBll oBll = new PosServiceBll();
            // message is a ref parameter here, unlike the out message in SaveDoSheet, so the value
            // the client sends is passed in to the business layer.
            return oBll.SavePiSheet(operId, currentBranchNo, supplierNo, supplierSaleWay, wareHouse, buyer, memo, expirationOfPay, details, ref message);
        }

        /// <summary>
        /// 获取采购价
        /// </summary>
        [WebMethod]
        public DataTable GetPurchasePrice(DataTable condition, DataTable items)
        {
            PosServiceBll oBll = new PosServiceBll();
            // Both the condition and items tables go through unchanged. GetDeliveryPrice, GetPrice
            // and GetCostPrice follow the same pattern with their own business methods.
            return oBll.GetPurchasePrice(condition, items);
        }
        /// <summary>
        /// 获取配送价
        /// </summary>
        [WebMethod]
        public DataTable GetDeliveryPrice(DataTable condition, DataTable items)
        {
            PosServiceBll oBll = new PosServiceBll();
            return oBll.GetDeliveryPrice(condition, items);
        }
        #endregion

        #region 破损件查询
        /// <summary>
        /// 查询单据
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public DataTable GetPdjSaleflow(string branch_no, string number)
        {
            PosServiceBll oBll = new PosServiceBll();
            try
            {
                return oBll.GetPdjSaleflow(branch_no, number);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                oBll = null;
            }
        }
        /// <summary>
        /// 更新标志
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public bool UpdatePdjSaleflowFlag(string branch_no, List<string> flowNoList)
        {
            PosServiceBll oBll = new PosServiceBll();
            try
            {
                // The flow number list is forwarded as-is together with the branch; an empty list
                // is not checked here.
                return oBll.UpdatePdjSaleflowFlag(branch_no, flowNoList);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                oBll = null;
            }
        }
        #endregion

        #region 门店调价
        /// <summary>
        /// 获取盘点单单号
        /// </summary>
        [WebMethod]
        public DataTable GetCheckNoList(string branchNo, string operId)
        {
            PosServiceBll oBll = new PosServiceBll();

            try
            {
                DataTable dt = oBll.GetCheckNoList(branchNo, operId);
                // The table is named checkNoTable for the serialized result; a null result fails
                // at this step and is rethrown.
                dt.TableName = "checkNoTable";
                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                oBll = null;
            }
        }

        /// <summary>
        /// 保存调拨单
        /// </summary>
        [WebMethod]
        public bool SaveDiSheet(string branchNo, string wareHouse, string orderMan,string operId,
            string loginBranchNo, string memo, DataTable details, out string message)
        {
            PosServiceBll oBll = new PosServiceBll();
            // Like the other sheet-saving methods, the result and out message come straight from
            // the business layer without a try block.
            return oBll.SaveDiSheet(branchNo, wareHouse, orderMan, operId, loginBranchNo, memo, details,out message);
        }

        /// <summary>
        /// 保存盘点变价单
        /// </summary>
        [WebMethod]
        public bool SaveCRSheet(string checkNo, string branchNo, string operRange, string checkCls, string operId,
             string loginBranchNo, string memo, DataTable details, out string message)
        {
            PosServiceBll oBll = new PosServiceBll();
            return oBll.SaveCRSheet(checkNo, branchNo, operRange, checkCls, operId, loginBranchNo, memo, details,out message);
        }

        /// <summary>
        /// 获取配送价
        /// </summary>
        [WebMethod]
        public DataTable GetPrice(DataTable condition, DataTable items)
        {
            PosServiceBll oBll = new PosServiceBll();
            return oBll.GetPrice(condition, items);
        }
        #endregion

        #region 商品出库
        /// <summary>
        /// 保存商品出库
        /// </summary>
        [WebMethod]
        public bool SaveJOSheet(string branchNo, string dbNo, string orderMan, string operId
            , string reasonNo, string loginBranchNo, string memo, DataTable details, out string message)
        {
            PosServiceBll oBll = new PosServiceBll();
            // The reason number and target branch go through unchanged; the out message is filled
            // by the business layer.
            return oBll.SaveJOSheet(branchNo, dbNo, orderMan, operId, reasonNo, loginBranchNo, memo, details, out message);
        }

        /// <summary>
        /// 获取成本价
        /// </summary>
        [WebMethod]
        public DataTable GetCostPrice(DataTable condition, DataTable items)
        {
            PosServiceBll oBll = new PosServiceBll();
            return oBll.GetCostPrice(condition, items);
        }
        #endregion

        //查询礼券信息
        [WebMethod]
        public DataTable GetCertbagsInfoList(string certb_id)
        {
            PosServiceBll pos = new PosServiceBll();
            // There is no try block and no null guard, so a null table from the business layer
            // throws at the naming step and reaches the caller as a fault.
            DataTable dt = pos.GetCertbagsInfoList(certb_id);
            dt.TableName = "GetCertbagsInfoList";
            return dt;
        }
    }
}
