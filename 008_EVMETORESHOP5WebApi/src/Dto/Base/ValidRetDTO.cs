namespace EVMETOR.ESHOP5.Dto.Base
{
    /// <summary>
    /// 校验结果：statu 1 通过，0 不通过（原因在 message）
    /// </summary>
    public class ValidRetDTO
    {
        public int statu { get; set; }

        public string message { get; set; }
    }
}
