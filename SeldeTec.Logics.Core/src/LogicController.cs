/*
 * Builds, initializes and tears down one instance of each logic component the application uses,
 * and hands a single shared Connectivity object to every component that talks to devices. Callers
 * obtain the controller through Create, which only builds the components; Initialize must then be
 * called to run each component's own setup. Construction order matters because some components
 * receive others as constructor arguments. Dispose releases every component and the shared
 * connectivity. The tracer's extended-traces switch is forwarded to the connectivity for detailed
 * tracing.
 */
namespace SeldeTec.Logics.Core
{
    #region Using Directives

    using System;

    using SeldeTec.Application;
    using SeldeTec.Connectivity;
    using SeldeTec.DeviceConnection;
    using SeldeTec.DeviceReceipts;
    using SeldeTec.DeviceTests;
    using SeldeTec.Logics.Common;

    #endregion

    /// <summary>
    /// Dispose(bool) is private and no finalizer is declared, so cleanup only happens through the
    /// public Dispose method.
    /// </summary>
    public class LogicController : ILogic, IDisposable
    {
        /// <summary>
        /// The single connectivity instance passed to seven components (device connection, selected
        /// device, mode switcher, tests, warranty check, in-RAM test mode and flashing); the
        /// controller owns it and disposes it.
        /// </summary>
        private readonly SeldeTec.Connectivity.Connectivity connectivity;

        /// <summary>
        /// Private, so Create is the only way to build a controller; nothing here calls any
        /// component's Initialize.
        /// </summary>
        private LogicController()
        {
            // Created first because the next lines subscribe to its EnableExtendedTraces event.
            this.TracerLogic = new TracerLogic();

            this.connectivity = new SeldeTec.Connectivity.Connectivity();
            // Passes the event's boolean straight to the connectivity, so switching extended
            // traces on or off in the tracer toggles detailed connectivity tracing.
            this.TracerLogic.EnableExtendedTraces += (sender, b) => this.connectivity.EnableAntaresConnectivityDetailedTracing(b);

            // Built early because four later components (software repository, in-RAM FiRe test
            // mode, supply chain, VPL info) take this instance.
            this.FiReConfigurationLogic = new FiReConfigurationLogic();
            this.AppUpdateLogic = new AppUpdateLogic();
            this.ApplicationLogic = new ApplicationLogic();
            this.DeviceConnectionLogic = new DeviceConnectionLogic(this.connectivity);
            this.SelectedDeviceLogic = new SelectedDeviceLogic(this.connectivity);
            this.ModeSwitcherLogic = new ModeSwitcherLogic(this.connectivity);
            // Receives the same SelectedDeviceLogic instance that the public property exposes, so
            // both see the same selected device; build it after SelectedDeviceLogic.
            this.DeviceTestsLogic = new DeviceTestsLogic(this.connectivity, this.SelectedDeviceLogic);
            this.WarrantyCheckLogic = new WarrantyCheckLogic(this.connectivity);
            this.DeviceImageLogic = new DeviceImageLogic();
            this.FiReReportLogic = new FiReReportLogic();
            // Parts that take FiReConfigurationLogic must be built after it; building it below
            // them would pass null.
            this.FwUpdateLogic = new SoftwareRepositoryLogic(this.FiReConfigurationLogic);
            this.TestModeInRamDeviceLogic = new TestModeInRamDeviceLogic(this.connectivity);
            this.TestModeInRamFireLogic = new TestModeInRamFireLogic(this.FiReConfigurationLogic);
            this.SupplyChainLogic = new SupplyChainLogic(this.FiReConfigurationLogic);
            this.ConfigurationUpdateLogic = new ConfigurationUpdateLogic();
            this.VplInfoLogic = new VplInfoLogic(this.FiReConfigurationLogic);
            this.CredentailsLogic = new CredentailsLogic();
            this.DeviceFlashingLogic = new DeviceFlashingLogic(this.connectivity, this.SelectedDeviceLogic);
            this.DeviceReceiptsLogic = new DeviceReceiptsLogic();
        }

        /// <summary>
        /// Unlike the other components, this one has a public setter; a replacement instance is the
        /// one that Initialize configures and Dispose releases.
        /// </summary>
        public FiReReportLogic FiReReportLogic { get; set; } 

        public DeviceConnectionLogic DeviceConnectionLogic { get; private set; }

