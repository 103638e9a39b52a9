/*
 * Describes one FM radio receive audio-loop request block: an RF source, a receive frequency in
 * kHz, a step time, an output gain, an output audio channel mask and a radio mode. SubBlockType
 * fixes the block's identity as FMRadioRXAudioLoopRequest. Values come in through the six-argument
 * constructor or the property setters, which store them unchanged with no range checks. The output
 * channel lives in one enum field but has two views: a flags enum for editing and a plain ushort
 * for XML. Because both views read and write that one field, they always agree.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// Sealed and given PropertySorter as its type converter; each browsable property carries its
    /// own PropertyOrderAttribute number, from 0 for SubBlockType to 6 for FM_Mode.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(PropertySorter))]
    public sealed class FMRadioRXAudioLoopRequest : SubBlock, ISerializable
    {
        /// <summary>
        /// Binary deserialization: SubBlock restores the fields.
        /// </summary>
        private FMRadioRXAudioLoopRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #region Constructor

        /// <summary>
        /// Leaves every setting at its type default (frequency 0, gain 0, time 0, channel mask 0),
        /// so the block can be built first and filled through the setters.
        /// </summary>
        public FMRadioRXAudioLoopRequest()
        { }

        /// <summary>
        /// The outputChannel argument is a raw ushort bit mask that is cast to the flags enum; by
        /// the OutputChannel description, 5 (bits 0 and 2) selects Earpiece and IHF R. The stepTime
        /// argument lands in Time.
        /// </summary>
        public FMRadioRXAudioLoopRequest(FMRadioRFSource rfSource, uint frequency, 
            ushort stepTime, ushort outputGain, ushort outputChannel, FMRadioMode fm_mode)
        {
            RfSource = rfSource;
            Frequency = frequency;
            Time = stepTime;
            OutputGain = outputGain;
            OutputChannel = (AudioOutputChannel)outputChannel;
            FM_Mode = fm_mode;
        }

        #endregion Constructor

        #region Property

        [PropertyOrderAttribute(0)]
        public override SubBlockType SubBlockType
        {
            // A constant tag naming this block's type; it never depends on any field value.
            get { return SubBlockType.FMRadioRXAudioLoopRequest; }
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
        /// <summary>
        /// The value is stored in kHz as given, so tuning to 100 MHz means a Frequency of 100000;
        /// the setter accepts any uint.
        /// </summary>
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
        /// Output Channel
        /// </summary>
        private AudioOutputChannel outputChannel;
        [Description("Output audio channel\r\n" +
            "\n" +
            "bit 0: Earpiece.\r\nbit 1: IHF L.\r\nbit 2: IHF R.\r\nbit 3: XEAR L.\r\nbit 4: XEAR R.\r\nbit 5: Hearing Aid Coil")]
        [PropertyOrderAttribute(3)]
        [Editor(typeof(FlagEnumUIEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [XmlIgnore]
        public AudioOutputChannel OutputChannel
        {
            get { return outputChannel; }
            set { outputChannel = value; }
        }
        /// <summary>
        /// Hidden from the property grid and written to XML under the element name OutputChannel,
        /// so the XML holds the mask as a number, such as 5, rather than enum names. OutputChannel
        /// itself is XmlIgnore'd, so the value is written only once.
        /// </summary>
        [XmlElement("OutputChannel")]
        [Browsable(false)]
        public ushort OutputChannelUInt16
        {
            get { return (ushort)outputChannel; }
            set { outputChannel = (AudioOutputChannel)value; }
        }

        /// <summary>
        /// Output Gain
        /// </summary>
        private ushort outputGain;
        [PropertyOrderAttribute(4)]
        [Description("Gain setting of audio output")]
        public ushort OutputGain
        {
            get { return outputGain; }
            set { outputGain = value; }
        }

        /// <summary>
        /// default value : 0
        /// Duration of each step [ms]
        /// Available range [0, 65535] ms
        /// Note, 0 means infinite duration (until stopped)
        /// </summary>
        private ushort time;
        /// <summary>
        /// Zero carries its own meaning here (run until stopped), so the shortest finite step is 1
        /// ms, not 0.
        /// </summary>
        [PropertyOrderAttribute(5)]
        [Description(" Duration of each step [ms]\r\n" +
            "\n" +
            "Available range [0, 65535] ms\r\n" +
            "Note, 0 means infinite duration (until stopped)")]
        public ushort Time
        {
            get { return time; }
            set { time = value; }
        }



        /// <summary>
        /// FM Radio Mode (AUTO, MONO or STEREO)
        /// </summary>
        private FMRadioMode fm_mode;
        [PropertyOrderAttribute(6)]
        [Description("TEST_NTA_FM_RADIO_MODE_AUTO, TEST_NTA_FM_RADIO_MODE_MONO or TEST_NTA_FM_RADIO_MODE_STEREO")]
        public FMRadioMode FM_Mode
        {
            get { return fm_mode; }
            set { fm_mode = value; }
        }
        #endregion

    }
}
