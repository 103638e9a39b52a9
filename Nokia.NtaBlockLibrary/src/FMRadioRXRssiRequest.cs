/*
 * Describes one FM radio receive RSSI request block: an RF source, a receive frequency in kHz and
 * an execution time in ms, tagged with the FMRadioRXRssiRequest type. Values come in through the
 * three-argument constructor or the setters and are stored unchanged, with no range checks.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
    [Serializable]
    [TypeConverter(typeof(PropertySorter))]
    public sealed class FMRadioRXRssiRequest : SubBlock, ISerializable
    {
        /// <summary>
        /// Binary deserialization: SubBlock restores the fields.
        /// </summary>
        private FMRadioRXRssiRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #region Constructor

        public FMRadioRXRssiRequest()
        { }

        /// <summary>
        /// Sets all three properties through their setters; the parameterless constructor instead
        /// leaves frequency and time at 0.
        /// </summary>
        public FMRadioRXRssiRequest(FMRadioRFSource rfSource, uint frequency, ushort time)
        {
            RfSource = rfSource;
            Frequency = frequency;
            Time = time;
        }

        #endregion Constructor

        #region Property

        [PropertyOrderAttribute(0)]
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.FMRadioRXRssiRequest; }
        }

        /// <summary>
        /// rfSource
        /// </summary>
        [NonSerialized]
        private FMRadioRFSource rfSource;
        [PropertyOrderAttribute(1)]
        [Description("Source of antenna")]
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
        [PropertyOrderAttribute(2)]
        [Description("RX Frequency [kHz]\r\n" +
            "\n" +
            "Range [0, 42949672.96] MHz\r\n")]
        public uint Frequency
        {
            // The value is stored in kHz as given; for example, 98.5 MHz is passed as 98500.
            get { return frequency; }
            set { frequency = value; }
        }

        /// <summary>
        /// Minimum 1 ms, maximum 65535 ms
        /// </summary>
        private ushort time;
        [PropertyOrderAttribute(4)]
        [Description("Time for block execution [ms]" +
            "\r\n" +
            "\nRange: [0; 65535] ms")]
        public ushort Time
        {
            // The setter stores any ushort from 0 to 65535 unchanged; no check runs here.
            get { return time; }
            set { time = value; }
        }
        #endregion

    }
}
