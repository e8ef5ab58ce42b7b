namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 礼券券号的产生方式，即实体 EVMETOR.ESHOP5.Entity.t_rm_giftcert_genset（表 t_rm_giftcert_genset）：
    /// gen_type 0 手工、1 随机（random_num 位随机数）、3 流水（前缀 prefix_type/prefix、起始号码 start_no、递增量 step、后缀 suffiex）
    /// </summary>
    public class t_rm_giftcert_genset : EVMETOR.ESHOP5.Entity.t_rm_giftcert_genset
    {
    }
}
