// STAND-IN for a phone on the USB connectivity layer (see Connectivity.cs). It answers the reads
// with the values it was given (a null value cannot be read), changes mode when asked, walks the
// UEFI apps, reports flashing progress and honours cancellation.
namespace SeldeTec.Connectivity
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading;
    using System.Xml.Linq;

    using SeldeTec.Connectivity.DataTypes;

    public class Device
    {
        private const int Steps = 20;

        private WarrantyInfo warranty = new WarrantyInfo();

        public Device(string connectionId)
        {
            this.ConnectionId = connectionId;
            this.StepMilliseconds = 50;
        }

        internal event EventHandler<int> FlashingProgress;

        public string ConnectionId { get; private set; }

        public DeviceMode Mode { get; set; }

        /// <summary>The UEFI application running while the phone is in Uefi mode.</summary>
        public string UefiApp { get; set; }

        public string ProductType { get; set; }

        public string ProductCode { get; set; }

        public string FriendlyName { get; set; }

        public string Imei { get; set; }

        public string HwVersion { get; set; }

        public string SwVersion { get; set; }

        public string AkVersion { get; set; }

        public string Psn { get; set; }

        public bool? RdCertificate { get; set; }

        public int? BatteryLevel { get; set; }

        public bool DynamicLoadingSupported { get; set; }

        /// <summary>How long each of the twenty steps of a flash or a RAM install takes.</summary>
        public int StepMilliseconds { get; set; }

        /// <summary>How long a reboot into PhoneInfoApp takes; until then the phone reports the app it left.</summary>
        public int RebootMilliseconds { get; set; }

        public string ReadProductType() { return Read(this.ProductType, "product type"); }

        public string ReadProductCode() { return Read(this.ProductCode, "product code"); }

        public string ReadFriendlyName() { return Read(this.FriendlyName, "friendly name"); }

        public string ReadImei() { return Read(this.Imei, "IMEI"); }

        public string ReadHwVersion() { return Read(this.HwVersion, "HW version"); }

        public string ReadSwVersion() { return Read(this.SwVersion, "SW version"); }

        public string ReadAkVersion() { return Read(this.AkVersion, "AK version"); }

        public string ReadPsn() { return Read(this.Psn, "PSN"); }

        public bool RdCertificateAvailable() { return Read(this.RdCertificate, "RD certificate").Value; }

        public int ReadBatteryLevel() { return Read(this.BatteryLevel, "battery level").Value; }

        public bool IsInNormalMode() { return this.Mode == DeviceMode.Normal; }

        public bool IsInTestMode() { return this.Mode == DeviceMode.Test; }

        public bool IsDynamicLoadingSupported() { return this.DynamicLoadingSupported; }

        public void SwitchToNormalMode(bool waitForDevice, CancellationToken token)
        {
            this.SwitchTo(DeviceMode.Normal, null, token);
        }

        public void SwitchToTestMode(bool waitForDevice, CancellationToken token)
        {
            this.SwitchTo(DeviceMode.Test, null, token);
        }

        public void SwitchToFlashMode(CancellationToken token)
        {
            this.SwitchTo(DeviceMode.Uefi, "FlashApp", token);
        }

        public void Refurbish(string packagePath)
        {
            this.Flash(packagePath);
        }

        public void Recover(string packagePath)
        {
            this.Flash(packagePath);
        }

        public IDictionary<string, string> ReadUefiInfo()
        {
            this.RequireUefiApp(null);
            return new Dictionary<string, string> { { "UefiApp", this.UefiApp } };
        }

        public void UefiRebootToPhoneInfoApp()
        {
            this.RequireUefiApp(null);
            if (this.RebootMilliseconds == 0)
            {
                this.UefiApp = "PhoneInfoApp";
                return;
            }

            int reboot = this.RebootMilliseconds;
            new Thread(() => { Thread.Sleep(reboot); this.UefiApp = "PhoneInfoApp"; }) { IsBackground = true }.Start();
        }

        public void PhoneInfoAppContinueBoot()
        {
            this.RequireUefiApp("PhoneInfoApp");
            this.UefiApp = "BootManager";
        }

        public void UefiRebootToFlashApp()
        {
            this.RequireUefiApp(null);
            this.UefiApp = "FlashApp";
        }

        public string ReadProductTypeFromPhoneInfoApp()
        {
            this.RequireUefiApp("PhoneInfoApp");
            return this.ReadProductType();
        }

        public string ReadProductCodeFromPhoneInfoApp()
        {
            this.RequireUefiApp("PhoneInfoApp");
            return this.ReadProductCode();
        }

        public string ReadImeiFromPhoneInfoApp()
        {
            this.RequireUefiApp("PhoneInfoApp");
            return this.ReadImei();
        }

        /// <summary>Loads a test package into RAM step by step; the phone then runs in test mode.</summary>
        public void InstallTestModeInRam(string packagePath, CancellationToken token)
        {
            this.RequireFile(packagePath);
            for (int step = 0; step < Steps; step++)
            {
                token.ThrowIfCancellationRequested();
                Thread.Sleep(this.StepMilliseconds);
            }

            this.SwitchTo(DeviceMode.Test, null, token);
        }

        public WarrantyInfo GetWarranty()
        {
            return this.warranty;
        }

        public void ResetWarranty()
        {
            this.warranty = new WarrantyInfo();
        }

        /// <summary>Asks the supply-chain server for this phone's VID.</summary>
        public void CheckWarranty(string url, string userName, string password, string asvNumber, string countryCode, string proxyUrl, string proxyUserName, string proxyPassword)
        {
            string query = string.Format(
                "/vid?imei={0}&asv={1}&country={2}",
                Uri.EscapeDataString(this.ReadImei()),
                Uri.EscapeDataString(asvNumber),
                Uri.EscapeDataString(countryCode));
            var vid = XElement.Parse(Connectivity.HttpGet(url.TrimEnd('/') + query, userName, password, proxyUrl, proxyUserName, proxyPassword));
            this.warranty.TiaId = (string)vid.Attribute("number");
            this.warranty.ActivationDate = (string)vid.Attribute("activationDate");
            this.warranty.SetVid(WarrantyInfo.VidStateType.Valid, null);
        }

        private static T Read<T>(T value, string what)
        {
            if (value == null)
            {
                throw new InvalidOperationException("Invalid response from device: could not read " + what);
            }

            return value;
        }

        private void SwitchTo(DeviceMode mode, string uefiApp, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            this.Mode = mode;
            this.UefiApp = uefiApp;
        }

        private void RequireUefiApp(string app)
        {
            if (this.Mode != DeviceMode.Uefi || (app != null && app != this.UefiApp))
            {
                throw new InvalidOperationException("The device does not run " + (app ?? "a UEFI application"));
            }
        }

        private void RequireFile(string packagePath)
        {
            if (!File.Exists(packagePath))
            {
                throw new FileNotFoundException("Package not found", packagePath);
            }
        }

        private void Flash(string packagePath)
        {
            this.RequireFile(packagePath);
            for (int step = 1; step <= Steps; step++)
            {
                Thread.Sleep(this.StepMilliseconds);
                var handler = this.FlashingProgress;
                if (handler != null)
                {
                    handler(this, step * 100 / Steps);
                }
            }

            this.SwitchTo(DeviceMode.Normal, null, CancellationToken.None);
        }
    }
}
