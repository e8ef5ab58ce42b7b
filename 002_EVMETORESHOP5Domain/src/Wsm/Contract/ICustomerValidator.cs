namespace EVMETOR.ESHOP5.Domain.Wsm.Contract
{
     /// <summary>
     /// Automatic customer checks keyed by customer id.
     /// </summary>
     public interface ICustomerValidator
    {
         /// <summary>
         /// 程序自动校验 超赊
         /// </summary>
         bool ValidOverCredit(string custId);

         /// <summary>
         /// 程序自动校验 账款冻结
         /// </summary>
         bool ValidFrozenOrder(string custId);

         /// <summary>
         /// 程序自动校验 上帐户
         /// </summary>
         bool ValidActiveCustom(string custId);
    }
}
