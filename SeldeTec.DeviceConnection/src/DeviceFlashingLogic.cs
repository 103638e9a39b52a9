/*
 * Drives flashing and UEFI recovery steps on the device currently selected in connectivity.
 * Refurbish and Recover copy device data from SelectedDeviceLogic into CurrentSwUpdate, subscribe
 * to connectivity's flashing progress for the length of the call and pass it on as
 * FlashingProgress. ReadDeadPhoneInfo moves the device through UEFI applications: it reboots into
 * the phone info app, polls until that app reports itself, reads product data, continues booting
 * and then tries to reach the flash app. Each poll reads the UefiApp entry of the device's UEFI
 * info.
 */
using System;
using System.Text;
using SeldeTec.Connectivity;
using SeldeTec.DeviceConnection.Model;
using SeldeTec.Logics.Common;
using SeldeTec.Tracer;
using System.Collections.Generic;
using System.Threading;

namespace SeldeTec.DeviceConnection
{
    public class DeviceFlashingLogic : ILogic, IDisposable
    {
        private readonly Connectivity.Connectivity connectivity;
        private readonly SelectedDeviceLogic selectedDeviceLogic;

        /// <summary>
        /// Raised with this object as sender, and only while Refurbish or Recover is running.
        /// </summary>
        public event EventHandler<int> FlashingProgress;

        /// <summary>
        /// Replaced at the start of each Refurbish or Recover, before flashing begins.
        /// </summary>
        public SwUpdate CurrentSwUpdate { get; set; }

        /// <summary>
        /// Compared with the UefiApp value, ignoring case, to choose the next step in
        /// SwitchToFlashApp.
        /// </summary>
        private const string BootManagerAppName = "BootManager";
        private const string PhoneInfoAppName = "PhoneInfoApp";
        private const string FlashAppName = "FlashApp";

        public DeviceFlashingLogic(Connectivity.Connectivity connectivity, SelectedDeviceLogic selectedDeviceLogic)
        {
            this.connectivity = connectivity;
            this.selectedDeviceLogic = selectedDeviceLogic;
        }

        public void Initialize()
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
        }

        public void Refurbish(string vplPath)
        {
            try
            {
                // Built before any progress handler is attached, so it is already set when the
                // first FlashingProgress arrives; the software state is always UpToDate here.
                CurrentSwUpdate = new SwUpdate(selectedDeviceLogic.ProductType, selectedDeviceLogic.ProductCode,
                                                       selectedDeviceLogic.FriendlyName,
                                                       selectedDeviceLogic.Imei, selectedDeviceLogic.GetVersionInfo(),
                                                       new BaseDeviceInfo.SoftwareData(
                                                           BaseDeviceInfo.SoftwareData.SoftwareState.UpToDate,
                                                           selectedDeviceLogic.SwUpdate, selectedDeviceLogic.AkUpdate));

                // Attaching and subscribing happen inside the try, so the finally block
                // unsubscribes and detaches even when flashing throws.
                connectivity.AttachFlashDeviceProgressEvent();
                connectivity.FlashingProgressChanged += ConnectivityOnFlashingProgressChanged;
                connectivity.SelectedDevice.Refurbish(vplPath);
            }
            finally
            {
                connectivity.FlashingProgressChanged -= ConnectivityOnFlashingProgressChanged;
                connectivity.DettachFlashDeviceProgressEvent();
            }
        }

        /// <summary>
        /// Same steps as Refurbish, ending in the device's Recover call instead.
        /// </summary>
        public void Recover(string vplPath)
        {
            try
            {
                CurrentSwUpdate = new SwUpdate(selectedDeviceLogic.ProductType, selectedDeviceLogic.ProductCode,
                                                       selectedDeviceLogic.FriendlyName,
                                                       selectedDeviceLogic.Imei, selectedDeviceLogic.GetVersionInfo(),
                                                       new BaseDeviceInfo.SoftwareData(
                                                           BaseDeviceInfo.SoftwareData.SoftwareState.UpToDate,
                                                           selectedDeviceLogic.SwUpdate, selectedDeviceLogic.AkUpdate));

                connectivity.AttachFlashDeviceProgressEvent();
                connectivity.FlashingProgressChanged += ConnectivityOnFlashingProgressChanged;
                connectivity.SelectedDevice.Recover(vplPath);
            }
            finally
            {
                connectivity.FlashingProgressChanged -= ConnectivityOnFlashingProgressChanged;
                connectivity.DettachFlashDeviceProgressEvent();
            }
        }

