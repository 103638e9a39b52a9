namespace SeldeTec.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Security.Authentication;
    using System.Threading;

    using SeldeTec.Application.Model;
    using SeldeTec.Connectivity;
    using SeldeTec.Connectivity.DataTypes;
    using SeldeTec.DeviceConnection;
    using SeldeTec.DeviceConnection.Model;
    using SeldeTec.Logics.Common;
    using SeldeTec.Logics.Common.Errors;

    using Xunit;

    using UsbConnectivity = SeldeTec.Connectivity.Connectivity;

    using SoftwareState = SeldeTec.DeviceConnection.Model.BaseDeviceInfo.SoftwareData.SoftwareState;

    [Collection("Shared")]
    public class DeviceConnectionTests : IDisposable
    {
        private readonly UsbConnectivity connectivity = new UsbConnectivity();

        private readonly List<string> plugged = new List<string>();

        public void Dispose()
        {
            this.plugged.ForEach(UsbConnectivity.Disconnect);
            this.connectivity.Dispose();
        }

        private Device Plug(string id, DeviceMode mode = DeviceMode.Normal)
        {
            var device = new Device(id)
            {
                Mode = mode, ProductType = "RM-1045", ProductCode = "059V0Z1", FriendlyName = "Phone " + id,
                Imei = "35000000000" + id.Length, HwVersion = "9000", SwVersion = "02.11.1", AkVersion = "10.0.14393",
                Psn = "PSN1", RdCertificate = true, BatteryLevel = 80, StepMilliseconds = 5
            };
            this.plugged.Add(id);
            UsbConnectivity.Connect(device);
            return device;
        }

        private SelectedDeviceLogic Select(Device device)
        {
            this.connectivity.Select(device.ConnectionId);
            return new SelectedDeviceLogic(this.connectivity);
        }

        [Fact]
        public void DeviceListFollowsPlugsAndUnplugs()
        {
            var logic = new DeviceConnectionLogic(this.connectivity);
            logic.Initialize();
            var events = new List<string>();
            logic.DeviceAdded += (s, e) => events.Add("added " + e.Connection.ConnectionId);
            logic.UefiDeviceAdded += (s, e) => events.Add("uefi " + e.Connection.ConnectionId);
            logic.DeviceInterfaceAdded += (s, e) => events.Add("interface " + e.Connection.ConnectionId);
            logic.DeviceRemoved += (s, e) => events.Add("removed " + e.Connection.ConnectionId);
            logic.DeviceDetectionFailed += (s, e) => events.Add("failed " + e.Exception.Message);

            var normal = this.Plug("list-a");
            UsbConnectivity.Connect(normal);
            this.Plug("list-b", DeviceMode.Test);
            var uefi = this.Plug("list-c", DeviceMode.Uefi);
            UsbConnectivity.ConnectInterface(normal);
            UsbConnectivity.ConnectInterface(uefi);
            UsbConnectivity.FailDetection(new IOException("usb"));
            Assert.Equal(new[] { "list-a", "list-b" }, logic.GetAllConnections().Select(c => c.ConnectionId));
            UsbConnectivity.Disconnect("list-a");
            UsbConnectivity.Disconnect("list-c");

            Assert.Equal(
                new[] { "added list-a", "added list-b", "uefi list-c", "interface list-a", "failed usb", "removed list-a" },
                events);
            Assert.Equal(new[] { "list-b" }, logic.GetAllConnections().Select(c => c.ConnectionId));

            logic.RefreshConnections();
            Assert.Equal(new[] { "list-b" }, logic.GetAllConnections().Select(c => c.ConnectionId));
            Assert.False(logic.IsDeviceSelected());
            logic.Select(logic.FindConnection("list-b"));
            Assert.True(logic.IsDeviceSelected());
            Assert.Equal("Phone list-b", logic.SelectedConnection.FriendlyName);
            logic.ReleaseSelectedDevice();
            Assert.False(logic.IsDeviceSelected());
            Assert.Null(logic.SelectedConnection);
            Assert.False(logic.CheckIfFuseServiceIsRunning());
            foreach (var connection in logic.GetAllConnections())
            {
                UsbConnectivity.Disconnect(connection.ConnectionId);
            }

            Assert.Empty(logic.GetAllConnections());
            logic.Dispose();
        }

        [Fact]
        public void SelectedPhoneInfoIsReadByMode()
        {
            var device = this.Plug("info-a");
            var logic = this.Select(device);
            logic.ReadDeviceInfo();
            Assert.Equal(
                new object[] { "RM-1045", "059V0Z1", "Phone info-a", "350000000006", "9000", "PSN1", "02.11.1", "10.0.14393", true },
                new object[] { logic.ProductType, logic.ProductCode, logic.FriendlyName, logic.Imei, logic.HwVersion, logic.Psn, logic.SwVersion, logic.AkVersion, logic.RdCertificateAvailable });
            Assert.Equal(80, logic.BatteryLevel);

            device.Mode = DeviceMode.Test;
            device.Imei = null;
            logic.ReadDeviceInfo();
            Assert.Equal("RM-1045", logic.ProductType);
            Assert.Equal(string.Empty, logic.Imei);
            Assert.Equal(string.Empty, logic.SwVersion);
            Assert.False(logic.RdCertificateAvailable);
            Assert.True(logic.IsInTestMode());

            device.Psn = null;
            Assert.Throws<InvalidOperationException>(() => logic.ReadDeviceInfo());
            Assert.Equal("9000", logic.HwVersion);
            Assert.Equal(string.Empty, logic.Psn);

            logic.SetRecoveryInfo("RM-1", "CODE", "123");
            Assert.Equal(new[] { "RM-1", "CODE", "123", string.Empty }, new[] { logic.ProductType, logic.ProductCode, logic.Imei, logic.HwVersion });

            string changed = null;
            logic.WarrantyInfoChanged += (s, text) => changed = text;
            logic.WarrantyInfo = "valid";
            Assert.Equal("valid", changed);
        }

        [Fact]
        public void SoftwareStatusFollowsTheVersionRules()
        {
            var logic = this.Select(this.Plug("sw-a"));
            logic.ReadDeviceInfo();
            Func<string, string, SoftwareState> state = (sw, ak) =>
            {
                logic.SwUpdate = sw;
                logic.AkUpdate = ak;
                return logic.GetVersionInfo().State;
            };

            Assert.Equal(SoftwareState.ErrorCheckingLatestSoftware, state(string.Empty, null));
            Assert.Equal(SoftwareState.UpToDate, state("02.11.1", "10.0.14393"));
            Assert.Equal(SoftwareState.UpToDate, state("02.9.5", null));
            Assert.Equal(SoftwareState.OutOfDate, state("02.11.10", null));
            Assert.Equal(SoftwareState.OutOfDate, state("02.11.1", "10.0.15063"));
            Assert.Equal("02.11.1", logic.GetVersionInfo().Version);

            logic.SkipSoftwareUpdateCheck = true;
            Assert.Equal(SoftwareState.NotVerified, logic.GetVersionInfo().State);
            logic.SkipSoftwareReason = Error.ErrorCode.SoftwareUpdateCheckDisabled;
            Assert.Equal(SoftwareState.NotChecked, logic.GetVersionInfo().State);

            logic.CleanSoftwareUpdateInfo();
            Assert.False(logic.SkipSoftwareUpdateCheck);
            Assert.Equal(Error.ErrorCode.None, logic.SkipSoftwareReason);
            Assert.Equal(string.Empty, logic.SwUpdate);
            Assert.Equal(SoftwareState.ErrorCheckingLatestSoftware, logic.GetVersionInfo().State);

            logic.SetRecoveryInfo("RM-1", "CODE", "123");
            Assert.Equal(SoftwareState.NotChecked, state("02.11.1", null));
        }

        [Fact]
        public void ModesAreSwitchedThroughTheLogicAndTheController()
        {
            var device = this.Plug("mode-a");
            this.connectivity.Select(device.ConnectionId);
            var logic = new ModeSwitcherLogic(this.connectivity);
            int disconnected = 0;
            logic.DeviceDisconnected += (s, e) => disconnected++;

            logic.SwitchDevice(ModeSwitcherLogic.Mode.Test, true, CancellationToken.None);
            Assert.Equal(DeviceMode.Test, device.Mode);
            logic.SwitchDevice(ModeSwitcherLogic.Mode.Flash, false, CancellationToken.None);
            Assert.Equal(DeviceMode.Uefi, device.Mode);
            logic.SwitchDevice(ModeSwitcherLogic.Mode.Normal, true, CancellationToken.None);
            Assert.Equal(DeviceMode.Normal, device.Mode);

            using (var controller = new DeviceController("mode-a"))
            {
                controller.ReadInfo();
                Assert.Equal(new[] { "RM-1045", "059V0Z1", "350000000006", "02.11.1" }, new[] { controller.ProductType, controller.ProductCode, controller.Imei, controller.SwVersion });
                controller.SwitchToTestMode(true, CancellationToken.None);
                Assert.Equal(DeviceMode.Test, device.Mode);
                controller.SwitchToNormalMode(true, CancellationToken.None);
                Assert.Equal(DeviceMode.Normal, device.Mode);
            }

            UsbConnectivity.Disconnect("mode-a");
            Assert.Equal(1, disconnected);
        }

        [Fact]
        public void FlashingReportsProgressAndDeadPhonesAreReadThroughUefi()
        {
            var device = this.Plug("flash-a");
            var selected = this.Select(device);
            selected.ReadDeviceInfo();
            selected.SwUpdate = "02.12.0";
            var logic = new DeviceFlashingLogic(this.connectivity, selected);
            var progress = new List<int>();
            logic.FlashingProgress += (s, p) => progress.Add(p);
            string package = Path.GetTempFileName();

            device.Mode = DeviceMode.Test;
            logic.Refurbish(package);
            Assert.Equal(100, progress.Last());
            Assert.Equal(20, progress.Count);
            Assert.Equal(DeviceMode.Normal, device.Mode);
            Assert.Equal("02.12.0", logic.CurrentSwUpdate.Update.Version);
            Assert.Equal("RM-1045", logic.CurrentSwUpdate.ProductType);

            logic.Recover(package);
            Assert.Equal(40, progress.Count);
            Assert.Throws<FileNotFoundException>(() => logic.Recover(package + ".missing"));
            Assert.Equal(40, progress.Count);

            device.Mode = DeviceMode.Uefi;
            device.UefiApp = "BootManager";
            device.Imei = null;
            device.RebootMilliseconds = 300;
            RecoveryInfo info = logic.ReadDeadPhoneInfo();
            Assert.Equal(new[] { "RM-1045", "059V0Z1", string.Empty }, new[] { info.ProductType, info.ProductCode, info.Imei });
            Assert.Equal("FlashApp", device.UefiApp);
        }

        [Fact]
        public void TestModeInRamIsInstalledAndCanBeCancelled()
        {
            var device = this.Plug("ram-a");
            device.DynamicLoadingSupported = true;
            device.StepMilliseconds = 50;
            this.connectivity.Select(device.ConnectionId);
            var logic = new TestModeInRamDeviceLogic(this.connectivity);
            string package = Path.GetTempFileName();
            Assert.True(logic.IsDynamicLoadingSupported());

            logic.CancelInstall();
            Exception failure = null;
            var install = new Thread(() =>
            {
                try { logic.InstallTestModeInRam(package); } catch (Exception e) { failure = e; }
            });
            install.Start();
            Thread.Sleep(200);
            logic.CancelInstall();
            install.Join();
            Assert.IsAssignableFrom<OperationCanceledException>(failure);
            Assert.Equal(DeviceMode.Normal, device.Mode);

            device.StepMilliseconds = 1;
            logic.InstallTestModeInRam(package);
            Assert.Equal(DeviceMode.Test, device.Mode);
        }
    }
}
