/*
 * Business wrapper for WeChat orders that forwards every call to one WOrderBillDAL per instance.
 * The order list and the detail list are paged through PagingBase and filtered with a condition
 * dictionary. Single orders, amounts and print details come back as DataTables. ValidStatus
 * reports whether an order can no longer be cancelled, which a caller can check before
 * UpdateStatus writes the cancelled status.
 */
using System.Collections.Generic;
using System.Data;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 微信订单（后台查询、查看、取消、打印）
    /// </summary>
    public class t_order_bill_weixin
    {
        private readonly WOrderBillDAL _dal = new WOrderBillDAL();

        /// <summary>
        /// 订单列表（分页），每单一行并带数量合计；结果放 page.ResultDt
        /// </summary>
        public PagingBase GetOrderListSumarry(PagingBase page, Dictionary<string, string> conditions)
        {
            return _dal.GetOrderListSumarry(page, conditions);
        }

        /// <summary>
        /// 订单是否已处理或已取消（不能再取消）
        /// </summary>
        public bool ValidStatus(string sheetNo)
        {
            return _dal.ValidStatus(sheetNo);
        }

        /// <summary>
        /// 改订单状态（取消为 2），记处理人与备注
        /// </summary>
        public bool UpdateStatus(EVMETOR.ISHOP4.MODEL.t_order_bill_weixin model)
        {
            // The parameter type is fully qualified because this business class has the same name,
            // t_order_bill_weixin, as the model class.
            return _dal.UpdateStatus(model);
        }

        /// <summary>
        /// 一张订单的主表
        /// </summary>
        public DataTable GetSingleOrder(string sheetNo)
        {
            return _dal.GetSingleOrder(sheetNo);
        }

        /// <summary>
        /// 订单金额：tot_amt、total_dav、total
        /// </summary>
        public DataTable GetOrderAmt(string sheetNo)
        {
            return _dal.GetOrderAmt(sheetNo);
        }

        /// <summary>
        /// 订单明细（分页）
        /// </summary>
        public PagingBase GetOrderList(PagingBase page, Dictionary<string, string> conditions)
        {
            return _dal.GetOrderList(page, conditions);
        }

        /// <summary>
        /// 订单明细（小票打印）：item_no、item_name、real_qty
        /// </summary>
        public DataTable GetOrderDetail(string sheetNo)
        {
            return _dal.GetOrderDetail(sheetNo);
        }
    }
}
