/*
 * Describes one FM radio transmit DAC request block: a transmit frequency in kHz, a step time, a
 * list of AudioPoint entries on which to generate a signal, and a list of ushort TX power control
 * data. The two counts it reports, NumOfAudioPoints and NumOfTxPowerControlData, are computed from
 * those lists on every read, not stored. Unlike the frequency and step time, the lists have no
 * default. The parameterless constructor leaves both null, so they must be assigned before either
 * count is read.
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
    public sealed class FMRadioTXDacRequest : SubBlock, ISerializable
    {
        /// <summary>
        /// Binary deserialization: SubBlock restores the fields.
        /// </summary>
        private FMRadioTXDacRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #region Constructor

        public FMRadioTXDacRequest()
        { }

        /// <summary>
        /// Writes the two lists straight into the fields, keeping the caller's list objects rather
        /// than copies; frequency and step time go through their setters, which store them
        /// unchanged.
        /// </summary>
        public FMRadioTXDacRequest(uint frequency, ushort stepTime,
            List<AudioPoint> audioPoints, List<ushort> txPowerControlData)
        {
            Frequency = frequency;
            StepTime = stepTime;
            this.audioPoints = audioPoints;
            this.txPowerControlData = txPowerControlData;
        }

        #endregion Constructor

        #region Property

        [PropertyOrderAttribute(0)]
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.FMRadioTXDacRequest; }
        }

        /// <summary>
        /// Frequency [kHz]
        /// Available range [0, 42949672.96] MHz
        /// </summary>
        [NonSerialized]
        private uint frequency;
        [PropertyOrderAttribute(1)]
        [Description("TX Frequency [kHz]\r\n" +
            "\n" +
            "Range [0, 42949672.96] MHz\r\n")]
        public uint Frequency
        {
            get { return frequency; }
            set { frequency = value; }
        }


        private ushort stepTime;
        [PropertyOrderAttribute(2)]
        public ushort StepTime
        {
            get { return stepTime; }
            set { stepTime = value; }
        }


        /// <summary>
        /// Number of audio frequencies to generate signal on
        /// </summary>
        [PropertyOrderAttribute(3)]
        [Description("Number of audio frequencies to generate signal on")]
        public ushort NumOfAudioPoints
        {
            // The count of AudioPoints, narrowed to ushort; it has no setter, so XmlSerializer
            // leaves it out, and it throws while the list is null.
            get { return (ushort)audioPoints.Count; }
        }

        private List<AudioPoint> audioPoints;
        [PropertyOrderAttribute(4)]
        [Description("Collection of descrete audio points on which to generate signal")]
        public List<AudioPoint> AudioPoints
        {
            get { return audioPoints; }
            set { audioPoints = value; }
        }


        /// <summary>
        /// Number of Tx Power Control Data points to be sent as additional Data
        /// </summary>
        [PropertyOrderAttribute(5)]
        [Description("Number of points in Tx Power Control Data collection")]
        public ushort NumOfTxPowerControlData
        {
            // Computed the same way from TxPowerControlData, so a list of 3 values makes this read
            // 3.
            get { return (ushort)txPowerControlData.Count; }
        }

        /// <summary>
        /// Tx Power Control Data collection
        /// </summary>
        private List<ushort> txPowerControlData;
        [PropertyOrderAttribute(6)]
        [Description("Collection of TX Radio specific content")]
        public List<ushort> TxPowerControlData
        {
            get { return txPowerControlData; }
            set { txPowerControlData = value; }
        }

        #endregion Property
    }
}
