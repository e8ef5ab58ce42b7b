/*
 * Passes points-gift requests straight to one RMVipGoodDAL instance and returns its results
 * without checks of its own. The two GetGoodsList overloads serve the paged list and the
 * single-gift edit view. ExistsDate reports overlapping validity periods for one gift in one
 * branch, but InsertVipGoods and UpdateVipGoods here do not call it themselves. Rows from
 * GetScoreGoods carry the flow_no that AddSoldQty later takes when a gift is redeemed.
 */
using System;
using System.Data;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 积分礼品
    /// </summary>
    public class RMVipGoodBll
    {
        /// <summary>
        /// One DAL instance is created with the BLL and used by all its methods.
        /// </summary>
        private readonly RMVipGoodDAL _dal = new RMVipGoodDAL();

        /// <summary>
        /// 礼品列表（分页）：总部看全部，门店看所有门店（ALL）与本门店的礼品
        /// </summary>
        public PagingBase GetGoodsList(PagingBase paging, string loginBranchNo, string tradeType)
        {
            return _dal.GetGoodsList(paging, loginBranchNo, tradeType);
        }

        /// <summary>
        /// 一种礼品在一个门店的记录（修改窗口取第一行）
        /// </summary>
        public DataTable GetGoodsList(string itemNo, string branchNo)
        {
            return _dal.GetGoodsList(itemNo, branchNo);
        }

        /// <summary>
        /// 删除礼品，返回删除的行数
        /// </summary>
        public int DelVipGoods(string itemNo, string branchNo, string bdate, string edate)
        {
            return _dal.DelVipGoods(itemNo, branchNo, bdate, edate);
        }

        /// <summary>
        /// 该礼品在该门店是否已有与所给有效期重叠的记录
        /// </summary>
        public bool ExistsDate(string itemNo, string branchNo, DateTime bdate, DateTime edate)
        {
            return _dal.ExistsDate(itemNo, branchNo, bdate, edate);
        }

        /// <summary>
        /// 新增礼品，返回影响的行数
        /// </summary>
        public int InsertVipGoods(t_rm_vip_good model)
        {
            return _dal.InsertVipGoods(model);
        }

        /// <summary>
        /// 修改礼品（数量、积分、有效期），返回影响的行数
        /// </summary>
        public int UpdateVipGoods(t_rm_vip_good model)
        {
            return _dal.UpdateVipGoods(model);
        }

        /// <summary>
        /// 登录门店当前可兑换、所需积分不超过 nowScore 的礼品
        /// </summary>
        public DataTable GetScoreGoods(string branchNo, decimal nowScore)
        {
            // The third argument is false here and true in GetScoreGoodsForWeight, which is the
            // only difference between the two methods.
            return _dal.GetScoreGoods(branchNo, nowScore, false);
        }

        /// <summary>
        /// 同 GetScoreGoods，用于精简版（单码多价）：stock_type 为商品的计价方式（P 为按批次条码管理）
        /// </summary>
        public DataTable GetScoreGoodsForWeight(string branchNo, decimal nowScore)
        {
            return _dal.GetScoreGoods(branchNo, nowScore, true);
        }

        /// <summary>
        /// 礼品行（GetScoreGoods 的 flow_no）已兑数量加 qty；有这一行时返回 true
        /// </summary>
        public bool AddSoldQty(decimal flowNo, decimal qty)
        {
            // The DAL's affected-row count becomes a bool: 0 rows, meaning no row has that
            // flow_no, gives false, and any positive count gives true.
            return _dal.AddSoldQty(flowNo, qty) > 0;
        }

        /// <summary>
        /// 仓库中商品一个批次条码的库存、生产日期与效期
        /// </summary>
        public DataTable GetBatchItemForWeight(string branchNo, string itemNo, string itemBarcode)
        {
            return _dal.GetBatchItem(branchNo, itemNo, itemBarcode);
        }
    }
}
