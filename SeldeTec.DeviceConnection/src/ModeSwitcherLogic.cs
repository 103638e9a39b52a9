/*
 * Switches the selected device of a shared connectivity object into one of three modes and passes
 * that object's disconnect notice on to subscribers of this class's own event. The constructor
 * subscribes to the connectivity's event, and SwitchDevice picks the matching call on whichever
 * device is selected when it runs.
 */
using System;
using System.Threading;
using SeldeTec.Connectivity;
using SeldeTec.Logics.Common;

namespace SeldeTec.DeviceConnection
{
    public class ModeSwitcherLogic : ILogic
    {
        public enum Mode
        {
            Normal,
            Test,
            Flash
        }

        private readonly Connectivity.Connectivity connectivity;

        public event EventHandler DeviceDisconnected;

        public ModeSwitcherLogic(Connectivity.Connectivity connectivity)
        {
            this.connectivity = connectivity;
            this.connectivity.DeviceDisconnected += OnDeviceDisconnected;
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
        /// SelectedDevice is read on each call, so the switch goes to whatever device is selected
        /// at that moment, and a mode outside the three cases does nothing.
        /// </summary>
        public void SwitchDevice(Mode mode, bool waitForDevice, CancellationToken token)
        {
            switch (mode)
            {
                case Mode.Normal:
                    connectivity.SelectedDevice.SwitchToNormalMode(waitForDevice, token);
                    break;
                case Mode.Test:
                    connectivity.SelectedDevice.SwitchToTestMode(waitForDevice, token);
                    break;
                case Mode.Flash:
                    // Flash mode takes only the token, so waitForDevice has no effect for this
                    // case.
                    connectivity.SelectedDevice.SwitchToFlashMode(token);
                    break;
            }
        }

        private void OnDeviceDisconnected(object sender, Connectivity.Connectivity.DeviceDisconnectedEventArgs e)
        {
            // Copying the delegate to a local first means a subscriber removed between the null
            // check and the call cannot cause a null invocation.
            var handler = DeviceDisconnected;
            if (handler != null)
            {
                // The connectivity's own event arguments are dropped, so subscribers get this
                // object as sender and empty arguments.
                handler(this, EventArgs.Empty);
            }
        }
    }
}
