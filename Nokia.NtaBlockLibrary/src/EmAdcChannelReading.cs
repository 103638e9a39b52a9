/*
 * Holds a request to measure one logical ADC channel a set number of times and average the
 * readings. Serialization is custom: GetObjectData writes both fields under fixed keys, and the
 * protected constructor reads them back by the same keys.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
    [Serializable]
    [TypeConverter(typeof(PropertySorter))]
    public class EmAdcChannelReading : ISerializable
    {
        /// <summary>
        /// logical ADC channel to measure
        /// </summary>
        [NonSerialized]
        private EmAdcLogicalChannel adcLogicalChannel;
        /// <summary>
        /// Number of measurements to do and then average them
        /// </summary>
        private ushort numOfAverages;

        /// <summary>
        /// Default constructor
        /// </summary>
        public EmAdcChannelReading()
        {
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public EmAdcChannelReading(EmAdcLogicalChannel logicalChannel, ushort numOfAverages)
        {
            this.ADCLogicalChannel = logicalChannel;
            this.NumOfAverages = numOfAverages;
        }

        /// <summary>
        /// Logical channel ID
        /// </summary>
        [Description("Logical channel ID of EM logical line\r\n\n")]
        [PropertyOrder(10)]
        public EmAdcLogicalChannel ADCLogicalChannel
        {
            get { return this.adcLogicalChannel; }
            set { this.adcLogicalChannel = value; }
        }

        /// <summary>
        /// Number of measurements to do and then average them
        /// </summary>
        [PropertyOrder(20)]
        [Description("Number of measurements to perform then to average for particular channel")]
        public ushort NumOfAverages
        {
            get { return this.numOfAverages; }
            set { this.numOfAverages = value; }
        }

        #region Serialization
        /// <summary>
        /// The keys "logicalChannel" and "numAverages" must match those read in the protected
        /// constructor, or deserialization fails to find the values.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("logicalChannel", this.adcLogicalChannel);
            info.AddValue("numAverages", this.numOfAverages);
        }

        /// <summary>
        /// The formatter calls this constructor when it rebuilds an object. Renaming a key here or
        /// in GetObjectData stops previously stored data from loading.
        /// </summary>
        protected EmAdcChannelReading(SerializationInfo info, StreamingContext context)
        {
            this.adcLogicalChannel = (EmAdcLogicalChannel)info.GetValue("logicalChannel"
                , typeof(EmAdcLogicalChannel));
            // This works because GetObjectData stores the field as a ushort.
            this.numOfAverages = info.GetUInt16("numAverages");
        }
        #endregion
    }
}
