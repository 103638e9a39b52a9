/*
 * Wraps a device context created for a single connection ID, which this class owns. ReadInfo
 * copies four values from the context into properties, the mode switches and the dynamic loading
 * check pass straight through, and Dispose disposes the context.
 */
using System;
using System.Threading;
using SeldeTec.Connectivity;

namespace SeldeTec.DeviceConnection
{
    public class DeviceController : IDisposable
    {
        private readonly DeviceContext deviceContext;

        public DeviceController(string connectionId)
        {
            deviceContext = new DeviceContext(connectionId);
        }

        public string ProductType { get; private set; }
        public string ProductCode { get; private set; }
        public string Imei { get; private set; }
        public string SwVersion { get; private set; }

        /// <summary>
        /// Reads type, code, IMEI and version in that order; if one read throws, earlier properties
        /// are already updated and later ones keep their old values.
        /// </summary>
        public void ReadInfo()
        {
            ProductType = deviceContext.ReadProductType();
            ProductCode = deviceContext.ReadProductCode();
            Imei = deviceContext.ReadImei();
            SwVersion = deviceContext.ReadSwVersion();
        }

        public bool IsDynamicLoadingSupported()
        {
            return deviceContext.IsDynamicLoadingSupported();
        }

        public void SwitchToNormalMode(bool waitingForDevice, CancellationToken token)
        {
            deviceContext.SwitchToNormalMode(waitingForDevice, token);
        }

        public void SwitchToTestMode(bool waitingForDevice, CancellationToken token)
        {
            deviceContext.SwitchToTestMode(waitingForDevice, token);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                deviceContext.Dispose();
            }
        }
    }
}
