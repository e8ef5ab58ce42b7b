/*
 * Exposes point-of-sale operations as ASMX SOAP methods: store and cashier checks, stock lookups,
 * member card queries and password changes, points, top-ups, gift certificates, and sale and
 * payment flow lookups. Each web method builds its own business-layer object (mostly
 * PosServiceBll, with RMVipGoodBll and RMVipInfoBll in three methods), forwards its arguments and
 * returns the result, so no state is shared between calls and no call order is needed. Methods
 * that return a DataTable give it a name first, because the XML serializer behind ASMX will not
 * write an unnamed DataTable. Apart from GetDYPrintInfo, which returns null on any failure,
 * exceptions are passed back to the SOAP caller.
 */
using EVMETOR.ISHOP4.BLL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Services;

namespace EVMETOR.ISHOP4.WEBSERVICE
{
    public partial class PosService : System.Web.Services.WebService
    {
        /// <summary>
        /// POS机本地数据库调用,传入门店编码,返回值为true门店有效
        /// </summary>
        /// <param name="branchNo">门店编码</param>
        /// <returns>返回值为true门店有效</returns>
        [WebMethod]
        public bool CheckBranch(string branchNo)
        {
            // A new business object is created for every request, and nothing is kept on the
            // service instance, so concurrent POS calls do not share it.
            PosServiceBll b = new PosServiceBll();
            try
            {
                // The store code is forwarded unchanged, with no trimming or null check at this
                // layer; the validity rule lives in PosServiceBll.
                return b.CheckBranch(branchNo);
            }
            catch (Exception ex)
            {
                // The caught exception object is rethrown, so ASMX reports it to the POS client as
                // a SOAP fault instead of a false result.
                throw ex;
            }
            finally
            {
                b = null;
            }
        }


        /// <summary>
        /// //POS机本地数据库调 修改收银员登录密码
        /// </summary>
        /// <param name="cashierId">收银员编号</param>
        /// <param name="nPwd">传入参数 新密码</param>
        /// <returns>返回0修改失败、返回 1修改成功</returns>
        [WebMethod]
        public int SetCashierPwd(string cashierId, string nPwd)
        {
            // 0 is the documented failure value and 1 means success; if the BLL call throws, the
            // catch rethrows and no value is returned at all.
            int nReturn = 0;

            PosServiceBll b = new PosServiceBll();

            try
            {
                // The cashier id and new password are passed as received, without trimming, length
                // or format checks here.
                nReturn = b.SetCashierPwd(cashierId, nPwd);

                // The finally block still runs after this return value has been computed, but it
                // only clears the local reference.
                return nReturn;
            }
            catch (Exception slx)
            {
                throw slx;
            }
            finally
            {
                b = null;
            }
        }


        /// <summary>
        /// 查询单品提成信息
        /// </summary>
        /// <param name="branchNo"></param>
        /// <param name="itemNo"></param>
        /// <returns></returns>
        [WebMethod]
        public string GetItemSupSaleWay(string branchNo, string itemNo)
        {
            PosServiceBll psBll = new PosServiceBll();
            try
            {
                // The string from the BLL for this store and item pair goes back to the caller
                // unchanged, including a null if the BLL returns one.
                return psBll.GetItemSupSaleWay(branchNo, itemNo);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }


        /// <summary>
        /// POS机本地数据库调用,单品查询
        /// </summary>
        /// <param name="itemNo">商品代码(模糊查询)</param>
        /// <param name="subNo">柜组代码</param>
        /// <param name="branchNo">门店代码</param>
        /// <param name="clsNo">类别</param>
        /// <param name="ppNo">牌子</param>
        /// <returns></returns>
        [WebMethod]
        public DataTable GetStockQuery(string itemNo, string subNo, string branchNO, string clsNo, string ppNo)
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // The five filters are forwarded in the same order; itemNo is documented as a
                // partial match, while subNo, clsNo and ppNo narrow the search.
                DataTable dt = psBll.GetStockQuery(itemNo, subNo, branchNO, clsNo, ppNo);

                // The table must be named before ASMX serializes it, or serialization fails. This
                // line also requires the BLL to return a non-null table, because a null result
                // throws here and the catch rethrows it.
                dt.TableName = "GetStockQuery";

                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }

