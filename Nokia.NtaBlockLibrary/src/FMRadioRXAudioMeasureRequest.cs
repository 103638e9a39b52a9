/*
 * Describes one FM radio receive audio-measure request block: an RF source, a receive frequency in
 * kHz, a step time, and a list of audio frequencies in Hz at which levels are measured. The count
 * of audio frequencies is not stored but read from the list each time, so it always matches the
 * list's length. Values are stored as given, with no range checks. A list passed in is kept by
 * reference, not copied.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
    [Serializable]
    [TypeConverter(typeof(PropertySorter))]
    public sealed class FMRadioRXAudioMeasureRequest : SubBlock, ISerializable
    {
        /// <summary>
        /// Binary deserialization: SubBlock restores the fields.
        /// </summary>
        private FMRadioRXAudioMeasureRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #region constructor
        public FMRadioRXAudioMeasureRequest()
        { }

        /// <summary>
        /// The caller's list becomes this block's list, so later changes made through either
        /// reference show in both; passing null makes NumOfAudioFrequencies throw when read.
        /// </summary>
        public FMRadioRXAudioMeasureRequest(FMRadioRFSource rfSource, uint frequency,
            ushort time, List<ushort> audioFrequencies)
        {
            RfSource = rfSource;
            Frequency = frequency;
            Time = time;
            AudioFrequencies = audioFrequencies;
        }
        #endregion constructor

        #region Property
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.FMRadioRXAudioMeasureRequest; }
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
            get { return frequency; }
            set { frequency = value; }
        }

        /// <summary>
        /// Number of audio frequencies to measure and report.
        /// </summary>
        [PropertyOrderAttribute(3)]
        [Description("Number of audio frequencies to report")]
        public ushort NumOfAudioFrequencies
        {
            // Derived from the list length on every read, and with no setter it is skipped by
            // XmlSerializer. The cast to ushort keeps only the low 16 bits unless overflow
            // checking is on, so 65536 entries would read as 0.
            get { return (ushort)audioFrequencies.Count; }
        }

        /// <summary>
        /// Frequency [Hz]
        /// Available range [0, 65535] Hz
        /// </summary>
        private List<ushort> audioFrequencies = new List<ushort>();
        /// <summary>
        /// The backing list starts empty, so a block made with the parameterless constructor
        /// reports 0 audio frequencies instead of failing.
        /// </summary>
        [PropertyOrderAttribute(4)]
        [Description("Frequencies on which to measure and report audio levels [Hz]\r\n" +
            "\n" +
            "Available range [0, 65535] Hz\r\n")]
        public List<ushort> AudioFrequencies
        {
            get { return audioFrequencies; }
            set { audioFrequencies = value; }
        }

        /// <summary>
        /// default value : 0
        /// Duration of each step [ms]
        /// Available range [0, 65535] ms
        /// </summary>
        private ushort time;
        [PropertyOrderAttribute(5)]
        [Description(" Duration of each step [ms]\r\n" +
            "\n" +
            "Available range [0, 65535] ms\r\n")]
        public ushort Time
        {
            get { return time; }
            set { time = value; }
        }
        #endregion
    }
}
