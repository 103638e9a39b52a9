using System;
using System.Collections.Generic;

namespace SeldeTec.DeviceTests.Tests.Base
{
    /// <summary>
    /// Values kept by name, such as the properties of a software updater report.
    /// </summary>
    [Serializable]
    public class PropertyBag
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public object this[string key]
        {
            get { return values[key]; }
            set { values[key] = value; }
        }

        public ICollection<string> Keys
        {
            get { return values.Keys; }
        }

        public bool ContainsKey(string key)
        {
            return values.ContainsKey(key);
        }
    }
}
