// Stand-in for the scan-to-pay payment SDK (EvmetorPayCore), which the payment setup pages call to check a merchant
// number with the payment service. The SDK and its service are not part of this program and are not rebuilt: as a
// payment service here, it approves nothing. Every request is answered "not approved" (tradeflag 2, no merchant
// name), so no merchant number is ever confirmed.
namespace EvmetorPayCore
{
    /// <summary>
    /// A request to the payment service: interface_type says what is asked (8: initialise the software with a
    /// merchant number), evmetor_pay_id the merchant number, app_name the asking program, softdog_id and
    /// lock_serial_no its licence lock.
    /// </summary>
    public class EvmetorPayInfo
    {
        public int interface_type { get; set; }
        public string evmetor_pay_id { get; set; }
        public string app_name { get; set; }
        public string softdog_id { get; set; }
        public string lock_serial_no { get; set; }
    }

    /// <summary>
    /// The service's answer: tradeflag 1 approved (merchant_name names the merchant), 2 not approved.
    /// </summary>
    public class PayReturnToProduct
    {
        public int tradeflag { get; set; }
        public string merchant_name { get; set; }
    }

    /// <summary>
    /// Sends a request to the payment service.
    /// </summary>
    public class PayMain
    {
        /// <summary>
        /// The service's answer to info: here always "not approved".
        /// </summary>
        public PayReturnToProduct Main(EvmetorPayInfo info)
        {
            return new PayReturnToProduct { tradeflag = 2, merchant_name = "" };
        }
    }
}
