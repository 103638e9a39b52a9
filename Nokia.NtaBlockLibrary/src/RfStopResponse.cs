using System;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// RF_STOP_RESP is an obsolete confirmation message for turning off the RF transceiver.
    /// This message is obsolete, and only used for history reasons. Should not be used by NTA Job Controller.
    /// </summary>
    [TypeConverter(typeof(UISupport.PropertySorter))]
    [Serializable]
    public sealed class RfStopResponse : ResponseSubBlock  
    {
        /// <summary>
        /// Binary deserialization: SubBlock restores the fields.
        /// </summary>
        private RfStopResponse(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// The class is kept so that this response type can still be represented, even though it is
        /// described as obsolete.
        /// </summary>
        public RfStopResponse()
        {
        }

        public RfStopResponse(int status, int info)
            : base(status, info)
        {
        }

        /// <summary>
        /// The type is the only thing that sets this response apart from the other status-only
        /// responses.
        /// </summary>
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.RfStopResponse; }
        }
    }
}
