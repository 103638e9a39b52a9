using System;
using System.Collections.Generic;
using System.ComponentModel;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// A response that carries a payload of 16-bit words.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(PropertySorter))]
    public abstract class ResponseSubBlockData : ResponseSubBlock
    {
        private List<ushort> data = new List<ushort>();

        protected ResponseSubBlockData()
        {
        }

        protected ResponseSubBlockData(int status, int info)
            : base(status, info)
        {
        }

        protected ResponseSubBlockData(List<ushort> data)
        {
            this.data = data;
        }

        protected ResponseSubBlockData(int status, int info, List<ushort> data)
            : base(status, info)
        {
            this.data = data;
        }

        [PropertyOrder(1)]
        [Description("Payload of the response")]
        public List<ushort> Data
        {
            get { return data; }
            set { data = value; }
        }

        /// <summary>
        /// A copy with a payload of its own.
        /// </summary>
        public override object Clone()
        {
            var clone = (ResponseSubBlockData)GetClone();
            clone.data = data == null ? null : new List<ushort>(data);
            return clone;
        }
    }
}