        public SelectedDeviceLogic SelectedDeviceLogic { get; private set; }

        public ModeSwitcherLogic ModeSwitcherLogic { get; private set; }

        public DeviceTestsLogic DeviceTestsLogic { get; private set; }

        public WarrantyCheckLogic WarrantyCheckLogic { get; private set; }

        public DeviceImageLogic DeviceImageLogic { get; private set; }

        public ApplicationLogic ApplicationLogic { get; private set; }

        public TracerLogic TracerLogic { get; private set; }

        public AppUpdateLogic AppUpdateLogic { get; private set; }

        public SoftwareRepositoryLogic FwUpdateLogic { get; private set; }

        public FiReConfigurationLogic FiReConfigurationLogic { get; private set; }

        public ConfigurationUpdateLogic ConfigurationUpdateLogic { get; private set; }

        public TestModeInRamFireLogic TestModeInRamFireLogic { get; private set; }

        public TestModeInRamDeviceLogic TestModeInRamDeviceLogic { get; private set; }

        public SupplyChainLogic SupplyChainLogic { get; private set; }

        public VplInfoLogic VplInfoLogic { get; private set; }

        public CredentailsLogic CredentailsLogic { get; private set; }

        public DeviceFlashingLogic DeviceFlashingLogic { get; private set; }

        public DeviceReceiptsLogic DeviceReceiptsLogic { get; private set; }

        /// <summary>
        /// Returns a controller whose components exist but are not yet initialized.
        /// </summary>
        public static LogicController Create()
        {
            return new LogicController();
        }

        /// <summary>
        /// Suppresses finalization after disposing, since all cleanup has already run through
        /// Dispose(true).
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path does work; a false argument leaves everything untouched.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.CredentailsLogic.Dispose();
                this.VplInfoLogic.Dispose();
                this.ConfigurationUpdateLogic.Dispose();

                this.DeviceTestsLogic.Dispose();
                this.ModeSwitcherLogic.Dispose();
                this.SelectedDeviceLogic.Dispose();
                this.DeviceConnectionLogic.Dispose();
                this.WarrantyCheckLogic.Dispose();
                this.DeviceImageLogic.Dispose();
                this.ApplicationLogic.Dispose();
                this.TracerLogic.Dispose();
                this.AppUpdateLogic.Dispose();
                this.FwUpdateLogic.Dispose();
                this.FiReConfigurationLogic.Dispose();
                this.FiReReportLogic.Dispose();
                // The shared connectivity is released here, after most components built on it;
                // TestModeInRamDeviceLogic and DeviceFlashingLogic are disposed after this line.
                this.connectivity.Dispose();
                this.TestModeInRamDeviceLogic.Dispose();
                this.TestModeInRamFireLogic.Dispose();
                this.SupplyChainLogic.Dispose();
                this.DeviceFlashingLogic.Dispose();
                this.DeviceReceiptsLogic.Dispose();
            }
        }

        /// <summary>
        /// Calls each component's Initialize in this fixed order; FiReConfigurationLogic is
        /// initialized after several components, such as the software repository, that already hold
        /// it.
        /// </summary>
        public void Initialize()
        {
            this.DeviceConnectionLogic.Initialize();
            this.SelectedDeviceLogic.Initialize();
            this.ModeSwitcherLogic.Initialize();
            this.DeviceTestsLogic.Initialize();
            this.WarrantyCheckLogic.Initialize();
            this.DeviceImageLogic.Initialize();
            this.ApplicationLogic.Initialize();
            this.TracerLogic.Initialize();
            this.AppUpdateLogic.Initialize();
            this.FwUpdateLogic.Initialize();
            this.FiReConfigurationLogic.Initialize();
            this.ConfigurationUpdateLogic.Initialize();
            this.FiReReportLogic.Initialize();
            this.TestModeInRamDeviceLogic.Initialize();
            this.TestModeInRamFireLogic.Initialize();
            this.SupplyChainLogic.Initialize();
            this.VplInfoLogic.Initialize();
            this.CredentailsLogic.Initialize();
            this.DeviceFlashingLogic.Initialize();
            this.DeviceReceiptsLogic.Initialize();
            // Runs last, after FiReConfigurationLogic.Initialize, so the report logic gets its
            // DefaultUserGroup from an initialized configuration component.
            this.FiReReportLogic.SetConfiguration(this.FiReConfigurationLogic.DefaultUserGroup);
        }
    }
}
