/*
 * Keeps a list of connected devices, guarded by a lock, in step with a connectivity source, and
 * raises its device events again to its own subscribers. Initialize subscribes the four
 * connectivity handlers and Dispose removes them, so Initialize must run before any device events
 * reach this class. GetAllConnections fills the list on first use and RefreshConnections replaces
 * it; both keep only Normal and Test mode devices, and connect and disconnect events then update
 * it. Select and ReleaseSelectedDevice pass through to connectivity and track the chosen
 * Connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeldeTec.Connectivity;
using SeldeTec.Connectivity.DataTypes;
using SeldeTec.Logics.Common;
using SeldeTec.Tracer;
using System.Diagnostics;

namespace SeldeTec.DeviceConnection
{
    public class DeviceConnectionLogic : ILogic, IDisposable
    {
        public event EventHandler<ConnectionEventArgs> DeviceAdded;
        public event EventHandler<ConnectionEventArgs> DeviceInterfaceAdded;
        public event EventHandler<ConnectionEventArgs> UefiDeviceAdded;
        public event EventHandler<ConnectionEventArgs> DeviceRemoved;
        public event EventHandler<ExceptionArgs> DeviceDetectionFailed;
        /// <summary>
        /// Source of device events and connection data; Dispose only unsubscribes from it.
        /// </summary>
        private readonly Connectivity.Connectivity connectivity;
        /// <summary>
        /// Guards allConnections in the handlers, GetAllConnections and RefreshConnections;
        /// FindConnection takes no lock of its own.
        /// </summary>
        private readonly object syncConnections = new Object();
        /// <summary>
        /// Null until it is first created; GetAllConnections loads it from connectivity only while
        /// it is null.
        /// </summary>
        private IList<Connection> allConnections;
        /// <summary>
        /// Set only after connectivity.Select succeeds and cleared by ReleaseSelectedDevice;
        /// disconnect events do not clear it, so it can still refer to a removed device.
        /// </summary>
        public Connection SelectedConnection { get; private set; }

        public DeviceConnectionLogic(Connectivity.Connectivity connectivity)
        {
            this.connectivity = connectivity;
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
                connectivity.DeviceConnected -= ConnectivityOnDeviceConnected;
                connectivity.DeviceInterfaceConnected -= ConnectivityOnDeviceInterfaceConnected;
                connectivity.DeviceDetectionFailed -= ConnectivityOnDeviceDetectionFailed;
                connectivity.DeviceDisconnected -= ConnectivityOnDeviceDisconnected;
            }
        }

        public void Initialize()
        {
            connectivity.DeviceConnected += ConnectivityOnDeviceConnected;
            connectivity.DeviceInterfaceConnected += ConnectivityOnDeviceInterfaceConnected;
            connectivity.DeviceDetectionFailed += ConnectivityOnDeviceDetectionFailed;
            connectivity.DeviceDisconnected += ConnectivityOnDeviceDisconnected;
        }

        public bool IsDeviceSelected()
        {
            return connectivity.IsDeviceSelected();
        }

        public void Select(Connection connection)
        {
            Tracer<DeviceConnectionLogic>.WriteInformation("Selecting connection {0}", connection.ConnectionId);
            connectivity.Select(connection.ConnectionId);
            // Assigned after the call, so a Select that throws leaves the previous selection in
            // place.
            SelectedConnection = connection;
        }

        public void ReleaseSelectedDevice()
        {
            Tracer<DeviceConnectionLogic>.WriteInformation("Releasing selected device");
            connectivity.ReleaseSelectedDevice();
            SelectedConnection = null;
        }

        private void ConnectivityOnDeviceDisconnected(object sender,
                                                      Connectivity.Connectivity.DeviceDisconnectedEventArgs e)
        {
            Tracer<DeviceConnectionLogic>.WriteInformation("Removed connection ID: {0}", e.ConnectionId);
            // Subscribers are called while this lock is held; Monitor locks are reentrant, so a
            // subscriber on the same thread may still call GetAllConnections.
            lock (syncConnections)
            {
                if (allConnections == null)
                {
                    // This empty list keeps FindConnection from reading null, but once it exists
                    // GetAllConnections no longer loads from connectivity; only RefreshConnections
                    // does.
                    allConnections = new List<Connection>();
                }

                // Only Normal and Test mode devices are stored, so a UEFI device that disconnects
                // raises no DeviceRemoved.
                Connection connection = FindConnection(e.ConnectionId);
                if (connection != null)
                {
                    allConnections.Remove(connection);
                    if (DeviceRemoved != null)
                    {
                        DeviceRemoved(this, new ConnectionEventArgs(connection));
                    }
                }
            }
        }

        private void ConnectivityOnDeviceInterfaceConnected(object sender,
                                                            Connectivity.Connectivity.DeviceConnectedEventArgs e)
        {
            Tracer<DeviceConnectionLogic>.WriteInformation("Added interface connection ID: {0}", e.ConnectionId);
            lock (syncConnections)
            {
                if (allConnections == null)
                {
                    allConnections = new List<Connection>();
                }

                // Raised only for an ID already in the list; an interface of an unknown or UEFI
                // device is traced and otherwise ignored.
                if (FindConnection(e.ConnectionId) != null && DeviceInterfaceAdded != null)
                {
                    Connection connection = FindConnection(e.ConnectionId);
                    DeviceInterfaceAdded(this, new ConnectionEventArgs(connection));
                }
            }
        }

        private void ConnectivityOnDeviceConnected(object sender,
                                                   Connectivity.Connectivity.DeviceConnectedEventArgs e)
        {
            Tracer<DeviceConnectionLogic>.WriteInformation("Added device connection ID: {0}", e.ConnectionId);
            lock (syncConnections)
            {
                if (allConnections == null)
                {
                    allConnections = new List<Connection>();
                }

                // A second connect for a listed ID is ignored, so DeviceAdded fires at most once
                // per ID until that ID is removed.
                if (FindConnection(e.ConnectionId) == null)
                {
                    Tracer<DeviceConnectionLogic>.WriteInformation(
                        "Product Name: '{0}' Type: '{1}' Mode: '{2}'", e.FriendlyName, e.ProductType, e.Mode);
                    var connection = new Connection(e.ConnectionId, e.FriendlyName, e.ProductType);
                    // Normal and Test devices are stored and announced. UEFI devices are announced
                    // but never stored, so each repeated UEFI connect raises UefiDeviceAdded
                    // again. Any other mode is only traced.
                    if (e.Mode == DeviceMode.Normal || e.Mode == DeviceMode.Test)
                    {
                        allConnections.Add(connection);
                        if (DeviceAdded != null)
                        {
                            DeviceAdded(this, new ConnectionEventArgs(connection));
                        }
                    }
                    else if (e.Mode == DeviceMode.Uefi)
                    {
                        if (UefiDeviceAdded != null)
                        {
                            UefiDeviceAdded(this, new ConnectionEventArgs(connection));
                        }
                    }
                }
            }
        }

        private void ConnectivityOnDeviceDetectionFailed(object sender, ExceptionArgs eventArgs)
        {
            // Runs outside the lock because the list is not touched; the same ExceptionArgs are
            // passed on.
            Tracer<DeviceConnectionLogic>.WriteError(eventArgs.Exception, "Device detection failed");
            if (DeviceDetectionFailed != null)
            {
                DeviceDetectionFailed(this, eventArgs);
            }
        }

        /// <summary>
        /// The first call fills the list from connectivity; each call returns a copy taken under the
        /// lock, so later connect and disconnect events do not change it.
        /// </summary>
        public ICollection<Connection> GetAllConnections()
        {
            lock (syncConnections)
            {
                if (allConnections == null)
                {
                    RefreshAllConnections();
                }

                return allConnections.ToList();
            }
        }

        /// <summary>
        /// Always reloads, dropping entries gathered from events; devices that appear or vanish in
        /// the reload raise no events.
        /// </summary>
        public void RefreshConnections()
        {
            lock (syncConnections)
            {
                RefreshAllConnections();
            }
        }

        /// <summary>
        /// The caller must hold syncConnections. Example: if connectivity reports one Normal, one
        /// Test and one Uefi device, the list ends with two entries.
        /// </summary>
        private void RefreshAllConnections()
        {
            allConnections = new List<Connection>();

            IEnumerable<Connectivity.Connectivity.DeviceConnection> connections = connectivity.GetAllConnections();
            foreach (Connectivity.Connectivity.DeviceConnection connection in connections)
            {
                if (connection.Mode == DeviceMode.Normal || connection.Mode == DeviceMode.Test)
                {
                    Tracer<DeviceConnectionLogic>.WriteInformation(
                        "Connected product Name: '{0}' Type: '{1}' Mode: '{2}' Connection ID: '{3}'",
                        connection.FriendlyName, connection.ProductType, connection.Mode, connection.ConnectionId);
                    allConnections.Add(new Connection(connection.ConnectionId, connection.FriendlyName, connection.ProductType));
                }
            }
        }

        /// <summary>
        /// Compares IDs with ordinal string equality and returns the first match or null; it reads
        /// allConnections without locking and expects the list to exist already.
        /// </summary>
        public Connection FindConnection(string connectionId)
        {
            return allConnections.FirstOrDefault(connection => connection.ConnectionId == connectionId);
        }

        public bool CheckIfFuseServiceIsRunning()
        {
            // Scans every running process for a name that contains the literal substring, ignoring
            // case; only a match is traced.
            Process[] processes = Process.GetProcesses();
            var foundProcesses = new List<Process>(processes.Where(p => p.ProcessName.IndexOf("fusese", StringComparison.InvariantCultureIgnoreCase) != -1));
             
            if (foundProcesses.Count > 0)
            {
                Tracer<DeviceConnectionLogic>.WriteInformation("Fuse Service is already running.");
                return true;
            }
            
            return false;
        }
    }
}
