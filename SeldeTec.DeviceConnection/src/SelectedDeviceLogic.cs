/*
 * Keeps what was last read from the phone behind connectivity.SelectedDevice, together with
 * release info and skip flags that callers set, and turns them into a software state.
 * ReadDeviceInfo fills the identity and version properties from the device, and SetRecoveryInfo
 * fills only the identity from given values. GetVersionInfo then compares the stored versions
 * against SwUpdate and AkUpdate. BatteryLevel and the two mode checks query the device on every
 * call instead of using stored values. Setting WarrantyInfo raises WarrantyInfoChanged.
 */
using System;
using SeldeTec.Logics.Common;

namespace SeldeTec.DeviceConnection
{
    /// <summary>
    /// Holds the identity and versions read from the selected phone, plus the latest-release info
    /// used by GetVersionInfo.
    /// </summary>
    public class SelectedDeviceLogic : ILogic
    {
        /// <summary>
        /// Every device call goes through SelectedDevice at the moment of the call, so reads reach
        /// whichever phone is selected then.
        /// </summary>
        private readonly Connectivity.Connectivity connectivity;
        /// <summary>
        /// Backing field, so that the WarrantyInfo setter can raise its event after storing the
        /// value.
        /// </summary>
        private string warrantyInfo;

        public string ProductType { get; private set; }
        public string ProductCode { get; private set; }
        public string Imei { get; private set; }
        public string SwVersion { get; private set; }
        public string AkVersion { get; private set; }
        public string HwVersion { get; private set; }
        public string Psn { get; private set; }
        public bool RdCertificateAvailable { get; private set; }
        public string FriendlyName { get; private set; }
        /// <summary>
        /// When true, GetVersionInfo makes no comparison and returns NotVerified or the
        /// parameterless result, depending on SkipSoftwareReason and SwVersion.
        /// </summary>
        public bool SkipSoftwareUpdateCheck { get; set; }
        /// <summary>
        /// Latest known software build, set by callers. While the check is not skipped, a null or
        /// empty value makes GetVersionInfo return ErrorCheckingLatestSoftware.
        /// </summary>
        public string SwUpdate { get; set; }
        /// <summary>
        /// GetVersionInfo treats only SoftwareUpdateCheckDisabled differently. Any other reason,
        /// None included, gives NotVerified when SwVersion is known.
        /// </summary>
        public Logics.Common.Error.ErrorCode SkipSoftwareReason { get; set; }

        /// <summary>
        /// Latest known AK version. While it is null or empty, AK is not compared and cannot make
        /// the result OutOfDate.
        /// </summary>
        public string AkUpdate { get; set; }
        /// <summary>
        /// Reset to None by CleanSoftwareUpdateInfo together with AkUpdate.
        /// </summary>
        public Logics.Common.Error.ErrorCode SkipAkReason { get; set; }

        /// <summary>
        /// Reads from the device on every get; the value is not cached.
        /// </summary>
        public int BatteryLevel
        {
            get
            {
                // Performs device I/O on each get. Exceptions from the device are not caught here.
                return connectivity.SelectedDevice.ReadBatteryLevel();
            }
        }

        public string WarrantyInfo
        {
            get
            {
                return warrantyInfo;
            }
            set
            {
                warrantyInfo = value;
                // The event is raised on every set, even when the new value equals the old one.
                OnWarrantyInfoChanged();
            }
        }

        /// <summary>
        /// Handlers receive the new WarrantyInfo string as the event argument.
        /// </summary>
        public event EventHandler<string> WarrantyInfoChanged;

