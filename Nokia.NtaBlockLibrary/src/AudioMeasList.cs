using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Security.Permissions;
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
    ///               &lt;AudioMeasList&gt;
    ///                   &lt;Mic type="HWEnum"&gt;Mic&lt;/Mic&gt;
    ///                   &lt;AmountOfSignals type="SInt16"&gt;0&lt;/AmountOfSignals&gt;
    ///                       &lt;AudioPoints type="Class"&gt;
    ///                           &lt;AudioPoints&gt;
    ///                               &lt;Frequency type="SInt16"&gt;0&lt;/Frequency&gt;
    ///                               &lt;AudioLevel type="SInt16"&gt;0&lt;/AudioLevel&gt;
    ///                           &lt;/AudioPoints&gt;
    ///                       &lt;/AudioPoints&gt;
    ///                &lt;/ AudioMeasList &gt;
    /// </code>
    [Serializable]
    public class AudioMeasList : ISerializable
    {
        /// <summary>
        /// Kept out of binary serialization by the attribute, yet GetObjectData still writes it
        /// explicitly under the key "mic".
        /// </summary>
        [NonSerialized()]
        AudioInputChannel mic;
        /// <summary>
        /// Starts empty so AmountOfSignals works before anything is assigned.
        /// </summary>
        List<AudioPoint> audioPoints = new List<AudioPoint>();

        /// <summary>
        /// Standard parameterless constructor.
        /// Required for the XmlSerializer.
        /// </summary>
        public AudioMeasList() { }

        /// <summary>
        /// The mic value is cast to the flags enum unchecked, and the points list is kept by
        /// reference.
        /// </summary>
        public AudioMeasList(UInt16 mic, List<AudioPoint> audioPoints)
        {
            this.Mic = (AudioInputChannel)mic;
            this.AudioPoints = audioPoints;
        }

        /// <summary>
        /// The microphone
        /// </summary>
        [PropertyOrder(10)]
        [EditorAttribute(typeof(FlagEnumUIEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Description("Input audio channel bitmap")]
        [XmlIgnore()]
        public AudioInputChannel Mic
        {
            get { return this.mic; }
            set { this.mic = value; }
        }

        /// <summary>
        /// Same as Mic, but [UInt16]
        /// </summary>
        [XmlElement("Mic")]
        [Browsable(false)]
        public UInt16 MicUInt16
        {
            // ushort bridge for XmlSerializer because Mic itself is XmlIgnore.
            get { return (UInt16)this.mic; }
            set { this.mic = (AudioInputChannel)value; }
        }

        /// <summary>
        /// Amount of audio signals.
        /// </summary>
        [PropertyOrder(20)]
        [Description("Amount of audio signals, Range [0,16]")]
        public UInt16 AmountOfSignals
        {
            // Counted from AudioPoints; the [0,16] range is only described, not checked, and a
            // null list throws here.
            get { return (UInt16)this.audioPoints.Count; }
        }

        /// <summary>
        /// Frequencies
        /// </summary>
        [PropertyOrder(30)]
        [Description("Frequency and audio Level,")]

        public List<AudioPoint> AudioPoints
        {
            get { return this.audioPoints; }
            // Accepts null, which then breaks AmountOfSignals.
            set { this.audioPoints = value; }
        }

        #region ISerializable Members

        /// <summary>
        /// Populates a System.Runtime.Serialization.SerializationInfo with the data
        /// needed to serialize the target object.
        /// </summary>
        /// <param name="info">The SerializationInfo to populate with data. </param>
        /// <param name="context">
        /// The destination (see System.Runtime.Serialization.StreamingContext) for
        /// this serialization.
        /// </param>        
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The key names "mic" and "audioPoints" have to match whatever reads this
            // SerializationInfo back, so renaming them breaks stored data.
            info.AddValue("mic", this.mic);
            info.AddValue("audioPoints", this.audioPoints);
        }

        /// <summary>
        /// Binary deserialization: reads back the keys GetObjectData writes.
        /// </summary>
        protected AudioMeasList(SerializationInfo info, StreamingContext context)
        {
            this.mic = (AudioInputChannel)info.GetValue("mic", typeof(AudioInputChannel));
            this.audioPoints = (List<AudioPoint>)info.GetValue("audioPoints", typeof(List<AudioPoint>));
        }

        #endregion
    }
}