        public RecoveryInfo ReadDeadPhoneInfo()
        {
            var recoveryInfo = new RecoveryInfo();
            // Stays empty if every IMEI read fails, because ReadDeviceInfo swallows that failure.
            recoveryInfo.Imei = String.Empty;

            // Only traces the current UEFI info; if its single retry also fails, this method stops
            // before any reboot.
            ReadUefiInfo();

            connectivity.SelectedDevice.UefiRebootToPhoneInfoApp();
            // Up to 10 tries with 500 ms pauses after failed or other-app reads, about 5 s at most,
            // then a TimeoutException.
            WaitForUefiApplication(PhoneInfoAppName, 10, 500);


            try
            {
                // Any failure of the first read, such as product type or code, leads to one full
                // read again after 5 s; if that also fails, the exception propagates once the
                // finally block has run.
                try
                {
                    Tracer<DeviceFlashingLogic>.WriteInformation("Reading device info (1)");
                    ReadDeviceInfo(recoveryInfo);
                }
                catch (Exception)
                {
                    Thread.Sleep(5000);
                    Tracer<DeviceFlashingLogic>.WriteInformation("Reading device info (2)");
                    ReadDeviceInfo(recoveryInfo);
                }
            }
            finally
            {
                // Runs on success and on failure, so the device leaves the phone info app even
                // when reading failed; failures before this try, such as the wait timing out, skip
                // it.
                connectivity.SelectedDevice.PhoneInfoAppContinueBoot();
            }

            try
            {
                // Any failure here, including a TimeoutException from polling, is only logged, and
                // the collected info is still returned.
                SwitchToFlashApp();
            }
            catch(Exception ex)
            {
                Tracer<DeviceFlashingLogic>.WriteWarning("Switch to FlashApp failed {0}", ex);
            }
            return recoveryInfo;
        }

        /// <summary>
        /// Moves from whatever UEFI app is running toward the flash app. Example: PhoneInfoApp is
        /// reported, so boot continues; the next poll reports BootManager, so the device reboots to
        /// FlashApp; the last poll reports FlashApp and no warning is written. If FlashApp is
        /// reported first, no command is sent.
        /// </summary>
        private void SwitchToFlashApp()
        {
            string currentApp = WaitForUefiApplication(10, 500);

            if (currentApp.Equals(PhoneInfoAppName, StringComparison.OrdinalIgnoreCase))
            {
                connectivity.SelectedDevice.PhoneInfoAppContinueBoot();
                currentApp = WaitForUefiApplication(10, 500);
            }
            if (currentApp.Equals(BootManagerAppName,StringComparison.OrdinalIgnoreCase))
            {
                connectivity.SelectedDevice.UefiRebootToFlashApp();
                currentApp = WaitForUefiApplication(10, 500);
            }
            // Any other app name is only logged, not thrown.
            if (!currentApp.Equals(FlashAppName, StringComparison.OrdinalIgnoreCase))
            {
                Tracer<DeviceFlashingLogic>.WriteWarning("Unexpected UEFI application {0}", currentApp);
            }
        }

        /// <summary>
        /// Returns the first reported app name, whatever it is. It sleeps only after an exception;
        /// a read that succeeds without the UefiApp key retries at once, so ten such reads can end
        /// in the TimeoutException almost immediately.
        /// </summary>
        private string WaitForUefiApplication(int maxTries = 10, int sleepTime = 500)
        {
            for (int i = 0; i < maxTries; i++)
            {
                try
                {
                    IDictionary<String, string> infos = connectivity.SelectedDevice.ReadUefiInfo();
                    if (infos.ContainsKey("UefiApp"))
                    {
                        Tracer<DeviceFlashingLogic>.WriteInformation("Uefi application '{0}' is ready", infos["UefiApp"]);
                        return infos["UefiApp"];
                    }
                }
                catch (Exception)
                {
                    Thread.Sleep(sleepTime);
                }
            }
            throw new TimeoutException("Waiting for Uefi application");
        }

