/*
 * Serves the POS and IC-terminal web methods: item and stock lookups, branch and cashier checks,
 * sale and payment flows, member cards, stored value, special stored value, deposits and
 * reservations, points, coupons and coupon bags, plus memberships, online and key-account orders,
 * and wholesale and inventory sheets. Most reads forward to PosServiceDAL. Most writes are built
 * as lists of SqlCommandInfo from DAL command factories and committed together through
 * ExecuteTran. Member lookups go through QueryVip, which turns the stored residual_amt into a
 * decimal. Changes to that balance go through ChangeBalanceCmds, which reads, decodes, checks and
 * re-encodes it, sending the text it read along with the update. Replies are DataTables, entities,
 * JSON strings or WSResponse objects, depending on the web method.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using EVMETOR.ESHOP5.Domain.Common.Implement;
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Domain.Wsm.Implement;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ISHOP4.WEBSERVICE.Model;
using EVMETOR.ISHOP4.WEBSERVICE.Model.Vip;
using Newtonsoft.Json;

namespace EVMETOR.ISHOP4.WEBSERVICE
{
    /// <summary>
    /// POS 服务（PosService.asmx、ICService.asmx 等）的业务逻辑
    /// </summary>
    public class PosServiceBll
    {
        /// <summary>
        /// Data access for every read, and the source of the SqlCommandInfo factories from which
        /// writes are assembled.
        /// </summary>
        private readonly PosServiceDAL _dal = new PosServiceDAL();

        /// <summary>会员资料（储值余额的存储格式）</summary>
        private readonly EVMETOR.ISHOP4.BLL.RMVipInfoBll _vip = new EVMETOR.ISHOP4.BLL.RMVipInfoBll();

        /// <summary>储值余额列（存 RMVipInfoBll.Encrypt 后的金额）</summary>
        private const string SavColumn = "residual_amt";

        #region 商品、库存

        /// <summary>
        /// 门店商品条码库存（新版查询条件）
        /// </summary>
        public DataTable GetItem_BarcodeStockQty_New(string branchNo, string itemNo, string cashierNo, string loginBranchNo, string loginTradeType,
            string lookFranchiseStock, string itemBarcode, string itemName, string branchArea, string itemColor, string itemSize, bool stockZero,
            bool limit100, bool queryNolike, string storeNo, bool isBarcodeLossQty)
        {
            // Passes every filter through unchanged to the same DAL stock query that the other
            // lookups in this region use.
            return _dal.GetBarcodeStock(branchNo, itemNo, cashierNo, loginBranchNo, loginTradeType, lookFranchiseStock, itemBarcode, itemName,
                branchArea, itemColor, itemSize, stockZero, limit100, queryNolike, storeNo, isBarcodeLossQty);
        }

        /// <summary>
        /// 门店商品条码库存
        /// </summary>
        public DataTable GetItem_BarcodeStockQty(string branchNo, string itemNo, bool stockZero, string itemBarcode, string itemColor, string itemSize,
            string storeNo, bool isBarcodeLossQty)
        {
            // Fixed arguments narrow this older call: no cashier, login branch, trade type, name
            // or area filter, lookFranchiseStock "1", no 100-row limit, and queryNolike true. The
            // table is named because a DataTable returned from a web method needs a non-empty
            // TableName to be serialized.
            DataTable dt = _dal.GetBarcodeStock(branchNo, itemNo, "", "", "", "1", itemBarcode, "", "", itemColor, itemSize, stockZero, false, true,
                storeNo, isBarcodeLossQty);
            dt.TableName = "GetItem_BarcodeStockQty";
            return dt;
        }

        /// <summary>
        /// 今日门店商品销售数量
        /// </summary>
        public decimal GetItemDaysum(string branchNo, string itemNo)
        {
            return _dal.GetItemDaysum(branchNo, itemNo);
        }

        /// <summary>
        /// 单品库存查询：商品编码、柜组、门店、类别、品牌
        /// </summary>
        public DataTable GetStockQuery(string itemNo, string subNo, string branchNo, string clsNo, string brandNo)
        {
            return _dal.GetItemStock(itemNo, subNo, branchNo, clsNo, brandNo, "", true);
        }

        /// <summary>
        /// 单品库存查询（关键字模糊匹配商品编码、条码、名称）
        /// </summary>
        public DataTable GetStockQueryByKey(string branchNo, string keyQuery, string cashierNo, string loginBranchNo, string loginTradeType, string lookSKU)
        {
            // Tries the key three ways and stops at the first non-empty result: as item number,
            // then as barcode, then as item name. A key that matches no item number but does match
            // a barcode returns the barcode rows. An empty key runs only this first query.
            DataTable dt = _dal.GetBarcodeStock(branchNo, keyQuery, cashierNo, loginBranchNo, loginTradeType, lookSKU, "", "", "", "", "", true, true, false, "", false);
            if (dt.Rows.Count == 0 && !string.IsNullOrEmpty(keyQuery))
            {
                dt = _dal.GetBarcodeStock(branchNo, "", cashierNo, loginBranchNo, loginTradeType, lookSKU, keyQuery, "", "", "", "", true, true, false, "", false);
            }
            if (dt.Rows.Count == 0 && !string.IsNullOrEmpty(keyQuery))
            {
                dt = _dal.GetBarcodeStock(branchNo, "", cashierNo, loginBranchNo, loginTradeType, lookSKU, "", keyQuery, "", "", "", true, true, false, "", false);
            }
            return dt;
        }

        /// <summary>
        /// 单品库存查询（新版条件）
        /// </summary>
        public DataTable GetStockQueryByKeyNew(string branchNo, string itemNo, string cashierNo, string loginBranchNo, string loginTradeType, string lookSKU,
            string itemBarcode, string itemName, string branchArea, string itemColor, string itemSize, bool stockZero, bool limit100, bool isNoLike, string storeNo)
        {
            return _dal.GetBarcodeStock(branchNo, itemNo, cashierNo, loginBranchNo, loginTradeType, lookSKU, itemBarcode, itemName, branchArea, itemColor,
                itemSize, stockZero, limit100, isNoLike, storeNo, false);
        }

        /// <summary>
        /// 门店分区
        /// </summary>
        public DataTable GetBranchArea()
        {
            return _dal.GetBranchArea();
        }

        /// <summary>
        /// 门店商品库存数量
        /// </summary>
        public decimal GetItemStockQty(string branchNo, string itemNo)
        {
            return _dal.GetItemStockQty(branchNo, itemNo);
        }

        /// <summary>
        /// 门店商品条码库存数量
        /// </summary>
        public decimal GetItemBarcodeStockQty(string branchNo, string itemNo, string barcode)
        {
            return _dal.GetItemBarcodeStockQty(branchNo, itemNo, barcode);
        }

        /// <summary>
        /// 称重商品库存数量（按主商品）
        /// </summary>
        public decimal GetItemStockQtyForWeight(string branchNo, string itemNo)
        {
            // The item is first mapped to its main item with ItemConvert, so a split or weighing
            // code reads its main item's stock.
            return _dal.GetItemStockQty(branchNo, _dal.ItemConvert(itemNo));
        }

        /// <summary>
        /// 称重商品条码库存数量（按主商品）
        /// </summary>
        public decimal GetItemBarcodeStockQtyForWeight(string branchNo, string itemNo, string barcode)
        {
            return _dal.GetItemBarcodeStockQty(branchNo, _dal.ItemConvert(itemNo), barcode);
        }

        /// <summary>
        /// 商品主供应商的经营方式
        /// </summary>
        public string GetItemSupSaleWay(string branchNo, string itemNo)
        {
            return _dal.GetItemSupSaleWay(branchNo, itemNo);
        }

        /// <summary>
        /// 商品条码信息
        /// </summary>
        public DataTable GetItemBarCodeInfo(string itemNo, string itemBarCode, string branchNo, bool blEmpty)
        {
            // The last argument, false, selects the regular lookup; GetItemBarCodeInfoForWeight
            // passes true for weighing items.
            return _dal.GetItemBarCodeInfo(itemNo, itemBarCode, branchNo, blEmpty, false);
        }

        /// <summary>
        /// 称重商品条码信息
        /// </summary>
        public DataTable GetItemBarCodeInfoForWeight(string itemNo, string itemBarCode, string branchNo, bool blEmpty)
        {
            return _dal.GetItemBarCodeInfo(itemNo, itemBarCode, branchNo, blEmpty, true);
        }

        /// <summary>
        /// 拆零商品转为主商品编码
        /// </summary>
        public string ItemConvert(string itemNo)
        {
            return _dal.ItemConvert(itemNo);
        }

        /// <summary>
        /// 商品包装率
        /// </summary>
        public DataTable GetPackageRatioList(DataTable itemList)
        {
            DataTable dt = _dal.GetPackageRatioList(itemList);
            dt.TableName = "GetPackageRatioList";
            return dt;
        }

        /// <summary>
        /// 门店改售价
        /// </summary>
        public bool ChangeSalePrice(string itemNo, string branchNo, string operId, decimal oldSalePrice, decimal newSalePrice, string computerName)
        {
            // Zero is allowed. A negative price throws before anything is written.
            if (newSalePrice < 0)
                throw new Exception("售价不能小于0！");
            return _dal.ChangeSalePrice(itemNo, branchNo, operId, oldSalePrice, newSalePrice, computerName);
        }

        /// <summary>
        /// 盘点期间无条件盘盈的商品
        /// </summary>
        public DataTable GetPXItemInfo(DateTime t1, DateTime t2, string branchNo)
        {
            return _dal.GetPXItemInfo(t1, t2, branchNo);
        }

        /// <summary>
        /// 串号是否在库
        /// </summary>
        public bool IsExistItemSn(string itemNo, string itemSn)
        {
            return _dal.IsExistItemSn(itemNo, itemSn);
        }

        /// <summary>
        /// 退货串号是否为原单售出
        /// </summary>
        public bool IsExistItemSnForReturn(string itemNo, string itemSn, string returnSrcFlowNo)
        {
            return _dal.IsExistItemSnForReturn(itemNo, itemSn, returnSrcFlowNo);
        }

        /// <summary>
        /// 会员最近一次购买该商品的价格（vipNo 为卡号或卡ID）
        /// </summary>
        public decimal getLastVipPrice(string itemNo, string vipNo)
        {
            // vipNo must match a card id or card number exactly, whatever the card status. With no
            // match the price is 0; otherwise the first row's card id is used.
            DataTable dt = QueryVip(vipNo, new[] { "card_id", "card_no" }, false, false, false, "", false);
            return dt.Rows.Count == 0 ? 0 : _dal.GetLastVipPrice(itemNo, dt.Rows[0]["card_id"].ToString());
        }

        #endregion

        #region 门店、收银员、系统参数

        /// <summary>
        /// 门店有效
        /// </summary>
        public bool CheckBranch(string branchNo)
        {
            return _dal.CheckBranch(branchNo);
        }

        /// <summary>
        /// 改收银员密码：1 成功，0 失败
        /// </summary>
        public int SetCashierPwd(string cashierId, string nPwd)
        {
            // Any positive affected count maps to 1, and zero maps to 0.
            return _dal.SetCashierPwd(cashierId, nPwd) > 0 ? 1 : 0;
        }

        /// <summary>
        /// 系统参数
        /// </summary>
        public string GetSystemValue(string systemId, string strSystemValue)
        {
            return _dal.GetSystemValue(systemId, strSystemValue);
        }

        /// <summary>
        /// 各付款方式是否可用（JSON：pay_way、pay_name、valid）：pay_flag 是账务代码的种类，前台付款方式（0）未停用（acc_flag 1）的是 POS 可用的，
        /// 其他种类（非交易收入、后台付款方式、往来费用等）不可用；同一编码有几种时列一次，有前台付款方式的一种即可用
        /// </summary>
        public string GetPayMethodValidity()
        {
            // Three collections keep the codes in first-seen order, one display name per code, and
            // a running usable flag per code.
            List<string> ways = new List<string>();
            Dictionary<string, object> names = new Dictionary<string, object>();
            Dictionary<string, bool> valid = new Dictionary<string, bool>();
            foreach (DataRow row in _dal.GetPaymentInfo().Rows)
            {
                string way = row["pay_way"].ToString().Trim();
                // front is true only for pay_flag "0" together with an acc_flag other than "1".
                bool front = PosServiceDAL.Col(row, "pay_flag", "").ToString().Trim() == "0" && PosServiceDAL.Col(row, "acc_flag", "").ToString().Trim() != "1";
                // The first row of a code adds it to ways and starts it as unusable, so each code
                // appears once, in the order its first row was seen.
                if (!valid.ContainsKey(way))
                {
                    ways.Add(way);
                    valid[way] = false;
                }
                // A usable row always sets the name, overwriting an earlier one; other rows set it
                // only when no name exists yet. Example: code "01" first with pay_flag "1" and
                // name A, then pay_flag "0", acc_flag "0" and name B, gives one entry "01" with
                // name B and valid true.
                if (front || !names.ContainsKey(way))
                    names[way] = PosServiceDAL.Col(row, "pay_name", "");
                // OR keeps a code usable once any of its rows is. Code "02", whose only row has
                // acc_flag "1", stays false and keeps that row's name.
                valid[way] |= front;
            }
            // Serialized as an array of objects with pay_way, pay_name and valid, in first-seen
            // order.
            return JsonConvert.SerializeObject(ways.Select(w => new { pay_way = w, pay_name = names[w], valid = valid[w] }).ToList());
        }

        /// <summary>
        /// 期间内每日销售金额和单数（日期 yyyy-MM-dd）
        /// </summary>
        public DataTable GetHistorySaleAmtAndSaleCount(string startDate, string endDate)
        {
            // Dates are parsed with Convert.ToDateTime under the current culture. Unparseable text
            // throws FormatException, and a null string becomes DateTime.MinValue.
            return _dal.GetHistorySaleAmtAndSaleCount(Convert.ToDateTime(startDate), Convert.ToDateTime(endDate));
        }

        /// <summary>
        /// 线上平台的门店编码
        /// </summary>
        public string GetLineBranchNo(string businessType, string offlineBranchNo)
        {
            return _dal.GetLineBranchNo(businessType, offlineBranchNo);
        }

        /// <summary>
        /// 电视屏打印内容（JSON）
        /// </summary>
        public string GetDYPrintInfo(string sheetNo)
        {
            return JsonConvert.SerializeObject(_dal.GetSheetPrint(sheetNo));
        }

        /// <summary>
        /// 收银员最后结算时间
        /// </summary>
        public DateTime GetLastPosAccountTime(string branchNo, string posNo, string cashierId)
        {
            return _dal.GetLastPosAccountTime(branchNo, posNo, cashierId);
        }

        /// <summary>
        /// 保存 POS 结算
        /// </summary>
        public void InsertPosAccount(t_rm_pos_account account)
        {
            // A null account, or a blank branch or operator, throws before anything is written;
            // pos_id is not checked.
            if (account == null || string.IsNullOrEmpty(account.branch_no) || string.IsNullOrEmpty(account.oper_id))
                throw new Exception("结算的门店和收银员不能为空！");
            // A missing end_date is filled with the server's current time.
            _dal.InsertPosAccount(account.branch_no, account.pos_id, account.oper_id, account.start_date, account.end_date ?? DateTime.Now, account.sale_amt,
                account.cash_amt, account.real_amt, account.bill_count, account.memo);
        }

        /// <summary>
        /// 收银员期间内收款
        /// </summary>
        public DataSet GetPayCash(string branchNo, string cashierId, DateTime dtFrom, DateTime dtTo)
        {
            return _dal.GetPayCash(branchNo, cashierId, dtFrom, dtTo);
        }

        #endregion

        #region 销售、付款流水

        /// <summary>
        /// 单据销售金额
        /// </summary>
        public decimal GetBillSaleAmt(string branchNo, string flowNo)
        {
            return _dal.GetBillSaleAmt(branchNo, flowNo);
        }

        /// <summary>
        /// 相邻历史单号
        /// </summary>
        public string GetHistoryFlowNo(bool bMaxOrMin, string branchNo, string posId, string flowNo)
        {
            return _dal.GetHistoryFlowNo(bMaxOrMin, branchNo, posId, flowNo);
        }

        /// <summary>
        /// 付款流水
        /// </summary>
        public DataTable GetPayFlow(string flowNo)
        {
            return _dal.GetPayFlow("", flowNo);
        }

        /// <summary>
        /// 销售流水
        /// </summary>
        public DataTable GetSaleFlow(string flowNo)
        {
            return _dal.GetSaleFlow("", flowNo);
        }

        /// <summary>
        /// 门店单据销售流水（打印用）
        /// </summary>
        public DataTable GetListSaleFlow(string storeNo, string flowNo)
        {
            return _dal.GetSaleFlow(storeNo, flowNo);
        }

        /// <summary>
        /// 门店单据付款流水（打印用）
        /// </summary>
        public DataTable GetListPayFlow(string storeNo, string flowNo)
        {
            return _dal.GetPayFlow(storeNo, flowNo);
        }

        /// <summary>
        /// 门店单据销售流水
        /// </summary>
        public DataTable GetSaleFlowInfo(string branchNo, string flowNo)
        {
            DataTable dt = _dal.GetSaleFlow(branchNo, flowNo);
            dt.TableName = "GetSaleFlowInfo";
            return dt;
        }

        /// <summary>
        /// 门店单据付款明细
        /// </summary>
        public DataTable GetPayFlowDetails(string branchNo, string flowNo)
        {
            DataTable dt = _dal.GetPayFlow(branchNo, flowNo);
            dt.TableName = "GetPayFlowDetails";
            return dt;
        }

        /// <summary>
        /// 机构批发销售流水
        /// </summary>
        public DataTable GetGZSaleFlow(string flowNos)
        {
            return _dal.GetSaleFlows(flowNos);
        }

        /// <summary>
        /// 聚合支付流水号是否已存在
        /// </summary>
        public bool IsExistEvmetorPayFlowNo(string value)
        {
            return _dal.IsExistPayFlowNo(value);
        }

        /// <summary>
        /// 破损件销售单
        /// </summary>
        public DataTable GetPdjSaleflow(string branchNo, string number)
        {
            DataTable dt = _dal.GetPdjSaleflow(branchNo, number);
            dt.TableName = "GetPdjSaleflow";
            return dt;
        }

        /// <summary>
        /// 破损件已处理
        /// </summary>
        public bool UpdatePdjSaleflowFlag(string branchNo, List<string> flowNoList)
        {
            return _dal.UpdatePdjSaleflowFlag(branchNo, flowNoList);
        }

        /// <summary>
        /// 保存非交易收支
        /// </summary>
        public bool SaveFJYBill(DataTable dt)
        {
            // A null or empty table returns false without touching the database. Otherwise each
            // row becomes one insert, and all of them commit or fail together.
            if (dt == null || dt.Rows.Count == 0)
                return false;
            List<SqlCommandInfo> cmds = new List<SqlCommandInfo>();
            foreach (DataRow row in dt.Rows) cmds.Add(_dal.InsertFjyCmd(row));
            return _dal.ExecuteTran(cmds);
        }

        /// <summary>
        /// 门店库存按销售行增减：isJC（寄存出库）为减，否则为加
        /// </summary>
        public bool SavePosJcItemStock(DataTable dtSale, bool isJC)
        {
            if (dtSale == null || dtSale.Rows.Count == 0)
                return false;
            List<SqlCommandInfo> cmds = new List<SqlCommandInfo>();
            foreach (DataRow row in dtSale.Rows)
            {
                // With isJC true, a row of 3 becomes -3; otherwise it stays +3. A missing
                // sale_qnty passes the default 0.
                decimal qty = Convert.ToDecimal(PosServiceDAL.Col(row, "sale_qnty", 0));
                // A row can yield several stock commands, and all of them join the one transaction
                // below.
                cmds.AddRange(_dal.ChangeStockCmds(PosServiceDAL.Col(row, "branch_no", "").ToString(), PosServiceDAL.Col(row, "item_no", "").ToString(), isJC ? -qty : qty));
            }
            return _dal.ExecuteTran(cmds);
        }

        #endregion

        #region 会员

        /// <summary>
        /// Shared search-column sets for QueryVip; nothing here modifies them.
        /// </summary>
        private static readonly string[] CardIdOrNo = { "card_id", "card_no" };
        private static readonly string[] OtherFields = { "mobile", "vip_name" };

        /// <summary>
        /// 会员查询（见 PosServiceDAL.QueryVip），储值余额列 residual_amt 由存储格式换为金额
        /// </summary>
        private DataTable QueryVip(string key, string[] fields, bool like, bool onlyNormal, bool byArea, string branchNo, bool onlySav)
        {
            // The DAL result must include residual_amt, since its column object is used below.
            DataTable dt = _dal.QueryVip(key, fields, like, onlyNormal, byArea, branchNo, onlySav);
            DataColumn stored = dt.Columns[SavColumn];
            // A new decimal column is filled from the decoded text and moved to the old column's
            // position. The old column is then removed and its name taken over, so callers see the
            // same column order with residual_amt as a number.
            DataColumn amount = dt.Columns.Add(SavColumn + "_dec", typeof(decimal));
            foreach (DataRow row in dt.Rows) row[amount] = _vip.Decrypt(row[stored].ToString());
            amount.SetOrdinal(stored.Ordinal);
            dt.Columns.Remove(stored);
            amount.ColumnName = SavColumn;
            // AcceptChanges marks the filled rows as unchanged, so the decoded values are not
            // reported as edits when the table is serialized or merged.
            dt.AcceptChanges();
            return dt;
        }

        /// <summary>
        /// 取一张卡（按卡ID或卡号），没有时为 null
        /// </summary>
        private DataRow FindCard(string cardId, string cardNo)
        {
            // A non-empty cardId wins over cardNo. Either value is matched exactly against both
            // card_id and card_no, whatever the status, and only the first of several matches is
            // used.
            DataTable dt = QueryVip(string.IsNullOrEmpty(cardId) ? cardNo : cardId, CardIdOrNo, false, false, false, "", false);
            return dt.Rows.Count == 0 ? null : dt.Rows[0];
        }

        private static string CardId(DataRow card)
        {
            return card["card_id"].ToString().Trim();
        }

        /// <summary>
        /// likeRange 为匹配列（逗号分隔：card_no、mobile、vip_name、card_id 或 1 卡号、2 手机、3 姓名），为空时卡号与手机
        /// </summary>
        private static string[] LikeFields(string likeRange)
        {
            List<string> fields = new List<string>();
            // Commas and semicolons both separate entries, and unknown tokens are dropped. "1,3"
            // gives card_no and vip_name. "mobile;2" gives just mobile after Distinct. "x" or an
            // empty value falls back to card_no and mobile.
            foreach (string s in (likeRange ?? "").Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                switch (s.Trim())
                {
                    case "1": case "card_no": fields.Add("card_no"); break;
                    case "2": case "mobile": fields.Add("mobile"); break;
                    case "3": case "vip_name": fields.Add("vip_name"); break;
                    case "card_id": fields.Add("card_id"); break;
                }
            }
            return fields.Count == 0 ? new[] { "card_no", "mobile" } : fields.Distinct().ToArray();
        }

        /// <summary>
        /// 卡号对应的会员数（isSav 只算储值卡）
        /// </summary>
        public int CheckVipExistByCardNo(string cardNo, bool isSav)
        {
            // Counts matching rows, so a card number held by several rows can give more than 1.
            return QueryVip(cardNo, new[] { "card_no" }, false, false, false, "", isSav).Rows.Count;
        }

        /// <summary>
        /// 手机或姓名对应的会员数（isSav 只算储值卡）
        /// </summary>
        public int CheckVipExistByOther(string strInput, bool isSav)
        {
            return QueryVip(strInput, OtherFields, false, false, false, "", isSav).Rows.Count;
        }

        /// <summary>
        /// 手机或姓名对应的唯一会员卡ID；没有或不止一张时为空
        /// </summary>
        public string GetVipIDByOther(string strInput, bool isSav)
        {
            DataTable dt = QueryVip(strInput, OtherFields, false, false, false, "", isSav);
            // Only an exact single match returns an id, so an ambiguous phone or name gives the
            // same empty answer as no match.
            return dt.Rows.Count == 1 ? CardId(dt.Rows[0]) : "";
        }

        /// <summary>
        /// 按卡号查会员
        /// </summary>
        public DataTable GetVipListByCardNo(string cardNo)
        {
            return QueryVip(cardNo, new[] { "card_no" }, false, false, false, "", false);
        }

        /// <summary>
        /// 按手机或姓名查会员
        /// </summary>
        public DataTable GetVipListByOther(string strInput, bool isSav)
        {
            return QueryVip(strInput, OtherFields, false, false, false, "", isSav);
        }

        /// <summary>
        /// 卡类型
        /// </summary>
        public DataTable GetVipTypeInfo(string strNo)
        {
            return _dal.GetVipType(strNo);
        }

        /// <summary>
        /// 按卡号查会员：是否储值卡（sav_flag）及卡余额（residual_amt）
        /// </summary>
        public DataTable GetVipSaveListByCardNo(string cardNo)
        {
            return QueryVip(cardNo, new[] { "card_no" }, false, false, false, "", false);
        }

        /// <summary>
        /// POS 本地查会员（卡号或卡ID）
        /// </summary>
        public DataTable GetVipCardInfo(string cardNo)
        {
            return QueryVip(cardNo, CardIdOrNo, false, false, false, "", false);
        }

        /// <summary>
        /// 其他方式查会员：type 1 手机，2 姓名，其他为手机或姓名
        /// </summary>
        public DataTable GetVipCardInfoByOthers(string whereVar, int type)
        {
            // Any type other than 1 or 2 searches phone and name together.
            string[] fields = type == 1 ? new[] { "mobile" } : type == 2 ? new[] { "vip_name" } : OtherFields;
            return QueryVip(whereVar, fields, false, false, false, "", false);
        }

        private static t_rm_vip_info ToVip(DataRow row)
        {
            // A missing card maps to null, so FindCard's result can be passed straight in.
            if (row == null) return null;
            // residual_amt is already a decimal here because the row came through QueryVip.
            return new t_rm_vip_info
            {
                card_id = CardId(row),
                card_no = PosServiceDAL.Col(row, "card_no", "").ToString().Trim(),
                card_type = PosServiceDAL.Col(row, "card_type", "").ToString().Trim(),
                vip_name = PosServiceDAL.Col(row, "vip_name", "").ToString(),
                vip_sex = PosServiceDAL.Col(row, "vip_sex", "").ToString(),
                mobile = PosServiceDAL.Col(row, "mobile", "").ToString(),
                card_status = PosServiceDAL.Col(row, "card_status", "0").ToString(),
                branch_no = PosServiceDAL.Col(row, "branch_no", "").ToString(),
                residual_amt = Convert.ToDecimal(PosServiceDAL.Col(row, "residual_amt", 0)),
                vip_acc = Convert.ToDecimal(PosServiceDAL.Col(row, "vip_acc", 0)),
                consume_amt = Convert.ToDecimal(PosServiceDAL.Col(row, "consume_amt", 0)),
                birthday = (DateTime?)PosServiceDAL.Col(row, "birthday"),
                end_date = (DateTime?)PosServiceDAL.Col(row, "end_date"),
                oper_date = (DateTime?)PosServiceDAL.Col(row, "oper_date")
            };
        }

        /// <summary>
        /// 会员资料（卡号或卡ID）
        /// </summary>
        public t_rm_vip_info GetVipCardData(string cardNo, string vipAccDctType)
        {
            // The empty cardId makes FindCard use cardNo, which is matched against card number and
            // card id alike.
            return ToVip(FindCard("", cardNo));
        }

        /// <summary>
        /// 会员资料（卡号或卡ID）
        /// </summary>
        public t_rm_vip_info GetVipInfo(string cardNo)
        {
            return ToVip(FindCard("", cardNo));
        }

        /// <summary>
        /// 卡类型可用
        /// </summary>
        public bool CheckVipTypeIsValid(string typeId, bool isManageByArea, string branchNo)
        {
            return _dal.CheckVipTypeIsValid(typeId, isManageByArea, branchNo);
        }

        /// <summary>
        /// 卡的类型可用
        /// </summary>
        public bool CheckVipTypeIsValidByCardId(string cardId, bool isManageByArea, string branchNo)
        {
            // The card's type is read first, then checked by the same rule as CheckVipTypeIsValid.
            return _dal.CheckVipTypeIsValid(_dal.GetCardType(cardId), isManageByArea, branchNo);
        }

        /// <summary>
        /// 会员卡列表：IsLike 时按 likeRange 的列模糊匹配；isAll 含停用卡；isManageByArea 只要门店可用的卡类型；vipFlag 1 只要储值卡
        /// </summary>
        public DataTable GetListVipCard(string cardNo, bool isManageByArea, int vipFlag, string vipAccDctType, string branchNo, bool IsLike, string likeRange,
            bool isAll = false, bool isPosAllDisByVip = false)
        {
            // Without IsLike, the value is matched exactly against card_no and card_id. With it,
            // the value is matched against the columns LikeFields reads from likeRange.
            string[] fields = IsLike ? LikeFields(likeRange) : new[] { "card_no", "card_id" };
            // isAll false limits the list to normal cards, and vipFlag 1 limits it to stored-value
            // cards.
            return QueryVip(cardNo, fields, IsLike, !isAll, isManageByArea, branchNo, vipFlag == 1);
        }

        /// <summary>
        /// 会员卡列表（含各状态的卡）
        /// </summary>
        public DataTable GetListVipCard(string cardNo, int vipFlag, string vipAccDctType, string branchNo, bool IsLike, string likeRange)
        {
            // The same list with isAll true and no area check.
            return GetListVipCard(cardNo, false, vipFlag, vipAccDctType, branchNo, IsLike, likeRange, true);
        }

        /// <summary>
        /// 激活卡：未激活（card_status=2）的卡改为正常
        /// </summary>
        public bool AliveVipCard(string cardNo, string saleId, ref string message)
        {
            DataRow card = FindCard("", cardNo);
            if (card == null)
            {
                message = "卡号不存在！";
                return false;
            }
            // Only status "2" can be activated. Any other status, including normal, is refused
            // with a message.
            if (card["card_status"].ToString() != "2")
            {
                message = "该卡不是未激活的卡！";
                return false;
            }
            message = "卡激活成功！";
            // The card number is taken from the found row, so a card id given as cardNo still
            // updates the right card.
            return _dal.AliveVipCard(card["card_no"].ToString(), saleId);
        }

        /// <summary>
        /// 一张正常的会员卡（按卡ID）
        /// </summary>
        public DataTable GetSingleVipCard(string cardId, bool isManageByArea, int vipFlag, string vipAccDctType, string branchNo)
        {
            return QueryVip(cardId, new[] { "card_id" }, false, true, isManageByArea, branchNo, vipFlag == 1);
        }

        /// <summary>
        /// 一张会员卡（按卡ID，含各状态）
        /// </summary>
        public DataTable GetSingleAllVipCard(string cardId, bool isManageByArea, int vipFlag, string vipAccDctType, string branchNo)
        {
            return QueryVip(cardId, new[] { "card_id" }, false, false, isManageByArea, branchNo, vipFlag == 1);
        }

        /// <summary>
        /// 一张会员卡（cardNo 为 true 时 cardId 是卡号，含各状态）
        /// </summary>
        public DataTable GetSingleAllVipCardOther(string cardId, bool isManageByArea, int vipFlag, string vipAccDctType, string branchNo, bool cardNo)
        {
            return QueryVip(cardId, new[] { cardNo ? "card_no" : "card_id" }, false, false, isManageByArea, branchNo, vipFlag == 1);
        }

        /// <summary>
        /// 一张正常的会员卡（cardNo 为 true 时 cardId 是卡号）
        /// </summary>
        public DataTable GetSingleVipCardOther(string cardId, bool isManageByArea, string vipAccDctType, string branchNo, bool cardNo)
        {
            return QueryVip(cardId, new[] { cardNo ? "card_no" : "card_id" }, false, true, isManageByArea, branchNo, false);
        }

        /// <summary>
        /// 卡类型的类别折扣
        /// </summary>
        public DataTable GetVipTypeClsDiscount(string vipType)
        {
            return _dal.GetVipTypeClsDiscount(vipType);
        }

        /// <summary>
        /// 会员调理资料
        /// </summary>
        public DataTable GetListVipHealthInfo(string cardId)
        {
            return _dal.GetVipHealthInfo(cardId);
        }

        /// <summary>
        /// 改卡密码：校验旧密码
        /// </summary>
        public bool SavCardUpdatePass(string cardNo, string cardId, string oldPass, string newPass, ref string mess)
        {
            // Existence is checked first so that a missing card gets its own message. The DAL
            // update then both checks the old password and writes, and any failure there is
            // reported as a wrong old password.
            if (FindCard(cardId, cardNo) == null)
            {
                mess = "会员卡不存在！";
                return false;
            }
            if (!_dal.UpdateCardPass(cardId, cardNo, oldPass, newPass))
            {
                mess = "原密码错误！";
                return false;
            }
            mess = "密码修改成功！";
            return true;
        }

        /// <summary>
        /// 会员最近三次消费
        /// </summary>
        public DataTable GetVipSaleOfThree(string cardId)
        {
            return _dal.GetVipSaleOfThree(cardId);
        }

        /// <summary>
        /// 上传会员生日计划流水
        /// </summary>
        public bool UploadVipBirthdayPlanFlow(DataTable dtFlow)
        {
            // Null or empty input returns false. Otherwise there is one insert per row, all in one
            // transaction.
            if (dtFlow == null || dtFlow.Rows.Count == 0)
                return false;
            List<SqlCommandInfo> cmds = new List<SqlCommandInfo>();
            foreach (DataRow row in dtFlow.Rows) cmds.Add(_dal.InsertBirthdayPlanFlowCmd(row));
            return _dal.ExecuteTran(cmds);
        }

        /// <summary>
        /// 会员今年是否已享受生日折扣
        /// </summary>
        public bool IsTheMembersEnjoyedABirthdayDiscount(string vipCardId)
        {
            return _dal.HasBirthdayPlanFlow(vipCardId);
        }

        /// <summary>
        /// 人脸 ID 是否已绑定会员
        /// </summary>
        public bool IsExistJsfID(string jsfId, bool iswx)
        {
            // True when the face id is bound to any card.
            return _dal.GetCardIdByFaceId(jsfId, iswx) != "";
        }

        /// <summary>
        /// 人脸 ID 绑定的卡ID，未绑定为空
        /// </summary>
        public string GetCardIdByJsfID(string jsfId, bool iswx)
        {
            return _dal.GetCardIdByFaceId(jsfId, iswx);
        }

        /// <summary>
        /// 绑定或解绑人脸 ID；已绑定其他卡的不能再绑
        /// </summary>
        public bool BindFaceId(string cardId, string faceId, bool isBind, bool iswx)
        {
            if (isBind)
            {
                // Binding is refused only when the face id is already on another card. Rebinding
                // to the same card passes, and unbinding sends null without this check.
                string bound = _dal.GetCardIdByFaceId(faceId, iswx);
                if (bound != "" && bound != cardId)
                    return false;
            }
            return _dal.BindFaceId(cardId, isBind ? faceId : null, iswx);
        }

        /// <summary>
        /// 办卡有礼：办卡当天发的券
        /// </summary>
        public DataTable GetNewCardSendCouponInfo(string cardId)
        {
            return _dal.GetNewCardCerts(cardId);
        }

        /// <summary>
        /// 会员消费流水（日期 yyyy-MM-dd）
        /// </summary>
        public DataTable GetVipBillFlows(string cardId, bool isLike, string likeRange, bool isManageByArea, string branchNo, string startDate, string endDate)
        {
            // With area management off an empty branch is sent, so flows from every branch are
            // returned. Dates are parsed as in GetHistorySaleAmtAndSaleCount and throw on bad
            // text.
            return _dal.GetVipBillFlows(cardId, isLike, isManageByArea ? branchNo : "", Convert.ToDateTime(startDate), Convert.ToDateTime(endDate));
        }

        /// <summary>
        /// 记下会员卡变更差额的付款方式
        /// </summary>
        public bool UpdateVipChangeAmt(string payWay, string cardId, decimal payAmt)
        {
            return _dal.InsertVipChangePay(payWay, cardId, payAmt);
        }

        /// <summary>
        /// 卡储值余额
        /// </summary>
        public decimal GetResidualAmtByVip(string cardId)
        {
            // Takes the decoding path because SavColumn is passed.
            return GetBalance(SavColumn, cardId);
        }

        /// <summary>
        /// 更新会员消费：当前积分改为 remainAcc（增减计入累计或已扣积分，见 PosServiceDAL.ChangeAccCmds），累计消费加 decNum，并记积分流水
        /// </summary>
        public bool UpdateVipInfo(string cardId, string cardNo, string cardType, decimal remainAcc, decimal decNum, string branchNo, string operId, string memo, string flowNo)
        {
            DataRow card = FindCard(cardId, cardNo);
            if (card == null)
                return false;
            // remainAcc is the target balance, not a delta. Card points of 100 with remainAcc 80
            // give a change of -20; 100 with 130 give +30.
            decimal change = remainAcc - Convert.ToDecimal(card["vip_acc"]);
            // The consumption update is always included, even when decNum is 0.
            List<SqlCommandInfo> cmds = new List<SqlCommandInfo> { _dal.UpdateVipConsumeCmd(CardId(card), decNum) };
            // No point commands are added when the points do not change.
            if (change != 0)
                cmds.AddRange(_dal.ChangeAccCmds(CardId(card), branchNo, flowNo, operId, "S", change, memo));
            return _dal.ExecuteTran(cmds);
        }

        #endregion

        #region 储值

        /// <summary>
        /// 卡的余额：储值 residual_amt 由存储格式解出金额，其他余额列为数值
        /// </summary>
        private decimal GetBalance(string column, string cardId)
        {
            // Only residual_amt is stored encoded; the DAL reads other balance columns as plain
            // numbers.
            return column == SavColumn ? _vip.Decrypt(_dal.GetResidualAmt(cardId)) : _dal.GetBalance(column, cardId);
        }

        /// <summary>
        /// 余额列变动并记储值流水的语句。储值 residual_amt 在此读出解码，加上 amount 与 sendAmt 后编码写回（余额仍为读出的值时才影响行），
        /// 余额加 amount（与为负的 sendAmt）后为负时返回 null；其他余额列见 PosServiceDAL.ChangeBalanceCmds
        /// </summary>
        private List<SqlCommandInfo> ChangeBalanceCmds(string column, string cardId, string branchNo, string flowNo, string operId, string operType,
            decimal amount, decimal sendAmt, decimal payAmt, string payWay, string memo)
        {
            // Any other column uses the DAL's own commands and checks.
            if (column != SavColumn)
                return _dal.ChangeBalanceCmds(column, cardId, branchNo, flowNo, operId, operType, amount, sendAmt, payAmt, payWay, memo).ToList();
            // The balance is read again here rather than taken from the row the caller found. The
            // raw text is kept so it goes back to the DAL with the update.
            string stored = _dal.GetResidualAmt(cardId);
            decimal balance = _vip.Decrypt(stored);
            // A negative sendAmt counts toward the check, but a positive one does not. Balance 50
            // with amount -60 gives -10, so null is returned. Balance 50 with amount -30 and
            // sendAmt -30 also gives -10 and null. Balance 0 with amount 100 and sendAmt 20
            // passes.
            if (balance + amount + Math.Min(sendAmt, 0) < 0)
                return null;
            // The new balance includes sendAmt either way, so the last example ends at 120, which
            // is encoded as text before it is written.
            decimal remain = balance + amount + sendAmt;
            // remain is passed both encoded and as a number, together with the stored text read
            // above.
            return _dal.ChangeResidualCmds(cardId, stored, _vip.Encrypt(remain.ToString()), remain, branchNo, flowNo, operId, operType, amount, sendAmt,
                payAmt, payWay, memo).ToList();
        }

        /// <summary>
        /// 执行一组命令（一个事务）；cmds 为 null（余额不足）时不执行，返回 false
        /// </summary>
        private bool Execute(List<SqlCommandInfo> cmds)
        {
            // A null list from ChangeBalanceCmds short-circuits to false without a database call,
            // so callers handle a failed check and a failed transaction the same way.
            return cmds != null && _dal.ExecuteTran(cmds);
        }

        /// <summary>
        /// 储值卡可以动账：卡存在、正常；按地区管理时卡类型在该门店可用。不可时 mess 为原因，返回 null
        /// </summary>
        private DataRow CheckSavCard(string branchNo, bool isManageByArea, string cardId, string cardNo, ref string mess)
        {
            // Checks run in order: existence, then status "0" (normal), then, only with area
            // management, whether the card type may be used in branchNo. The first failure sets
            // mess and returns null.
            DataRow card = FindCard(cardId, cardNo);
            if (card == null)
            {
                mess = "会员卡不存在！";
                return null;
            }
            if (card["card_status"].ToString() != "0")
            {
                mess = "会员卡不是正常状态，不能使用！";
                return null;
            }
            if (isManageByArea && !_dal.CheckVipTypeIsValid(card["card_type"].ToString(), true, branchNo))
            {
                mess = "该卡类型不能在本门店使用！";
                return null;
            }
            return card;
        }

        /// <summary>
        /// 储值扣款：校验卡、密码、金额与余额，扣款并记储值流水；dtTendVipInfo 有行时一并记会员寄存。
        /// 返回 1 成功，0 失败（原因在 mess）；练习模式（bIsStudy）只校验不扣款
        /// </summary>
        public decimal SavCardPlusAmt(string branchNo, bool isManageByArea, string cardId, string cardNo, string password, decimal payAmt, bool bPayNeedPass,
            string flowNo, string cashierNo, bool bIsStudy, DataTable dtTendVipInfo, string payCardNum, ref string mess)
        {
            // Checks run in order: card, amount, password, balance, then practice mode. Practice
            // mode returns 1 only after every check has passed, so it meets the same refusals a
            // real deduction would.
            DataRow card = CheckSavCard(branchNo, isManageByArea, cardId, cardNo, ref mess);
            if (card == null)
                return 0;
            if (payAmt <= 0)
            {
                mess = "扣款金额必须大于0！";
                return 0;
            }
            // The password is checked only when bPayNeedPass is true; a null password compares as
            // an empty string.
            if (bPayNeedPass && _dal.GetCardPass(CardId(card)) != (password ?? ""))
            {
                mess = "卡密码错误！";
                return 0;
            }
            // This early balance check uses the row read by FindCard. ChangeBalanceCmds reads and
            // checks the balance again when it builds the update.
            decimal balance = Convert.ToDecimal(card["residual_amt"]);
            if (balance < payAmt)
            {
                mess = string.Format("卡余额不足！余额：{0:0.00}", balance);
                return 0;
            }
            if (bIsStudy)
            {
                mess = "练习模式，未扣款。";
                return 1;
            }
            // Recorded as operation "P" with pay way "SAV", payAmt as the paid amount, and
            // payCardNum as the memo.
            List<SqlCommandInfo> cmds = ChangeBalanceCmds(SavColumn, CardId(card), branchNo, flowNo, cashierNo, "P", -payAmt, 0, payAmt, "SAV", payCardNum);
            // Deposit rows are added to the same transaction, so they are written only if the
            // deduction is.
            if (cmds != null && dtTendVipInfo != null)
                foreach (DataRow row in dtTendVipInfo.Rows) cmds.Add(_dal.InsertTendCmd(CardId(card), card["card_no"].ToString(), branchNo, flowNo, row, cashierNo));
            // A null list and a failed transaction both end here, and both are reported as
            // insufficient balance.
            if (!Execute(cmds))
            {
                mess = "卡余额不足！";
                return 0;
            }
            // The balance shown in the message is read again after the commit.
            mess = string.Format("扣款成功！余额：{0:0.00}", GetBalance(SavColumn, CardId(card)));
            return 1;
        }

        /// <summary>
        /// 储值充值：返回 1 成功，0 失败（原因在 mess）
        /// </summary>
        public decimal SavCardAddAmt(string branchNo, bool isManageByArea, string cardId, string cardNo, decimal addAmt, string flowNo, string cashierNo, int oriPayNum,
            bool bIsStudy, string payCardNum, DataTable dtTendVipInfo, ref string mess)
        {
            // A recharge is AddSav with operation "CZ".
            return AddSav(branchNo, isManageByArea, cardId, cardNo, addAmt, flowNo, cashierNo, bIsStudy, dtTendVipInfo, "CZ", ref mess);
        }

        /// <summary>
        /// 会员消费退货：原付金额退回卡余额。返回 1 成功，0 失败
        /// </summary>
        public decimal SavCardRerutnAddAmt(string branchNo, bool isManageByArea, string cardId, string cardNo, decimal addAmt, string flowNo, string cashierNo,
            bool bIsStudy, DataTable dtTendVipInfo, string payCardNum, ref string mess)
        {
            // A return goes through the same checks and write as a recharge, but is recorded as
            // operation "R".
            return AddSav(branchNo, isManageByArea, cardId, cardNo, addAmt, flowNo, cashierNo, bIsStudy, dtTendVipInfo, "R", ref mess);
        }

        private decimal AddSav(string branchNo, bool isManageByArea, string cardId, string cardNo, decimal addAmt, string flowNo, string cashierNo, bool bIsStudy,
            DataTable dtTendVipInfo, string operType, ref string mess)
        {
            // The same card checks as deductions, then a positive amount. No password is needed to
            // add money.
            DataRow card = CheckSavCard(branchNo, isManageByArea, cardId, cardNo, ref mess);
            if (card == null)
                return 0;
            if (addAmt <= 0)
            {
                mess = "金额必须大于0！";
                return 0;
            }
            // Practice mode stops after the checks and reports success without writing.
            if (bIsStudy)
            {
                mess = "练习模式，未入账。";
                return 1;
            }
            // The amount is added with no gift, no paid amount and no pay way; deposit rows join
            // the same transaction.
            List<SqlCommandInfo> cmds = ChangeBalanceCmds(SavColumn, CardId(card), branchNo, flowNo, cashierNo, operType, addAmt, 0, 0, "", "");
            if (cmds != null && dtTendVipInfo != null)
                foreach (DataRow row in dtTendVipInfo.Rows) cmds.Add(_dal.InsertTendCmd(CardId(card), card["card_no"].ToString(), branchNo, flowNo, row, cashierNo));
            if (!Execute(cmds))
            {
                // 余额在读出后被同时的另一笔改过（或卡已不在）：本笔未入账
                mess = "卡余额已变动，未入账，请重试！";
                return 0;
            }
            mess = string.Format("成功！余额：{0:0.00}", GetBalance(SavColumn, CardId(card)));
            return 1;
        }

        /// <summary>
        /// 单据的储值扣款合计是否等于 payAmt（payList 为付款卡号，逗号分隔）
        /// </summary>
        public bool CheckSavPay(string flowNo, string payList, decimal payAmt)
        {
            // Decimal equality ignores scale, so 100.00 equals 100, but a difference of one cent
            // fails.
            return _dal.GetFlowSavPay(flowNo, payList) == payAmt;
        }

        /// <summary>
        /// 本次消费可积分金额：dtSale 中可积分商品（vip_acc_flag 不为 0）的金额；isStore 为 false 时扣掉 dtPay 中的储值付款
        /// </summary>
        public decimal GetVipCurConsumeAcc(DataTable dtSale, DataTable dtPay, bool isStore)
        {
            decimal acc = 0;
            // A row counts unless vip_acc_flag reads "0"; "1" is the default passed for a missing
            // value.
            foreach (DataRow row in dtSale.Rows)
            {
                if (PosServiceDAL.Col(row, "vip_acc_flag", "1").ToString() != "0")
                    acc += Convert.ToDecimal(PosServiceDAL.Col(row, "sale_money", 0));
            }
            // With isStore false, stored-value payments do not earn points. Sales of 30 (flag 1)
            // and 20 (flag 0) with a SAV payment of 10 give 20. A SAV payment of 40 would give
            // -10, which is returned as 0.
            if (!isStore && dtPay != null)
            {
                foreach (DataRow row in dtPay.Rows)
                {
                    if (PosServiceDAL.Col(row, "pay_way", "").ToString().Trim() == "SAV")
                        acc -= Convert.ToDecimal(PosServiceDAL.Col(row, "pay_amount", 0));
                }
            }
            return acc < 0 ? 0 : acc;
        }

        /// <summary>
        /// 会员购买寄存商品收费：记会员寄存
        /// </summary>
        public bool SVPPay(string branchNo, string flowNo, string cashierNo, string saleMan, string cardId, string cardNo, DataTable dtTendVipInfo)
        {
            // With nothing to record it returns false. Otherwise there is one deposit insert per
            // row, all in one transaction.
            if (dtTendVipInfo == null || dtTendVipInfo.Rows.Count == 0)
                return false;
            List<SqlCommandInfo> cmds = new List<SqlCommandInfo>();
            foreach (DataRow row in dtTendVipInfo.Rows) cmds.Add(_dal.InsertTendCmd(cardId, cardNo, branchNo, flowNo, row, cashierNo));
            return _dal.ExecuteTran(cmds);
        }

        /// <summary>
        /// 记一条会员付款流水
        /// </summary>
        public bool InTendVipPayFlow(string branchNo, string cashierNo, string shiftNumber, string flowNo, string cardId, string cardNo, string payWay,
            decimal payAmt, string checkdata)
        {
            // The new payment row takes the next number after the rows already on the flow, with
            // sell way "A".
            return _dal.ExecuteTran(new List<SqlCommandInfo> { _dal.InsertPayFlowCmd(flowNo, _dal.GetPayFlowCount(flowNo) + 1, branchNo, payWay, payAmt, "A", cardNo, cardId, cashierNo, "") });
        }

        /// <summary>
        /// 现金充值（含赠送金额、赠送积分、升级卡类型）：储值加 addAmt + sendAmt，积分加 addAcc，记储值流水（实收 payAmt、付款方式 payType）
        /// </summary>
        private bool RechargeByRMB(string storeNo, string cashierNo, string sheetNo, string cardId, string cardNo, decimal addAmt, decimal addAcc, decimal payAmt,
            string payType, decimal sendAmt, string memo, string cardType)
        {
            // A missing card or a non-positive amount returns false before the balance is read.
            DataRow card = FindCard(cardId, cardNo);
            if (card == null || addAmt <= 0)
                return false;
            // Recorded as "CZ". A positive sendAmt is added to the balance on top of addAmt, while
            // payAmt and payType describe what was collected.
            List<SqlCommandInfo> cmds = ChangeBalanceCmds(SavColumn, CardId(card), storeNo, sheetNo, cashierNo, "CZ", addAmt, sendAmt, payAmt, payType, memo);
            if (cmds == null)
                return false;
            // Gift points and a type upgrade join the same transaction, so they apply only
            // together with the recharge.
            if (addAcc != 0)
                cmds.AddRange(_dal.ChangeAccCmds(CardId(card), storeNo, sheetNo, cashierNo, "A", addAcc, "充值送积分"));
            if (!string.IsNullOrEmpty(cardType))
                cmds.Add(_dal.UpdateCardTypeCmd(CardId(card), cardType));
            return _dal.ExecuteTran(cmds);
        }

        private static decimal ToDec(string value)
        {
            decimal d;
            // Unparseable, blank or null text gives 0; parsing uses the current culture.
            return decimal.TryParse(value, out d) ? d : 0;
        }

        /// <summary>
        /// 现金充值
        /// </summary>
        public bool SavCardAddAmtByRMB(string storeNo, string cashierNo, string shiftNumber, string sheetNo, string cardId, string cardNo, decimal addAmt,
            decimal addAcc, string strRemainAmt, decimal payAmt, string payType, string payCardNum, string checkdata)
        {
            // No gift amount and no type change; payCardNum becomes the memo.
            return RechargeByRMB(storeNo, cashierNo, sheetNo, cardId, cardNo, addAmt, addAcc, payAmt, payType, 0, payCardNum, "");
        }

        /// <summary>
        /// 现金充值（赠送券张数、赠送金额）
        /// </summary>
        public bool SavCardAddAmtByRMB(string storeNo, string cashierNo, string shiftNumber, string sheetNo, string cardId, string cardNo, decimal addAmt,
            decimal addAcc, string strRemainAmt, decimal payAmt, string payType, string payCardNum, string sendCnt, string sendAmt, string checkdata)
        {
            // The sendAmt text is parsed with ToDec and added to the balance. The memo is the
            // fixed prefix followed by sendCnt.
            return RechargeByRMB(storeNo, cashierNo, sheetNo, cardId, cardNo, addAmt, addAcc, payAmt, payType, ToDec(sendAmt), "送券" + sendCnt, "");
        }

        /// <summary>
        /// 现金充值（赠送券、赠品、营业员）
        /// </summary>
        public bool SavCardAddAmtByRMB(string storeNo, string cashierNo, string shiftNumber, string sheetNo, string cardId, string cardNo, decimal addAmt,
            decimal addAcc, string strRemainAmt, decimal payAmt, string payType, string payCardNum, string sendCnt, string sendAmt, string memoType,
            string snedCode, int sendGiftQty, int sendGiftCnt, string saleId, string checkdata)
        {
            // Memo example: memoType "A", snedCode "G01" and sendGiftQty 2 give "AG01x2"; a
            // quantity of 0 drops the suffix.
            return RechargeByRMB(storeNo, cashierNo, sheetNo, cardId, cardNo, addAmt, addAcc, payAmt, payType, ToDec(sendAmt),
                memoType + snedCode + (sendGiftQty > 0 ? "x" + sendGiftQty : ""), "");
        }

        /// <summary>
        /// 称重商品赠品的现金充值
        /// </summary>
        public bool SavCardAddAmtByRMBForWeight(string storeNo, string cashierNo, string shiftNumber, string sheetNo, string cardId, string cardNo, decimal addAmt,
            decimal addAcc, string strRemainAmt, decimal payAmt, string payType, string payCardNum, string snedCode, int sendGiftQty, int sendGiftCnt, string checkdata)
        {
            // No gift amount. The memo is the gift code, followed by "x" and the quantity when the
            // quantity is positive.
            return RechargeByRMB(storeNo, cashierNo, sheetNo, cardId, cardNo, addAmt, addAcc, payAmt, payType, 0, snedCode + (sendGiftQty > 0 ? "x" + sendGiftQty : ""), "");
        }

        /// <summary>
        /// 现金充值（新版：赠送金额、储值金额、升级卡类型）
        /// </summary>
        public bool SavCardAddAmtByRMBNew(string storeNo, string cashierNo, string shiftNumber, string sheetNo, string cardId, string cardNo, decimal addAmt,
            decimal addAcc, string strRemainAmt, decimal payAmt, string payType, string payCardNum, string sendCnt, string sendAmt, string memoType, string snedCode,
            int sendGiftQty, int sendGiftCnt, string saleId, string txtGiftAmt, string tbxSavAmt, string cardType, string checkdata)
        {
            // Both gift amounts are added: "10" and "5" give 15, and "10" with "abc" gives 10. A
            // non-empty cardType upgrades the card in the same transaction.
            decimal send = ToDec(sendAmt) + ToDec(txtGiftAmt);
            return RechargeByRMB(storeNo, cashierNo, sheetNo, cardId, cardNo, addAmt, addAcc, payAmt, payType, send, memoType + snedCode, cardType);
        }

        /// <summary>
        /// 充值送购物券金额
        /// </summary>
        public bool PaySendGWQAmt(string cardId, string cardNo, string branchNo, string flowNo, string cashierNo, decimal sendGWQAmt)
        {
            // gwq_amt is not the encoded column, so the DAL's balance commands do the update.
            // Non-positive amounts or a missing card return false, and the cardId argument is used
            // as given.
            if (sendGWQAmt <= 0 || FindCard(cardId, cardNo) == null)
                return false;
            return _dal.ExecuteTran(_dal.ChangeBalanceCmds("gwq_amt", cardId, branchNo, flowNo, cashierNo, "GS", sendGWQAmt, 0, 0, "", "").ToList());
        }

        /// <summary>
        /// 礼金券（购物券金额）支付：余额不足时失败
        /// </summary>
        public bool LGQPay(string cardId, string cardNo, decimal GWQAmt, string branchNo, string flowNo, string cashierNo)
        {
            if (GWQAmt <= 0 || FindCard(cardId, cardNo) == null)
                return false;
            // The amount is negated and recorded as "GP" with pay way "GWQ". Refusing an overdraw
            // is left to the DAL's commands.
            return _dal.ExecuteTran(_dal.ChangeBalanceCmds("gwq_amt", cardId, branchNo, flowNo, cashierNo, "GP", -GWQAmt, 0, GWQAmt, "GWQ", "").ToList());
        }

        /// <summary>充值赠送规则（会员充值赠送页维护的 t_rm_vip_saveset，按该页的规则匹配，门店的与全部机构的都适用）</summary>
        private readonly EVMETOR.ISHOP4.BLL.RMVipSaveSetBll _saveSet = new EVMETOR.ISHOP4.BLL.RMVipSaveSetBll();

        /// <summary>
        /// 充值金额对应的赠送金额
        /// </summary>
        public decimal GetRechargeSentAmt(decimal rechargeAmt, string branchNo)
        {
            return _saveSet.GetRecharge(rechargeAmt, branchNo, false);
        }

        /// <summary>
        /// 充值金额与赠送金额 sendAmt 对应的赠送积分
        /// </summary>
        public decimal GetRechargeSentAcc(decimal rechargeAmt, decimal sendAmt, string branchNo)
        {
            return _saveSet.GetSendAcc(rechargeAmt, sendAmt, branchNo, false);
        }

        /// <summary>
        /// 充值金额与赠送金额 sendAmt 对应的赠送次数
        /// </summary>
        public decimal GetRechargeSendCnt(decimal rechargeAmt, decimal sendAmt, string branchNo)
        {
            return Convert.ToDecimal(_saveSet.GetSendCnt(rechargeAmt, sendAmt, branchNo, false));
        }

        /// <summary>
        /// 充值金额适用的全部充值设置
        /// </summary>
        public DataTable GetRechargeSentAmtAllInfo(decimal rechargeAmt, string branchNo)
        {
            // Calls the rule matcher directly, with the branch trimmed and null for the second
            // criterion.
            return new RMVipSaveSetDAL().Match(rechargeAmt, null, (branchNo ?? "").Trim(), false);
        }

        /// <summary>
        /// 充值金额与赠送金额 sendAmt 适用的充值设置，没有时为 null
        /// </summary>
        public t_rm_vip_saveset GetRechargeSet(decimal rechargeAmt, decimal sendAmt, string branchNo)
        {
            // The rule from the BLL model is copied field by field into the service entity of the
            // same name. The result is null when no rule applies.
            EVMETOR.ISHOP4.MODEL.t_rm_vip_saveset set = _saveSet.GetRechargeSet(rechargeAmt, sendAmt, branchNo, false);
            if (set == null)
                return null;
            return new t_rm_vip_saveset
            {
                flow_id = set.flow_id,
                branch_no = set.branch_no,
                start_amt = set.start_amt,
                end_amt = set.end_amt,
                send_amt = set.send_amt,
                send_acc = set.send_acc,
                send_cnt = set.send_cnt,
                begin_date = set.begin_date,
                end_date = set.end_date
            };
        }

        /// <summary>
        /// 小额余额兑现：余额须仍为 decOldAmt，改为 decRemainAmt
        /// </summary>
        public bool CardSmallAmtByRMB(string branchNo, string cashierNo, string cardNo, decimal decOldAmt, decimal decRemainAmt, string memo)
        {
            // The decoded balance must still equal decOldAmt exactly, and the new amount may not
            // exceed it. A missing card also fails.
            DataRow card = FindCard("", cardNo);
            if (card == null || Convert.ToDecimal(card["residual_amt"]) != decOldAmt || decRemainAmt > decOldAmt)
                return false;
            // The change is decRemainAmt - decOldAmt, recorded as operation "C" with the
            // difference paid out in "RMB". Old 3.50 and remain 0 give an amount of -3.50 and a
            // paid amount of 3.50. No flow number is recorded.
            return Execute(ChangeBalanceCmds(SavColumn, CardId(card), branchNo, "", cashierNo, "C", decRemainAmt - decOldAmt, 0, decOldAmt - decRemainAmt,
                "RMB", memo));
        }

        /// <summary>
        /// 充值（不分充返），JSON/参数方式：储值加充值与赠送金额
        /// </summary>
        public bool SavCardAddAmtByParam(SavCardAddAmtDTO dto, string checkdata)
        {
            if (dto == null)
                return false;
            // No gift points and no type change; sendAmt from the request is added to the balance.
            return RechargeByRMB(dto.branchNo, dto.cashierNo, dto.flowNo, dto.cardId, dto.cardNo, dto.addAmt, 0, dto.payAmt, dto.payWay, dto.sendAmt, dto.memo, "");
        }

        /// <summary>
        /// 会员储值充值记录：condition 为卡号、卡ID或手机
        /// </summary>
        public DataTable QueryRechargeRecords(string condition, DateTime beginTime, DateTime endTime)
        {
            // Only recharges ("CZ"), across all branches.
            return _dal.GetSaveList(condition, "", "CZ", beginTime, endTime);
        }

        /// <summary>
        /// 会员储值记录查询
        /// </summary>
        public DataTable GetVipRechargeList(QuerySaveList data)
        {
            // Card id is preferred over card number. A missing begin date means one month before
            // today, and a missing end date means the current time.
            DataTable dt = _dal.GetSaveList(string.IsNullOrEmpty(data.cardId) ? data.cardNo : data.cardId, data.branchNo, "",
                data.beginDate ?? DateTime.Today.AddMonths(-1), data.endDate ?? DateTime.Now);
            dt.TableName = "GetVipRechargeList";
            return dt;
        }

        /// <summary>
        /// POS 会员卡存取：储值扣款（余额不足时 Message 为原因）
        /// </summary>
        public WSResponse CreateSavePay(PosPayData data)
        {
            return PayBalance(SavColumn, "X", data);
        }

        /// <summary>
        /// POS 返利支付：从返利余额扣款
        /// </summary>
        public WSResponse VipRebateSav(PosPayData data)
        {
            return PayBalance("rebate_amt", "F", data);
        }

        /// <summary>
        /// Shared by stored-value payments ("X") and rebate payments ("F"): it checks the card,
        /// then a positive amount, then makes the balance change with the amount negated.
        /// </summary>
        private WSResponse PayBalance(string column, string operType, PosPayData data)
        {
            WSResponse r = new WSResponse();
            // A null request is reported as a missing card.
            DataRow card = data == null ? null : FindCard(data.cardId, data.cardNo);
            if (card == null)
            {
                r.IsError = true;
                r.Message = "会员卡不存在！";
                return r;
            }
            if (data.payAmt <= 0)
            {
                r.IsError = true;
                r.Message = "金额必须大于0！";
                return r;
            }
            // For rebate_amt the DAL's commands handle the change. For residual_amt, a null list
            // and a failed transaction are both reported as insufficient balance.
            if (!Execute(ChangeBalanceCmds(column, CardId(card), data.branchNo, data.flowNo, data.operId, operType, -data.payAmt, 0, data.payAmt,
                data.payWay, data.memo)))
            {
                r.IsError = true;
                r.Message = "余额不足！";
                return r;
            }
            r.Success = true;
            // Data carries the balance read after the commit.
            r.Data = GetBalance(column, CardId(card));
            return r;
        }

        /// <summary>
        /// POS 会员卡存取作废：单据的储值扣款退回卡内（只退一次）
        /// </summary>
        public WSResponse CancelSavePay(PosPayData data)
        {
            WSResponse r = new WSResponse();
            DataRow card = data == null ? null : FindCard(data.cardId, data.cardNo);
            if (card == null)
            {
                r.IsError = true;
                r.Message = "会员卡不存在！";
                return r;
            }
            // Totals of the flow's recorded changes by operation. Payments "X" are stored as
            // negative amounts, so a total of -50 gives 50 paid. Any "Y" reversal already on the
            // flow blocks a second one.
            decimal paid = -_dal.GetFlowSavAmt(CardId(card), data.flowNo, "X");
            decimal back = _dal.GetFlowSavAmt(CardId(card), data.flowNo, "Y");
            // paid of 0 or less means there is nothing to reverse.
            if (paid <= 0 || back > 0)
            {
                r.IsError = true;
                r.Message = "该单没有可作废的储值扣款！";
                return r;
            }
            // The paid amount is added back as "Y" with no paid amount; a failed write is reported
            // as a changed balance.
            if (!Execute(ChangeBalanceCmds(SavColumn, CardId(card), data.branchNo, data.flowNo, data.operId, "Y", paid, 0, 0, data.payWay, data.memo)))
            {
                r.IsError = true;
                r.Message = "卡余额已变动，未作废，请重试！";
                return r;
            }
            r.Success = true;
            r.Data = GetBalance(SavColumn, CardId(card));
            return r;
        }

        /// <summary>
        /// 储值冲账：冲回一笔未冲过的充值（充值与赠送金额），记反充值流水 FC（所冲的充值单号在 ref_flow_no），卡余额不足时不能冲
        /// </summary>
        public WSResponse InverseRecharge(RechargeInfo data)
        {
            WSResponse r = new WSResponse();
            DataTable dt = _dal.GetSaveFlow(data.flowId);
            // The flow must exist and be a recharge ("CZ"). Failures set only Message and leave
            // Success false.
            if (dt.Rows.Count == 0 || dt.Rows[0]["oper_type"].ToString().Trim() != "CZ")
            {
                r.Message = "充值记录不存在！";
                return r;
            }
            DataRow flow = dt.Rows[0];
            // inverse_flag "1" means the recharge has already been reversed.
            if (flow["inverse_flag"].ToString() == "1")
            {
                r.Message = "该充值已冲账！";
                return r;
            }
            // The reversal negates the saved, gifted and paid amounts of the original.
            decimal save = Convert.ToDecimal(PosServiceDAL.Col(flow, "save_amt", 0)), send = Convert.ToDecimal(PosServiceDAL.Col(flow, "send_amt", 0));
            // Through ChangeBalanceCmds the negative gift also counts in the check. Balance 100
            // with save 100 and send 20 gives -20, so the reversal is refused. The original
            // flow_no goes with the reversal.
            List<SqlCommandInfo> cmds = ChangeBalanceCmds(SavColumn, flow["card_id"].ToString(), data.branchNo, PosServiceDAL.Col(flow, "flow_no", "").ToString(), data.operId, "FC",
                -save, -send, -Convert.ToDecimal(PosServiceDAL.Col(flow, "pay_amt", 0)), PosServiceDAL.Col(flow, "pay_way", "").ToString(), data.memo);
            if (!Execute(cmds))
            {
                r.Message = "卡余额不足，不能冲账！";
                return r;
            }
            r.Success = true;
            return r;
        }

        #endregion

        #region 专项储值

        /// <summary>
        /// 卡的专项储值记录（isPay 含已用完的）
        /// </summary>
        public DataTable GetSpecSavList(string cardId, bool isPay)
        {
            return _dal.GetSpecSavList(cardId, isPay);
        }

        /// <summary>
        /// 一条专项储值记录
        /// </summary>
        public DataTable GetSpecSav(decimal flowId)
        {
            // The id is passed as text to the same lookup that accepts a comma-separated list.
            return _dal.GetSpecSavByIds(flowId.ToString());
        }

        /// <summary>
        /// 多条专项储值记录（流水ID逗号分隔）
        /// </summary>
        public DataTable GetSpecSavByFlowNo(string specSavFlowIds)
        {
            return _dal.GetSpecSavByIds(specSavFlowIds);
        }

        /// <summary>
        /// 单据的专项储值扣款
        /// </summary>
        public DataTable GetSpecSavPayFlow(string flowNo)
        {
            return _dal.GetSpecSavPayFlow(flowNo);
        }

        /// <summary>
        /// 专项储值扣款：按先存先用从未用完的记录扣，合计不足时失败。返回 1 成功，0 失败
        /// </summary>
        public decimal SavCardPlusAmtBySpecial(SavCardPlusAmtBySpecialDTO dto, ref string mess)
        {
            // No area check here. A positive amount is then required, and the password when
            // payNeedPass is set.
            DataRow card = CheckSavCard(dto.branchNo, false, dto.cardId, dto.cardNo, ref mess);
            if (card == null)
                return 0;
            if (dto.payAmt <= 0)
            {
                mess = "扣款金额必须大于0！";
                return 0;
            }
            if (dto.payNeedPass && _dal.GetCardPass(CardId(card)) != (dto.password ?? ""))
            {
                mess = "卡密码错误！";
                return 0;
            }
            // Records are used in the order the DAL returns the unused ones.
            DataTable list = _dal.GetSpecSavList(CardId(card), false);
            decimal rest = dto.payAmt;
            List<SqlCommandInfo> cmds = new List<SqlCommandInfo>();
            foreach (DataRow row in list.Rows)
            {
                if (rest <= 0) break;
                // Each record gives at most its remaining amount. Records of 30 and 50 against 60
                // give 30 and then 30, and the loop stops; records with nothing left are skipped.
                decimal use = Math.Min(rest, Convert.ToDecimal(row["remain_amt"]));
                if (use <= 0) continue;
                cmds.AddRange(_dal.PaySpecSavCmds(Convert.ToDecimal(row["flow_id"]), use, dto.branchNo, dto.flowNo, dto.cashierNo));
                rest -= use;
            }
            // When the records cannot cover the amount, for example 100 against 30 and 50, nothing
            // is executed. A failed transaction gets the same message.
            if (rest > 0 || !_dal.ExecuteTran(cmds))
            {
                mess = "专项储值余额不足！";
                return 0;
            }
            mess = "扣款成功！";
            return 1;
        }

        /// <summary>
        /// 专项储值充值：新增一条专项储值记录。返回 1 成功，0 失败
        /// </summary>
        public decimal SavCardAddAmtBySpecial(SavCardAddAmtBySpecialDTO dto, ref string mess)
        {
            return AddSpecSav(dto.branchNo, dto.cardId, dto.cardNo, dto.addAmt, dto.flowNo, dto.cashierNo, "CZ", dto.payWay, ref mess);
        }

        /// <summary>
        /// 专项储值退货退回：退回金额记为一条新的专项储值。返回 1 成功，0 失败
        /// </summary>
        public decimal SavCardRerutnAddAmtBySpecial(SavCardRerutnAddAmtBySpecialDTO dto, ref string mess)
        {
            return AddSpecSav(dto.branchNo, dto.cardId, dto.cardNo, dto.addAmt, dto.flowNo, dto.cashierNo, "R", "", ref mess);
        }

        private decimal AddSpecSav(string branchNo, string cardId, string cardNo, decimal amt, string flowNo, string cashierNo, string operType, string payWay, ref string mess)
        {
            // The same card checks as the deduction, then a positive amount.
            DataRow card = CheckSavCard(branchNo, false, cardId, cardNo, ref mess);
            if (card == null)
                return 0;
            if (amt <= 0)
            {
                mess = "金额必须大于0！";
                return 0;
            }
            // Returns carry the memo 退货 and an empty pay way; recharges carry an empty memo.
            _dal.ExecuteTran(_dal.InsertSpecSavCmds(CardId(card), branchNo, flowNo, amt, operType, payWay, cashierNo, operType == "R" ? "退货" : "").ToList());
            mess = "成功！";
            return 1;
        }

        #endregion

        #region 会员寄存（行李、预付商品）、会员退货

        /// <summary>
        /// 单据是否有寄存记录
        /// </summary>
        public bool IsTendSheetNO(string sheetNo)
        {
            // Any record on the sheet counts, whichever card it belongs to.
            return _dal.GetTendByFlowNo(sheetNo, "").Rows.Count > 0;
        }

        /// <summary>
        /// 单据是否有该卡的寄存记录
        /// </summary>
        public bool IsTendVipSheetNO(string sheetNo, string cardId)
        {
            return _dal.GetTendByFlowNo(sheetNo, cardId).Rows.Count > 0;
        }

        /// <summary>
        /// 会员退货：dtTendVipInfo 中的寄存记录（flow_id）改为已退
        /// </summary>
        public bool ReturnTend(string branchNo, string flowNo, string cashierNo, string saleMan, string cardId, string cardNo, DataTable dtTendVipInfo)
        {
            if (dtTendVipInfo == null || dtTendVipInfo.Rows.Count == 0)
                return false;
            List<SqlCommandInfo> cmds = new List<SqlCommandInfo>();
            foreach (DataRow row in dtTendVipInfo.Rows)
                cmds.Add(_dal.UpdateTendCmd(Convert.ToDecimal(row["flow_id"]), cardId, 0, "2"));
            return _dal.ExecuteTran(cmds);
        }

        /// <summary>
        /// 卡寄存中的商品
        /// </summary>
        public DataTable GetSaleTendItem(string cardId)
        {
            return _dal.GetTendVipInfo(cardId, true, "");
        }

        /// <summary>
        /// 按提货码取寄存单号（bf 只找寄存中的）
        /// </summary>
        public string GetFlowNo(string rdmNo, bool bf)
        {
            return _dal.GetTendFlowNo(rdmNo, bf);
        }

        /// <summary>
        /// 卡寄存中的记录
        /// </summary>
        public DataTable GetTendVipInfo(string cardId)
        {
            return _dal.GetTendVipInfo(cardId, true, "");
        }

        /// <summary>
        /// 卡寄存中的记录（按单号或商品编码筛选）
        /// </summary>
        public DataTable GetTendVipInfoOfSearch(string cardId, string condition)
        {
            return _dal.GetTendVipInfo(cardId, true, condition);
        }

        /// <summary>
        /// 卡的全部寄存记录
        /// </summary>
        public DataTable GetAllTendVipInfo(string cardId)
        {
            return _dal.GetTendVipInfo(cardId, false, "");
        }

        /// <summary>
        /// 单据的寄存记录
        /// </summary>
        public DataTable GetAllTendItemInfo(string flowNo)
        {
            return _dal.GetTendByFlowNo(flowNo, "");
        }

        /// <summary>
        /// 要删除的是否为卡最后一条寄存记录：1 是，0 不是
        /// </summary>
        public int CheckDelTendVip(string cardId, string itemNo)
        {
            // Compares the trimmed item with the card's last deposit item; a null item is read as
            // empty.
            return _dal.GetLastTendItem(cardId) == (itemNo ?? "").Trim() ? 1 : 0;
        }

        /// <summary>
        /// 更新寄存记录的未提数量与状态，返回更新的条数
        /// </summary>
        public int UpTendVipInfo(string cardId, List<t_rm_tend_vip_info> mod)
        {
            if (mod == null || mod.Count == 0)
                return 0;
            // A blank status is written as "0", and all updates share one transaction.
            List<SqlCommandInfo> cmds = mod.Select(m => _dal.UpdateTendCmd(m.flow_id, cardId, m.remain_qnty, string.IsNullOrEmpty(m.status) ? "0" : m.status)).ToList();
            // On success the list size is returned, not an affected-row count.
            return _dal.ExecuteTran(cmds) ? mod.Count : 0;
        }

        /// <summary>
        /// 行李（寄存商品）提取：ds 第一张表每行 flow_id、sale_qnty（提取数量）；isJC 时同时减门店库存；returnflow 不为空时提取记为该退货单退回。
        /// 返回提取后的寄存记录
        /// </summary>
        public DataTable SavePosLuggage(DataSet ds, bool isJC, string returnflow)
        {
            List<SqlCommandInfo> cmds = new List<SqlCommandInfo>();
            List<decimal> ids = new List<decimal>();
            // The first table is required; sale_qnty defaults to 1 when missing.
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                decimal id = Convert.ToDecimal(row["flow_id"]);
                decimal qty = Convert.ToDecimal(PosServiceDAL.Col(row, "sale_qnty", 1));
                ids.Add(id);
                cmds.Add(_dal.TakeTendCmd(id, qty));
                // With isJC, branch stock drops by the quantity taken, in the same transaction.
                if (isJC)
                    cmds.AddRange(_dal.ChangeStockCmds(PosServiceDAL.Col(row, "branch_no", "").ToString(), PosServiceDAL.Col(row, "item_no", "").ToString(), -qty));
            }
            // Any failed take, such as a quantity above what is left, rolls back every row and
            // throws.
            if (!_dal.ExecuteTran(cmds))
                throw new Exception("寄存数量不足或已提取！");
            // Marking the records as returned is a second transaction, run only after the takes
            // have committed.
            if (!string.IsNullOrEmpty(returnflow))
            {
                _dal.ExecuteTran(ids.Select(id => _dal.UpdateTendCmd(id, "", 0, "2")).ToList());
            }
            // The records are read again so the caller sees their state after the take.
            DataTable dt = _dal.GetTendByIds(ids);
            dt.TableName = "SavePosLuggage";
            return dt;
        }

        /// <summary>
        /// 称重商品的行李提取（数量按主商品）
        /// </summary>
        public DataTable SavePosLuggageForWeight(DataSet ds, bool isJC, string returnflow)
        {
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                // Converts item_no in place in the caller's DataSet before delegating, and only
                // when that column exists.
                if (row.Table.Columns.Contains("item_no"))
                    row["item_no"] = _dal.ItemConvert(row["item_no"].ToString());
            }
            return SavePosLuggage(ds, isJC, returnflow);
        }

        #endregion

        #region 定金、全款预约

        /// <summary>
        /// 收定金：新增定金单（单号为空时按门店生成）并记付款流水（pay 每行 pay_way、pay_amount）
        /// </summary>
        public bool SaveDepositCollect(t_rm_salespe_info salespe, DataTable pay)
        {
            // A null order, or a deposit of 0 or less, returns false.
            if (salespe == null || salespe.deposit_amt <= 0)
                return false;
            // A missing sheet number is built from "DJ", the branch, then the time as
            // yyMMddHHmmss; for branch 001 that is "DJ001" followed by twelve digits.
            string sheetNo = string.IsNullOrEmpty(salespe.sheet_no) ? "DJ" + salespe.branch_no + DateTime.Now.ToString("yyMMddHHmmss") : salespe.sheet_no;
            List<SqlCommandInfo> cmds = new List<SqlCommandInfo>
            {
                _dal.InsertSalespeCmd(sheetNo, salespe.branch_no, salespe.flow_no, salespe.card_id, salespe.card_no, salespe.cust_name, salespe.cust_tel,
                    salespe.deposit_amt, salespe.total_amt, salespe.oper_id, salespe.memo)
            };
            // Payments are recorded against the sale flow number, not the deposit sheet number.
            AddPayFlows(cmds, pay, salespe.flow_no, salespe.branch_no, "A", salespe.card_no, salespe.card_id, salespe.oper_id, "");
            return _dal.ExecuteTran(cmds);
        }

        private void AddPayFlows(List<SqlCommandInfo> cmds, DataTable pay, string flowNo, string branchNo, string sellWay, string cardNo, string cardId, string operId, string saleMan)
        {
            if (pay == null) return;
            // Numbering continues after existing rows: two rows already on the flow plus two new
            // payments give numbers 3 and 4.
            int id = _dal.GetPayFlowCount(flowNo);
            foreach (DataRow row in pay.Rows)
            {
                // A missing pay_way is recorded as "RMB", and a missing amount as 0.
                cmds.Add(_dal.InsertPayFlowCmd(flowNo, ++id, branchNo, PosServiceDAL.Col(row, "pay_way", "RMB").ToString(),
                    Convert.ToDecimal(PosServiceDAL.Col(row, "pay_amount", 0)), sellWay, cardNo, cardId, operId, saleMan));
            }
        }

        /// <summary>
        /// 定金单查询
        /// </summary>
        public DataTable GetDepositQuery(string branchNo, string flowNo, string state)
        {
            return _dal.GetDepositQuery(branchNo, flowNo, state);
        }

        /// <summary>
        /// 定金单结算
        /// </summary>
        public bool UpdateDepositStatus(string sheetNo, string payNo, decimal payAmount, string operId)
        {
            return _dal.SettleDeposit(sheetNo, payNo, payAmount, operId);
        }

        /// <summary>
        /// 定金单恢复未结算
        /// </summary>
        public bool ResetDepositStatus(string sheetNo)
        {
            return _dal.ResetDeposit(sheetNo);
        }

        /// <summary>
        /// 保存全款预约：ds 第一张表为单头，第二张表为明细
        /// </summary>
        public bool SavePosCusOrder(DataSet ds)
        {
            // A header row is required. The first row of the first table is the header, and any
            // extra rows in that table are ignored.
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                return false;
            DataRow master = ds.Tables[0].Rows[0];
            List<SqlCommandInfo> cmds = new List<SqlCommandInfo> { _dal.InsertCusOrderCmd(master) };
            // Details are optional and are all keyed by the header's flow_no, in one transaction
            // with the header.
            if (ds.Tables.Count > 1)
                foreach (DataRow row in ds.Tables[1].Rows) cmds.Add(_dal.InsertCusOrderDetailCmd(master["flow_no"].ToString(), row));
            return _dal.ExecuteTran(cmds);
        }

        /// <summary>
        /// 预约收款：ds 第一张表每行 flow_no、pay_way、pay_amount，累加到预约单并记付款流水
        /// </summary>
        public bool SavePosCusAmt(DataSet ds)
        {
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                return false;
            List<SqlCommandInfo> cmds = new List<SqlCommandInfo>();
            Dictionary<string, int> ids = new Dictionary<string, int>();
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                string flowNo = row["flow_no"].ToString();
                decimal amt = Convert.ToDecimal(PosServiceDAL.Col(row, "pay_amount", 0));
                // Numbering is kept per flow within the request, since the DAL count is read only
                // for a flow's first row. A flow with one existing payment and two rows here gets
                // 2 and 3.
                ids[flowNo] = (ids.ContainsKey(flowNo) ? ids[flowNo] : _dal.GetPayFlowCount(flowNo)) + 1;
                // Each row both adds to the order's received amount and records a payment with
                // sell way "A".
                cmds.Add(_dal.AddCusOrderPayCmd(flowNo, amt));
                cmds.Add(_dal.InsertPayFlowCmd(flowNo, ids[flowNo], PosServiceDAL.Col(row, "branch_no", "").ToString(),
                    PosServiceDAL.Col(row, "pay_way", "RMB").ToString(), amt, "A", "", "", PosServiceDAL.Col(row, "oper_id", "").ToString(), ""));
            }
            return _dal.ExecuteTran(cmds);
        }

        /// <summary>
        /// 预约单与明细
        /// </summary>
        public DataTable GetPosCusOrder(string flowNo, string branchNo)
        {
            DataTable dt = _dal.GetPosCusOrder(flowNo, branchNo);
            dt.TableName = "GetPosCusOrder";
            return dt;
        }

        /// <summary>
        /// 预约退货：预约单改为已退，在新单号下记退款付款流水
        /// </summary>
        public bool ReturnPosCusOrder(string newFlowNo, string oldFlowNo, string branchNo, string operId, string counterNo, string saleMan, decimal orderAmt, string checkdata)
        {
            string payWay = "";
            return ReturnPosCusOrderWithPayWay(newFlowNo, oldFlowNo, branchNo, operId, counterNo, saleMan, orderAmt, ref payWay, "", checkdata);
        }

        /// <summary>
        /// 预约退货，payWay 返回原单的付款方式（退款按它记）
        /// </summary>
        public bool ReturnPosCusOrderWithPayWay(string newFlowNo, string oldFlowNo, string branchNo, string operId, string counterNo, string saleMan, decimal orderAmt,
            ref string payWay, string payCard, string checkdata)
        {
            // The refund uses the original flow's first pay way, or "RMB" when none is found. The
            // same value is handed back through payWay.
            payWay = _dal.GetFirstPayWay(oldFlowNo);
            if (payWay == "") payWay = "RMB";
            // The status change and the refund payment (sell way "B") commit together.
            return _dal.ExecuteTran(new List<SqlCommandInfo>
            {
                _dal.SetCusOrderStatusCmd(oldFlowNo, "2", newFlowNo, null),
                _dal.InsertPayFlowCmd(newFlowNo, _dal.GetPayFlowCount(newFlowNo) + 1, branchNo, payWay, orderAmt, "B", payCard, "", operId, saleMan)
            });
        }

        /// <summary>
        /// 预约已完成（已出货）
        /// </summary>
        public bool UpdateCusOrder(string newFlowNo, string oldFlowNo, DateTime outDate)
        {
            // Sets status "1" together with the new flow number and the out date.
            return _dal.ExecuteTran(new List<SqlCommandInfo> { _dal.SetCusOrderStatusCmd(oldFlowNo, "1", newFlowNo, outDate) });
        }

        #endregion

        #region 积分

        /// <summary>
        /// 加积分（add_score 可为负），返回 1 成功，0 失败（卡不存在或积分不足）
        /// </summary>
        public int AddScore(t_rm_vip_info model, decimal add_score)
        {
            // model supplies the card id or number and the branch; a null model counts as a
            // missing card.
            DataRow card = model == null ? null : FindCard(model.card_id, model.card_no);
            if (card == null)
                return 0;
            // Recorded as "M" with no flow or operator. Refusing a deduction below zero is left to
            // the DAL's commands.
            return _dal.ExecuteTran(_dal.ChangeAccCmds(CardId(card), model.branch_no, "", "", "M", add_score, "POS 积分").ToList()) ? 1 : 0;
        }

        /// <summary>
        /// 会员可用积分（按卡号或卡ID）
        /// </summary>
        public decimal GetVipPayPoint(string strFlowNo, string strStoreNo, string strCardNo)
        {
            DataRow card = FindCard("", strCardNo);
            // The points come from the found card row; no card gives 0.
            return card == null ? 0 : Convert.ToDecimal(card["vip_acc"]);
        }

        /// <summary>积分礼品（积分礼品页维护的 t_rm_vip_good）</summary>
        private readonly EVMETOR.ISHOP4.BLL.RMVipGoodBll _goods = new EVMETOR.ISHOP4.BLL.RMVipGoodBll();

        /// <summary>
        /// 会员的积分可兑换的礼品：发卡门店当前的积分礼品中所需积分不超过会员当前积分的；卡不存在时为 null
        /// </summary>
        public DataTable GetValueTendByVipNo(string cardNo)
        {
            DataRow card = FindCard("", cardNo);
            // Gifts are matched against the card's issuing branch and its current points.
            return card == null ? null : _goods.GetScoreGoods(card["branch_no"].ToString(), Convert.ToDecimal(card["vip_acc"]));
        }

        /// <summary>
        /// 门店可兑换礼品（称重）
        /// </summary>
        public DataTable GetGoodsByVipForWeight(string branchNo, decimal vipNum)
        {
            return _goods.GetScoreGoodsForWeight(branchNo, vipNum);
        }

        /// <summary>
        /// 积分兑换礼品：dtVipGood 每行 item_no、item_qty、acc_num；扣 adAcc 积分、记兑换流水。
        /// 返回 1 成功，0 失败（积分不足）
        /// </summary>
        public int InserGoodsFlow(DataTable dtVipGood, string branchNo, string cardId, string operId, decimal adAcc)
        {
            return InserGoodsFlowForWeight(dtVipGood, null, branchNo, cardId, operId, adAcc, false);
        }

        /// <summary>
        /// 积分兑换礼品（称重商品按 mainItems 换成主商品：item_no → comb_item_no，"item#comb" → 数量比）；isJson 时只扣积分
        /// </summary>
        public int InserGoodsFlowForWeight(DataTable dtVipGood, Dictionary<string, string> mainItems, string branchNo, string cardId, string operId, decimal adAcc, bool isJson)
        {
            // The point deduction comes first and shares the transaction with every gift record.
            List<SqlCommandInfo> cmds = new List<SqlCommandInfo>(_dal.ChangeAccCmds(cardId, branchNo, "", operId, "G", -adAcc, "积分兑换"));
            if (!isJson && dtVipGood != null)
            {
                foreach (DataRow row in dtVipGood.Rows)
                {
                    string itemNo = PosServiceDAL.Col(row, "item_no", "").ToString().Trim();
                    decimal qty = Convert.ToDecimal(PosServiceDAL.Col(row, "item_qty", 1));
                    string main;
                    // mainItems maps an item to its main item and, under the key "item#main", a
                    // quantity ratio. With {"A1": "M1", "A1#M1": "0.5"}, a row of A1 x 4 is
                    // recorded as M1 x 2. A missing ratio means 1, and unreadable ratio text
                    // becomes 0.
                    if (mainItems != null && mainItems.TryGetValue(itemNo, out main))
                    {
                        qty *= ToDec(mainItems.ContainsKey(itemNo + "#" + main) ? mainItems[itemNo + "#" + main] : "1");
                        itemNo = main;
                    }
                    // acc_num is recorded per row as given; the total deducted is adAcc.
                    cmds.Add(_dal.InsertGoodFlowCmd(cardId, branchNo, itemNo, qty, Convert.ToDecimal(PosServiceDAL.Col(row, "acc_num", 0)), operId));
                }
            }
            return _dal.ExecuteTran(cmds) ? 1 : 0;
        }

        /// <summary>
        /// 积分兑换成功后，积分礼品行 flowno（GetScoreGoods 等给出的 flow_no）的已兑数量 sold_qty 加 newsale；改到一行时返回 true
        /// </summary>
        public bool UpdateSoldqty(decimal newsale, decimal flowno)
        {
            return _goods.AddSoldQty(flowno, newsale);
        }

        /// <summary>
        /// 积分商城兑礼：扣 adAcc 积分；isSend（门店发货）时按 olScoreItem 每行 item_no、item_qty 减门店库存
        /// </summary>
        public bool OLScoreUpdateStock(DataTable olScoreItem, bool isSend, string branchNo, string cardId, string operId, decimal adAcc, ref string errMessage)
        {
            // The same pattern: points and, for store delivery, one stock decrease per item, all
            // in one transaction. Any failure is reported as insufficient points.
            List<SqlCommandInfo> cmds = new List<SqlCommandInfo>(_dal.ChangeAccCmds(cardId, branchNo, "", operId, "O", -adAcc, "积分商城兑礼"));
            if (isSend && olScoreItem != null)
            {
                foreach (DataRow row in olScoreItem.Rows)
                    cmds.AddRange(_dal.ChangeStockCmds(branchNo, PosServiceDAL.Col(row, "item_no", "").ToString(), -Convert.ToDecimal(PosServiceDAL.Col(row, "item_qty", 1))));
            }
            if (!_dal.ExecuteTran(cmds))
            {
                errMessage = "会员积分不足！";
                return false;
            }
            return true;
        }

        /// <summary>
        /// 商品的条码
        /// </summary>
        public DataTable OLScoreItembarcode(string oLScoreFlowNo, string itemNo)
        {
            return _dal.GetItemBarcodes(itemNo);
        }

        #endregion

        #region 礼券、券包

        private static t_rm_gift_certificate ToGift(DataTable dt)
        {
            // Only the first row is mapped; no rows gives null.
            if (dt.Rows.Count == 0) return null;
            DataRow row = dt.Rows[0];
            return new t_rm_gift_certificate
            {
                giftcert_no = row["giftcert_no"].ToString().Trim(),
                cert_code = PosServiceDAL.Col(row, "cert_code", "").ToString(),
                gift_money = Convert.ToDecimal(PosServiceDAL.Col(row, "gift_money", 0)),
                card_id = PosServiceDAL.Col(row, "card_id", "").ToString(),
                status = PosServiceDAL.Col(row, "status", "0").ToString(),
                oper_id = PosServiceDAL.Col(row, "oper_id", "").ToString(),
                oper_date = (DateTime?)PosServiceDAL.Col(row, "oper_date"),
                send_branch = PosServiceDAL.Col(row, "send_branch", "").ToString(),
                end_date = (DateTime?)PosServiceDAL.Col(row, "end_date"),
                flow_no = PosServiceDAL.Col(row, "flow_no", "").ToString(),
                use_branch = PosServiceDAL.Col(row, "use_branch", "").ToString(),
                pay_date = (DateTime?)PosServiceDAL.Col(row, "pay_date"),
                use_card_id = PosServiceDAL.Col(row, "use_card_id", "").ToString()
            };
        }

        /// <summary>
        /// 可用的券（未使用、未过期），否则为 null
        /// </summary>
        public t_rm_gift_certificate GetGiftInfo(string giftNo)
        {
            return ToGift(_dal.GetGiftCert(giftNo, true, ""));
        }

        /// <summary>
        /// 按券号和券类型取可用的券
        /// </summary>
        public t_rm_gift_certificate GetGiftInfo(string giftNo, string giftType)
        {
            return ToGift(_dal.GetGiftCert(giftNo, true, giftType));
        }

        /// <summary>
        /// 券（任何状态）
        /// </summary>
        public t_rm_gift_certificate GetAllGiftInfo(string giftNo)
        {
            return ToGift(_dal.GetGiftCert(giftNo, false, ""));
        }

        /// <summary>
        /// 用券（isCertUse）或退回未使用；券已用、过期或不存在时用券失败
        /// </summary>
        public bool UpdateGiftInfo(string branchNo, string flowNo, string payOper, string giftcertNo, bool isCertUse, string useCardID)
        {
            // Exactly one command either way, so the result is that command's outcome.
            SqlCommandInfo cmd = isCertUse ? _dal.UseGiftCmd(giftcertNo, branchNo, flowNo, payOper, useCardID) : _dal.UnuseGiftCmd(giftcertNo, flowNo);
            return _dal.ExecuteTran(new List<SqlCommandInfo> { cmd });
        }

        /// <summary>
        /// 一单用多张券（逗号分隔），有一张不可用则都不用
        /// </summary>
        public bool UpdateGiftCert(string branchNo, string flowNo, string payOper, string giftcertNos, string useCardID)
        {
            // "C1,C2;C3" gives three use commands in one transaction, so one unusable coupon
            // leaves all three unused. An empty list returns false without a database call.
            List<SqlCommandInfo> cmds = (giftcertNos ?? "").Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(no => _dal.UseGiftCmd(no, branchNo, flowNo, payOper, useCardID)).ToList();
            return cmds.Count > 0 && _dal.ExecuteTran(cmds);
        }

        /// <summary>
        /// 单据用掉的券退回未使用
        /// </summary>
        public bool UpdateGiftInfoRoball(string flowNo, string giftcertNo)
        {
            return _dal.ExecuteTran(new List<SqlCommandInfo> { _dal.UnuseGiftCmd(giftcertNo, flowNo) });
        }

        /// <summary>
        /// 总部回写券状态：isCertUse 时按 IsUse 用券或退回
        /// </summary>
        public bool UpdateGift(string branchNo, string cashierNo, string giftcertNo, string flowNo, bool isCertUse, bool IsUse)
        {
            // Without isCertUse nothing is written, and true is returned.
            if (!isCertUse)
                return true;
            return UpdateGiftInfo(branchNo, flowNo, cashierNo, giftcertNo, IsUse, "");
        }

        /// <summary>
        /// 会员可用的券
        /// </summary>
        public DataTable GetGiftNewOther(string cardId)
        {
            DataTable dt = _dal.GetCardGiftCerts(cardId, true);
            dt.TableName = "GetGiftNewOther";
            return dt;
        }

        /// <summary>
        /// 会员可用的券（称重）
        /// </summary>
        public DataTable GetVipGiftCertInfoForWeight(string cardId)
        {
            return _dal.GetCardGiftCerts(cardId, true);
        }

        /// <summary>
        /// 会员的全部券
        /// </summary>
        public DataTable GetVipCertificate(string cardId)
        {
            return _dal.GetCardGiftCerts(cardId, false);
        }

        /// <summary>
        /// 券套的限用商品
        /// </summary>
        public DataTable GetCertLimitItems(string certCode, string branchNo)
        {
            return _dal.GetCertLimitItems(certCode, branchNo);
        }

        /// <summary>
        /// 券包设置
        /// </summary>
        public DataTable GetCertbagsInfoList(string certbId)
        {
            return _dal.GetCertbags(certbId);
        }

        /// <summary>
        /// 券包（定金）发售：certDetail 每行 certbags_id、sale_num；券包须存在且启用；记券包流水与付款流水
        /// </summary>
        public bool InCertbagFlow(string cardId, string cardNo, string flowNo, string operId, string saleMan, string branchNo, decimal amt, string payWay,
            string payCard, DataTable certDetail, ref string err, string checkdata)
        {
            // Every bag is checked before any command runs; the first missing or disabled bag
            // stops the sale with its id in err.
            if (certDetail == null || certDetail.Rows.Count == 0)
            {
                err = "没有券包明细！";
                return false;
            }
            List<SqlCommandInfo> cmds = new List<SqlCommandInfo>();
            foreach (DataRow row in certDetail.Rows)
            {
                string id = PosServiceDAL.Col(row, "certbags_id", "").ToString().Trim();
                DataTable set = _dal.GetCertbags(id);
                // A status of "0" means disabled; a missing status is treated as "1".
                if (set.Rows.Count == 0 || PosServiceDAL.Col(set.Rows[0], "status", "1").ToString() == "0")
                {
                    err = string.Format("券包[{0}]不存在或已停用！", id);
                    return false;
                }
                // The unit price comes from the bag setting, not from the request; sale_num
                // defaults to 1.
                cmds.Add(_dal.InsertCertbagFlowCmd(cardId, id, Convert.ToDecimal(PosServiceDAL.Col(row, "sale_num", 1)),
                    Convert.ToDecimal(PosServiceDAL.Col(set.Rows[0], "certbags_price", 0)), flowNo, branchNo, operId));
            }
            // One payment row of amt covers the whole sale, numbered after the existing rows.
            cmds.Add(_dal.InsertPayFlowCmd(flowNo, _dal.GetPayFlowCount(flowNo) + 1, branchNo, payWay, amt, "A", cardNo, cardId, operId, saleMan));
            return _dal.ExecuteTran(cmds);
        }

        /// <summary>
        /// 限额定金扣除前校验：会员须买过每个券包
        /// </summary>
        public bool CertbagFlowValidator(string cardId, List<string> certbagsIds, DataTable certDetail, ref string message)
        {
            // Each id is checked on its own; an empty or null list passes.
            List<string> missing = (certbagsIds ?? new List<string>()).Where(id => _dal.GetCertbagBought(cardId, id) <= 0).ToList();
            if (missing.Count > 0)
            {
                message = "会员没有购买券包：" + string.Join(",", missing.ToArray());
                return false;
            }
            return true;
        }

        #endregion

        #region 惠卡 plus

        /// <summary>
        /// 卡类型可买的 plus 方案（表 Plan）与会员当前的 plus（表 Info）
        /// </summary>
        public DataSet GetVipPlusPlanAndInfo(string cardId, string cardType)
        {
            // The two tables are named Plan and Info so the caller can pick them by name.
            DataSet ds = new DataSet();
            DataTable plan = _dal.GetPlusPlans(cardType, "");
            plan.TableName = "Plan";
            DataTable info = _dal.GetPlusBuy(cardId, true);
            info.TableName = "Info";
            ds.Tables.Add(plan);
            ds.Tables.Add(info);
            return ds;
        }

        /// <summary>
        /// 能否购买 plus 方案：可以时为空串，否则为原因
        /// </summary>
        public string PlusCertValidate(string plusNo, string cardId)
        {
            // Checks run in order: the card exists, the plan fits the card type, and the card has
            // no current plus. An empty string means the purchase is allowed.
            DataRow card = FindCard(cardId, "");
            if (card == null)
                return "会员卡不存在！";
            if (_dal.GetPlusPlans(card["card_type"].ToString(), plusNo).Rows.Count == 0)
                return "plus 方案不存在、已停用或不适用该卡类型！";
            if (_dal.GetPlusBuy(cardId, true).Rows.Count > 0)
                return "该卡已有有效的 plus！";
            return "";
        }

        /// <summary>
        /// 购买 plus：记购买（有效期按方案天数）与付款流水，方案有升级卡类型时改卡类型
        /// </summary>
        public bool BuyVipPlus(string cardId, string plusNo, string flowNo, string branchNo, string casherNo, string saleId, DataTable dtPayFlow)
        {
            // The whole validation runs again, so a plan cannot be bought for a card that already
            // has a current plus.
            if (PlusCertValidate(plusNo, cardId) != "")
                return false;
            DataRow plan = _dal.GetPlusPlans(_dal.GetCardType(cardId), plusNo).Rows[0];
            // A missing valid_days means 365. The plus ends that many days after today, so
            // valid_days 30 ends thirty days from today.
            int days = Convert.ToInt32(PosServiceDAL.Col(plan, "valid_days", 365));
            List<SqlCommandInfo> cmds = new List<SqlCommandInfo>
            {
                _dal.InsertPlusBuyCmd(cardId, plusNo, flowNo, branchNo, casherNo, saleId, Convert.ToDecimal(PosServiceDAL.Col(plan, "sale_price", 0)), DateTime.Today.AddDays(days))
            };
            // A non-empty upgrade_cardtype changes the card type in the same transaction.
            string upgrade = PosServiceDAL.Col(plan, "upgrade_cardtype", "").ToString().Trim();
            if (upgrade != "")
                cmds.Add(_dal.UpdateCardTypeCmd(cardId, upgrade));
            AddPayFlows(cmds, dtPayFlow, flowNo, branchNo, "A", "", cardId, casherNo, saleId);
            return _dal.ExecuteTran(cmds);
        }

        /// <summary>
        /// 会员当前有效的 plus
        /// </summary>
        public DataTable GetVipPlusInfo(string cardId)
        {
            return _dal.GetPlusBuy(cardId, true);
        }

        /// <summary>
        /// 会员当前 plus 方案的赠送设置
        /// </summary>
        public DataTable GetVipPlusPlanSendSet(string cardId)
        {
            DataTable buy = _dal.GetPlusBuy(cardId, true);
            // Only the first current plus is read; with no plus the result is null.
            return buy.Rows.Count == 0 ? null : _dal.GetPlusGiftSet(buy.Rows[0]["plus_no"].ToString());
        }

        /// <summary>
        /// 退 plus：购买记录改为已退，作废送出的券（giftcert_nos 逗号分隔），记退款付款流水
        /// </summary>
        public bool RefundVipPlus(string cardId, string flowNo, string giftcertNos, string branchNo, string casherNo, string saleId, DataTable dtPayFlow)
        {
            // The refund, the voiding of each listed coupon and the refund payments (sell way "B")
            // commit together.
            List<SqlCommandInfo> cmds = new List<SqlCommandInfo> { _dal.RefundPlusBuyCmd(cardId) };
            foreach (string no in (giftcertNos ?? "").Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries)) cmds.Add(_dal.VoidGiftCmd(no));
            AddPayFlows(cmds, dtPayFlow, flowNo, branchNo, "B", "", cardId, casherNo, saleId);
            return _dal.ExecuteTran(cmds);
        }

        /// <summary>
        /// 会员本月消费金额
        /// </summary>
        public decimal GetPlusCurrentMonthAmount(string cardId)
        {
            // Counted from the first day of the current month; an empty item means all items.
            return _dal.GetCardSaleAmt(cardId, new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1), "");
        }

        /// <summary>
        /// 会员 plus 的商品限购与本月、本年已购数量金额
        /// </summary>
        public DataTable GetPlusConsume(string cardId, string itemNo)
        {
            DataTable buy = _dal.GetPlusBuy(cardId, true);
            // Without a current plus, an empty plan number is passed.
            DataTable dt = _dal.GetPlusItemLimit(buy.Rows.Count == 0 ? "" : buy.Rows[0]["plus_no"].ToString(), itemNo);
            DateTime month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1), year = new DateTime(DateTime.Today.Year, 1, 1);
            dt.Columns.Add("month_qty", typeof(decimal));
            dt.Columns.Add("month_consume", typeof(decimal));
            dt.Columns.Add("year_qty", typeof(decimal));
            dt.Columns.Add("year_consume", typeof(decimal));
            // The totals depend only on cardId and itemNo, so every row gets the same four values,
            // counted from the first day of the month and of the year.
            foreach (DataRow row in dt.Rows)
            {
                row["month_qty"] = _dal.GetCardSaleQty(cardId, month, itemNo);
                row["month_consume"] = _dal.GetCardSaleAmt(cardId, month, itemNo);
                row["year_qty"] = _dal.GetCardSaleQty(cardId, year, itemNo);
                row["year_consume"] = _dal.GetCardSaleAmt(cardId, year, itemNo);
            }
            return dt;
        }

        /// <summary>
        /// 会员的 plus 购买记录
        /// </summary>
        public DataTable GetPlusBuyRecord(string cardId)
        {
            return _dal.GetPlusBuy(cardId, false);
        }

        #endregion

        #region 线上订单（CH）、大客户（CS）

        /// <summary>
        /// 线上订单（strwhere 为单号、电话或客户的关键字）
        /// </summary>
        public DataTable GetCHOrderNewByWhere(string currentBranchNo, string branchNo, string strwhere)
        {
            // false selects ordinary orders; GetToRetCHOrderByWhere passes true for return
            // requests.
            DataTable dt = _dal.GetChOrders(currentBranchNo, branchNo, strwhere, false);
            dt.TableName = "GetCHOrderNewByWhere";
            return dt;
        }

        /// <summary>
        /// 申请退货的线上订单
        /// </summary>
        public DataTable GetToRetCHOrderByWhere(string currentBranchNo, string branchNo, string strwhere)
        {
            DataTable dt = _dal.GetChOrders(currentBranchNo, branchNo, strwhere, true);
            dt.TableName = "GetToRetCHOrderByWhere";
            return dt;
        }

        /// <summary>
        /// 处理线上订单（状态、退回原因）
        /// </summary>
        public bool DealCHOrder(string sheetNo, string orderState, string backReason)
        {
            return _dal.DealChOrder(sheetNo, orderState, backReason);
        }

        /// <summary>
        /// 线上订单改状态（strType 为新状态）
        /// </summary>
        public bool UpdateCHOrderNewState(string strType, string sheetNo, string curFlowID, string modifyOper)
        {
            return _dal.UpdateChOrderState(strType, sheetNo, curFlowID, modifyOper);
        }

        /// <summary>
        /// 线上订单明细
        /// </summary>
        public DataTable GetCHOrderNewDetail(string sheetNo)
        {
            DataTable dt = _dal.GetChOrderDetail(sheetNo);
            dt.TableName = "GetCHOrderNewDetail";
            return dt;
        }

        /// <summary>
        /// 门店未处理的线上订单数
        /// </summary>
        public string CheckNewChOrderNew(string branchNo)
        {
            // The count is returned as text.
            return _dal.CountNewChOrder(branchNo).ToString();
        }

        /// <summary>
        /// 线上订单退货申请状态
        /// </summary>
        public bool UpdateRetApplyState(string orderNo, string branchNo, string businessType, string orderState)
        {
            return _dal.UpdateRetApplyState(orderNo, branchNo, businessType, orderState);
        }

        /// <summary>
        /// 新增大客户送货登记
        /// </summary>
        public bool InsertCSFlow(t_rm_salecust_send send)
        {
            // A null registration or a blank sheet number returns false before the insert.
            if (send == null || string.IsNullOrEmpty(send.sheet_no))
                return false;
            return _dal.InsertCustSend(send.sheet_no, send.branch_no, send.flow_no, send.cust_name, send.cust_tel, send.cust_addr, send.send_date, send.pay_flag,
                send.status, send.oper_id, send.memo);
        }

        /// <summary>
        /// 大客户送货登记改为已送
        /// </summary>
        public bool UpdateCSFlow(string sheetNo)
        {
            return _dal.SetCustSendDone(sheetNo);
        }

        /// <summary>
        /// 修改大客户送货登记，返回影响行数
        /// </summary>
        public int CusSend_Update(t_rm_salecust_send send)
        {
            return _dal.UpdateCustSend(send.sheet_no, send.branch_no, send.flow_no, send.cust_name, send.cust_tel, send.cust_addr, send.send_date, send.pay_flag,
                send.status, send.oper_id, send.memo);
        }

        /// <summary>
        /// 大客户送货登记查询
        /// </summary>
        public DataTable GetCSOrderNewDetail(string branchNo, string payFlag, string flowNo)
        {
            DataTable dt = _dal.GetCustSend(branchNo, payFlag, flowNo);
            dt.TableName = "GetCSOrderNewDetail";
            return dt;
        }

        /// <summary>
        /// 单据的大客户送货登记
        /// </summary>
        public DataTable WsGetSelect(string branchNo, string flowNo)
        {
            // An empty payment flag is passed, so only the branch and the flow narrow the result.
            DataTable dt = _dal.GetCustSend(branchNo, "", flowNo);
            dt.TableName = "WsGetSelect";
            return dt;
        }

        #endregion

        #region 抽奖

        /// <summary>
        /// 正在进行的抽奖奖项
        /// </summary>
        public DataSet GetDrawInfo()
        {
            // The single table is wrapped in a DataSet.
            DataSet ds = new DataSet();
            DataTable dt = _dal.GetDrawInfo();
            dt.TableName = "GetDrawInfo";
            ds.Tables.Add(dt);
            return ds;
        }

        #endregion

        #region 单据

        /// <summary>
        /// 保存批发销售单（SO）：按 POS 批发单据规则（SOValidatorForPos）校验，单号按当前机构生成。
        /// supplierNo 为客户，wareHouse 为出货仓库；details 每行 item_no、real_qty、valid_price（或 price）
        /// </summary>
        public bool SaveSOSheet(string operId, string currentBranchNo, string supplierNo, string wareHouse, string buyer, string memo, DateTime expirationOfPay,
            DataTable details, ref string message)
        {
            // Empty or null details stop the save before any repository is created.
            if (details == null || details.Rows.Count == 0)
            {
                message = "单据没有商品明细！";
                return false;
            }
            // One repository serves both the item lookups and the final save.
            EvmetorRepository rep = new EvmetorRepository();
            t_wm_sheet_master master = new t_wm_sheet_master
            {
                trans_no = "SO",
                supcust_no = (supplierNo ?? "").Trim(),
                branch_no = (wareHouse ?? "").Trim(),
                oper_id = operId,
                oper_date = DateTime.Now,
                valid_date = expirationOfPay,
                memo = memo,
                approve_flag = "0",
                order_status = "0",
                branch_flag = currentBranchNo
            };
            List<t_wm_sheet_detail> list = new List<t_wm_sheet_detail>();
            int rowId = 0;
            foreach (DataRow row in details.Rows)
            {
                string itemNo = PosServiceDAL.Col(row, "item_no", "").ToString().Trim();
                // Each detail looks up its item separately. An unknown item is still kept, with
                // default price and pack ratio.
                t_bd_item_info item = rep.t_bd_item_info.FirstOrDefault(i => i.item_no == itemNo);
                decimal qty = Convert.ToDecimal(PosServiceDAL.Col(row, "real_qty", 0));
                // The price comes from valid_price, else price, else the item's base_price, else
                // 0.
                decimal price = Convert.ToDecimal(PosServiceDAL.Col(row, "valid_price", PosServiceDAL.Col(row, "price", item == null ? 0 : item.base_price)));
                // sub_amt is rounded to two places with Math.Round's default round-half-to-even
                // rule, so 3 x 2.335 = 7.005 gives 7.00. A pack ratio that is null or 0 becomes 1.
                list.Add(new t_wm_sheet_detail
                {
                    row_id = ++rowId,
                    item_no = itemNo,
                    real_qty = qty,
                    valid_price = price,
                    sub_amt = Math.Round(qty * price, 2),
                    package_ratio = item == null || (item.package_ratio ?? 0) == 0 ? 1 : item.package_ratio.Value
                });
            }
            // The header amount is the sum of the rounded line amounts.
            master.sheet_amt = list.Sum(d => d.sub_amt);
            string err = "";
            // Validation runs before a sheet number is taken, so a rejected sheet never asks
            // SheetNoService for a number.
            if (!new SOValidatorForPos().ValidateBeforeNewSave(master, list, ref err, new FocusHelper()))
            {
                message = err;
                return false;
            }
            // The number follows the current branch's sequence and is copied to every line before
            // saving.
            master.sheet_no = new SheetNoService().GetSheetNo("SO", currentBranchNo);
            foreach (t_wm_sheet_detail d in list) d.sheet_no = master.sheet_no;
            rep.t_wm_sheet_master.Add(master);
            foreach (t_wm_sheet_detail d in list) rep.t_wm_sheet_detail.Add(d);
            // Header and lines are saved by one SaveChanges. On success, message holds the new
            // sheet number.
            rep.SaveChanges();
            message = master.sheet_no;
            return true;
        }

        /// <summary>
        /// 审核批发销售单：单据须存在、未审核，并通过审核前校验
        /// </summary>
        public bool ApproveSOSheet(string sheetNo, string operId, string branchNo, string memo, out string message)
        {
            EvmetorRepository rep = new EvmetorRepository();
            // Only sheets with trans_no "SO" are found.
            t_wm_sheet_master master = rep.t_wm_sheet_master.FirstOrDefault(m => m.sheet_no == sheetNo && m.trans_no == "SO");
            if (master == null)
            {
                message = string.Format("单据[{0}]不存在！", sheetNo);
                return false;
            }
            // approve_flag "1" means the sheet is already approved.
            if (master.approve_flag == "1")
            {
                message = string.Format("单据[{0}]已审核！", sheetNo);
                return false;
            }
            List<t_wm_sheet_detail> details = rep.t_wm_sheet_detail.Where(d => d.sheet_no == sheetNo).ToList();
            string err = "";
            if (!new SOValidatorForPos().ValidateBeforeApprove(master, details, ref err, new FocusHelper()))
            {
                message = err;
                return false;
            }
            // The approver and work date are set; memo is replaced only when a new one is given.
            master.approve_flag = "1";
            master.confirm_man = operId;
            master.work_date = DateTime.Now;
            if (!string.IsNullOrEmpty(memo))
                master.memo = memo;
            rep.SaveChanges();
            message = "审核成功！";
            return true;
        }

        private static List<string> ItemNos(DataTable items)
        {
            List<string> list = new List<string>();
            if (items != null)
                foreach (DataRow row in items.Rows) list.Add(PosServiceDAL.Col(row, "item_no", row[0]).ToString().Trim());
            return list;
        }

        private static string ConditionBranch(DataTable condition)
        {
            // Only the first condition row's branch is used; no rows gives an empty branch.
            return condition == null || condition.Rows.Count == 0 ? "" : PosServiceDAL.Col(condition.Rows[0], "branch_no", "").ToString().Trim();
        }

        private DataTable Prices(DataTable condition, DataTable items, string expr, string tableName)
        {
            DataTable dt = _dal.GetItemPrices(ConditionBranch(condition), ItemNos(items), expr);
            dt.TableName = tableName;
            return dt;
        }

        /// <summary>
        /// 批发价（商品批发价 base_price）；condition 第一行 branch_no
        /// </summary>
        public DataTable GetWsPrice(DataTable condition, DataTable items)
        {
            // Each expression takes its first value when that is not null, otherwise its second.
            return Prices(condition, items, "isnull(bp.base_price, i.base_price)", "GetWsPrice");
        }

        /// <summary>
        /// 采购价（商品进价 price）
        /// </summary>
        public DataTable GetPurchasePrice(DataTable condition, DataTable items)
        {
            return Prices(condition, items, "isnull(bp.price, i.price)", "GetPurchasePrice");
        }

        /// <summary>
        /// 配送价（门店进价，没有时商品进价）
        /// </summary>
        public DataTable GetDeliveryPrice(DataTable condition, DataTable items)
        {
            return Prices(condition, items, "isnull(bp.price, i.price)", "GetDeliveryPrice");
        }

        /// <summary>
        /// 门店售价
        /// </summary>
        public DataTable GetPrice(DataTable condition, DataTable items)
        {
            return Prices(condition, items, "isnull(bp.sale_price, i.sale_price)", "GetPrice");
        }

        /// <summary>
        /// 成本价（门店库存成本，没有时商品进价）
        /// </summary>
        public DataTable GetCostPrice(DataTable condition, DataTable items)
        {
            return Prices(condition, items, "isnull(s.cost_price, i.price)", "GetCostPrice");
        }

        /// <summary>
        /// 供应商
        /// </summary>
        public DataTable GetSupplies(string branchNo)
        {
            // "S" selects suppliers, and an empty filter returns all of them; customers use "C".
            DataTable dt = _dal.GetSupcust("S", "");
            dt.TableName = "GetSupplies";
            return dt;
        }

        /// <summary>
        /// 按编码、名称查供应商
        /// </summary>
        public DataTable GetSuppliesByFilter(string branchNo, string supNo)
        {
            DataTable dt = _dal.GetSupcust("S", supNo);
            dt.TableName = "GetSuppliesByFilter";
            return dt;
        }

        /// <summary>
        /// 按编码、名称查客户
        /// </summary>
        public DataTable GetCustomersByFilter(string branchNo, string supNo, string operId)
        {
            DataTable dt = _dal.GetSupcust("C", supNo);
            dt.TableName = "GetCustomersByFilter";
            return dt;
        }

        /// <summary>
        /// 新增一张单据（表按单据类型），返回是否成功；成功时 message 为单号
        /// </summary>
        private bool SaveSheet(string transNo, string branchNo, Dictionary<string, object> master, DataTable details, out string message)
        {
            if (details == null || details.Rows.Count == 0)
            {
                message = "单据没有商品明细！";
                return false;
            }
            // Table names come from the sheet type; an unknown type falls back to the t_im tables.
            string masterTable = SheetNoService.GetMasterTableName(transNo), detailTable = SheetNoService.GetDetailTableName(transNo);
            if (masterTable == "")
            {
                masterTable = "t_im_sheet_master";
                detailTable = "t_im_sheet_detail";
            }
            // The sheet number is taken before the insert.
            string sheetNo = new SheetNoService().GetSheetNo(transNo, branchNo);
            // These four keys are set here and override any same keys from the caller.
            master["sheet_no"] = sheetNo;
            master["trans_no"] = transNo;
            master["oper_date"] = DateTime.Now;
            master["approve_flag"] = "0";
            // The last flag is true only when the detail table is t_pm_sheet_detail.
            if (!_dal.InsertSheet(masterTable, detailTable, master, details, detailTable == "t_pm_sheet_detail"))
            {
                message = "保存失败！";
                return false;
            }
            message = sheetNo;
            return true;
        }

        /// <summary>
        /// 保存配送出库单（DO）
        /// </summary>
        public bool SaveDoSheet(string receiveBranchNo, string outWareHouse, string consigner, string operId, string branchNo, string memo, DataTable details, out string message)
        {
            // The out warehouse becomes branch_no and the receiving branch becomes d_branch_no;
            // numbering follows branchNo.
            return SaveSheet("DO", branchNo, new Dictionary<string, object> { { "branch_no", outWareHouse }, { "d_branch_no", receiveBranchNo }, { "order_man", consigner },
                { "oper_id", operId }, { "memo", memo }, { "order_status", "0" } }, details, out message);
        }

        /// <summary>
        /// 保存采购入库单（PI）
        /// </summary>
        public bool SavePiSheet(string operId, string currentBranchNo, string supplierNo, string supplierSaleWay, string wareHouse, string buyer, string memo,
            DateTime expirationOfPay, DataTable details, ref string message)
        {
            string msg;
            bool ok = SaveSheet("PI", currentBranchNo, new Dictionary<string, object> { { "branch_no", wareHouse }, { "supcust_no", supplierNo }, { "order_man", buyer },
                { "pay_date", expirationOfPay }, { "oper_id", operId }, { "memo", memo }, { "order_status", "0" } }, details, out msg);
            // The out value from SaveSheet is copied into the ref message.
            message = msg;
            return ok;
        }

        /// <summary>
        /// 门店盘点批号
        /// </summary>
        public DataTable GetCheckNoList(string branchNo, string operId)
        {
            return _dal.GetCheckNoList(branchNo);
        }

        /// <summary>
        /// 保存调入单（DI）：branchNo 为调出门店
        /// </summary>
        public bool SaveDiSheet(string branchNo, string wareHouse, string orderMan, string operId, string loginBranchNo, string memo, DataTable details, out string message)
        {
            // The sending branch is stored as d_branch_no, and numbering follows the login branch.
            return SaveSheet("DI", loginBranchNo, new Dictionary<string, object> { { "branch_no", wareHouse }, { "d_branch_no", branchNo }, { "order_man", orderMan },
                { "oper_id", operId }, { "memo", memo }, { "order_status", "0" } }, details, out message);
        }

        /// <summary>
        /// 保存盘点单（CR）
        /// </summary>
        public bool SaveCRSheet(string checkNo, string branchNo, string operRange, string checkCls, string operId, string loginBranchNo, string memo, DataTable details,
            out string message)
        {
            // Unlike the other sheets here, no order_status is set.
            return SaveSheet("CR", loginBranchNo, new Dictionary<string, object> { { "branch_no", branchNo }, { "check_no", checkNo }, { "oper_range", operRange },
                { "check_cls", checkCls }, { "oper_id", operId }, { "memo", memo } }, details, out message);
        }

        /// <summary>
        /// 保存其他出库单（JO）
        /// </summary>
        public bool SaveJOSheet(string branchNo, string dbNo, string orderMan, string operId, string reasonNo, string loginBranchNo, string memo, DataTable details,
            out string message)
        {
            // The reason code is stored as voucher_no.
            return SaveSheet("JO", loginBranchNo, new Dictionary<string, object> { { "branch_no", branchNo }, { "db_no", dbNo }, { "order_man", orderMan },
                { "voucher_no", reasonNo }, { "oper_id", operId }, { "memo", memo }, { "order_status", "0" } }, details, out message);
        }

        #endregion

        #region IC 卡终端（ICService.asmx）：应答为 WSResponse 的 JSON

        private static string IcAnswer(bool success, string message, object data = null)
        {
            // IsError is always the opposite of Success.
            return JsonConvert.SerializeObject(new WSResponse { Success = success, IsError = !success, Message = message, Data = data });
        }

        /// <summary>
        /// IC 终端登录：按后台操作员的登录认证（操作员、密码、停用、所属机构），成功时 Data 为操作员编码、名称与机构
        /// </summary>
        public string GetCheckInfo(string user, string password)
        {
            EVMETOR.ESHOP5.Domain.Admin.Contract.AuthResult result = new EVMETOR.ESHOP5.Domain.Admin.Implement.LogInService().Authentication(user, password);
            // Any result other than Success is returned with the login service's own message.
            if (result.ResultType != EVMETOR.ESHOP5.Domain.Admin.Contract.ValidateResultType.Success)
                return IcAnswer(false, result.Message);
            return IcAnswer(true, "", new { oper_id = result.Operator.oper_id, oper_name = result.Operator.oper_name, branch_no = result.Branch.branch_no });
        }

        /// <summary>
        /// 会员信息（按卡号或卡面号）；typeNo 不为空时卡须是该类型。Data 为会员的各项（不含密码）
        /// </summary>
        public string GetVipInfo(string user, string typeNo, string cardId)
        {
            // cardId is matched against card id and card number alike.
            DataRow card = FindCard(cardId, "");
            if (card == null)
                return IcAnswer(false, "会员卡不存在！");
            if (!string.IsNullOrEmpty(typeNo) && card["card_type"].ToString().Trim() != typeNo.Trim())
                return IcAnswer(false, "会员卡不是该类型！");
            // Data is a dictionary of every column of the card row, with residual_amt already
            // decoded.
            return IcAnswer(true, "", card.Table.Columns.Cast<DataColumn>().ToDictionary(c => c.ColumnName, c => card[c]));
        }

        /// <summary>
        /// 核对会员卡密码
        /// </summary>
        public string GetCheckPass(string user, string cardId, string password)
        {
            DataRow card = FindCard(cardId, "");
            if (card == null)
                return IcAnswer(false, "会员卡不存在！");
            // A null password compares as an empty string.
            if (_dal.GetCardPass(CardId(card)) != (password ?? ""))
                return IcAnswer(false, "卡密码错误！");
            return IcAnswer(true, "");
        }

        /// <summary>
        /// IC 卡消费：核对卡（正常、类型）与密码，从储值余额扣 consumeAmt（记储值流水 P），累计消费加 consumeAmt，积分加 consumeNum（记积分流水 S），
        /// 一个事务；余额不足时都不做。成功时 Data 为卡的储值余额与积分
        /// </summary>
        public string SetVipManage(string icuser, string typeNo, string branchNo, string flowNo, string cardId, decimal consumeNum, decimal consumeAmt, string cardPass)
        {
            string mess = "";
            // No area check here; the card must exist and be normal.
            DataRow card = CheckSavCard(branchNo, false, cardId, "", ref mess);
            if (card == null)
                return IcAnswer(false, mess);
            if (!string.IsNullOrEmpty(typeNo) && card["card_type"].ToString().Trim() != typeNo.Trim())
                return IcAnswer(false, "会员卡不是该类型！");
            // The password is always required on this path.
            if (_dal.GetCardPass(CardId(card)) != (cardPass ?? ""))
                return IcAnswer(false, "卡密码错误！");
            // A consumeAmt of 0 skips the balance change but still records consumption and points.
            List<SqlCommandInfo> cmds = consumeAmt == 0 ? new List<SqlCommandInfo>()
                : ChangeBalanceCmds(SavColumn, CardId(card), branchNo, flowNo, icuser, "P", -consumeAmt, 0, consumeAmt, "SAV", "IC");
            // Consumption and points join only when the balance change was allowed; a null list
            // reaches Execute and counts as a failure.
            if (cmds != null)
                cmds.Add(_dal.UpdateVipConsumeCmd(CardId(card), consumeAmt));
            if (cmds != null && consumeNum != 0)
                cmds.AddRange(_dal.ChangeAccCmds(CardId(card), branchNo, flowNo, icuser, "S", consumeNum, "IC"));
            // The message shows the balance read before the attempt.
            if (!Execute(cmds))
                return IcAnswer(false, string.Format("卡余额不足！余额：{0:0.00}", card["residual_amt"]));
            // The card is read again so the reply shows the balance and points after the commit.
            DataRow after = FindCard(CardId(card), "");
            return IcAnswer(true, "", new { card_id = CardId(after), residual_amt = after["residual_amt"], vip_acc = after["vip_acc"] });
        }

        /// <summary>
        /// 全部会员类型（Data 为各类型的编码、名称、储值、折扣、积分比例）
        /// </summary>
        public string GetAllVipTypeInfo()
        {
            return IcAnswer(true, "", _dal.GetVipType(""));
        }

        /// <summary>
        /// 卡是否积分：卡类型积分比例大于 0 为 1，否则 0；卡不存在时为空串
        /// </summary>
        public string GetAccFlag(string cardId)
        {
            DataRow card = FindCard(cardId, "");
            if (card == null)
                return "";
            // A rate above 0 means the card earns points.
            return Convert.ToDecimal(card["acc_rate"]) > 0 ? "1" : "0";
        }

        /// <summary>
        /// M1 卡扇区密码（会员卡设置中的系统参数 M1）
        /// </summary>
        public string GetM1Pwd()
        {
            return _dal.GetSystemValue("M1", "");
        }

        #endregion
    }
}
