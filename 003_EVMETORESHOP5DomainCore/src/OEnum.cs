namespace EVMETOR.ESHOP5.Domain.Core
{
    /// <summary>
    /// Member names are stored as they stand, so renaming one changes any persisted or compared
    /// text.
    /// </summary>
    public enum SheetType
    {
        PO, PI
    }

    /// <summary>
    /// 订单数据状态
    /// </summary>
    public class OrderStatus
    {
        /// <summary>
        /// 未完成
        /// </summary>
        public static readonly string Not = "0";

        /// <summary>
        /// 部分完成
        /// </summary>
        public static readonly string Part = "1";

        /// <summary>
        /// 全部完成
        /// </summary>
        public static readonly string OK = "2";

        /// <summary>
        /// 关闭
        /// </summary>
        public static readonly string Stop = "3";
    }

    /// <summary>
    /// Explicit values 1 to 3 keep stored or exchanged codes stable if members are reordered.
    /// </summary>
    public enum PlusItemUpdateType
    {
        /// <summary>
        /// 将订单审批提交线下处理的情
        /// </summary>
        PlanApprove = 1,

        /// <summary>
        /// 线下同步购物车，将采购订单关闭
        /// </summary>
        PlanStop = 2,

        /// <summary>
        /// 线下同步购物车，将采购订单明细行关闭
        /// </summary>
        ItemStop = 3,
    }
}
