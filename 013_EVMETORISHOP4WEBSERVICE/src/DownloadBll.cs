/*
 * Builds the archive files that POS terminals download to refresh their local master data, and
 * answers the change-stamp questions they use to choose what to download. Each archive method
 * names a kind and one or more tables. ZipTables, used directly or through ZipRange, ZipFrom and
 * ZipSince, asks DownloadDAL.GetRows for each table's rows by branch and by one of three filters:
 * a change-stamp range, a stamp breakpoint or a start date. The tables are collected in one
 * DataSet, and Zip writes it as XML with its schema into a single entry of a new zip under
 * serverPath. Only the file name is returned, not the full path. The DAL instance is the only
 * shared state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using EVMETOR.ISHOP4.DAL;
using Newtonsoft.Json.Linq;

namespace EVMETOR.ISHOP4.WEBSERVICE
{
    /// <summary>
    /// POS 档案下载（DownloadService.asmx）的业务逻辑。每类档案写成一个压缩文件（serverPath 下），内含一个带架构的 DataSet XML，
    /// 每个表一个 DataTable（表名即库中表名），返回文件名。增量下载按变动戳 ts：POS 以已有的最大变动戳为断点，取其后变动的行
    /// </summary>
    public class DownloadBll
    {
        /// <summary>
        /// The single data-access object used by every method; the class keeps no other state
        /// between calls.
        /// </summary>
        private readonly DownloadDAL _dal = new DownloadDAL();

        #region 公用

        private static long Ts(string value)
        {
            long ts;
            // Null, blank, non-numeric or out-of-range text becomes 0. GetTableData and
            // GetAddDownDataNum turn 0 into a full read. For example " 1200 " gives 1200 and "abc"
            // gives 0.
            return long.TryParse((value ?? "").Trim(), out ts) ? ts : 0;
        }

        /// <summary>
        /// 文件名中的门店、机号只留字母、数字、-、_
        /// </summary>
        private static string Safe(string value)
        {
            // Every character that is not a letter, digit, '-' or '_' becomes '_', so slashes,
            // dots and spaces from the request cannot shape the file name. "01/A" becomes "01_A"
            // and null becomes an empty string. char.IsLetterOrDigit also accepts non-Latin
            // letters, and these are kept.
            return new string((value ?? "").Trim().Select(c => char.IsLetterOrDigit(c) || c == '-' || c == '_' ? c : '_').ToArray());
        }

        /// <summary>
        /// 把 DataSet 写成 serverPath 下的压缩文件 fileName（内含 DataSet 名.xml），返回文件名
        /// </summary>
        private static string Zip(string serverPath, string fileName, DataSet ds)
        {
            // Creates serverPath and any missing parent folders, and does nothing when it already
            // exists, so the first download into a new folder still works.
            Directory.CreateDirectory(serverPath);
            // File.Create replaces an existing file of the same name, so a repeated request for
            // the same branch, terminal, kind and stamp overwrites the earlier archive rather than
            // failing.
            using (FileStream fs = File.Create(Path.Combine(serverPath, fileName)))
            using (ZipArchive zip = new ZipArchive(fs, ZipArchiveMode.Create))
            using (Stream entry = zip.CreateEntry(ds.DataSetName + ".xml").Open())
                ds.WriteXml(entry, XmlWriteMode.WriteSchema);
            // The using blocks close the entry, then the archive (which writes the zip directory),
            // then the file, all before the name is returned. The returned name has no folder
            // part.
            return fileName;
        }

        /// <summary>
        /// 一类档案：tables 各表按门店与断点取行，写成 门店_机号_类别[_变动戳].zip；全部下载（all）与机号无关，写成门店的初始档案 门店_类别.zip
        /// </summary>
        private string ZipTables(string kind, string branchNo, string posId, string serverPath, bool all, long minTs, long maxTs, DateTime? fromDate,
            params string[] tables)
        {
            // The DataSet is named after the kind, and Zip names the single XML entry after the
            // DataSet, so kind "item" gives an entry called item.xml.
            DataSet ds = new DataSet(kind);
            foreach (string table in tables)
            {
                // Each table is read on its own with the same branch, full-load flag, stamp range
                // and date, so all tables in one archive share one filter.
                DataTable dt = _dal.GetRows(table, branchNo, all, minTs, maxTs, fromDate);
                // Each table takes the name of its database table, which is how the DataTables are
                // told apart inside the XML.
                dt.TableName = table;
                ds.Tables.Add(dt);
            }
            // A full load ignores posId and the stamp. Branch "001" and kind "item" give
            // "001_item.zip", the same name for every terminal of the branch.
            if (all)
                return Zip(serverPath, string.Format("{0}_{1}.zip", Safe(branchNo), kind), ds);
            // An incremental file adds the terminal and, when maxTs is above 0, the upper stamp.
            // Branch "001", POS "02", kind "item" and maxTs 5000 give "001_02_item_5000.zip"; with
            // maxTs 0 the name is "001_02_item.zip".
            return Zip(serverPath, string.Format("{0}_{1}_{2}{3}.zip", Safe(branchNo), Safe(posId), kind, maxTs > 0 ? "_" + maxTs : ""), ds);
        }

        /// <summary>
        /// 按变动戳区间 (oldTS, targetTS] 下载，先删掉 POS 已取走的旧压缩文件
        /// </summary>
        private string ZipRange(string kind, string branchNo, string posId, string oldTS, string targetTS, string serverPath, string deleteZipFileName,
            params string[] tables)
        {
            // An empty or null name skips the deletion.
            if (!string.IsNullOrEmpty(deleteZipFileName))
            {
                // Path.GetFileName drops any folder part of the supplied name, so only a file
                // directly inside serverPath can be deleted. A name that does not exist there is
                // ignored.
                string old = Path.Combine(serverPath, Path.GetFileName(deleteZipFileName));
                if (File.Exists(old))
                    File.Delete(old);
            }
            // Both bounds go through Ts, so unreadable stamps become 0. The full-load flag is
            // always false here, so even a zero lower bound produces a per-terminal file such as
            // "001_02_vip_8000.zip".
            return ZipTables(kind, branchNo, posId, serverPath, false, Ts(oldTS), Ts(targetTS), null, tables);
        }

        private string ZipFrom(string kind, string branchNo, string posId, bool isGetAll, string serverPath, long minFlowId, params string[] tables)
        {
            // The breakpoint is passed as the lower stamp with an upper stamp of 0, so the file
            // name never has a stamp suffix. isGetAll switches to the branch-wide full-load name.
            return ZipTables(kind, branchNo, posId, serverPath, isGetAll, minFlowId, 0, null, tables);
        }

        private string ZipSince(string kind, string branchNo, string posId, bool isGetAll, string serverPath, DateTime minBkDateTime, params string[] tables)
        {
            // Both stamps are 0, so the start date is the only incremental filter. isGetAll again
            // selects the branch-wide full-load file.
            return ZipTables(kind, branchNo, posId, serverPath, isGetAll, 0, 0, minBkDateTime, tables);
        }

        #endregion

        #region 变动戳

        /// <summary>
        /// 表在断点 minFlowId 之后是否有删除的行（有则 POS 须按 t_pos_cm_data 删掉本地的行）
        /// </summary>
        public bool IsCmData(string branchNo, string posId, string tableName, Int64 minFlowId)
        {
            // Only the table and the breakpoint reach the count, and any count above zero gives
            // true.
            return _dal.CountCmData(tableName, minFlowId) > 0;
        }

        /// <summary>
        /// 传输的起始变动戳：POS 的 oldTS 为空、不是数字或大于表的最大变动戳（库已重建）时从 0 重取，否则沿用 oldTS
        /// </summary>
        public string GetDataTransIniTs(string oldTS, string tableName)
        {
            long old = Ts(oldTS);
            // Example: oldTS "300" against a table maximum of 500 stays "300". oldTS "900" against
            // 500, or "", "abc" or "-5", restarts at "0". The || short-circuits, so the table
            // maximum is read only when oldTS is above 0.
            return old <= 0 || old > _dal.GetMaxTs(tableName) ? "0" : old.ToString();
        }

        /// <summary>
        /// 表当前的最大变动戳
        /// </summary>
        public string GetMaxTS(string tableName)
        {
            // Returned as the decimal text of the stamp, the form that Ts reads back.
            return _dal.GetMaxTs(tableName).ToString();
        }

        #endregion

        #region 按变动戳区间下载

        /// <summary>商品档案（变动戳区间）</summary>
        public string GetItemInfo_New(string branchNo, string posId, string oldTS, string targetTS, string serverPath, string deleteZipFileName)
        {
            // Uses the same kinds ("item", "barcode") as the breakpoint downloads GetItemInfo and
            // GetItemBarCode, so both paths name files from the same pattern.
            return ZipRange("item", branchNo, posId, oldTS, targetTS, serverPath, deleteZipFileName, "t_bd_item_info");
        }

        /// <summary>商品条码（变动戳区间）</summary>
        public string GetItemBarCode_New(string branchNo, string posId, string oldTS, string targetTS, string serverPath, string deleteZipFileName)
        {
            return ZipRange("barcode", branchNo, posId, oldTS, targetTS, serverPath, deleteZipFileName, "t_bd_item_barcode");
        }

        /// <summary>会员档案（变动戳区间）</summary>
        public string GetVipInfo_New(string branchNo, string posId, string oldTS, string targetTS, string serverPath, string deleteZipFileName)
        {
            return ZipRange("vip", branchNo, posId, oldTS, targetTS, serverPath, deleteZipFileName, "t_rm_vip_info");
        }

        /// <summary>删除的行（变动戳区间）</summary>
        public string GetCM_Data_New(string branchNo, string posId, string oldTS, string targetTS, string serverPath, string deleteZipFileName)
        {
            // Packs the delete records that IsCmData counts, filtered by the same stamp range as
            // the other range downloads.
            return ZipRange("cm", branchNo, posId, oldTS, targetTS, serverPath, deleteZipFileName, "t_pos_cm_data");
        }

        /// <summary>会员加价购（PLUS 会员）及其赠送设置（变动戳区间）</summary>
        public string GetVipPlusInfo(string branchNo, string posId, string oldTS, string targetTS, string serverPath, string deleteZipFileName)
        {
            // Two tables go into one archive, so the plus plans and their gift settings are
            // filtered by the same stamp range.
            return ZipRange("vipplus", branchNo, posId, oldTS, targetTS, serverPath, deleteZipFileName, "t_rm_vip_plus", "t_rm_vip_plus_gift_set");
        }

        /// <summary>PLUS 会员商品价格方案及明细（变动戳区间）</summary>
        public string GetVipPlusItemInfo(string branchNo, string posId, string oldTS, string targetTS, string serverPath, string deleteZipFileName)
        {
            return ZipRange("vipplusprice", branchNo, posId, oldTS, targetTS, serverPath, deleteZipFileName, "t_rm_vip_plusmaster", "t_rm_vip_plusdetail");
        }

        /// <summary>
        /// 自动传输批处理：request.table_name 在 (old_ts, target_ts] 的行写成 serverPath 下的 表名_变动戳.zip，回填文件名、行数与 target_ts
        /// </summary>
        public void GetTableData(DataTransCmd request, string serverPath)
        {
            // An empty target_ts takes the table's current maximum stamp, so the batch reaches the
            // newest change. A given value is parsed, and unreadable text becomes 0.
            long target = string.IsNullOrEmpty(request.target_ts) ? _dal.GetMaxTs(request.table_name) : Ts(request.target_ts);
            long old = Ts(request.old_ts);
            // A missing or non-positive old_ts turns on the full-load flag for this table.
            DataTable dt = _dal.GetRows(request.table_name, request.branch_no, old <= 0, old, target, null);
            // The trimmed name becomes the table name, the DataSet name and the file-name prefix.
            // Table "t_rm_vip_info" with target 9000 gives "t_rm_vip_info_9000.zip", which holds
            // t_rm_vip_info.xml.
            dt.TableName = request.table_name.Trim();
            DataSet ds = new DataSet(dt.TableName);
            ds.Tables.Add(dt);
            request.file_name = Zip(serverPath, dt.TableName + "_" + target + ".zip", ds);
            // The request object is the reply. File name, the stamp used as the upper bound, row
            // count and success flag are written back into it, and an empty target_ts is replaced
            // by the maximum that was read.
            request.target_ts = target.ToString();
            request.row_count = dt.Rows.Count;
            request.Success = true;
        }

        /// <summary>
        /// JSON 请求 {"table_name": 表, "where": {列: 值}} 的行
        /// </summary>
        public object GetTableEntity(JToken request)
        {
            Dictionary<string, object> where = new Dictionary<string, object>();
            // A missing "where", or one that is not an object, leaves the dictionary empty.
            JObject conditions = request["where"] as JObject;
            if (conditions != null)
                foreach (JProperty p in conditions.Properties())
                    where[p.Name] = ((JValue)p.Value).Value;
            // A missing table_name casts to null before it reaches the DAL.
            return _dal.GetTableEntity((string)request["table_name"], where);
        }

        #endregion

        #region 按断点下载（isGetAll 为 true 时取全部）

        /// <summary>门店档案校验值</summary>
        public t_sys_chk_value GetCheckValue(string branchNo)
        {
            // The check query must return at least one row. Only the first row is read, and its
            // counts are converted with Convert.ToInt32.
            DataRow row = _dal.GetCheckValue().Rows[0];
            // branch_no is echoed from the argument, not read from the row.
            return new t_sys_chk_value
            {
                branch_no = branchNo,
                item_count = Convert.ToInt32(row["item_count"]),
                barcode_count = Convert.ToInt32(row["barcode_count"]),
                vip_count = Convert.ToInt32(row["vip_count"])
            };
        }

        /// <summary>所有商品记为已变动</summary>
        public bool UpdateItemFlag()
        {
            return _dal.UpdateItemFlag();
        }

        /// <summary>门店的款台</summary>
        public string GetPosInfo(string branchNo, string posId, bool isGetAll, string serverPath, Int64 minFlowId)
        {
            return ZipFrom("pos", branchNo, posId, isGetAll, serverPath, minFlowId, "t_sys_pos_status");
        }

        /// <summary>门店的收银员（及不限门店的操作员）</summary>
        public string GetCashierInfo(string branchNo, string posId, bool isGetAll, string serverPath, Int64 minFlowId)
        {
            return ZipFrom("cashier", branchNo, posId, isGetAll, serverPath, minFlowId, "t_sys_operator");
        }

        /// <summary>机构</summary>
        public string GetBranchInfo(string branchNo, string posId, bool isGetAll, string serverPath, Int64 minFlowId)
        {
            return ZipFrom("branch", branchNo, posId, isGetAll, serverPath, minFlowId, "t_bd_branch_info");
        }

        /// <summary>系统参数</summary>
        public string GetSysParam(string branchNo, string posId, bool isGetAll, string serverPath, Int64 minFlowId)
        {
            return ZipFrom("sysparam", branchNo, posId, isGetAll, serverPath, minFlowId, "t_sys_system");
        }

        /// <summary>基本代码</summary>
        public string GetBaseCode(string branchNo, string posId, bool isGetAll, string serverPath, Int64 minFlowId)
        {
            return ZipFrom("basecode", branchNo, posId, isGetAll, serverPath, minFlowId, "t_bd_base_code");
        }

        /// <summary>商品类别</summary>
        public string GetItemCls(string branchNo, string posId, bool isGetAll, string serverPath, Int64 minFlowId)
        {
            return ZipFrom("itemcls", branchNo, posId, isGetAll, serverPath, minFlowId, "t_bd_item_cls");
        }

        /// <summary>商品档案</summary>
        public string GetItemInfo(string branchNo, string posId, bool isGetAll, string serverPath, Int64 minFlowId)
        {
            return ZipFrom("item", branchNo, posId, isGetAll, serverPath, minFlowId, "t_bd_item_info");
        }

        /// <summary>门店商品的厨打打印机</summary>
        public string GetZipItemKitchenPrintInfo(string branchNo, string posId, bool isGetAll, string serverPath, Int64 minFlowId)
        {
            return ZipFrom("kitchenprint", branchNo, posId, isGetAll, serverPath, minFlowId, "t_pos_kitchen_print");
        }

        /// <summary>商品条码</summary>
        public string GetItemBarCode(string branchNo, string posId, bool isGetAll, string serverPath, Int64 minFlowId)
        {
            return ZipFrom("barcode", branchNo, posId, isGetAll, serverPath, minFlowId, "t_bd_item_barcode");
        }

        /// <summary>套餐（组合）商品：combine_sta 不为 0 的商品</summary>
        public string GetItemComb(string branchNo, string posId, bool isGetAll, string serverPath, Int64 minFlowId)
        {
            // Reads the same table as the item kind, but with every column and an extra filter on
            // combine_sta; a null combine_sta counts as '0' and is left out. The file always uses
            // the per-terminal name without a stamp, even on a full load.
            DataTable dt = _dal.GetRows("t_bd_item_info", branchNo, isGetAll, minFlowId, 0, null, "*", "isnull(combine_sta, '0') <> '0'");
            dt.TableName = "t_bd_item_info";
            DataSet ds = new DataSet("itemcomb");
            ds.Tables.Add(dt);
            return Zip(serverPath, string.Format("{0}_{1}_itemcomb.zip", Safe(branchNo), Safe(posId)), ds);
        }

        /// <summary>套餐组成</summary>
        public string GetItemElement(string branchNo, string posId, bool isGetAll, string serverPath, Int64 minFlowId)
        {
            return ZipFrom("itemelement", branchNo, posId, isGetAll, serverPath, minFlowId, "t_bd_item_combsplit");
        }

        /// <summary>门店价格（minBkDateTime 之后变动的）</summary>
        public string GetBranchPriceSqlLite(string branchNo, string posId, bool isGetAll, string serverPath, DateTime minBkDateTime)
        {
            return ZipSince("branchprice", branchNo, posId, isGetAll, serverPath, minBkDateTime, "t_pc_branch_price");
        }

        /// <summary>柜台</summary>
        public string GetZipCounterData(string branchNo, string posId, bool isGetAll, string serverPath, Int64 minFlowId)
        {
            return ZipFrom("counter", branchNo, posId, isGetAll, serverPath, minFlowId, "t_rm_counter");
        }

        /// <summary>会员生日优惠方案、明细与门店（minBkDateTime 之后变动的）</summary>
        public string GetVipBirthdayPlanMasterAndDetails(string branchNo, string posId, bool isGetAll, string serverPath, DateTime minBkDateTime)
        {
            return ZipSince("birthdayplan", branchNo, posId, isGetAll, serverPath, minBkDateTime, "t_vip_birthday_plan_master", "t_vip_birthday_plan_detail",
                "t_vip_birthday_plan_branch");
        }

        /// <summary>会员特价单、明细与门店（minBkDateTime 之后变动的）</summary>
        public string GetVipSpecPriceMasterAndDetails(string branchNo, string posId, bool isGetAll, string serverPath, DateTime minBkDateTime)
        {
            return ZipSince("vipspecprice", branchNo, posId, isGetAll, serverPath, minBkDateTime, "t_rm_vip_speprice_master", "t_rm_vip_speprice_detail",
                "t_rm_vip_speprice_branch");
        }

        /// <summary>门店条码库存</summary>
        public string GetBarcodeStock(string branchNo, string posId, bool isGetAll, string serverPath, Int64 minFlowId)
        {
            return ZipFrom("barcodestock", branchNo, posId, isGetAll, serverPath, minFlowId, "t_im_barcode_stock");
        }

        /// <summary>付款方式</summary>
        public string GetPayMentInfo(string branchNo, string posId, bool isGetAll, string serverPath, Int64 minFlowId)
        {
            return ZipFrom("payment", branchNo, posId, isGetAll, serverPath, minFlowId, "t_bd_payment_info");
        }

        /// <summary>称重版（TradeVersions 为 A）的付款方式：与其他版本相同的付款方式档案</summary>
        public string GetPayMentInfoByWeight(string branchNo, string posId, bool isGetAll, string serverPath, Int64 minFlowId)
        {
            // Delegates entirely, so the weighing edition gets the same "payment" kind and the
            // same file name as GetPayMentInfo.
            return GetPayMentInfo(branchNo, posId, isGetAll, serverPath, minFlowId);
        }

        /// <summary>促销方案、规则、明细与门店</summary>
        public string GetZipPromotionInfo(string branchNo, string posId, bool isGetAll, string serverPath, Int64 minFlowId)
        {
            return ZipFrom("promotion", branchNo, posId, isGetAll, serverPath, minFlowId, "t_rm_plan_master", "t_rm_plan_rule", "t_rm_plan_detail",
                "t_rm_plan_branch");
        }

        /// <summary>会员类型</summary>
        public string GetVipTypeInfo(string branchNo, string posId, bool isGetAll, string serverPath, Int64 minFlowId)
        {
            return ZipFrom("viptype", branchNo, posId, isGetAll, serverPath, minFlowId, "t_rm_vip_type");
        }

        /// <summary>会员档案</summary>
        public string GetVipInfo(string branchNo, string posId, bool isGetAll, string serverPath, Int64 minFlowId)
        {
            return ZipFrom("vip", branchNo, posId, isGetAll, serverPath, minFlowId, "t_rm_vip_info");
        }

        /// <summary>系统公告</summary>
        public string GetMailJalvonorInfo(string branchNo, string posId, bool isGetAll, string serverPath, Int64 minFlowId)
        {
            return ZipFrom("mail", branchNo, posId, isGetAll, serverPath, minFlowId, "t_sys_mailmsg_info");
        }

        /// <summary>抽奖活动</summary>
        public string GetLotteryInfo(string branchNo, string posId, bool isGetAll, string serverPath, Int64 minFlowId)
        {
            return ZipFrom("lottery", branchNo, posId, isGetAll, serverPath, minFlowId, "t_wx_lottery_draw_info");
        }

        /// <summary>断点 minFlowId 之后变动的商品图片（商品编码、图片、图片类型）</summary>
        public string GetDataPic(string serverPath, string branchNo, string posId, Int64 minFlowId)
        {
            // Never a full load: the flag is false, so only rows after minFlowId come back. Only
            // items with a non-empty picture are read, with the item number, picture, picture type
            // and stamp columns.
            DataTable dt = _dal.GetRows("t_bd_item_info", branchNo, false, minFlowId, 0, null, "item_no, item_picture, picture_type, ts",
                "isnull(item_picture, '') <> ''");
            dt.TableName = "t_bd_item_info";
            DataSet ds = new DataSet("pic");
            ds.Tables.Add(dt);
            return Zip(serverPath, string.Format("{0}_{1}_pic.zip", Safe(branchNo), Safe(posId)), ds);
        }

        /// <summary>
        /// 文件夹下的全部文件（含子文件夹），以 virtualPath 开头、/ 分隔，之间以 &amp; 分隔
        /// </summary>
        public string GetFoldAll(string serverPath, string virtualPath)
        {
            // A missing folder gives an empty string rather than an exception.
            if (!Directory.Exists(serverPath))
                return "";
            // root ends in exactly one separator, so cutting its length off each full path leaves
            // the relative path. With serverPath D:\files\, virtualPath "/down/" and file
            // D:\files\a\b.zip, the entry becomes "/down/a/b.zip".
            string root = Path.GetFullPath(serverPath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // Files in all subfolders are included, sorted by full path with the default string
            // comparer, and joined with '&' with no trailing separator.
            return string.Join("&", Directory.GetFiles(serverPath, "*", SearchOption.AllDirectories).OrderBy(f => f)
                .Select(f => virtualPath.TrimEnd('/') + "/" + Path.GetFullPath(f).Substring(root.Length).Replace(Path.DirectorySeparatorChar, '/')));
        }

        /// <summary>
        /// 各表还需下载的行数：arrBreakPoint 每项为 “表名=断点变动戳”，返回每项 “表名=行数”
        /// </summary>
        public ArrayList GetAddDownDataNum(string branchNo, string posId, ArrayList arrBreakPoint)
        {
            ArrayList result = new ArrayList();
            // A null list gives an empty result. Items go through Convert.ToString, so any object
            // type is accepted.
            foreach (object item in arrBreakPoint ?? new ArrayList())
            {
                // "t_bd_item_info=500" gives table t_bd_item_info and stamp 500. "t_rm_vip_info"
                // with no '=' gives stamp 0, which counts as a full load. Text after a second '='
                // is ignored.
                string[] parts = Convert.ToString(item).Split('=');
                string table = parts[0].Trim();
                long ts = Ts(parts.Length > 1 ? parts[1] : "");
                // The full-load flag is set when the stamp is 0 or less, and each answer keeps the
                // trimmed table name followed by '=' and the count.
                result.Add(table + "=" + _dal.CountRows(table, branchNo, ts <= 0, ts));
            }
            return result;
        }

        /// <summary>
        /// 是否开启 POS 自动下载档案（一行一列，1 为开启）
        /// </summary>
        public DataTable AutoDownDataYesOrNo()
        {
            return _dal.AutoDownData();
        }

        /// <summary>双屏广告（全部门店）</summary>
        public DataTable GetBFNameInfo(string adverType)
        {
            return _dal.GetAdver(adverType, "");
        }

        /// <summary>门店的双屏广告（该门店及不限门店的）</summary>
        public DataTable GetBFNameInfo(string adverType, string branchNo)
        {
            return _dal.GetAdver(adverType, branchNo);
        }

        #endregion
    }
}
