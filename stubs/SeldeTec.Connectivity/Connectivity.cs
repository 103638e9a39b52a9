// STAND-IN for the connectivity layer that talks to phones over USB (a device, so it is not
// rebuilt). Phones are simulated: a test or a run plugs a Device in with Connect and unplugs it
// with Disconnect; every live Connectivity raises the events a real USB layer would.
namespace SeldeTec.Connectivity
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Text;

    using SeldeTec.Connectivity.DataTypes;

    public class Connectivity : IDisposable
    {
        private static readonly object Sync = new object();

        private static readonly Dictionary<string, Device> Phones = new Dictionary<string, Device>();

        private static readonly List<Connectivity> Instances = new List<Connectivity>();

        public Connectivity()
        {
            lock (Sync)
            {
                Instances.Add(this);
            }
        }

        public event EventHandler<DeviceConnectedEventArgs> DeviceConnected;

        public event EventHandler<DeviceConnectedEventArgs> DeviceInterfaceConnected;

        public event EventHandler<DeviceDisconnectedEventArgs> DeviceDisconnected;

        public event EventHandler<ExceptionArgs> DeviceDetectionFailed;

        public event EventHandler<int> FlashingProgressChanged;

        public Device SelectedDevice { get; private set; }

        public bool DetailedTracingEnabled { get; private set; }

        /// <summary>Plugs a simulated phone in (again, when it is already known).</summary>
        public static void Connect(Device device)
        {
            lock (Sync)
            {
                Phones[device.ConnectionId] = device;
            }

            Raise(c => c.DeviceConnected, new DeviceConnectedEventArgs(device));
        }

        /// <summary>A further USB interface of a phone appears.</summary>
        public static void ConnectInterface(Device device)
        {
            Raise(c => c.DeviceInterfaceConnected, new DeviceConnectedEventArgs(device));
        }

        public static void Disconnect(string connectionId)
        {
            lock (Sync)
            {
                Phones.Remove(connectionId);
            }

            Raise(c => c.DeviceDisconnected, new DeviceDisconnectedEventArgs(connectionId));
        }

        public static void FailDetection(Exception exception)
        {
            Raise(c => c.DeviceDetectionFailed, new ExceptionArgs(exception));
        }

        public IEnumerable<DeviceConnection> GetAllConnections()
        {
            lock (Sync)
            {
                return Phones.Values.Select(d => new DeviceConnection(d)).ToList();
            }
        }

        public void Select(string connectionId)
        {
            this.SelectedDevice = Find(connectionId);
        }

        public bool IsDeviceSelected()
        {
            return this.SelectedDevice != null;
        }

        public void ReleaseSelectedDevice()
        {
            this.SelectedDevice = null;
        }

        public void AttachFlashDeviceProgressEvent()
        {
            this.SelectedDevice.FlashingProgress += this.OnFlashingProgress;
        }

        public void DettachFlashDeviceProgressEvent()
        {
            this.SelectedDevice.FlashingProgress -= this.OnFlashingProgress;
        }

        /// <summary>Signs in to the supply-chain server; a failed call is thrown with the WebException inside.</summary>
        public void CheckTiaConnection(string url, string userName, string password, string proxyUrl, string proxyUserName, string proxyPassword)
        {
            HttpGet(url.TrimEnd('/') + "/signin", userName, password, proxyUrl, proxyUserName, proxyPassword);
        }

        public void EnableAntaresConnectivityDetailedTracing(bool enable)
        {
            this.DetailedTracingEnabled = enable;
        }

        public void Dispose()
        {
            lock (Sync)
            {
                Instances.Remove(this);
            }
        }

        internal static Device Find(string connectionId)
        {
            lock (Sync)
            {
                Device device;
                if (!Phones.TryGetValue(connectionId, out device))
                {
                    throw new InvalidOperationException("No device is connected as " + connectionId);
                }

                return device;
            }
        }

        internal static string HttpGet(string url, string userName, string password, string proxyUrl, string proxyUserName, string proxyPassword)
        {
            var request = WebRequest.CreateHttp(url);
            request.Headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(userName + ":" + password));
            if (!string.IsNullOrEmpty(proxyUrl))
            {
                request.Proxy = new WebProxy(new Uri(proxyUrl)) { Credentials = new NetworkCredential(proxyUserName, proxyPassword) };
            }

            try
            {
                using (var response = request.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    return reader.ReadToEnd();
                }
            }
            catch (WebException exception)
            {
                throw new InvalidOperationException("Request to " + url + " failed", exception);
            }
        }

        private static void Raise<T>(Func<Connectivity, EventHandler<T>> handler, T args)
        {
            List<Connectivity> instances;
            lock (Sync)
            {
                instances = Instances.ToList();
            }

            foreach (var connectivity in instances)
            {
                var h = handler(connectivity);
                if (h != null)
                {
                    h(connectivity, args);
                }
            }
        }

        private void OnFlashingProgress(object sender, int progress)
        {
            var handler = this.FlashingProgressChanged;
            if (handler != null)
            {
                handler(this, progress);
            }
        }

        public class DeviceConnectedEventArgs : DeviceConnection
        {
            internal DeviceConnectedEventArgs(Device device)
                : base(device)
            {
            }
        }

        public class DeviceDisconnectedEventArgs : EventArgs
        {
            internal DeviceDisconnectedEventArgs(string connectionId)
            {
                this.ConnectionId = connectionId;
            }

            public string ConnectionId { get; private set; }
        }

        public class DeviceConnection : EventArgs
        {
            internal DeviceConnection(Device device)
            {
                this.ConnectionId = device.ConnectionId;
                this.FriendlyName = device.FriendlyName;
                this.ProductType = device.ProductType;
                this.Mode = device.Mode;
            }

            public string ConnectionId { get; private set; }

            public string FriendlyName { get; private set; }

            public string ProductType { get; private set; }

            public DeviceMode Mode { get; private set; }
        }
    }
}
