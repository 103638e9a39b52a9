/*
 * Loads a test package into the RAM of the connectivity's selected device and lets another thread
 * cancel that load. InstallTestModeInRam creates a token source for the length of the blocking
 * call and disposes of it in finally. CancelInstall uses the same lock to cancel that source if an
 * install is running and does nothing otherwise.
 */
using System;
using System.Threading;
using SeldeTec.Logics.Common;

namespace SeldeTec.DeviceConnection
{
    public class TestModeInRamDeviceLogic : ILogic
    {
        private readonly Connectivity.Connectivity connectivity;
        private CancellationTokenSource installCancellationTokenSource;
        private readonly object tokenSynchObject = new object();

        public TestModeInRamDeviceLogic(Connectivity.Connectivity connectivity)
        {
            this.connectivity = connectivity;
        }

        public void Initialize()
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public bool IsDynamicLoadingSupported()
        {
            // Asks whichever device is selected at the time of the call.
            return connectivity.SelectedDevice.IsDynamicLoadingSupported();
        }

        public void InstallTestModeInRam(string packagePath)
        {
            try
            {
                Tracer.Tracer<TestModeInRamDeviceLogic>.WriteInformation("Installing test package: {0}", packagePath);
                // Each install gets its own source, so a cancel from an earlier run cannot affect
                // this one.
                installCancellationTokenSource = new CancellationTokenSource();
                connectivity.SelectedDevice.InstallTestModeInRam(packagePath, installCancellationTokenSource.Token);
            }
            finally
            {
                // Under the lock, CancelInstall cannot call Cancel on a source between its
                // disposal here and the reset to null.
                lock (tokenSynchObject)
                {
                    installCancellationTokenSource.Dispose();
                    installCancellationTokenSource = null;
                }
            }
        }

        public void CancelInstall()
        {
            lock (tokenSynchObject)
            {
                // Null means no install is in progress, so the call has nothing to cancel.
                if (installCancellationTokenSource != null)
                {
                    installCancellationTokenSource.Cancel();
                }
            }
        }
    }
}
