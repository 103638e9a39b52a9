// Stand-in for the connectivity layer's direct access to one phone by its connection ID (see
// Connectivity.cs): it works on the simulated phone plugged in under that ID.
namespace SeldeTec.Connectivity
{
    using System;
    using System.Threading;

    public class DeviceContext : IDisposable
    {
        private readonly Device device;

        public DeviceContext(string connectionId)
        {
            this.device = Connectivity.Find(connectionId);
        }

        public string ReadProductType() { return this.device.ReadProductType(); }

        public string ReadProductCode() { return this.device.ReadProductCode(); }

        public string ReadImei() { return this.device.ReadImei(); }

        public string ReadSwVersion() { return this.device.ReadSwVersion(); }

        public bool IsDynamicLoadingSupported() { return this.device.IsDynamicLoadingSupported(); }

        public void SwitchToNormalMode(bool waitForDevice, CancellationToken token)
        {
            this.device.SwitchToNormalMode(waitForDevice, token);
        }

        public void SwitchToTestMode(bool waitForDevice, CancellationToken token)
        {
            this.device.SwitchToTestMode(waitForDevice, token);
        }

        public void Dispose()
        {
        }
    }
}
