using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Nokia.NtaBlockLibrary.UISupport;
using Nokia.NtaBlockLibrary.InstrumentSubBlocks;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// This Block Supports the following XML tags
    /// </summary>
    /// <code>
    ///   //------------------------------
    ///   //-- Suggested XML Modification
    ///   //------------------------------
    ///   &lt;EndCallRequest&gt;   
    ///       &lt;TimeOut type="UInt16"&gt;0&lt;/TimeOut&gt; 
    ///   &lt;/EndCallRequest&gt;
    /// </code>
    [Serializable()]
    [TypeConverter(typeof(PropertySorter))]
    public sealed class EndCallRequest : SubBlock, ISerializable
    {
        /// <summary>
        /// Binary deserialization: SubBlock restores the fields.
        /// </summary>
        private EndCallRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Never assigned or exposed by any member of this class.
        /// </summary>
        uint triggerLevel;
        
        /// <summary>
        /// Default 2000 ms matches the TimeOut description, so it applies when XML leaves TimeOut
        /// out.
        /// </summary>
        ushort timeout = 2000;

        /// <summary>
        /// Standard parameterless constructor. For Xml deserializer
        /// </summary>
        public EndCallRequest()
        {
        }

        /// <summary>
        /// Any ushort is accepted; 0 is not rejected.
        /// </summary>
        public EndCallRequest(ushort timeout)
        {
            this.TimeOut = timeout;
        }

        [PropertyOrder(0)]
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.EndCallRequest; }
        }

        [PropertyOrder(1)]
        [Description("Timeout in ms for disconnecting the call from UE, default = 2000 ms")]
        public ushort TimeOut
        {
            get { return this.timeout; }
            set { this.timeout = value; }
        }
    }
}
