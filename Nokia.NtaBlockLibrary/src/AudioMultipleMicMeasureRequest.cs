using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using Nokia.NtaBlockLibrary.UISupport;


namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// This Block Supports the following XML tags
    /// </summary>
    /// <code>
    ///   //------------------------------
    ///   //-- Suggested XML Modification
    ///   //------------------------------
    ///   &lt;AudioMultipleMicMeasureRequest&gt;
    ///       &lt;InputChannel type="HWEnum"&gt;InputChannel&lt;/InputChannel&gt;
    ///       &lt;NumberOfFrequencies type="SInt16"&gt;0&lt;/NumberOfFrequencies&gt;
    ///       &lt;Frequencies type="Array"&gt;
    ///           &lt;Item type="SInt16"&gt;0&lt;/Item&gt;
    ///           &lt;Item type="SInt16"&gt;0&lt;/Item&gt;
    ///           &lt;Item type="SInt16"&gt;0&lt;/Item&gt;
    ///           &lt;Item type="SInt16"&gt;0&lt;/Item&gt;
    ///           &lt;Item type="SInt16"&gt;0&lt;/Item&gt;
    ///           &lt;Item type="SInt16"&gt;0&lt;/Item&gt;
    ///           &lt;Item type="SInt16"&gt;0&lt;/Item&gt;
    ///           &lt;Item type="SInt16"&gt;0&lt;/Item&gt;
    ///           &lt;Item type="SInt16"&gt;0&lt;/Item&gt;
    ///           &lt;Item type="SInt16"&gt;0&lt;/Item&gt;
    ///           &lt;Item type="SInt16"&gt;0&lt;/Item&gt;
    ///           &lt;Item type="SInt16"&gt;0&lt;/Item&gt;
    ///           &lt;Item type="SInt16"&gt;0&lt;/Item&gt;
    ///           &lt;Item type="SInt16"&gt;0&lt;/Item&gt;
    ///           &lt;Item type="SInt16"&gt;0&lt;/Item&gt;
    ///           &lt;Item type="SInt16"&gt;0&lt;/Item&gt;
    ///       &lt;/Frequencies&gt;
    ///       &lt;Time type="UInt16"&gt;0&lt;/Time&gt;
    ///   &lt;/AudioMultipleMicMeasureRequest&gt;
    /// </code>
    [Serializable()]
    [TypeConverter(typeof(PropertySorter))]
    public sealed class AudioMultipleMicMeasureRequest : SubBlock, ISerializable
    {
        /// <summary>
        /// Binary deserialization: SubBlock restores the fields.
        /// </summary>
        private AudioMultipleMicMeasureRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Marked NonSerialized, so binary serialization skips this field; XML carries it through
        /// InputChannelUInt16 instead, since InputChannel is XmlIgnore.
        /// </summary>
        [NonSerialized()]
        AudioInputChannel inputChannel;
        /// <summary>
        /// Starts as an empty list, so NumberOfFrequencies reads 0 rather than throwing when no
        /// frequencies were given.
        /// </summary>
        List<UInt16> frequencies = new List<UInt16>();
        UInt16 time;

        public AudioMultipleMicMeasureRequest()
            : base()
        {
        }

        /// <summary>
        /// The ushort is cast straight to the flags enum with no check, so bits outside the defined
        /// mics are kept as they are.
        /// </summary>
        public AudioMultipleMicMeasureRequest( UInt16 inputChannel, List<UInt16>  frequencies, UInt16 time )
            : base()
        {
            this.InputChannel = (AudioInputChannel)inputChannel;
            // The caller's list is stored by reference, not copied; later changes to it show up
            // here, and a null list makes NumberOfFrequencies throw.
            this.Frequencies = frequencies;
            this.Time = time;
        }

        [PropertyOrder(0)]
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.AudioMultipleMicMeasureRequest; }
        }

        [PropertyOrder(1)]
        [EditorAttribute(typeof(FlagEnumUIEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Description("Input audio channel" +
            "\r\n\nbit 0: Ref mic.\r\nbit 1: Headset mic.\r\nbit 2: Error mic.\r\nbit 3: AUX mic. 1\r\nbit 4: AUX mic. 2")]
        [XmlIgnore()]
        public AudioInputChannel InputChannel
        {
            get { return this.inputChannel; }
            set { this.inputChannel = value; }
        }

        /// <summary>
        /// Same as InputChannel, but [ushort]
        /// </summary>
        [XmlElement("InputChannel")]
        [Browsable(false)]
        public ushort InputChannelUInt16
        {
            // Raw ushort view of the channel bitmap for XmlSerializer; it round-trips every bit,
            // e.g. 0x0005 means Ref mic plus Error mic.
            get { return (ushort)this.inputChannel; }
            set { this.inputChannel = (AudioInputChannel)value; }
        }

        /// <summary>
        /// Number of Frequencies to Report.
        /// </summary>
        [PropertyOrder(2)]
        [Description("Number of frequencies to report, Range [0;16]")]
        public ushort NumberOfFrequencies
        {
            // Derived from the list, not stored, so it can never disagree with Frequencies; the
            // [0;16] range in the description is not enforced here.
            get { return (ushort)this.frequencies.Count; }
        }

        /// <summary>
        /// Frequency (Hz) for extracting Signal.
        /// </summary>
        [PropertyOrder(3)]
        [Description("Descrete Frequencies to measure and report [Hz]" +
            "\r\n\nAvailable range: [0; 65536] Hz.")]
        public List<UInt16> Frequencies
        {
            // The setter takes null without a check, which makes NumberOfFrequencies throw
            // afterwards.
            get { return frequencies; }
            set {frequencies = value;}
        }

        /// <summary>
        /// Time for block execution. 
        /// </summary>
        [PropertyOrder(4)]
        [Description("Time for block execution [ms]\r\n\nUnit of Measure = [ms]  ; Range: [0; 65535] ms")]
        public UInt16 Time
        {
            get { return this.time; }
            set { this.time = value; }
        }

    }
}
