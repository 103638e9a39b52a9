using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// Base of the response sub blocks: the status and info the phone answered with.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(PropertySorter))]
    public abstract class ResponseSubBlock : SubBlock
    {
        private int status;
        private int info;

        protected ResponseSubBlock()
        {
        }

        protected ResponseSubBlock(int status, int info)
        {
            this.status = status;
            this.info = info;
        }

        protected ResponseSubBlock(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        [PropertyOrder(100)]
        [Description("Status of the response")]
        public int Status
        {
            get { return status; }
            set { status = value; }
        }

        [PropertyOrder(101)]
        [Description("Additional information of the response")]
        public int Info
        {
            get { return info; }
            set { info = value; }
        }

        /// <summary>
        /// A copy of this sub block.
        /// </summary>
        public virtual object Clone()
        {
            return GetClone();
        }

        /// <summary>
        /// A member-wise copy: fields are copied, the objects they refer to are shared.
        /// </summary>
        protected object GetClone()
        {
            return MemberwiseClone();
        }
    }
}
