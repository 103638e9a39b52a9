/*
 * Describes one FM receive trigger request: which antenna to use, the receive frequency in kHz, a
 * trigger level in Q8 dBm and a timeout in ms. SubBlockType names the request kind, and each
 * property's PropertyOrderAttribute number gives its place in a grid sorted by PropertySorter. The
 * setters only store values, so range checks, if any, happen elsewhere.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// Request that waits until the received FM RF level reaches a trigger level or the timeout
    /// passes.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(PropertySorter))]
    public sealed class FMRadioRXRFTriggerRequest : SubBlock, ISerializable
    {
        /// <summary>
        /// Binary deserialization: SubBlock restores the fields.
        /// </summary>
        private FMRadioRXRFTriggerRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #region Constructor

        /// <summary>
        /// Leaves frequency, trigger level and timeout at 0 and the antenna source at its enum
        /// default until the properties are set.
        /// </summary>
        public FMRadioRXRFTriggerRequest()
        { }

        /// <summary>
        /// Each argument goes through its property setter unchanged. Example: triggerLevel -2560
        /// with timeout 500 asks for a -10 dBm trigger (-2560 / 256) and 500 ms.
        /// </summary>
        public FMRadioRXRFTriggerRequest(FMRadioRFSource rfSource, uint frequency,
            short triggerLevel, ushort timeout)
        {
            RfSource = rfSource;
            Frequency = frequency;
            TriggerLevel = triggerLevel;
            Timeout = timeout;
        }

        #endregion Constructor

        #region Property

        /// <summary>
        /// Order 0 puts the block type ahead of RfSource at 1.
        /// </summary>
        [PropertyOrderAttribute(0)]
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.FMRadioRXRFTriggerRequest; }
        }

        /// <summary>
        /// rfSource
        /// </summary>
        [NonSerialized]
        private FMRadioRFSource rfSource; 
        [Description("Source of antenna")]
        [PropertyOrderAttribute(1)]
        public FMRadioRFSource RfSource
        {
            get { return rfSource; }
            set { rfSource = value; }
        }

        /// <summary> 
        /// default value : 0
        /// Frequency [kHz]
        /// Available range [0, 42949672.96] MHz
        /// </summary>
        private uint frequency;
        [Description("RX Frequency [kHz]\r\n" +
            "\n" +
            "Range [0, 42949672.96] MHz\r\n")]
        [PropertyOrderAttribute(2)]
        public uint Frequency
        {
            get { return frequency; }
            set { frequency = value; }
        }

        /// <summary>
        /// Trigger Level in format Q8.
        /// </summary>
        private short triggerLevel;
        /// <summary>
        /// The raw short holds dBm times 256, which gives the described range: -32768 maps to -128
        /// dBm and 32767 to about 127.996 dBm.
        /// </summary>
        [PropertyOrderAttribute(3)]
        [TypeConverter(typeof(Q8dBmTypeConverter))]
        [Description("Trigger Level [dBm]" +
            "\r\n" +
            "\nInterpreted value = Value (Q8)" +
            "\r\nAvailable Range: [-128; 127.996] dBm" +
            "\r\nResolution:  1/256 dBm/bit")]
        public short TriggerLevel
        {
            get { return triggerLevel; }
            set { triggerLevel = value; }
        }

        /// <summary>
        /// Minimum 1 ms, maximum 65535 ms
        /// </summary>
        private ushort timeout;
        /// <summary>
        /// Order 4 puts the timeout last in the grid, after the trigger level.
        /// </summary>
        [PropertyOrderAttribute(4)]
        [Description("Time for block execution [ms]" +
            "\r\n" +
            "\nRange: [0; 65535] ms")]
        public ushort Timeout
        {
            get { return timeout; }
            set { timeout = value; }
        }
        #endregion

    }
}
