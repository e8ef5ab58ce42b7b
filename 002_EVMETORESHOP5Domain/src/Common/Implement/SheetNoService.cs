/*
 * Generates document numbers made of sheet type + branch + yyMMdd + a four-digit sequence. The
 * last issued sequence for each sheet type and branch is kept in t_sys_sheetno_flow. GetSheetNo
 * reads or creates that counter row and advances it. It then checks the sheet's own table for a
 * row that already has the new number; if one exists, it jumps past the highest number issued
 * today before saving the counter. The static helpers map sheet types to master and detail table
 * names, hold no state and can be called on their own.
 */
using System;
using System.Data.SqlClient;
using EVMETOR.ESHOP5.Domain.Common.Contract;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using System.Linq;

namespace EVMETOR.ESHOP5.Domain.Common.Implement
{
    public class SheetNoService : ISheetNoService
    {
        /// <summary>
        /// Each service instance owns its own repository, while the lock below is static, so all
        /// instances in the process take turns.
        /// </summary>
        private EvmetorRepository _rep = new EvmetorRepository();
        /// <summary>
        /// Serializes GetSheetNo across every SheetNoService instance in this process, so two
        /// callers can't read and advance the same counter value at once.
        /// </summary>
        private static object LOCKSHEETNO = new object();
        public SheetNoService()
        {
        }