        /// <summary>
        /// //POS机本地数据库调用,单品查询(模糊匹配)
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public DataTable GetStockQueryByKey(string branchNO, string keyQuery, string cashierNo, string loginBranchNo, string loginTradeType)
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // Reads the Look_Franchise_Stock setting, with "1" as the second argument; the
                // inline note describes it as the default stores whose stock may be viewed, held
                // as nvarchar(300).
                string lookSKU = PubClass.GetSystemValue("Look_Franchise_Stock", "1");//nvarchar	300	默认查看的库存门店

                // loginBranchNo, loginTradeType and lookSKU are trimmed before forwarding, so none
                // of them may be null: a null throws NullReferenceException, which the catch
                // rethrows. branchNO, keyQuery and cashierNo are passed untrimmed.
                DataTable dt = psBll.GetStockQueryByKey(branchNO, keyQuery, cashierNo, loginBranchNo.Trim(), loginTradeType.Trim(), lookSKU.Trim());

                // Naming the table lets ASMX serialize it, and the BLL result must not be null,
                // because a null would throw on this assignment.
                dt.TableName = "GetStockQueryByKey";


                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }

        /// <summary>
        /// POS机本地数据库调用,单品查询(模糊匹配)
        /// </summary>
        [WebMethod]
        public DataTable GetStockQueryByKeyNew(string branchNO, string itemNo, string cashierNo, string loginBranchNo, string loginTradeType, string itemBarcode, string itemName, string branchArea, string itemColor, string itemSize, bool stockZero, bool limit100, string storeNo)
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // Only the exact string "1" turns on the no-LIKE item-number mode. This value is
                // not trimmed, so "0", an empty string or " 1" with a leading space all give
                // false.
                bool isNoLike = PubClass.GetSystemValue("pos_stock_query_nolike_itemno", "0") == "1";
                // This is the same setting and fallback that GetStockQueryByKey reads, so both
                // queries see the same default stock stores.
                string lookSKU = PubClass.GetSystemValue("Look_Franchise_Stock", "1");//nvarchar	300	默认查看的库存门店

                // Fifteen values are forwarded: the thirteen request parameters plus lookSKU and
                // isNoLike, placed at positions six and fourteen. stockZero and limit100 pass
                // straight through, and their effect is decided in the BLL. As in
                // GetStockQueryByKey, loginBranchNo and loginTradeType must not be null because
                // they are trimmed.
                DataTable dt = psBll.GetStockQueryByKeyNew(branchNO, itemNo, cashierNo, loginBranchNo.Trim(), loginTradeType.Trim(), lookSKU.Trim(), itemBarcode, itemName, branchArea, itemColor, itemSize, stockZero, limit100, isNoLike, storeNo);

