/*
 * Groups code values as static readonly strings rather than enums, so they compare directly with
 * string fields. For example, BaseBusinessValidator compares a master's approve_flag with
 * ApproveFlag.Approved before allowing deletion. PlusPlanType, PlanGiftType and PlusgiftAmtType
 * follow the same pattern, each mapping names to small numeric strings.
 */
namespace EVMETOR.ESHOP5.Domain.Core
{
    public class ApproveFlag
    {
        public static readonly string Approved = "1";
        public static readonly string NotApproved = "0";
        public static readonly string Rejected = "2";
    }

    public class PlusPlanType
    {
        public static readonly string New = "0"; // 新会员
        public static readonly string Static = "1"; // 静态
        public static readonly string Birthday = "2"; // 生日
        public static readonly string RightNow = "3"; // 立即生效活动
    }

    public class PlanGiftType
    {
        public static readonly string Cert = "0"; // 优惠券
        public static readonly string CertBag = "1"; // 优惠券包    
        public static readonly string Jici = "2"; // 积次
        public static readonly string Amount = "3"; // 积金
        public static readonly string Jifen = "4"; // 积分
        public static readonly string Goods = "5"; // 商品
    }

    public class PlusgiftAmtType
    {
        public static readonly string VipDiscount = "0"; // 会员折扣
        public static readonly string VipPrice = "1"; // 会员价 
        public static readonly string PlusPrice = "2";

    }
}
