/*
 * Serves ASMX web methods for membership-card operations: a login check, member lookup, card
 * password check, recording a purchase against a card, listing member types, reading a card flag
 * and fetching a card password. Each method creates its own PosServiceBll, forwards its arguments
 * unchanged, returns the string that comes back, and lets any exception propagate as a SOAP fault.
 * Nothing is stored on the service instance, so calls can arrive in any order.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.Services;
using EVMETOR.ISHOP4.WEBSERVICE;

namespace EVMETOR.ESHOP5.Web
{
    /// <summary>
    /// ICService 的摘要说明
    /// </summary>
    [WebService(Namespace = "http://ishop4.example/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]
    public class ICService : System.Web.Services.WebService
    {

        /// <summary>
        /// The constructor is empty; all work happens in the web methods.
        /// </summary>
        public ICService()
        {
        }

        /// <summary>
        /// 验证是否可以登
        /// </summary>
        /// <param name="user"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        [WebMethod]
        public string GetCheckInfo(string user, string password)
        {
            PosServiceBll posCom = new PosServiceBll();
            try
            {
                // The credentials are forwarded as received, and the string result is returned
                // without interpretation here.
                return posCom.GetCheckInfo(user, password);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                posCom = null;
            }
        }

        /// <summary>
        /// 获取用户信息
        /// </summary>
        /// <param name="user"></param>
        /// <param name="type_no"></param>
        /// <param name="card_id"></param>
        /// <returns></returns>
        [WebMethod]
        public string GetVipInfo(string user, string type_no,string card_id)
        {
            PosServiceBll posCom = new PosServiceBll();
            try
            {
                // user, type_no and card_id are passed through untrimmed.
                string s = posCom.GetVipInfo(user, type_no, card_id);
                return s;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                posCom = null;
            }
        }

        /// <summary>
        /// 验证密码
        /// </summary>
        /// <param name="user"></param>
        /// <param name="card_id"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        [WebMethod]
        public string GetCheckPass(string user, string card_id, string password)
        {
            PosServiceBll posCom = new PosServiceBll();
            try
            {
                // Returns PosServiceBll's answer string as is; this layer gives the result no
                // meaning.
                return posCom.GetCheckPass(user, card_id, password);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                posCom = null;
            }
        }

        /// <summary>
        /// 增加消费记录并修改会员会员卡会员积分等相关信息，
        /// </summary>
        /// <param name="icuser"></param>
        /// <param name="type_no"></param>
        /// <param name="branch_no"></param>
        /// <param name="flow_no"></param>
        /// <param name="card_id"></param>
        /// <param name="consume_num"></param>
        /// <param name="consume_amt"></param>
        /// <param name="card_pass"></param>
        /// <returns></returns>
        [WebMethod]
        public string SetVipManage(string icuser, string type_no, string branch_no, string flow_no, string card_id, decimal consume_num, decimal consume_amt, string card_pass)
        {
            PosServiceBll posCom = new PosServiceBll();
            try
            {
                // All eight values, including the decimal quantity and amount, go to PosServiceBll
                // unchanged. No range or sign checks are made here.
                string s = posCom.SetVipManage(icuser, type_no, branch_no, flow_no, card_id, consume_num, consume_amt, card_pass);
                return s;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                posCom = null;
            }
        }


        [WebMethod]
        public string GetAllVipTypeInfo()
        {
            PosServiceBll posCom = new PosServiceBll();
            try
            {
                // Takes no filter and returns the full list string that PosServiceBll builds.
                string s = posCom.GetAllVipTypeInfo();
                return s;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                posCom = null;
            }
        }
        #region  寻找卡信息
        /// <summary>
        /// 寻找卡信息
        /// </summary>
        /// <param name="card_id"></param>
        /// <returns></returns>
        [WebMethod]
        public string GetAccFlag(string card_id)
        {
            PosServiceBll posCom = new PosServiceBll();
            try
            {
                // The card id goes through unchanged, and the flag string comes back unchanged.
                return posCom.GetAccFlag(card_id);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                posCom = null;
            }
        }
        #endregion 

        #region 获取M1卡密码
        /// <summary>
        /// 获取M1卡密码
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string GetM1Pwd()
        {
            PosServiceBll posCom = new PosServiceBll();
            try
            {
                // Has no parameters, so every caller receives the same value from
                // PosServiceBll.GetM1Pwd.
                return posCom.GetM1Pwd();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                posCom = null;
            }
        }
        #endregion
    }
}
