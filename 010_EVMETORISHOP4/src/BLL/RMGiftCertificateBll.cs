/*
 * Business layer over RMGiftCertificateDAL for gift voucher types (voucher sets), their branch and
 * goods limits, and issuing vouchers to members. Most methods hand their arguments to the DAL
 * unchanged. A few combine DAL results into a decision: the GetCertType lookup backs code
 * resolution, the send check and the existence check. GetGiftCertModel supplies the limit settings
 * that the IsOut* quota checks compare with counts read from the DAL. The only state is one DAL
 * instance per object, which every call shares.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 礼券：券类型与发放门店
    /// </summary>
    public class RMGiftCertificateBll
    {
        /// <summary>
        /// Created with this object and used by every method; the class keeps no other state.
        /// </summary>
        private readonly RMGiftCertificateDAL _dal = new RMGiftCertificateDAL();

        /// <summary>
        /// 输入的券类型编码或券号对应的券类型编码，都不存在为空串
        /// </summary>
        public string GetCertCodeByBar(string code)
        {
            // The input is tried as a voucher type code first and looked up as a voucher number
            // only when no type matches, so a value that is both resolves to the type itself.
            DataTable dt = _dal.GetCertType(code);
            if (dt.Rows.Count > 0)
            {
                // Only the first matching row is read, and the code is trimmed before it is
                // returned.
                return dt.Rows[0]["cert_code"].ToString().Trim();
            }
            return _dal.GetCertCodeByGiftNo(code);
        }

        /// <summary>
        /// 券类型是否可发放（存在且发放状态 send_status 不是 '0' 停用）
        /// </summary>
        public bool EnSend(string certCode)
        {
            DataTable dt = _dal.GetCertType(certCode);
            // A missing type returns false before send_status is read; after trimming, any value
            // other than "0" counts as sendable, including an empty one from a DBNull column,
            // because DBNull.ToString() gives "".
            return dt.Rows.Count > 0 && dt.Rows[0]["send_status"].ToString().Trim() != "0";
        }

        /// <summary>
        /// 券类型是否存在
        /// </summary>
        public bool CertInfoExists(string certCode)
        {
            return _dal.GetCertType(certCode).Rows.Count > 0;
        }

        /// <summary>
        /// 券类型限定的发放门店，以逗号分隔；不限门店时为空串
        /// </summary>
        public string GetCertSBByCertCode(string certCode)
        {
            // Branch numbers are joined in the order the DAL returns them, with no de-duplication;
            // for example, rows 0001 and 0002 give "0001,0002".
            List<string> list = new List<string>();
            foreach (DataRow row in _dal.GetSendBranches(certCode).Rows)
            {
                list.Add(row["branch_no"].ToString().Trim());
            }
            return string.Join(",", list);
        }

        /// <summary>
        /// 促销赠券用的券类型：cert_code、memo、cert_amt；不存在为 null
        /// </summary>
        public DataRow GetPGiftCertForPromote(string certCode)
        {
            DataTable dt = _dal.GetCertType(certCode);
            // Returns the whole first row of the type lookup, so callers read the columns they
            // need by name.
            return dt.Rows.Count == 0 ? null : dt.Rows[0];
        }

        /// <summary>
        /// 券套设置；编码为空或没有该券套时为新券套的缺省设置
        /// </summary>
        public t_rm_giftcert_baseinfo GetGiftCertModel(string certCode)
        {
            // The ?? fallback means callers never get null, so IsOutPreNums and the member limit
            // checks can read the limit fields directly; for an unknown code, the new object's
            // default values act as the limits.
            return _dal.GetGiftCertModel(certCode) ?? new t_rm_giftcert_baseinfo();
        }

        /// <summary>
        /// 券套是否已生成过礼券（已生成的券套不可再改券类型与面额）
        /// </summary>
        public bool ExistCert(string certCode)
        {
            return _dal.ExistCert(certCode);
        }

        /// <summary>
        /// 券套的券号产生方式，没有设置时为 null
        /// </summary>
        public t_rm_giftcert_genset GetGiftCertGenSetModel(string certCode)
        {
            return _dal.GetGiftCertGenSetModel(certCode);
        }

        /// <summary>
        /// 限定发放门店（列 branch_no、branch_name），条件 cert_code
        /// </summary>
        public DataTable GetLimitSendBranchList(Dictionary<string, string> conditions)
        {
            return _dal.GetLimitSendBranchList(conditions);
        }

        /// <summary>
        /// 限定使用门店（列 branch_no、branch_name），条件 cert_code
        /// </summary>
        public DataTable GetLimitUseBranchList(Dictionary<string, string> conditions)
        {
            return _dal.GetLimitUseBranchList(conditions);
        }

        /// <summary>
        /// 限定商品范围（列 code_id、code_name），条件 cert_code 与 Limit_GoodsType（I 商品、C 类别、B 品牌）
        /// </summary>
        public DataTable GetLimitGoodsList(Dictionary<string, string> conditions)
        {
            return _dal.GetLimitGoodsList(conditions);
        }

        /// <summary>
        /// 机构是否存在
        /// </summary>
        public bool ExistBranch(string branchNo)
        {
            // This overload sends null as the login branch, while the two-argument overload never
            // sends null, so the DAL receives two distinct values for "no login branch given".
            return _dal.ExistBranch(branchNo, null);
        }

        /// <summary>
        /// 机构是否存在，且是登录机构本身或其连锁机构（连锁门店登录时只能选自己的门店）
        /// </summary>
        public bool ExistBranch(string branchNo, string loginBranchNo)
        {
            // A null login branch is turned into "" before the DAL call.
            return _dal.ExistBranch(branchNo, loginBranchNo ?? "");
        }

        /// <summary>
        /// 机构信息（列 branch_no、branch_name、trade_type、IsClose）
        /// </summary>
        public DataTable GetBranchInfo(string branchNo)
        {
            return _dal.GetBranchInfo(branchNo);
        }

        /// <summary>
        /// 商品范围的编码是否可用：I 商品存在且未停售、未淘汰；C 类别、B 品牌存在且为最大类
        /// </summary>
        public bool ExistGoods(string codeId, string goodsType)
        {
            return _dal.ExistGoods(codeId, goodsType);
        }

        /// <summary>
        /// 商品范围编码的名称（列 code_id、code_name），限于操作员的类别、品牌数据权限
        /// </summary>
        public DataTable GetGoodsClsBrandInfo(string codeId, string goodsType, string clsGrant, string brandGrant)
        {
            return _dal.GetGoodsClsBrandInfo(codeId, goodsType, clsGrant, brandGrant);
        }

        /// <summary>
        /// 选中商品的资料（列 item_no、item_name），itemNos 为逗号分隔的货号
        /// </summary>
        public DataTable GetGoodsInfo(string itemNos)
        {
            return _dal.GetGoodsInfo(itemNos);
        }

        /// <summary>
        /// 券套编码是否已存在
        /// </summary>
        public bool IsExsistCertCode(string certCode)
        {
            return _dal.IsExsistCertCode(certCode);
        }

        /// <summary>
        /// 保存券套设置、券号产生方式与限定发放门店、使用门店、商品范围（isInsert 为新券套）
        /// </summary>
        public bool SaveCertBaseInfo(t_rm_giftcert_baseinfo model, t_rm_giftcert_genset genModel, ArrayList sendBranches, ArrayList useBranches,
            ArrayList goods, bool isInsert)
        {
            // All settings and the three limit lists go to the DAL in a single call; this layer
            // adds no checks, so any validation must happen before the call.
            return _dal.SaveCertBaseInfo(model, genModel, sendBranches, useBranches, goods, isInsert);
        }

        /// <summary>
        /// 券号（带引号、逗号分隔）中是否已有存在的
        /// </summary>
        public bool BatchCheckGiftNo(string giftNos)
        {
            // The string is passed on unchanged, so the caller must already have quoted and joined
            // the numbers, for example 'A1','A2'.
            return _dal.BatchCheckGiftNo(giftNos);
        }

        /// <summary>
        /// count 张券号（带引号、逗号分隔）中尚未发布的张数
        /// </summary>
        public int GetNoSendGiftNoNums(string giftNos, int count)
        {
            // count is passed along with the list; nothing here checks that it matches the number
            // of entries in giftNos.
            return _dal.GetNoSendGiftNoNums(giftNos, count);
        }

        /// <summary>
        /// 再发 nums 张是否超出券套的预发数量（预发数量为 0 不限）
        /// </summary>
        public bool IsOutPreNums(string certCode, int nums)
        {
            // When pre_nums is 0, the && short-circuits and the sent count is never queried.
            // Example: pre_nums 100 with 95 already sent gives true for nums 6 (101 > 100) and
            // false for nums 5 (100 is not > 100).
            t_rm_giftcert_baseinfo model = GetGiftCertModel(certCode);
            return model.pre_nums > 0 && _dal.GetSendNums(certCode) + nums > model.pre_nums;
        }

        /// <summary>
        /// 会员今天再领 nums 张是否超出券套的每日限领张数（0 不限）；giftcertNo 不为空时不算这张券
        /// </summary>
        public bool IsOutMemberDayGet(string certCode, string cardId, string giftcertNo, int nums)
        {
            t_rm_giftcert_baseinfo model = GetGiftCertModel(certCode);
            // The true flag asks the DAL for today's count only. Example: limitget_day 2 with one
            // voucher taken today gives false for nums 1 (2 is not > 2) and true for nums 2.
            return model.limitget_day > 0 && _dal.GetMemberGetNums(certCode, cardId, giftcertNo, true) + nums > model.limitget_day;
        }

        /// <summary>
        /// 会员再领 nums 张是否超出券套的限领总张数（0 不限）；giftcertNo 不为空时不算这张券
        /// </summary>
        public bool IsOutMemberAllGet(string certCode, string cardId, string giftcertNo, int nums)
        {
            t_rm_giftcert_baseinfo model = GetGiftCertModel(certCode);
            // The false flag asks for the member's count across all days, compared with
            // limitget_all; 0 short-circuits before any query.
            return model.limitget_all > 0 && _dal.GetMemberGetNums(certCode, cardId, giftcertNo, false) + nums > model.limitget_all;
        }

        /// <summary>
        /// 写入礼券（券号已存在的覆盖）
        /// </summary>
        public void BatchUpdate(List<t_rm_gift_certificate> list)
        {
            // The list is handed to the DAL as given; no duplicate voucher numbers are removed
            // here.
            _dal.BatchUpdate(list);
        }

        /// <summary>
        /// 可发券的会员，分页；isImport 时只取 conditions["vipno_list"] 中导入的会员
        /// </summary>
        public PagingBase GetVipInfoPage(PagingBase page, Dictionary<string, string> conditions, string loginBranchNo, string isVipOnly,
            string vipManageByArea, bool isAreaOper, string cBranchAreaNo, string tradeType, bool isImport)
        {
            // All visibility arguments (login branch, area management, trade type) go to the DAL
            // unchanged; the paging object is returned by the DAL.
            return _dal.GetVipInfoPage(page, conditions, loginBranchNo, isVipOnly, vipManageByArea, isAreaOper, cBranchAreaNo, tradeType, isImport);
        }

        /// <summary>
        /// 可发券的会员：按关键字（会员 ID、卡号、姓名、手机）与卡类型查询，限于操作员可见的会员
        /// </summary>
        public DataTable GetVipInfoList(Dictionary<string, string> conditions, string loginBranchNo, string isVipOnly, string vipManageByArea,
            bool isAreaOper, string cBranchAreaNo, string tradeType)
        {
            return _dal.GetVipInfoList(conditions, loginBranchNo, isVipOnly, vipManageByArea, isAreaOper, cBranchAreaNo, tradeType);
        }

        /// <summary>
        /// 单号 flowNo 发给会员 cardId 的券：giftcert_no、memo、gift_money、cert_type、giftcert_day（有效期至）、week（可用星期）、
        /// consume_amt（最低消费额）
        /// </summary>
        public DataTable GetGiftCertInfoList(string flowNo, string cardId)
        {
            return _dal.GetGiftCertInfoList(flowNo, cardId);
        }

        /// <summary>
        /// 券包是否存在
        /// </summary>
        public bool CertbagsInfoExists(string certbagsId)
        {
            return _dal.CertbagsInfoExists(certbagsId);
        }
    }
}