                // The name must be set before the table is returned, so a null result from the BLL
                // would throw here.
                dt.TableName = "GetStockQueryByKeyNew";

                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }

        /// <summary>
        /// POS机本地数据库调用,获取分区(POS机本地数据库调)
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public DataTable GetBranchArea()
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // Takes no parameters, so the result depends only on what the BLL reads.
                DataTable dt = psBll.GetBranchArea();

                dt.TableName = "GetBranchArea";

                return dt;
            }
            catch (Exception ex)
            {
                // Unlike the other methods, this throws a new Exception that carries only the
                // message text. The caller sees the text, but not the original exception type or
                // its inner exception.
                throw new Exception(ex.Message);
            }
            finally
            {
                psBll = null;
            }
        }




        /// <summary>
        /// POS机本地查询会员信息
        /// </summary>
        /// <param name="cardNo"> 会员卡号</param>
        /// <returns></returns>
        [WebMethod]
        public DataTable GetVipCardInfo(string cardNo)
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // The card number is forwarded unchanged, and the table must come back non-null
                // for the naming step below.
                DataTable dt = psBll.GetVipCardInfo(cardNo);

                // Naming the table lets ASMX serialize it into the SOAP response.
                dt.TableName = "GetVipCardInfo";

                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }



        /// <summary>
        /// （查询会员信息）
        /// </summary>
        /// <param name="cardNo"> 会员卡号</param>
        /// <returns></returns>
        [WebMethod]
        public EVMETOR.ISHOP4.WEBSERVICE.t_rm_vip_info GetVipCardData(string cardNo, string vipAccDctType)
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // Returns a t_rm_vip_info object, which ASMX serializes as XML. vipAccDctType is
                // forwarded with the card number for the BLL to use in the lookup.
                return psBll.GetVipCardData(cardNo, vipAccDctType);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }

        /// <summary>
        /// POS机本地查询会员信息
        /// </summary>
        /// <param name="cardNo"> 会员卡号</param>
        /// <returns></returns>
        [WebMethod]
        public EVMETOR.ISHOP4.WEBSERVICE.t_rm_vip_info GetVipInfo(string cardNo)
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // Returns the same t_rm_vip_info type as GetVipCardData, but the lookup uses only
                // the card number.
                return psBll.GetVipInfo(cardNo);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }

        /// <summary>
        /// 判断卡类型是否有效
        /// </summary>
        /// <param name="typeId"></param>
        /// <returns></returns>
        [WebMethod]
        public bool CheckVipTypeIsValid(string typeId, bool isManageByArea, string branchNo)
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // isManageByArea and branchNo are forwarded with the type id, and how they limit
                // validity is decided in PosServiceBll.
                bool isv = psBll.CheckVipTypeIsValid(typeId, isManageByArea, branchNo);

                return isv;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }

        /// <summary>
        /// 判断卡类型是否有效
        /// </summary>
        /// <param name="typeId"></param>
        /// <returns></returns>
        [WebMethod]
        public bool CheckVipTypeIsValidByCardId(string cardId, bool isManageByArea, string branchNo)
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // Same shape as CheckVipTypeIsValid, but the member is identified by card id
                // instead of a card type id.
                bool isv = psBll.CheckVipTypeIsValidByCardId(cardId, isManageByArea, branchNo);

                return isv;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }

        /// <summary>
        /// POS机本地查询会员信息（其他方式）
        /// </summary>
        /// <param name="whereVar">查询条件</param>
        /// <param name="type">查询类型 1:手机号查询</param>
        /// <returns></returns>
        [WebMethod]
        public DataTable GetVipCardInfoByOthers(string whereVar, int type)
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // type selects the search mode, and the summary documents 1 as a phone-number
                // search, in which whereVar carries the phone number. Other values are passed
                // through unchanged.
                DataTable dt = psBll.GetVipCardInfoByOthers(whereVar, type);

                // This needs a non-null table from the BLL, because the name is set on it
                // directly.
                dt.TableName = "GetVipCardInfoByOthers";

                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }


        /// <summary>
        /// 会员效验并更新密码
        /// </summary>
        /// <param name="cardNo"></param>
        /// <param name="cardId"></param>
        /// <param name="oldPass"></param>
        /// <param name="newPass"></param>
        /// <param name="mess"></param>
        /// <returns></returns>
        [WebMethod]
        public bool SavCardUpdatePass(string cardNo, string cardId, string oldPass, string newPass, ref string mess)
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // mess is passed by ref, so any message the BLL writes into it is sent back to the
                // SOAP caller along with the bool result. Both the old and the new password are
                // forwarded together for the check-and-update the summary describes.
                return psBll.SavCardUpdatePass(cardNo, cardId, oldPass, newPass, ref mess);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }



        /// <summary>
        /// 根据会员信息查询可兑换商品
        /// </summary>
        /// <param name="VipScoreNum">可用积分数</param>
        /// <returns></returns>
        [WebMethod]
        public DataTable GetGoodsByVip(string branchNo, decimal vipNum)
        {
            // Uses RMVipGoodBll, not PosServiceBll, because the redeemable goods come from the
            // member goods layer.
            RMVipGoodBll Bll = new RMVipGoodBll();

            try
            {
                // vipNum is documented as the member's available points, and the goods list is
                // fetched for this store and that amount.
                DataTable dt = Bll.GetScoreGoods(branchNo, vipNum);

                // A null result is replaced with an empty table, so the naming step below cannot
                // fail and the caller always gets a table, with zero rows when nothing matches.
                if (dt == null)
                {
                    dt = new DataTable();
                }

                dt.TableName = "GetGoodsByVip";

                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                Bll = null;
            }
        }

        [WebMethod]
        public int AddScore(t_rm_vip_info model, decimal add_score)
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // The member record and the decimal points amount are forwarded as is, and the int
                // result comes straight from the BLL.
                int result = psBll.AddScore(model, add_score);

                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }

        [WebMethod]
        public int AddScoreByJson(string modelStr, decimal add_score)
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // Deserializes the member record from a JSON string with Newtonsoft.Json, so a
                // caller can send it as text instead of a SOAP complex type. Malformed JSON throws
                // and is rethrown, while the JSON literal null gives a null model that is still
                // forwarded.
                t_rm_vip_info model = Newtonsoft.Json.JsonConvert.DeserializeObject<t_rm_vip_info>(modelStr);

                // From here on the path is the same as AddScore, through the same BLL method.
                int result = psBll.AddScore(model, add_score);

                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }




        /// <summary>
        /// 会员积分指定兑换商品(金额)
        /// </summary>
        /// <param name="cardNo"></param>
        /// <returns></returns>
        [WebMethod]
        public DataTable GetValueTendByVipNo(string cardNo)
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // The card number alone selects the rows, and the BLL may return null.
                DataTable dt = psBll.GetValueTendByVipNo(cardNo);

                // As in GetGoodsByVip, a null becomes an empty table, so the naming step always
                // has an object to work on.
                if (dt == null)
                {
                    dt = new DataTable();
                }

                dt.TableName = "GetValueTendByVipNo";

                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }

        /// <summary>
        /// 检查会员所要删除的记录是最大记录
        /// </summary>
        /// <param name="cardId"></param>
        /// <returns>1 最大记录   0  非最大记录</returns>
        [WebMethod]
        public int CheckDelTendVip(string cardId, string itemNo)
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // Per the summary, 1 means the record for this card id and item number is the
                // largest one and 0 means it is not.
                int result = psBll.CheckDelTendVip(cardId, itemNo);

                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }

        /// <summary>
        /// 获取电视屏打印信息
        /// </summary>
        /// <param name="sheetNo"></param>
        /// <returns></returns>
        [WebMethod]
        public string GetDYPrintInfo(string sheetNo)
        {
            try
            {
                // The BLL object is created inside the try, so a failure while constructing it
                // also ends in the catch.
                PosServiceBll psBll = new PosServiceBll();
                return psBll.GetDYPrintInfo(sheetNo);
            }
            catch
            {
                // Any failure becomes a null return with no detail. Callers must treat null as "no
                // print info" and should not expect a SOAP fault from this method.
                return null;
            }
        }

        [WebMethod]
        public int UpTendVipInfo(string card_id, List<t_rm_tend_vip_info> mod)
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // mod arrives as a list built from the SOAP array, and the whole list is passed
                // with card_id in a single call.
                int result = psBll.UpTendVipInfo(card_id, mod);

                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }


        /// <summary>
        /// 取得会员可用积分
        /// </summary>
        /// <param name="strCardNo">会员号</param>
        /// <returns>可用积分</returns>
        [WebMethod]
        public decimal GetVipPayPoint(string strFlowNo, string strStoreNo, string strCardNo)
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // The flow number and store number are forwarded with the card number, even though
                // the summary documents only strCardNo.
                return psBll.GetVipPayPoint(strFlowNo, strStoreNo, strCardNo);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }

        [WebMethod]
        public int InserGoodsFlow(DataTable dtVipGood, string branchNo, string card_id, string operId, decimal adAcc)
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // The DataTable sent by the client is forwarded with the store, card, operator and
                // adAcc amount, and the int result comes from the BLL.
                return psBll.InserGoodsFlow(dtVipGood, branchNo, card_id, operId, adAcc);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }

        [WebMethod]
        public bool SavCardAddAmtByRMB(string storeNo, string cashierNO, string shiftNumber, string sheetNo, string cardId, string cardNo, decimal addAmt, decimal addAcc, string strRemainAmt, decimal payAmt, string payType, string payCardNum, string checkdata)
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // Thirteen values are forwarded unchanged. strRemainAmt is a string while addAmt,
                // addAcc and payAmt are decimals, and checkdata comes last, as in every
                // SavCardAddAmt method here.
                return psBll.SavCardAddAmtByRMB(storeNo, cashierNO, shiftNumber, sheetNo, cardId, cardNo, addAmt, addAcc, strRemainAmt, payAmt, payType, payCardNum, checkdata);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }

        [WebMethod]
        public bool SavCardAddAmtByRMBForWeight(string storeNo, string cashierNO, string shiftNumber, string sheetNo, string cardId, string cardNo, decimal addAmt, decimal addAcc, string strRemainAmt, decimal payAmt, string payType, string payCardNum, string snedCode, int sendGiftQty, int sendGiftCnt, string checkdata)
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // Adds snedCode, sendGiftQty and sendGiftCnt to the basic top-up parameters and
                // forwards them to the BLL method of the same name.
                return psBll.SavCardAddAmtByRMBForWeight(storeNo, cashierNO, shiftNumber, sheetNo, cardId, cardNo, addAmt, addAcc, strRemainAmt, payAmt, payType, payCardNum, snedCode, sendGiftQty, sendGiftCnt, checkdata);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }

        [WebMethod]
        public bool SavCardAddAmtByRMB1(string storeNo, string cashierNO, string shiftNumber, string sheetNo, string cardId, string cardNo, decimal addAmt, decimal addAcc, string strRemainAmt, decimal payAmt, string payType, string payCardNum, string sendCnt, string sendAmt, string checkdata)
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // Despite the 1 suffix, this calls the SavCardAddAmtByRMB overload that also takes
                // sendCnt and sendAmt, both as strings.
                return psBll.SavCardAddAmtByRMB(storeNo, cashierNO, shiftNumber, sheetNo, cardId, cardNo, addAmt, addAcc, strRemainAmt, payAmt, payType, payCardNum, sendCnt, sendAmt, checkdata);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }

        [WebMethod]
        public bool SavCardAddAmtSPay(string storeNo, string cashierNO, string shiftNumber, string sheetNo, string cardId, string cardNo, decimal addAmt, decimal addAcc, string strRemainAmt, decimal payAmt, string payType, string payCardNum, string sendCnt, string sendAmt, string memoType, string snedCode, int sendGiftQty, int sendGiftCnt, string saleId, string checkdata)
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // Calls the twenty-value overload of SavCardAddAmtByRMB, which adds memoType, the
                // gift fields and saleId. Here memoType is passed on exactly as the caller sent
                // it.
                return psBll.SavCardAddAmtByRMB(storeNo, cashierNO, shiftNumber, sheetNo, cardId, cardNo, addAmt, addAcc, strRemainAmt, payAmt, payType, payCardNum, sendCnt, sendAmt, memoType, snedCode, sendGiftQty, sendGiftCnt, saleId, checkdata);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }

        [WebMethod]
        public bool SavCardAddAmtSPayNew(string storeNo, string cashierNO, string shiftNumber, string sheetNo, string cardId, string cardNo, decimal addAmt, decimal addAcc, string strRemainAmt, decimal payAmt, string payType, string payCardNum, string sendCnt, string sendAmt, string memoType, string snedCode, int sendGiftQty, int sendGiftCnt, string saleId, string txtGiftAmt, string tbxSavAmt, string card_type, string checkdata)
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // Forwards to SavCardAddAmtByRMBNew, which takes three more strings than
                // SavCardAddAmtSPay: txtGiftAmt, tbxSavAmt and card_type, placed before checkdata.
                return psBll.SavCardAddAmtByRMBNew(storeNo, cashierNO, shiftNumber, sheetNo, cardId, cardNo, addAmt, addAcc, strRemainAmt, payAmt, payType, payCardNum, sendCnt, sendAmt, memoType, snedCode, sendGiftQty, sendGiftCnt, saleId, txtGiftAmt, tbxSavAmt, card_type, checkdata);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }


        [WebMethod]
        public bool PaySendGWQAmt(string cardId, string cardNo, string branchNo, string flowNO, string cashierNO, decimal sendGWQAmt)
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // The bonus amount is forwarded with the card, store, flow and cashier
                // identifiers, and the bool result is the BLL's.
                return psBll.PaySendGWQAmt(cardId, cardNo, branchNo, flowNO, cashierNO, sendGWQAmt);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }

        [WebMethod]
        public bool SavCardAddAmtByRMB2(string storeNo, string cashierNO, string shiftNumber, string sheetNo, string cardId, string cardNo, decimal addAmt, decimal addAcc, string strRemainAmt, decimal payAmt, string payType, string payCardNum, string sendCnt, string sendAmt, int memoType, string snedCode, int sendGiftQty, int sendGiftCnt, string saleId, string checkdata)
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // Uses the same overload as SavCardAddAmtSPay, but memoType arrives as an int and
                // is turned into text with a trailing "#": 3 becomes "3#" and -1 becomes "-1#".
                return psBll.SavCardAddAmtByRMB(storeNo, cashierNO, shiftNumber, sheetNo, cardId, cardNo, addAmt, addAcc, strRemainAmt, payAmt, payType, payCardNum, sendCnt, sendAmt, (memoType.ToString().Trim() + "#"), snedCode, sendGiftQty, sendGiftCnt, saleId, checkdata);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }

        /// <summary>
        /// 获取充值设置信息,处理赠送金额(不含等额、折扣),判断MZ用
        /// </summary>
        /// <param name="RechareAmt"></param>
        /// <param name="strBranchNo"></param>
        /// <returns></returns>
        [WebMethod]
        public decimal GetRechargeSentAmt(decimal RechareAmt, string BranchNo)
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // Per the summary, the returned amount covers the bonus only and leaves out the
                // equal-amount and discount modes.
                return psBll.GetRechargeSentAmt(RechareAmt, BranchNo);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }

        /// <summary>
        /// 获取赠送积分
        /// </summary>
        /// <param name="RechareAmt"></param>
        /// <param name="SendAcc"></param>
        /// <param name="branchNo"></param>
        /// <returns></returns>
        [WebMethod]
        public decimal GetRechargeSentAcc(decimal RechareAmt, decimal SendAcc, string branchNo)
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // The recharge amount, SendAcc and store are forwarded, and the decimal result is
                // returned unchanged.
                return psBll.GetRechargeSentAcc(RechareAmt, SendAcc, branchNo);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }

        /// <summary>
        /// 获取充值金额
        /// </summary>
        /// <param name="RechareAmt"></param>
        /// <param name="SendAcc"></param>
        /// <param name="branchNo"></param>
        /// <returns></returns>
        [WebMethod]
        public decimal GetRechargeSentCnt(decimal RechareAmt, decimal SendAcc, string branchNo)
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // Forwards to GetRechargeSendCnt, spelled with "Send", although this web method is
                // named GetRechargeSentCnt.
                return psBll.GetRechargeSendCnt(RechareAmt, SendAcc, branchNo);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }

        /// <summary>
        /// 获取充值设置所有信息
        /// </summary>
        /// <param name="RechareAmt"></param>
        /// <param name="branchNo"></param>
        /// <returns></returns>
        [WebMethod]
        public DataTable GetRechargeSentAmtAllInfo(decimal RechareAmt, string branchNo)
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // No null substitution is made here, so the BLL must return a table for the next
                // line to work.
                DataTable dt = psBll.GetRechargeSentAmtAllInfo(RechareAmt, branchNo);
                dt.TableName = "GetRechargeSentAmtAllInfo";
                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }

        /// <summary>
        /// 充值赠送金额处理方式,判断用
        /// </summary>
        /// <param name="BranchNo"></param>
        /// <returns></returns>
        [WebMethod]
        public DataTable GetSavingGrant(string BranchNo)
        {
            // Uses RMVipInfoBll instead of PosServiceBll, as GetSavAmt also does.
            RMVipInfoBll psBll = new RMVipInfoBll();

            try
            {
                // The result must be non-null, because it is named directly on the next line.
                DataTable dt = psBll.GetSavingGrant(BranchNo);
                dt.TableName = "GetSavingGrant";
                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }

        /// <summary>
        /// 获取充值设置所有信息（会员充值打印充值退货信息）
        /// </summary>
        /// <param name="RechareAmt"></param>
        /// <param name="branchNo"></param>
        /// <returns></returns>
        [WebMethod]
        public DataTable GetSavAmt(string BranchNo, DateTime BeginDate, DateTime EndDate)
        {
            RMVipInfoBll psBll = new RMVipInfoBll();

            try
            {
                // BeginDate and EndDate arrive as DateTime values from the SOAP request and are
                // forwarded without any range check.
                DataTable dt = psBll.GetSavAmt(BranchNo, BeginDate, EndDate);
                dt.TableName = "GetSavAmt";
                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }

        /// <summary>
        /// 获取连锁充值设置信息,处理赠送金额,MZ方法
        /// </summary>
        /// <param name="RechareAmt"></param>
        /// <param name="strBranchNo"></param>
        /// <returns></returns>
        [WebMethod]
        public t_rm_vip_saveset GetRechargeSet(decimal RechareAmt, decimal SendAmt, string BranchNo)
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // Returns a t_rm_vip_saveset object for this recharge and bonus amount pair at the
                // given store.
                t_rm_vip_saveset result = psBll.GetRechargeSet(RechareAmt, SendAmt, BranchNo);

                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }

        [WebMethod]
        public bool CardSmallAmtByRMB(string branchNo, string cashierNo, string cardNo, decimal decOldAmt, decimal decRemainAmt, string memo)
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // The old and remaining amounts are forwarded together with memo, and what gets
                // written is decided in the BLL.
                return psBll.CardSmallAmtByRMB(branchNo, cashierNo, cardNo, decOldAmt, decRemainAmt, memo);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }

        /// <summary>
        /// 查会员流水单
        /// </summary>
        /// <param name="cardID"></param>
        /// <param name="isLike"></param>
        /// <param name="likeRange"></param>
        /// <param name="isManageByArea"></param>
        /// <param name="branchNo"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        [WebMethod]
        public DataTable GetVipBillFlows(string cardID, bool isLike, string likeRange, bool isManageByArea, string branchNo, string startDate, string endDate)
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // isLike and likeRange control partial matching of cardID. startDate and endDate
                // are strings and are forwarded without parsing.
                DataTable dt = psBll.GetVipBillFlows(cardID, isLike, likeRange, isManageByArea, branchNo, startDate, endDate);
                // The table is named GetPayFlow, the same name the GetPayFlow method gives its own
                // table.
                dt.TableName = "GetPayFlow";
                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }

        /// <summary>
        /// 查询付款流水表
        /// </summary>
        /// <param name="flowNO"></param>
        /// <returns></returns>
        [WebMethod]
        public DataTable GetPayFlow(string flowNO)
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // The flow number alone selects the payment rows.
                DataTable dt = psBll.GetPayFlow(flowNO);
                dt.TableName = "GetPayFlow";
                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }

        /// <summary>
        /// 查询销售流水表
        /// </summary>
        /// <param name="flowNO"></param>
        /// <returns></returns>
        [WebMethod]
        public DataTable GetSealFlow(string flowNO)
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // Calls GetSaleFlow, and the table gets that name too, while the web method itself
                // is named GetSealFlow.
                DataTable dt = psBll.GetSaleFlow(flowNO);
                dt.TableName = "GetSaleFlow";
                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }

        /// <summary>
        /// （POS硬件打印时调用）
        /// </summary>
        /// <param name="storeNo"></param>
        /// <param name="flowNo"></param>
        /// <returns></returns>
        [WebMethod]
        public DataTable GetListSaleFlow(string storeNo, string flowNo)
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // The store number and flow number together select the sale rows used for hardware
                // printing.
                DataTable dt = psBll.GetListSaleFlow(storeNo, flowNo);
                dt.TableName = "GetListSaleFlow";
                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }

        /// <summary>
        /// （POS硬件打印时调用）
        /// </summary>
        /// <param name="storeNo"></param>
        /// <param name="flowNo"></param>
        /// <returns></returns>
        [WebMethod]
        public DataTable GetListPayFlow(string storeNo, string flowNo)
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // This is the payment-side partner of GetListSaleFlow, with the same key pair and
                // the same naming step.
                DataTable dt = psBll.GetListPayFlow(storeNo, flowNo);
                dt.TableName = "GetListPayFlow";
                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }

        /// <summary>
        /// 获取券信息
        /// </summary>
        /// <param name="giftNo"></param>
        /// <returns></returns>
        [WebMethod]
        public t_rm_gift_certificate GetGiftInfo(string giftNo)
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // Returns a t_rm_gift_certificate for the certificate number, serialized by ASMX.
                return psBll.GetGiftInfo(giftNo);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }

        /// <summary>
        /// 获取券信息
        /// </summary>
        /// <param name="giftNo"></param>
        /// <returns></returns>
        [WebMethod]
        public t_rm_gift_certificate GetAllGiftInfo(string giftNo)
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // Returns the same type from a separate BLL method, and which certificates each
                // method covers is decided there.
                return psBll.GetAllGiftInfo(giftNo);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }

        /// <summary>
        /// （zz还会员变更差额付款方式）
        /// </summary>
        /// <param name="payWay"></param>
        /// <param name="cardId"></param>
        /// <param name="payAmt"></param>
        /// <returns></returns>
        [WebMethod]
        public bool UpdateVipChangeAmt(string payWay, string cardId, decimal payAmt)
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // The payment method, card id and amount are forwarded, and the bool result is the
                // BLL's.
                return psBll.UpdateVipChangeAmt(payWay, cardId, payAmt);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }

        /// <summary>
        /// 更新门店总部券
        /// </summary>
        /// <param name="branchNo"></param>
        /// <param name="flowNo"></param>
        /// <param name="payOper"></param>
        /// <param name="giftcertNo"></param>
        /// <returns></returns>
        [WebMethod]
        public bool UpdateGiftInfo(string branchNo, string flowNo, string payOper, string giftcertNo, bool isCertUse, string useCardID)
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // isCertUse and useCardID are sent along with the store, flow, operator and
                // certificate number.
                return psBll.UpdateGiftInfo(branchNo, flowNo, payOper, giftcertNo, isCertUse, useCardID);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }

        /// <summary>
        /// 更新门店总部券带金额
        /// </summary>
        /// <param name="branchNo"></param>
        /// <param name="flowNo"></param>
        /// <param name="payOper"></param>
        /// <param name="giftcertNo"></param>
        /// <returns></returns>
        [WebMethod]
        public bool UpdateGiftCert(string branchNo, string flowNo, string payOper, string giftcertNos, string useCardID)
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // giftcertNos is forwarded as one string, together with the store, flow, operator
                // and card id.
                return psBll.UpdateGiftCert(branchNo, flowNo, payOper, giftcertNos, useCardID);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }

        /// <summary>
        /// 更新返回上级券
        /// </summary>
        /// <param name="flowNo"></param>
        /// <returns></returns>
        [WebMethod]
        public bool UpdateGiftInfoRoball(string flowNo, string giftcertNo)
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // Only the flow number and certificate number are needed for this update.
                return psBll.UpdateGiftInfoRoball(flowNo, giftcertNo);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }

        /// <summary>
        /// 总部回写
        /// </summary>
        /// <param name="branchNo"></param>
        /// <param name="cashierNo"></param>
        /// <param name="giftcertNo"></param>
        /// <param name="flowNo"></param>
        /// <param name="isCertUse"></param>
        /// <param name="IsUse"></param>
        /// <returns></returns>
        [WebMethod]
        public bool UpdateGift(string branchNo, string cashierNo, string giftcertNo, string flowNo, bool isCertUse, bool IsUse)
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // isCertUse and IsUse are separate flags, and both are forwarded unchanged.
                return psBll.UpdateGift(branchNo, cashierNo, giftcertNo, flowNo, isCertUse, IsUse);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }

        /// <summary>
        /// 积分兑换成功，扣减兑换数量
        /// </summary>
        [WebMethod]
        public bool UpdateSoldqty(decimal newsale, decimal flowno)
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // Both arguments are decimals, including flowno.
                return psBll.UpdateSoldqty(newsale, flowno);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }
       
        /// <summary>
        /// 获取会员价格
        /// </summary>
        /// <param name="cardid"></param>
        /// <returns></returns>
        [WebMethod]
        public decimal GetResidualAmtByVip(string cardid)
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // Returns the decimal from GetResidualAmtByVip for the card id.
                return psBll.GetResidualAmtByVip(cardid);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }

        /// <summary>
        /// （获取库存）
        /// </summary>
        /// <param name="branchNo"></param>
        /// <param name="itemNo"></param>
        /// <returns></returns>
        [WebMethod]
        public decimal GetItemStockQty(string branchNo, string itemNo)
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // Returns a plain number instead of a table, so there is no naming step.
                return psBll.GetItemStockQty(branchNo, itemNo);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }

        /// <summary>
        ///  获取库存(门店、商品编码、商品条码查询，直接返回数值)
        /// </summary>
        /// <param name="branchNo">门店编码</param>
        /// <param name="itemNo">商品编码</param>
        /// <param name="barcode">商品条码</param>
        /// <returns></returns>
        [WebMethod]
        public decimal GetItemBarcodeStockQty(string branchNo, string itemNo, string barcode)
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // Like GetItemStockQty, but the barcode is also forwarded to narrow the lookup.
                return psBll.GetItemBarcodeStockQty(branchNo, itemNo, barcode);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }

        [WebMethod]
        public System.Data.DataTable GetItem_BarcodeStockQty(string branchNo, string itemNo, bool stockZero, string itemBarcode, string itemColor, string itemSize, string storeNo, bool isBarcodeLossQty)
        {
            PosServiceBll psBll = new PosServiceBll();

            try
            {
                // Unlike the other table methods, this returns the BLL's table without setting
                // TableName here, so the BLL must already have named it for ASMX to serialize it.
                return psBll.GetItem_BarcodeStockQty(branchNo, itemNo, stockZero, itemBarcode, itemColor, itemSize, storeNo, isBarcodeLossQty);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                psBll = null;
            }
        }

    }
}
