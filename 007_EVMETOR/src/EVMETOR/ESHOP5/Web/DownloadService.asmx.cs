/*
 * Serves ASMX web methods through which point-of-sale terminals pull data from the server. Most
 * methods create a fresh DownloadBll, map a virtual folder such as ~/webservice/zip to a physical
 * path, pass that path to one DownloadBll method together with the caller's branch, terminal and
 * watermark values, and return its string unchanged. The watermark is a flow id (minFlowId), a
 * timestamp window (oldTS to targetTS in the _New methods) or a DateTime (minBkDateTime), and the
 * older methods pair it with an isGetAll flag. No state is kept between calls; the only things
 * calls have in common are the server folders ~/webservice/zip, ~/webservice/auto,
 * ~/DoubleScreenFiles and ~/Photo. Wherever this class builds a path from request text, IsInFolder
 * checks that the path resolves inside its base folder before it is used.
 */
using Aspose.Cells;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using EVMETOR.Common;
using EVMETOR.ESHOP5.Common;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.ISHOP4.WEBSERVICE;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using System.Web.Services;

namespace EVMETOR.ESHOP5.Web
{
    /// <summary>
    /// DownloadService 的摘要说明
    /// </summary>
    [WebService(Namespace = "http://ishop4.example/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]
    public class DownloadService : System.Web.Services.WebService
    {
        /// <summary>
        /// Forwards all four arguments unchanged to DownloadBll.IsCmData and returns its bool. A
        /// new DownloadBll is made per request, so nothing carries over from earlier calls.
        /// </summary>
        [WebMethod]
        public bool IsCmData(string branchNo, string posId, string tableName, Int64 minFlowId)
        {
            DownloadBll downloadBll = new DownloadBll();

            try
            {
                return downloadBll.IsCmData(branchNo, posId, tableName, minFlowId);
            }
            catch (Exception ex)
            {
                // Any failure reaches the client as a SOAP fault rather than as a false result, so
                // a false answer always comes from DownloadBll itself.
                throw ex;
            }
            finally
            {
                downloadBll = null;
            }
        }

        /// <summary>
        /// Hands the caller's old timestamp and table name to DownloadBll and returns the timestamp
        /// string it computes. Unlike the zip endpoints, no server path is involved.
        /// </summary>
        [WebMethod]
        public string GetDataTransIniTs(string oldTS, string tableName)
        {
            DownloadBll downloadBll = new DownloadBll();

            try
            {
                return downloadBll.GetDataTransIniTs(oldTS,tableName);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                downloadBll = null;
            }
        }


        /// <summary>
        /// Returns whatever DownloadBll.GetMaxTS reports for the named table. The table name is
        /// passed through untrimmed and unchecked.
        /// </summary>
        [WebMethod]
        public string GetMaxTS(string tableName)
        {
            DownloadBll downloadBll = new DownloadBll();

            try
            {
                return downloadBll.GetMaxTS(tableName);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                downloadBll = null;
            }
        }

        /// <summary>
        /// Timestamp-window variant of GetZipItemInfo. Instead of isGetAll and minFlowId it takes
        /// oldTS, targetTS and a zip file name that DownloadBll is given to delete, and it does not
        /// trim branchNo or posId.
        /// </summary>
        [WebMethod]
        public string GetZipItemInfo_New(string branchNo, string posId, string oldTS, string targetTS, string deleteZipFileName)
        {
            DownloadBll downloadBll = new DownloadBll();
            try
            {
                //获取webService服务器上zip文件所在的物理路径
                string serverPath = Server.MapPath("~/webservice/zip");
                // The mapped zip folder is passed as the working location. This method does not
                // create the folder first, unlike GetZipPosInfo.
                string zipResult = downloadBll.GetItemInfo_New(branchNo, posId, oldTS, targetTS, serverPath, deleteZipFileName);
                return zipResult;
            }
            catch (Exception e)
            {
                // On failure the exception is logged and an empty string is returned instead of a
                // fault, so callers must treat "" as failure. GetZipVipInfo_New and GetCM_Data_New
                // rethrow instead.
                Logger.Error(e);
                return string.Empty;
            }
            finally
            {
                downloadBll = null;
            }
        }

        /// <summary>
        /// Same flow and error contract as GetZipItemInfo_New, but for barcodes through
        /// DownloadBll.GetItemBarCode_New. Errors are logged and turned into "".
        /// </summary>
        [WebMethod]
        public string GetZipItemBarCode_New(string branchNo, string posId, string oldTS, string targetTS, string deleteZipFileName)
        {
            DownloadBll downloadBll = new DownloadBll();

            try
            {
                //获取webService服务器上zip文件所在的物理路径
                string serverPath = Server.MapPath("~/webservice/zip");
                string zipResult = downloadBll.GetItemBarCode_New(branchNo, posId, oldTS, targetTS, serverPath, deleteZipFileName);
                return zipResult;
            }
            catch (Exception e)
            {
                Logger.Error(e);
                return string.Empty;
            }
            finally
            {
                downloadBll = null;
            }
        }

        /// <summary>
        /// Timestamp-window download of member data. Unlike the two item _New methods, errors are
        /// not logged here and come back to the client as a SOAP fault.
        /// </summary>
        [WebMethod]
        public string GetZipVipInfo_New(string branchNo, string posId, string oldTS, string targetTS, string deleteZipFileName)
        {
            DownloadBll downloadBll = new DownloadBll();

            try
            {
                //获取webService服务器上zip文件所在的物理路径
                string serverPath = Server.MapPath("~/webservice/zip");
                string zipResult = downloadBll.GetVipInfo_New(branchNo, posId, oldTS, targetTS, serverPath, deleteZipFileName);
                return zipResult;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                downloadBll = null;
            }
        }

        /// <summary>
        /// Timestamp-window download handled by DownloadBll.GetCM_Data_New. It follows the same
        /// argument order as the other _New methods, and exceptions propagate as faults.
        /// </summary>
        [WebMethod]
        public string GetCM_Data_New(string branchNo, string posId, string oldTS, string targetTS, string deleteZipFileName)
        {
            DownloadBll downloadBll = new DownloadBll();

            try
            {
                //获取webService服务器上zip文件所在的物理路径
                string serverPath = Server.MapPath("~/webservice/zip");
                string zipResult = downloadBll.GetCM_Data_New(branchNo, posId, oldTS, targetTS, serverPath, deleteZipFileName);
                return zipResult;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                downloadBll = null;
            }
        }

        /// <summary>
        /// 自动传输批处理文件所用接口（接收Json格式参数，返回Json）
        /// </summary>
        /// <param name="requestJson"></param>
        /// <returns></returns>
        [WebMethod]
        public string GetTableData(string requestJson)
        {
            DownloadBll downloadBll = new DownloadBll();
            // Starts from an empty command so the catch block has an object to fill even if
            // deserialization never assigns one.
            DataTransCmd request = new DataTransCmd();

            try
            {
                // Json.NET returns null for input such as "null". The next line then throws
                // NullReferenceException, which the catch block turns into a failure reply.
                request = JsonConvert.DeserializeObject<DataTransCmd>(requestJson);
                //获取webService服务器上zip文件所在的物理路径
                string serverPath = Server.MapPath(string.Format("~/webservice/auto/{0}_{1}", request.branch_no, request.pos_id));
                // Each terminal gets its own folder under ~/webservice/auto. For example,
                // branch_no "01" and pos_id "3" map to ~/webservice/auto/01_3, which passes.
                // Values containing ".." that resolve outside ~/webservice/auto are refused with
                // ArgumentException before DownloadBll is called.
                if (!IsInFolder(Server.MapPath("~/webservice/auto"), serverPath))
                {
                    throw new ArgumentException("Invalid branch_no or pos_id");
                }
                // The return value, if any, is not used. The reply is the request object
                // serialized back, so any outcome has to be recorded on request itself.
                downloadBll.GetTableData(request, serverPath);
            }
            catch (Exception ex)
            {
                // request is null here when the JSON deserialized to null. Replacing it keeps the
                // reply a well-formed command object.
                if (request == null)
                {
                    request = new DataTransCmd();
                }
                // Success and Message are set only on failure. On the success path they keep
                // whatever DownloadBll left in them.
                request.Success = false;
                request.Message = ex.Message;
            }

            // The caller gets JSON whether processing succeeded or failed, never a SOAP fault for
            // processing errors.
            return JsonConvert.SerializeObject(request);
        }

        /// <summary>
        /// Timestamp-window download through DownloadBll.GetVipPlusInfo. It follows the same
        /// argument contract as the other _New methods, and exceptions propagate.
        /// </summary>
        [WebMethod]
        public string GetZipVipPlusInfo(string branchNo, string posId, string oldTS, string targetTS, string deleteZipFileName)
        {
            DownloadBll downloadBll = new DownloadBll();

            try
            {
                //获取webService服务器上zip文件所在的物理路径
                string serverPath = Server.MapPath("~/webservice/zip");
                string zipResult = downloadBll.GetVipPlusInfo(branchNo, posId, oldTS, targetTS, serverPath, deleteZipFileName);
                return zipResult;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                downloadBll = null;
            }
        }

        /// <summary>
        /// Despite the Price in its name, this calls DownloadBll.GetVipPlusItemInfo. Arguments and
        /// error handling match GetZipVipPlusInfo.
        /// </summary>
        [WebMethod]
        public string GetZipVipPlusPrice(string branchNo, string posId, string oldTS, string targetTS, string deleteZipFileName)
        {
            DownloadBll downloadBll = new DownloadBll();

            try
            {
                //获取webService服务器上zip文件所在的物理路径
                string serverPath = Server.MapPath("~/webservice/zip");
                string zipResult = downloadBll.GetVipPlusItemInfo(branchNo, posId, oldTS, targetTS, serverPath, deleteZipFileName);
                return zipResult;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                downloadBll = null;
            }
        }

        /// <summary>
        /// Returns a t_sys_chk_value object, which ASMX serializes into the SOAP response as XML,
        /// so that type's public members form part of the wire contract.
        /// </summary>
        [WebMethod]
        public t_sys_chk_value GetCheckValue(string branchNo)
        {
            DownloadBll downloadBll = new DownloadBll();

            try
            {
                return downloadBll.GetCheckValue(branchNo);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                downloadBll = null;
            }
        }

        /// <summary>
        /// Takes no input and returns the bool from DownloadBll.UpdateItemFlag. Callers cannot
        /// scope it by branch or terminal.
        /// </summary>
        [WebMethod]
        public bool UpdateItemFlag()
        {
            DownloadBll downloadBll = new DownloadBll();

            try
            {
                return downloadBll.UpdateItemFlag();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                downloadBll = null;
            }
        }

        /// <summary>
        /// 获取pos信息压缩文件存放的路径
        /// </summary>
        /// <remarks>当指定目录不存在时，自动创建</remarks>
        /// <returns></returns>
        ///<param name="branchNo">分店代码</param>
        ///<param name="posId">收银机编号</param>
        [WebMethod]
        public string GetZipPosInfo(string branchNo, string posId, bool isGetAll, Int64 minFlowId)
        {
            // Flow-id download: isGetAll and minFlowId go to DownloadBll, which decides between a
            // full set and rows after the given flow id.
            DownloadBll downloadBll = new DownloadBll();

            try
            {
                //获取webService服务器上zip文件所在的物理路径
                string serverPath = Server.MapPath("~/webservice/zip");

                // Creates the zip folder if it is missing. Only GetZipPosInfo, GetZipCashierInfo,
                // GetZipBranchInfo and GetZipItemBarCode do this; the other zip endpoints pass the
                // path without checking it.
                if (!Directory.Exists(serverPath))
                {
                    Directory.CreateDirectory(serverPath);
                }

                // branchNo and posId are trimmed before use, so " 01 " and "01" select the same
                // branch. A null branchNo throws here, and the client sees a fault.
                string zipResult = downloadBll.GetPosInfo(branchNo.Trim(), posId.Trim(), isGetAll, serverPath, minFlowId);
                return zipResult;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                downloadBll = null;
            }
        }
        /// <summary>
        /// 获取收银职位信息压缩文件存放的路径
        /// </summary>
        /// <returns></returns>
        /// <param name="branchNo">分店代码</param>
        /// <param name="posId">收银机编号</param>
        [WebMethod]
        public string GetZipCashierInfo(string branchNo, string posId, bool isGetAll, Int64 minFlowId)
        {
            // Same pattern as GetZipPosInfo, including folder creation and trimming, but delegates
            // to DownloadBll.GetCashierInfo.
            DownloadBll downloadBll = new DownloadBll();

            try
            {
                //获取webService服务器上zip文件所在的物理路径
                string serverPath = Server.MapPath("~/webservice/zip");
                if (!Directory.Exists(serverPath))
                {
                    Directory.CreateDirectory(serverPath);
                }
                string zipResult = downloadBll.GetCashierInfo(branchNo.Trim(), posId.Trim(), isGetAll, serverPath, minFlowId);
                return zipResult;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                downloadBll = null;
            }
        }
        /// <summary>
        /// 获取分店信息压缩文件存放的路径
        /// </summary>
        /// <returns></returns>
        /// <param name="branchNo">分店代码</param>
        /// <param name="posId">收银机编号</param>
        [WebMethod]
        public string GetZipBranchInfo(string branchNo, string posId, bool isGetAll, Int64 minFlowId)
        {
            // Same pattern as GetZipPosInfo, delegating to DownloadBll.GetBranchInfo. The zip
            // folder is created on demand.
            DownloadBll downloadBll = new DownloadBll();

            try
            {
                //获取webService服务器上zip文件所在的物理路径
                string serverPath = Server.MapPath("~/webservice/zip");
                if (!Directory.Exists(serverPath))
                {
                    Directory.CreateDirectory(serverPath);
                }
                string zipResult = downloadBll.GetBranchInfo(branchNo.Trim(), posId.Trim(), isGetAll, serverPath, minFlowId);
                return zipResult;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                downloadBll = null;
            }
        }
        /// <summary>
        /// 获取系统参数压缩文件存放的路径
        /// </summary>
        /// <returns></returns>
        /// <param name="branchNo">分店代码</param>
        /// <param name="posId">收银机编号</param>
        [WebMethod]
        public string GetZipSysParam(string branchNo, string posId, bool isGetAll, Int64 minFlowId)
        {
            // Delegates to DownloadBll.GetSysParam with trimmed ids. No folder creation is done
            // here.
            DownloadBll downloadBll = new DownloadBll();

            try
            {
                //获取webService服务器上zip文件所在的物理路径
                string serverPath = Server.MapPath("~/webservice/zip");
                string zipResult = downloadBll.GetSysParam(branchNo.Trim(), posId.Trim(), isGetAll, serverPath, minFlowId);
                return zipResult;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                downloadBll = null;
            }
        }
        /// <summary>
        /// 获取基本代码压缩文件存放的路径
        /// </summary>
        /// <returns></returns>
        /// <param name="branchNo">分店代码</param>
        /// <param name="posId">收银机编号</param>
        [WebMethod]
        public string GetZipBaseCode(string branchNo, string posId, bool isGetAll, Int64 minFlowId)
        {
            // Delegates to DownloadBll.GetBaseCode with the same trimmed ids, flag and flow id as
            // the other flow-id endpoints.
            DownloadBll downloadBll = new DownloadBll();

            try
            {
                //获取webService服务器上zip文件所在的物理路径
                string serverPath = Server.MapPath("~/webservice/zip");
                string zipResult = downloadBll.GetBaseCode(branchNo.Trim(), posId.Trim(), isGetAll, serverPath, minFlowId);
                return zipResult;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                downloadBll = null;
            }
        }
        /// <summary>
        /// 获取商品类压缩文件存放的路径
        /// </summary>
        /// <returns></returns>
        /// <param name="branchNo">分店代码</param>
        /// <param name="posId">收银机编号</param>
        [WebMethod]
        public string GetZipItemCls(string branchNo, string posId, bool isGetAll, Int64 minFlowId)
        {
            // Delegates to DownloadBll.GetItemCls with trimmed ids, isGetAll and minFlowId.
            // Exceptions propagate as faults.
            DownloadBll downloadBll = new DownloadBll();

            try
            {
                //获取webService服务器上zip文件所在的物理路径
                string serverPath = Server.MapPath("~/webservice/zip");
                string zipResult = downloadBll.GetItemCls(branchNo.Trim(), posId.Trim(), isGetAll, serverPath, minFlowId);
                return zipResult;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                downloadBll = null;
            }
        }
        /// <summary>
        /// 获取商品信息压缩文件存放的路径
        /// </summary>
        /// <returns></returns>
        /// <param name="branchNo">分店代码</param>
        /// <param name="posId">收银机编号</param>
        [WebMethod]
        public string GetZipItemInfo(string branchNo, string posId, bool isGetAll, Int64 minFlowId)
        {
            // Flow-id counterpart of GetZipItemInfo_New. It trims the ids and passes isGetAll and
            // minFlowId rather than a timestamp window.
            DownloadBll downloadBll = new DownloadBll();

            try
            {
                //获取webService服务器上zip文件所在的物理路径
                string serverPath = Server.MapPath("~/webservice/zip");
                string zipResult = downloadBll.GetItemInfo(branchNo.Trim(), posId.Trim(), isGetAll, serverPath, minFlowId);
                return zipResult;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                downloadBll = null;
            }
        }


        /// <summary>
        /// Delegates to the DownloadBll method of the same name with trimmed ids, isGetAll and
        /// minFlowId.
        /// </summary>
        [WebMethod]
        public string GetZipItemKitchenPrintInfo(string branchNo, string posId, bool isGetAll, Int64 minFlowId)
        {
            DownloadBll downloadBll = new DownloadBll();

            try
            {
                //获取webService服务器上zip文件所在的物理路径
                string serverPath = Server.MapPath("~/webservice/zip");
                string zipResult = downloadBll.GetZipItemKitchenPrintInfo(branchNo.Trim(), posId.Trim(), isGetAll, serverPath, minFlowId);
                return zipResult;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                downloadBll = null;
            }
        }
        /// <summary>
        /// 获取商品条码压缩文件存放的路径
        /// </summary>
        /// <returns></returns>
        /// <param name="branchNo">分店代码</param>
        /// <param name="posId">收银机编号</param>
        [WebMethod]
        public string GetZipItemBarCode(string branchNo, string posId, bool isGetAll, Int64 minFlowId)
        {
            // Flow-id barcode download. It is one of the four endpoints that create the zip folder
            // before delegating to DownloadBll.GetItemBarCode.
            DownloadBll downloadBll = new DownloadBll();

            try
            {
                //获取webService服务器上zip文件所在的物理路径
                string serverPath = Server.MapPath("~/webservice/zip");
                if (!Directory.Exists(serverPath))
                {
                    Directory.CreateDirectory(serverPath);
                }
                string zipResult = downloadBll.GetItemBarCode(branchNo.Trim(), posId.Trim(), isGetAll, serverPath, minFlowId);
                return zipResult;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                downloadBll = null;
            }
        }
        /// <summary>
        /// 获取商品套餐主附件压缩文件存放的路径
        /// </summary>
        /// <returns></returns>
        /// <param name="branchNo">分店代码</param>
        /// <param name="posId">收银机编号</param>
        [WebMethod]
        public string GetZipItemComb(string branchNo, string posId, bool isGetAll, Int64 minFlowId)
        {
            // Delegates to DownloadBll.GetItemComb with trimmed ids and the flow-id watermark.
            DownloadBll downloadBll = new DownloadBll();

            try
            {
                //获取webService服务器上zip文件所在的物理路径
                string serverPath = Server.MapPath("~/webservice/zip");
                string zipResult = downloadBll.GetItemComb(branchNo.Trim(), posId.Trim(), isGetAll, serverPath, minFlowId);
                return zipResult;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                downloadBll = null;
            }
        }
        /// <summary>
        /// 获取套餐组成信息压缩文件存放的路径
        /// </summary>
        /// <returns></returns>
        /// <param name="branchNo">分店代码</param>
        /// <param name="posId">收银机编号</param>
        [WebMethod]
        public string GetZipItemElement(string branchNo, string posId, bool isGetAll, Int64 minFlowId)
        {
            // Delegates to DownloadBll.GetItemElement with trimmed ids and the flow-id watermark.
            DownloadBll downloadBll = new DownloadBll();

            try
            {
                //获取webService服务器上zip文件所在的物理路径
                string serverPath = Server.MapPath("~/webservice/zip");
                string zipResult = downloadBll.GetItemElement(branchNo.Trim(), posId.Trim(), isGetAll, serverPath, minFlowId);
                return zipResult;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                downloadBll = null;
            }
        }

        /// <summary>
        /// 获取分店价格压缩文件存放的路径
        /// </summary>
        /// <returns></returns>
        /// <param name="branchNo">分店代码</param>
        /// <param name="posId">收银机编号</param>
        [WebMethod]
        public string GetZipBranchPrice(string branchNo, string posId, bool isGetAll, DateTime minBkDateTime)
        {
            // Uses a DateTime watermark (minBkDateTime) instead of a flow id and calls
            // DownloadBll.GetBranchPriceSqlLite, so clients must send a date value for this
            // endpoint.
            DownloadBll downloadBll = new DownloadBll();

            try
            {
                //获取webService服务器上zip文件所在的物理路径
                string serverPath = Server.MapPath("~/webservice/zip");
                string zipResult = downloadBll.GetBranchPriceSqlLite(branchNo.Trim(), posId.Trim(), isGetAll, serverPath, minBkDateTime);
                return zipResult;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                downloadBll = null;
            }
        }

        /// <summary>
        /// 获取柜台档压缩文件存放的路径
        /// </summary>
        /// <returns></returns>
        /// <param name="branchNo">分店代码</param>
        /// <param name="posId">收银机编号</param>
        [WebMethod]
        public string GetZipCounterData(string branchNo, string posId, bool isGetAll, Int64 minFlowId)
        {
            // Delegates to DownloadBll.GetZipCounterData. Unlike most endpoints it also logs the
            // exception before rethrowing it.
            DownloadBll downloadBll = new DownloadBll();

            try
            {
                //获取webService服务器上zip文件所在的物理路径
                string serverPath = Server.MapPath("~/webservice/zip");
                string zipResult = downloadBll.GetZipCounterData(branchNo.Trim(), posId.Trim(), isGetAll, serverPath, minFlowId);
                return zipResult;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw ex;
            }
            finally
            {
                downloadBll = null;
            }
        }

        /// <summary>
        /// 获取会员生日优惠活动
        /// </summary>
        /// <returns></returns>
        /// <param name="branchNo">分店代码</param>
        /// <param name="posId">收银机编号</param>
        [WebMethod]
        public string GetZipVipBirthdayPlan(string branchNo, string posId, bool isGetAll, DateTime minBkDateTime)
        {
            // DateTime-watermarked download; DownloadBll.GetVipBirthdayPlanMasterAndDetails is
            // passed the trimmed ids, isGetAll and minBkDateTime.
            DownloadBll downloadBll = new DownloadBll();

            try
            {
                //获取webService服务器上zip文件所在的物理路径
                string serverPath = Server.MapPath("~/webservice/zip");
                string zipResult = downloadBll.GetVipBirthdayPlanMasterAndDetails(branchNo.Trim(), posId.Trim(), isGetAll, serverPath, minBkDateTime);
                return zipResult;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                downloadBll = null;
            }
        }

        /// <summary>
        /// 获取会员特价表
        /// </summary>
        /// <returns></returns>
        /// <param name="branchNo">分店代码</param>
        /// <param name="posId">收银机编号</param>
        [WebMethod]
        public string GetZipVipSpecPrice(string branchNo, string posId, bool isGetAll, DateTime minBkDateTime)
        {
            // DateTime-watermarked download through DownloadBll.GetVipSpecPriceMasterAndDetails,
            // using the same argument order as GetZipVipBirthdayPlan.
            DownloadBll downloadBll = new DownloadBll();

            try
            {
                //获取webService服务器上zip文件所在的物理路径
                string serverPath = Server.MapPath("~/webservice/zip");
                string zipResult = downloadBll.GetVipSpecPriceMasterAndDetails(branchNo.Trim(), posId.Trim(), isGetAll, serverPath, minBkDateTime);
                return zipResult;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                downloadBll = null;
            }
        }

        /// <summary>
        /// 获取单分店 各个条码库存压缩文件存放的路径
        /// </summary>
        /// <returns></returns>
        /// <param name="branchNo">分店代码</param>
        /// <param name="posId">收银机编号</param>
        [WebMethod]
        public string GetBarcodeStock(string branchNo, string posId, bool isGetAll, Int64 minFlowId)
        {
            // Flow-id download through DownloadBll.GetBarcodeStock with trimmed ids.
            DownloadBll downloadBll = new DownloadBll();

            try
            {
                //获取webService服务器上zip文件所在的物理路径
                string serverPath = Server.MapPath("~/webservice/zip");
                string zipResult = downloadBll.GetBarcodeStock(branchNo.Trim(), posId.Trim(), isGetAll, serverPath, minFlowId);
                return zipResult;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                downloadBll = null;
            }
        }

        /// <summary>
        /// The system setting TradeVersions picks the DownloadBll method: "A" routes to
        /// GetPayMentInfoByWeight, and any other value, including empty, routes to GetPayMentInfo.
        /// </summary>
        [WebMethod]
        public string GetZipPayMentInfo(string branchNo, string posId, bool isGetAll, Int64 minFlowId)
        {
            DownloadBll downloadBll = new DownloadBll();

            try
            {
                //获取webService服务器上zip文件所在的物理路径
                string serverPath = Server.MapPath("~/webservice/zip");
                string tradeVer = PubClass.GetSystemValue("TradeVersions");
                // The comparison is exact and case-sensitive, so "a" or " A" take the
                // GetPayMentInfo branch.
                if (tradeVer != "A")
                {
                    string zipResult = downloadBll.GetPayMentInfo(branchNo.Trim(), posId.Trim(), isGetAll, serverPath, minFlowId);
                    return zipResult;
                }
                else
                {
                    string zipResult = downloadBll.GetPayMentInfoByWeight(branchNo.Trim(), posId.Trim(), isGetAll, serverPath, minFlowId);
                    return zipResult;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                downloadBll = null;
            }
        }


        /// <summary>
        /// Flow-id download through the DownloadBll method of the same name.
        /// </summary>
        [WebMethod]
        public string GetZipPromotionInfo(string branchNo, string posId, bool isGetAll, Int64 minFlowId)
        {
            DownloadBll downloadBll = new DownloadBll();

            try
            {
                //获取webService服务器上zip文件所在的物理路径
                string serverPath = Server.MapPath("~/webservice/zip");
                string zipResult = downloadBll.GetZipPromotionInfo(branchNo.Trim(), posId.Trim(), isGetAll, serverPath, minFlowId);
                return zipResult;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                downloadBll = null;
            }
        }


        /// <summary>
        /// Flow-id download through DownloadBll.GetVipTypeInfo with trimmed ids.
        /// </summary>
        [WebMethod]
        public string GetZipVipTypeInfo(string branchNo, string posId, bool isGetAll, Int64 minFlowId)
        {
            DownloadBll downloadBll = new DownloadBll();

            try
            {
                //获取webService服务器上zip文件所在的物理路径
                string serverPath = Server.MapPath("~/webservice/zip");
                string zipResult = downloadBll.GetVipTypeInfo(branchNo.Trim(), posId.Trim(), isGetAll, serverPath, minFlowId);
                return zipResult;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                downloadBll = null;
            }
        }


        /// <summary>
        /// Flow-id counterpart of GetZipVipInfo_New. It trims the ids and passes isGetAll and
        /// minFlowId.
        /// </summary>
        [WebMethod]
        public string GetZipVipInfo(string branchNo, string posId, bool isGetAll, Int64 minFlowId)
        {
            DownloadBll downloadBll = new DownloadBll();

            try
            {
                //获取webService服务器上zip文件所在的物理路径
                string serverPath = Server.MapPath("~/webservice/zip");
                string zipResult = downloadBll.GetVipInfo(branchNo.Trim(), posId.Trim(), isGetAll, serverPath, minFlowId);
                return zipResult;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                downloadBll = null;
            }
        }        

        /// <summary>
        /// Flow-id download through DownloadBll.GetMailJalvonorInfo with trimmed ids.
        /// </summary>
        [WebMethod]
        public string GetZipMailJalvonorInfo(string branchNo, string posId, bool isGetAll, Int64 minFlowId)
        {
            DownloadBll downloadBll = new DownloadBll();

            try
            {
                //获取webService服务器上zip文件所在的物理路径
                string serverPath = Server.MapPath("~/webservice/zip");
                string zipResult = downloadBll.GetMailJalvonorInfo(branchNo.Trim(), posId.Trim(), isGetAll,serverPath, minFlowId);
                return zipResult;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                downloadBll = null;
            }
        }

        /// <summary>
        /// Passes serverPath first, then the untrimmed ids and minFlowId, which is a different
        /// argument order from the other zip methods. There is no isGetAll flag.
        /// </summary>
        [WebMethod]
        public string GetDataPic(string branchNo, string posId, Int64 minFlowId)
        {
            DownloadBll downloadBll = new DownloadBll();

            try
            {
                //获取webService服务器上zip文件所在的物理路径
                string serverPath = Server.MapPath("~/webservice/zip");
                string zipResult = downloadBll.GetDataPic(serverPath, branchNo, posId, minFlowId);
                return zipResult;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                downloadBll = null;
            }
        }

        /// <summary>
        /// Takes no client input. It maps ~/Photo and gives DownloadBll both the physical and the
        /// virtual path.
        /// </summary>
        [WebMethod]
        public string GetFileListByPic()
        {
            DownloadBll downloadBll = new DownloadBll();

            try
            {
                string serverPath = Server.MapPath("~/Photo");
                string zipResult = downloadBll.GetFoldAll(serverPath, "~/Photo");
                return zipResult;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                downloadBll = null;
            }
        }
        /// <summary>
        /// 获取需要继续下载的数量
        /// </summary>
        /// <param name="branchNo"></param>
        /// <param name="posId"></param>
        /// <param name="arrBreakPoint"></param>
        /// <returns></returns>
        [WebMethod]
        public ArrayList GetAddDownDataNum(string branchNo, string posId, ArrayList arrBreakPoint)
        {
            // Has no try block, so exceptions from DownloadBll reach the client directly.
            // ArrayList travels over SOAP as an array of untyped items.
            DownloadBll downloadBll = new DownloadBll();
            ArrayList arrNumInfo = downloadBll.GetAddDownDataNum(branchNo, posId, arrBreakPoint);
            return arrNumInfo;
        }

        /// <summary>
        /// 是否开启自动下载档案
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public bool AutoDownDataYesOrNo()
        {
            DownloadBll downloadBll = new DownloadBll();

            try
            {
                // Defaults to false, so an empty result table means auto-download is off.
                bool isAutoDownData = false;
                DataTable dt = downloadBll.AutoDownDataYesOrNo();
                if (dt.Rows.Count > 0)
                {
                    // Only the first cell of the first row is read. After trimming, "1" gives true
                    // and anything else gives false; for example, " 1 " gives true and "0" gives
                    // false.
                    if (dt.Rows[0][0].ToString().Trim() == "1")
                    {
                        isAutoDownData = true;
                    }
                    else
                    { isAutoDownData = false; }
                }
                return isAutoDownData;

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                downloadBll = null;
            }
        }

        /// <summary>
        /// 获取初始档案MD5
        /// </summary>
        /// <param name="branchNo"></param>
        /// <returns></returns>
        [WebMethod]
        public string GetMonDataZipInfo(string branchNo)
        {
            try
            {
                // Does not use DownloadBll; it reads the file directly from the zip folder.
                string md5Info = "";
                string md5Data = "";
                // The file name is built from branchNo: branchNo "01" maps to
                // ~/webservice/zip/01_item.zip.
                string serverPath = Server.MapPath("~/webservice/zip/" + branchNo + "_item.zip");
                // The || short-circuits, so File.Exists is never called for a path that resolves
                // outside the zip folder. Both cases return "".
                if (!IsInFolder(Server.MapPath("~/webservice/zip"), serverPath) || !File.Exists(serverPath))
                {
                    md5Info = "";
                }
                else
                {
                    //获取此档案文件MD5
                    md5Data = FileOper.GetFileMD5(serverPath);
                    // The MD5 text is joined to the file name with no separator, for example
                    // <md5>01_item.zip, so the caller must know where the hash ends.
                    md5Info = md5Data + branchNo + "_item.zip";
                }
                return md5Info;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        [WebMethod]
        public string GetBFNameInfoOther(string adverType,string branchNo)
        {
            // Starts empty, so a table with no rows yields "".
            string nameList = "";
            DownloadBll downloadBll = new DownloadBll();
            DataTable dt = downloadBll.GetBFNameInfo(adverType,branchNo);
            foreach (DataRow dr in dt.Rows)
            {
                // Joins trimmed adver_content values with "&", adding the separator only after the
                // first item. Rows "a.jpg" and "b.mp4" give "a.jpg&b.mp4".
                nameList = nameList + (nameList == "" ? "" : "&") + dr["adver_content"].ToString().Trim();
            }
            return nameList;
        }

        [WebMethod]
        public string GetBFFilesInfo(string fileName)
        {
            try
            {
                string md5Info = "";
                string md5Data = "";
                // fileName comes straight from the caller and is appended under
                // ~/DoubleScreenFiles.
                string serverPath = Server.MapPath("~/DoubleScreenFiles/"+fileName);
                // A name whose path resolves outside ~/DoubleScreenFiles, or a file that does not
                // exist, gives "" rather than an error.
                if (!IsInFolder(Server.MapPath("~/DoubleScreenFiles"), serverPath) || !File.Exists(serverPath))
                {
                    md5Info = "";
                }
                else
                {
                    //获取此档案文件MD5
                    md5Data = FileOper.GetFileMD5(serverPath);
                    // The result uses the same hash-then-name layout as GetMonDataZipInfo, with no
                    // separator.
                    md5Info = md5Data + fileName;
                }
                return md5Info;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Decides whether path, once fully resolved, lies strictly below baseFolder. It is used to
        /// confine request-built paths.
        /// </summary>
        private static bool IsInFolder(string baseFolder, string path)
        {
            // Trailing separators are trimmed and then exactly one is added. For example, base
            // C:\app\zip becomes the prefix C:\app\zip\, so a sibling such as C:\app\zipX\a does
            // not match, and neither does the base folder itself.
            string root = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // GetFullPath collapses ".." segments before comparing, and the comparison ignores
            // case. C:\app\zip\..\web\f resolves to C:\app\web\f and returns false.
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Runs the same two-argument DownloadBll.GetBFNameInfo query as GetBFNameInfoOther but
        /// returns the com_no column, so the two lists line up row by row.
        /// </summary>
        [WebMethod]
        public string GetComnoInfoOther(string adverType, string branchNo)
        {
            string nameList = "";
            DownloadBll downloadBll = new DownloadBll();
            DataTable dt = downloadBll.GetBFNameInfo(adverType, branchNo);
            foreach (DataRow dr in dt.Rows)
            {
                // Joins com_no values with "&" in row order. No rows give "".
                nameList = nameList + (nameList == "" ? "" : "&") + dr["com_no"].ToString().Trim();
            }
            return nameList;
        }

        /// <summary>
        /// Calls the single-argument DownloadBll.GetBFNameInfo, without branchNo, and joins
        /// adver_content with "&amp;".
        /// </summary>
        [WebMethod]
        public string GetBFNameInfo(string adverType)
        {
            string nameList = "";
            DownloadBll downloadBll = new DownloadBll();
            DataTable dt = downloadBll.GetBFNameInfo(adverType);
            foreach (DataRow dr in dt.Rows)
            {
                nameList = nameList + (nameList == "" ? "" : "&") + dr["adver_content"].ToString().Trim();
            }
            return nameList;
        }

        /// <summary>
        /// Calls the single-argument query like GetBFNameInfo but returns com_no values, in the
        /// same row order.
        /// </summary>
        [WebMethod]
        public string GetComnoInfo(string adverType)
        {
            string nameList = "";
            DownloadBll downloadBll = new DownloadBll();
            DataTable dt = downloadBll.GetBFNameInfo(adverType);
            foreach (DataRow dr in dt.Rows)
            {
                nameList = nameList + (nameList == "" ? "" : "&") + dr["com_no"].ToString().Trim();
            }
            return nameList;
        }

        /// <summary>
        /// 获取活动档案
        /// </summary>
        /// <param name="branchNo"></param>
        /// <param name="posId"></param>
        /// <param name="minFlowId"></param>
        /// <returns></returns>
        [WebMethod]
        public string GetZipLotteryInfo(string branchNo,string posId,bool isGetAll,Int64 minFlowId)
        {
            // Flow-id download through DownloadBll.GetLotteryInfo. Like GetZipCounterData, it logs
            // exceptions before rethrowing them.
            DownloadBll downloadBll = new DownloadBll();
            try
            {
                //获取webService服务器上zip文件所在的物理路径
                string serverPath = Server.MapPath("~/webservice/zip");
                string zipResult = downloadBll.GetLotteryInfo(branchNo.Trim(), posId.Trim(), isGetAll, serverPath, minFlowId);
                return zipResult;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw ex;
            }
            finally
            {
                downloadBll = null;
            }
        }

        /// <summary>
        /// 自动传输批处理文件所用接口（接收Json格式参数，返回Json）
        /// </summary>
        /// <param name="requestJson"></param>
        /// <returns></returns>
        [WebMethod]
        public string GetTableEntity(string requestJson)
        {
            // The reply is a WSResponse envelope, not the request echoed back as in GetTableData.
            WSResponse responseResult = new WSResponse();
            DownloadBll downloadBll = new DownloadBll();
            try
            {
                // JToken.Parse throws on malformed JSON, which the catch below reports through
                // Message.
                JToken parentJToken = JToken.Parse(requestJson);
                responseResult.Data = downloadBll.GetTableEntity(parentJToken);
                // Success is set only after Data has been assigned, so a failure inside
                // DownloadBll leaves Success at its constructed value.
                responseResult.Success = true;
            }
            catch (Exception ex)
            {
                // Only the message is kept; the exception itself is neither logged nor rethrown.
                responseResult.Message = ex.Message;
            }

            // The caller always gets JSON, with either Data and Success or an error Message.
            return JsonConvert.SerializeObject(responseResult);
        }
    }
}
