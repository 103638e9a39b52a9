/*
 * Event data that carries the Connection a device event refers to.
 */
using System;

namespace SeldeTec.DeviceConnection
{
    public class ConnectionEventArgs : EventArgs
    {
        public ConnectionEventArgs(Connection connection)
        {
            Connection = connection;
        }

        public Connection Connection { get; private set; }
    }
}