        /// <summary>
        /// 获取单据流水号
        /// </summary>
        /// <param name="sheetType"></param>
        /// <param name="branchNo"></param>
        public string GetSheetNo(string sheetType, string branchNo)
        {
            lock (LOCKSHEETNO)
            {
                string sheetNo = string.Empty;
                int sequenceNo = 1;
                //判断各网店是否有此单据类型的流水号	
                if (!string.IsNullOrEmpty(sheetType))
                {
                    // The counter row is keyed by the exact sheetType and branchNo strings. No
                    // trimming or case folding happens here, unlike in GetTables.
                    var sheetNoFlow = _rep.t_sys_sheetno_flow.Where(i => i.sheet_id == sheetType && i.branch_no == branchNo).FirstOrDefault();
                    // For the first number of a type and branch pair, the new row stores 1 as the
                    // last issued sequence and the method returns, for example, "PI" + "01" +
                    // today's yyMMdd + "0001". No collision check runs on this path.
                    if (sheetNoFlow == null)
                    {
                        var model = new EVMETOR.ESHOP5.Entity.t_sys_sheetno_flow();
                        model.sheet_id = sheetType;
                        model.branch_no = branchNo;
                        model.sheet_value = 1;
                        model.temp_value = 0;
                        model.last_time = DateTime.Now;
                        _rep.t_sys_sheetno_flow.Add(model);
                        _rep.SaveChanges();
                        sheetNo = sheetType + branchNo + DateTime.Now.ToString("yyMMdd") + "0001";
                    }
                    else
                    {
                        // sheet_value holds the last issued sequence. It goes through ToString and
                        // TryParse; a failed parse (which leaves sequenceNo at 0) and a stored 0
                        // both become 1.
                        var cur = sheetNoFlow.sheet_value.ToString();
                        if (!Int32.TryParse(cur, out sequenceNo))
                        {
                            sequenceNo = 1;
                        }
                        if (sequenceNo == 0)
                        {
                            sequenceNo = 1;
                        }
                        // In the normal step, a stored 5 gives sheet_value 6 and the suffix
                        // "0006". Once the stored value reaches 9999 it wraps, storing 1 and
                        // issuing "0001". The counter is not reset by date; only the yyMMdd part
                        // changes from day to day.
                        if (sequenceNo < 9999)
                        {
                            sheetNoFlow.last_time = DateTime.Now;
                            sheetNoFlow.sheet_value = sequenceNo + 1;
                            cur = (sequenceNo + 1).ToString();
                        }
                        else
                        {
                            sheetNoFlow.last_time = DateTime.Now;
                            sheetNoFlow.sheet_value =1;
                            cur = "1";
                        }

                        sheetNo = sheetType + branchNo + DateTime.Now.ToString("yyMMdd") + cur.PadLeft(4, '0');
                        // By default the collision check looks at the sheet's master table from
                        // GetMasterTableName and its sheet_no column. The branches below override
                        // the column or the table for sheet types that are stored elsewhere.
                        var fild = "sheet_no";
                        var tb = GetMasterTableName(sheetType);
                        if (sheetType == "PS")
                        {
                            fild = "plan_no";
                        }
                        else if (sheetType == "PT")
                        {
                            tb = "t_rm_payflow";
                            fild = "flow_no";
                        }
                        else if (sheetType == "FM")
                        {
                            tb = "t_fm_internal_flow";
                            fild = "voucher_no";
                        }
                        else if (sheetType== "LJ")
                        {
                            tb = "t_rm_vipcumalativefullgift_master";
                            fild = "sheet_no";
                        }
                        else if (sheetType == "JF")
                        {
                            tb = "t_rm_vipscorerule_master";
                            fild = "sheet_no";
                        }
                        else if (sheetType == "ZS")
                        {
                            tb = "t_rm_vipscoregift_master";
                            fild = "sheet_no";
                        }
                        // Types with no table (GetTables returned empty and no override applied)
                        // skip the check and keep the number built from the counter.
                        if (!string.IsNullOrEmpty(tb))
                        {
                            // SQL parameters can't name tables or columns, so the names are
                            // concatenated from the fixed values chosen above. The candidate
                            // number itself is passed as a parameter.
                            int i = _rep.Database.SqlQuery<int>("select count(1) from " + tb + " where " + fild + "=@sheet_no", new SqlParameter("@sheet_no", sheetNo)).FirstOrDefault();
                            if (i>0)
                            {
                                // On a clash, this finds the highest number with today's prefix,
                                // parses the part after the prefix and adds one. If the maximum is
                                // "PI01" + yyMMdd + "0042", the new number ends in "0043" and the
                                // counter is stored as 43, so the next call continues from there.
                                var snos = _rep.Database.SqlQuery<string>("select max(" + fild + ") from " + tb + " where " + fild + " like @prefix", new SqlParameter("@prefix", sheetType + branchNo + DateTime.Now.ToString("yyMMdd") + "%"));
                                int nextno = int.Parse(snos.FirstOrDefault().Substring((sheetType + branchNo + DateTime.Now.ToString("yyMMdd")).Length)) + 1;
                                // PadLeft only pads, so a nextno of 10000 or more yields a
                                // five-digit suffix.
                                sheetNo = sheetType + branchNo + DateTime.Now.ToString("yyMMdd") + nextno.ToString().PadLeft(4, '0');
                                sheetNoFlow.last_time = DateTime.Now;
                                sheetNoFlow.sheet_value = nextno;
                            }
                        }
                        // Marks the counter row as modified so SaveChanges writes the new
                        // sheet_value and last_time, whether or not a clash was found.
                        _rep.t_sys_sheetno_flow.Attach(sheetNoFlow);
                        _rep.Entry(sheetNoFlow).State = System.Data.Entity.EntityState.Modified;
                        _rep.SaveChanges();
                    }
                }
                return sheetNo;
            }
        }
        /// <summary>
        /// 获取单据头表为
        /// </summary>
        /// <param name="transNo"></param>
        /// <returns></returns>
        public static string GetMasterTableName(string transNo)
        {
            // Returns the part before '$' in GetTables' result, for example "t_pm_sheet_master"
            // for "PI". Unknown codes return an empty string.
            string clctables = GetTables(transNo);
            if (!string.IsNullOrEmpty(clctables))
            {
                string[] arr= clctables.Split('$');
                if (arr.Length > 0)
                    return arr[0].Trim();
            }
            return string.Empty;
        }
        /// <summary>
        /// 获取单据表表体名称
        /// </summary>
        /// <param name="transNo"></param>
        /// <returns></returns>
        public static string GetDetailTableName(string transNo)
        {
            // Returns the part after '$'. Every mapped value in GetTables contains one '$', so
            // index 1 exists whenever the result is non-empty.
            string clctables = GetTables(transNo);
            if (!string.IsNullOrEmpty(clctables))
            {
                string[] arr = clctables.Split('$');
                if (arr.Length > 0)
                    return arr[1].Trim();
            }
            return string.Empty;
        }
        /// <summary>
        /// Maps a sheet-type code to "master$detail" table names after trimming and upper-casing
        /// it, so " pi" and "PI" match. Several codes share one table pair. Unknown codes and the
        /// empty string give an empty string, while null is not guarded and throws at Trim.
        /// </summary>
        public static string GetTables(string transNo)
        {
            String returnValue = "";
            if (transNo != "")
            {
                switch (transNo.Trim().ToUpper())
                {
                    case "PX":
                        returnValue = "t_pc_price_flow_master$t_pc_price_flow_detail";
                        break;
                    case "PS":
                        returnValue = "t_rm_plan_master$t_rm_plan_detail";
                        break;
                    case "PO":
                    case "PI":
                    case "RT":
                    case "RO":   //供应商仓订货
                        returnValue = "t_pm_sheet_master$t_pm_sheet_detail";
                        break;
                    case "SO":
                    case "SS":
                    case "RI":   //客户仓订货
                        returnValue = "t_wm_sheet_master$t_wm_sheet_detail";
                        break;
                    case "AP":
                    case "DI":
                    case "DO":
                    case "MI":
                    case "MO":
                    case "MD":
                        returnValue = "t_im_sheet_master$t_im_sheet_detail";
                        break;
                    case "DY":
                    case "YH":
                        returnValue = "t_pm_sheet_master$t_pm_sheet_detail";
                        break;
                    case "CS":
                        returnValue = "t_im_comb_split_master$t_im_comb_split_detail";
                        break;
                    //退仓
                    case "IO":
                    case "OO":
                        returnValue = "t_im_sheet_master$t_im_sheet_detail";
                        break;
                    case "PC":
                        returnValue = "t_pc_price_flow_master$t_pc_price_flow_detail";
                        break;
                    case "CR":
                        returnValue = "t_im_check_master$t_im_check_detail";
                        break;
                    case "PD":
                        returnValue = "t_im_check_init$t_im_check_sum";
                        break;
                    case "YP":
                        returnValue = "t_im_checkrecord_master$t_im_checkrecord_detail";
                        break;
                    case "ZP":
                        returnValue = "t_fm_recpay_master$t_fm_recpay_detail";
                        break;
                    case "CP"://供应链收款
                    case "DP"://供应链付款
                        returnValue = "t_fm_recpay_gx_master$t_fm_recpay_detail";
                        break;
                    case "RP":
                        returnValue = "t_fm_recpay_master$t_fm_recpay_detail";
                        break;
                    case "FL":
                        returnValue = "t_fm_recpay_fl_master$t_fm_recpay_fl_detail";
                        break;
                    case "DX":
                    case "LY":
                        returnValue = "t_fm_recpay_ly_master$t_fm_recpay_ly_detail";
                        break;
                    case "NG":
                    case "FC":
                    case "FG":
                    case "PB":
                    case "RC":
                    case "HB":
                        returnValue = "t_fm_charge_master$t_fm_charge_detail";
                        break;
                    case "JK":
                        returnValue = "t_rm_payin_master$t_rm_payin_detail";
                        break;
                    case "AO":
                        returnValue = "t_fm_cash_master$t_fm_cash_detail";
                        break;
                    case "CF":
                    case "CV":
                        returnValue = "t_rm_tend_vip_conver_master$t_rm_tend_vip_conver_detail";
                        break;
                    default:
                        break;
                }
            }
            return returnValue;
        }
    }
}
