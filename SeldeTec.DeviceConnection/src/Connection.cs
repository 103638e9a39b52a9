/*
 * Holds the connection ID, friendly name and product type of one detected device; callers outside
 * the class can only read them.
 */
namespace SeldeTec.DeviceConnection
{
    public class Connection
    {
        public Connection(string connectionId, string friendlyName, string productType)
        {
            ConnectionId = connectionId;
            FriendlyName = friendlyName;
            ProductType = productType;
        }

        public string ConnectionId { get; private set; }
        public string FriendlyName { get; private set; }
        public string ProductType { get; private set; }
    }
}