        public SelectedDeviceLogic(Connectivity.Connectivity connectivity)
        {
            // Nothing is read from the device here. The string properties stay null until
            // ReadDeviceInfo or SetRecoveryInfo runs, and GetVersionInfo's IsNullOrEmpty checks
            // cover that null.
            this.connectivity = connectivity;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public void Initialize()
        {
        }

        /// <summary>
        /// Sets identity from given values without touching the device; versions stay empty, so
        /// GetVersionInfo cannot report OutOfDate or UpToDate afterwards.
        /// </summary>
        public void SetRecoveryInfo(string productType, string productCode, string imei)
        {
            // Clears every device field first, so the friendly name, versions, PSN and certificate
            // flag of an earlier phone do not remain.
            ProductType = string.Empty;
            ProductCode = string.Empty;
            FriendlyName = string.Empty;
            SwVersion = string.Empty;
            AkVersion = string.Empty;
            HwVersion = string.Empty;
            Imei = string.Empty;
            Psn = string.Empty;
            RdCertificateAvailable = false;

            // Arguments are stored as given, so null passes through unchanged.
            ProductType = productType;
            ProductCode = productCode;
            Imei = imei;
        }

        public void ReadDeviceInfo()
        {
            // Cleared first so a failed read does not leave values from the previously connected
            // phone.
            ProductType = string.Empty;
            ProductCode = string.Empty;
            FriendlyName = string.Empty;
            SwVersion = string.Empty;
            AkVersion = string.Empty;
            HwVersion = string.Empty;
            Imei = string.Empty;
            Psn = string.Empty;
            RdCertificateAvailable = false;

            // Any read except IMEI rethrows, which stops the sequence; fields not reached stay
            // empty.
            ReadProductType();
            ReadProductCode();
            ReadFriendlyName();
            // An unreadable IMEI leaves Imei as the empty string set above, and the hardware
            // version and PSN are still read.
            ReadImei();
            ReadHwVersion();
            ReadPsn();

            // Software, AK and certificate values are read only in normal mode; in other modes
            // they remain empty.
            if (IsInNormalMode())
            {
                // IsInNormalMode sits outside any try, so an exception from the mode query leaves
                // ReadDeviceInfo without a log entry from this class.
                ReadSwVersion();
                ReadAkVersion();
                ReadRdCertificateAvailable();
            }
        }

        /// <summary>
        /// Never throws: an error is logged and reported as NotChecked.
        /// </summary>
        public Model.BaseDeviceInfo.SoftwareData GetVersionInfo()
        {
            // The try also covers VersionComparator and the SoftwareData constructors, so their
            // exceptions become the parameterless result.
            try
            {
                Model.BaseDeviceInfo.SoftwareData result;
                if (!SkipSoftwareUpdateCheck)
                {
                    // The properties are copied once, so every branch below works on the same
                    // values.
                    var currentBuild = SwVersion;
                    var currentAkVersion = AkVersion;
                    var latestBuild = SwUpdate;
                    var latestAkVersion = AkUpdate;

                    // If no latest release is known, the current versions are returned with the
                    // error state.
                    if (string.IsNullOrEmpty(latestBuild))
                    {
                        result = new Model.BaseDeviceInfo.SoftwareData(Model.BaseDeviceInfo.SoftwareData.SoftwareState.ErrorCheckingLatestSoftware, currentBuild, currentAkVersion);
                    }
                    else
                    {
                        bool? compareSw = null;
                        bool? compareAk = null;

                        if (!string.IsNullOrEmpty(currentBuild))
                        {
                            // Example: if Compare returns -1 for current and latest, compareSw
                            // becomes true and the result is OutOfDate. If it returns 0 or 1,
                            // compareSw becomes false.
                            int comparison = VersionComparator.Compare(currentBuild, latestBuild);
                            // Only a result of exactly -1 counts as older, so the comparator must
                            // return -1, 0 or 1.
                            compareSw = comparison == -1;
                        }

                        // The AK comparison runs only when a latest AK version is known; the
                        // current AK version may still be empty.
                        if (!string.IsNullOrEmpty(latestAkVersion))
                        {
                            int comparison = VersionComparator.Compare(currentAkVersion, latestAkVersion);
                            // An empty current AK version is still passed to the comparator here,
                            // so its result decides compareAk.
                            compareAk = comparison == -1;
                        }

                        // Without a current software version the result is NotChecked, even when
                        // AK alone is outdated.
                        if (!compareSw.HasValue)
                        {
                            result = new Model.BaseDeviceInfo.SoftwareData();
                        }
                        else if ((compareSw.HasValue && compareSw.Value == true) || (compareAk.HasValue && compareAk.Value == true))
                        {
                            // Example: compareSw false and compareAk true gives OutOfDate.
                            // compareSw true and compareAk null gives OutOfDate as well.
                            result = new Model.BaseDeviceInfo.SoftwareData(Model.BaseDeviceInfo.SoftwareData.SoftwareState.OutOfDate, currentBuild, currentAkVersion);
                        }
                        else
                        {
                            // Reached when compareSw is false and compareAk is null or false.
                            result = new Model.BaseDeviceInfo.SoftwareData(Model.BaseDeviceInfo.SoftwareData.SoftwareState.UpToDate, currentBuild, currentAkVersion);
                        }
                    }
                }
                else if (SkipSoftwareReason != Logics.Common.Error.ErrorCode.SoftwareUpdateCheckDisabled && !string.IsNullOrEmpty(SwVersion))
                {
                    // Example: after CleanSoftwareUpdateInfo the reason is None, so setting only
                    // SkipSoftwareUpdateCheck to true with SwVersion known gives NotVerified with
                    // the current versions.
                    result = new Model.BaseDeviceInfo.SoftwareData(Model.BaseDeviceInfo.SoftwareData.SoftwareState.NotVerified, SwVersion, AkVersion);
                }
                else
                {
                    // Reached when the skip reason is SoftwareUpdateCheckDisabled or no software
                    // version was read.
                    result = new Model.BaseDeviceInfo.SoftwareData();
                }

                return result;
            }
            catch (Exception exception)
            {
                // Logs the exception without a message before falling back to the parameterless
                // result.
                Tracer.Tracer<SelectedDeviceLogic>.WriteError(exception);
                return new Model.BaseDeviceInfo.SoftwareData();
            }
        }

        /// <summary>
        /// Each helper logs with its own message and then uses throw; so the original exception and
        /// its stack trace reach ReadDeviceInfo's caller.
        /// </summary>
        private void ReadProductType()
        {
            try
            {
                ProductType = connectivity.SelectedDevice.ReadProductType();
            }
            catch (Exception exception)
            {
                Tracer.Tracer<SelectedDeviceLogic>.WriteError(exception, "Reading product type failed");
                throw;
            }
        }

        private void ReadProductCode()
        {
            try
            {
                ProductCode = connectivity.SelectedDevice.ReadProductCode();
            }
            catch (Exception exception)
            {
                Tracer.Tracer<SelectedDeviceLogic>.WriteError(exception, "Reading product code failed");
                throw;
            }
        }

        private void ReadFriendlyName()
        {
            try
            {
                FriendlyName = connectivity.SelectedDevice.ReadFriendlyName();
            }
            catch (Exception exception)
            {
                Tracer.Tracer<SelectedDeviceLogic>.WriteError(exception, "Reading friendly name failed");
                throw;
            }
        }

        private void ReadImei()
        {
            try
            {
                // On failure Imei keeps its previous value, which is empty when called from
                // ReadDeviceInfo.
                Imei = connectivity.SelectedDevice.ReadImei();
            }
            catch (Exception)
            {
                ////this exception can happen in normal circumstances, because the imei number can be unreadable. Let's not throw an error.
                Tracer.Tracer<SelectedDeviceLogic>.WriteWarning("Reading imei failed");
            }
        }

        private void ReadHwVersion()
        {
            try
            {
                HwVersion = connectivity.SelectedDevice.ReadHwVersion();
            }
            catch (Exception exception)
            {
                Tracer.Tracer<SelectedDeviceLogic>.WriteError(exception, "Reading hw version failed");
                throw;
            }
        }

        private void ReadPsn()
        {
            try
            {
                Psn = connectivity.SelectedDevice.ReadPsn();
            }
            catch (Exception exception)
            {
                Tracer.Tracer<SelectedDeviceLogic>.WriteError(exception, "Reading psn failed");
                throw;
            }
        }

        private void ReadSwVersion()
        {
            try
            {
                SwVersion = connectivity.SelectedDevice.ReadSwVersion();
            }
            catch (Exception exception)
            {
                Tracer.Tracer<SelectedDeviceLogic>.WriteError(exception, "Reading sw version failed");
                throw;
            }
        }

        private void ReadAkVersion()
        {
            try
            {
                AkVersion = connectivity.SelectedDevice.ReadAkVersion();
            }
            catch (Exception exception)
            {
                Tracer.Tracer<SelectedDeviceLogic>.WriteError(exception, "Reading ak version failed");
                throw;
            }
        }

        private void ReadRdCertificateAvailable()
        {
            try
            {
                // On failure the flag keeps the false value set in ReadDeviceInfo before the
                // exception is rethrown.
                RdCertificateAvailable = connectivity.SelectedDevice.RdCertificateAvailable();
            }
            catch (Exception exception)
            {
                Tracer.Tracer<SelectedDeviceLogic>.WriteError(exception, "Reading RD certificate info failed");
                throw;
            }
        }

        /// <summary>
        /// Call before each new phone so that release info from the previous lookup is not reused.
        /// </summary>
        public void CleanSoftwareUpdateInfo()
        {
            // After this, GetVersionInfo reports ErrorCheckingLatestSoftware until a caller sets
            // SwUpdate or turns the skip flag on.
            SkipSoftwareUpdateCheck = false;
            SwUpdate = string.Empty;
            SkipSoftwareReason = Logics.Common.Error.ErrorCode.None;

            AkUpdate = string.Empty;
            SkipAkReason = Logics.Common.Error.ErrorCode.None;
        }

        protected void OnWarrantyInfoChanged()
        {
            // Copies the delegate before the null check, so a handler removed concurrently cannot
            // cause a null call.
            var handler = WarrantyInfoChanged;
            if (handler != null)
            {
                // Passes the value just stored, read back through the property.
                handler(this, WarrantyInfo);
            }
        }

        public bool IsInNormalMode()
        {
            // Queried live, so the answer can differ from the mode the phone was in when
            // ReadDeviceInfo ran.
            return connectivity.SelectedDevice.IsInNormalMode();
        }

        public bool IsInTestMode()
        {
            return connectivity.SelectedDevice.IsInTestMode();
        }
    }
}