        /// <summary>
        /// An app reported under another name counts as a failed try, and the loop sleeps after it
        /// as after an exception.
        /// </summary>
        private void WaitForUefiApplication(string appName, int maxTries = 10, int sleepTime = 500)
        {
            Tracer<DeviceFlashingLogic>.WriteInformation("Waiting for Uefi application {0}", appName);
            for (int i = 0; i < maxTries; i++)
            {
                try
                {
                    IDictionary<String, string> infos = connectivity.SelectedDevice.ReadUefiInfo();
                    if (infos.ContainsKey("UefiApp") &&
                        infos["UefiApp"].Equals(appName, StringComparison.OrdinalIgnoreCase))
                    {
                        Tracer<DeviceFlashingLogic>.WriteInformation("Uefi application '{0}' is ready", appName);
                        return;
                    }
                    // Reached when the key is missing or names another app. Example: BootManager
                    // reported while PhoneInfoApp is awaited pauses 500 ms and polls again.
                    Thread.Sleep(sleepTime);
                }
                catch (Exception)
                {
                    Thread.Sleep(sleepTime);
                }
            }
            throw new TimeoutException(String.Format("Waiting for {0}",appName));
        }

        /// <summary>
        /// Reads and traces UEFI info with one retry after 1 s; a second failure propagates to the
        /// caller.
        /// </summary>
        public void ReadUefiInfo()
        {
            try
            {
                IDictionary<String, string> uefiInfo = connectivity.SelectedDevice.ReadUefiInfo();
                TraceUefiInfo(uefiInfo);
            }
            catch (Exception)
            {
                Thread.Sleep(1000);
                IDictionary<String, string> uefiInfo = connectivity.SelectedDevice.ReadUefiInfo();
                TraceUefiInfo(uefiInfo);
            }
        }

        private void ReadDeviceInfo(RecoveryInfo recoveryInfo)
        {
            // Product type and code are required: an exception here propagates to the retry in
            // ReadDeadPhoneInfo.
            recoveryInfo.ProductType = connectivity.SelectedDevice.ReadProductTypeFromPhoneInfoApp();
            recoveryInfo.ProductCode = connectivity.SelectedDevice.ReadProductCodeFromPhoneInfoApp();

            try
            {
                // The IMEI is optional; on failure only a trace is written and recoveryInfo.Imei
                // keeps its earlier value.
                recoveryInfo.Imei = connectivity.SelectedDevice.ReadImeiFromPhoneInfoApp();
            }
            catch (Exception)
            {
                Tracer<DeviceFlashingLogic>.WriteInformation("Reading imei failed");
            }

            Tracer<DeviceFlashingLogic>.WriteInformation("Type={0} Code={1}", recoveryInfo.ProductType, recoveryInfo.ProductCode);
        }

        private void TraceUefiInfo(IDictionary<String, string> uefiInfo)
        {
            // Builds a single trace entry with one "key : value" line per dictionary entry, in
            // enumeration order.
            var stringBuilder = new StringBuilder();
            foreach (var info in uefiInfo)
            {
                stringBuilder.AppendFormat("{0} : {1}{2}", info.Key, info.Value, Environment.NewLine);
            }

            Tracer<DeviceFlashingLogic>.WriteInformation(stringBuilder.ToString());
        }

        /// <summary>
        /// Passes the progress integer on unchanged; with no subscriber the value is dropped.
        /// </summary>
        private void ConnectivityOnFlashingProgressChanged(object sender, int i)
        {
            if (FlashingProgress != null)
            {
                FlashingProgress(this, i);
            }
        }
    }
}
