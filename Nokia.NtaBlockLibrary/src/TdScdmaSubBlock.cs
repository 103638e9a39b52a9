using System;
using System.Text;
using Nokia.NtaBlockLibrary.UISupport;
using System.ComponentModel;
using Nokia.NtaBlockLibrary.Utility;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Xml.Serialization;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// This class defines a common parameter for the TDScdma type of sub blocks.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(PropertySorter))]
    public abstract class TdScdmaSubBlock : SubBlock, ISerializable
    {
        /// <summary>
        /// Band and channel are written and read explicitly through SerializationInfo by the
        /// methods below.
        /// </summary>
        [NonSerialized]
        private TdScdmaBand rfBand;
        private string channel;

        /// <summary>
        /// Constructor for TdScdmaSubBlock.
        /// </summary>
        public TdScdmaSubBlock()
            : base() { }

        /// <summary>
        /// Constructor for TdScdmaSubBlock with band and channel.
        /// </summary>
        protected TdScdmaSubBlock(TdScdmaBand rfBand, string channel)
        {
            // Any failure while setting band or channel is rethrown as a general Exception, with
            // the cause as its inner exception.
            try
            {
                this.RFBand = rfBand;
                this.Channel = channel;
            }
            catch (Exception exception)
            {
                throw new Exception("TdScdmaSubBlock channel setting exception", exception);
            }
        }

        /// <summary>
        /// Constructor for TdScdmaSubBlock with the band given as a string.
        /// </summary>
        protected TdScdmaSubBlock(string strRFBand, string channel)
        {
            // Only an ArgumentException from the string conversion becomes NtaBlockException.
            // Other exception types from the conversion pass through unwrapped.
            try
            {
                this.RFBand = StringConversions.ConvertToTdScdmaBand(strRFBand);
            }
            catch (ArgumentException e)
            {
                throw new NtaBlockException("String conversion failure", e);
            }

            // The band is converted before the channel is set, so a bad band string stops
            // construction before the channel is touched.
            try
            {
                this.Channel = channel;
            }
            catch (Exception exception)
            {
                throw new Exception("TdScdmaSubBlock channel setting exception", exception);
            }
        }

        /// <summary>
        /// Gets or Sets the the band that TdScdma type of sub blocks support.
        /// </summary>
        [PropertyOrder(1)]
        [Description("Band\r\n\n0: Band I\r\n1: Band II\r\n2: Band III\r\n3: Band IV\r\n4: Band V\r\n5: Band VI")]
        public TdScdmaBand RFBand
        {
            get { return rfBand; }
            // Stored without validation, unlike the LTE band setters.
            set { rfBand = value; }
        }

        /// <summary>
        /// Gets or Sets the number of channels that the the sub blocks support.
        /// </summary>
        [PropertyOrder(2)]
        [Description("Channel\r\n\nChannel number, definition per 3GPP UARFCN")]
        public string Channel
        {
            get { return channel; }
            set { channel = value; }
        }
        #region ISerializable Members

        /// <summary>
        /// This function appends serialization info to the object that does the actual serialization.
        /// </summary>
        public new void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base data is written first, then band and channel under the keys "rfBand" and
            // "channel". The keys must match the deserializing constructor.
            base.GetObjectData(info, context);
            info.AddValue("rfBand", this.rfBand);
            info.AddValue("channel", this.channel);
        }

        /// <summary>
        /// This function reconstitute a serialized object into an object that matches the original.
        /// </summary>
        protected TdScdmaSubBlock(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The keys read here must stay identical to those written in GetObjectData.
            rfBand = (TdScdmaBand)info.GetValue("rfBand", typeof(TdScdmaBand));
            channel = info.GetString("channel");
        }
        #endregion
    }
}
