using System;
using SeldeTec.DeviceConnection;
using SeldeTec.Logics.Common;

namespace SeldeTec.DeviceTests
{
    /// <summary>
    /// Runs the phone tests on the device that SelectedDeviceLogic holds.
    /// </summary>
    public class DeviceTestsLogic : ILogic, IDisposable
    {
        private readonly Connectivity.Connectivity connectivity;
        private readonly SelectedDeviceLogic selectedDeviceLogic;

        public DeviceTestsLogic(Connectivity.Connectivity connectivity, SelectedDeviceLogic selectedDeviceLogic)
        {
            this.connectivity = connectivity;
            this.selectedDeviceLogic = selectedDeviceLogic;
        }

        public void Initialize()
        {
        }

        public void Dispose()
        {
        }
    }
}
