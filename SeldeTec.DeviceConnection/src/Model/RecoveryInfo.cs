/*
 * Plain holder for a device's product type, code and IMEI.
 */
namespace SeldeTec.DeviceConnection.Model
{
    public class RecoveryInfo
    {
        public string ProductType { get; set; }
        public string ProductCode { get; set; }
        public string Imei { get; set; }
    }
}
