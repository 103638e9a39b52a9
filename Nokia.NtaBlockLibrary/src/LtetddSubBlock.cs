using System;
using System.Linq;
using System.Text;
using Nokia.NtaBlockLibrary.UISupport;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Xml.Serialization;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// This class defines a common parameter for the LTE TDD based subblocks.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(PropertySorter))]
    public abstract class LtetddSubBlock : SubBlock, ISerializable
    {
        [NonSerialized]
        private LteBand rfBand = LteBand.Band33;
        private string channel;

        /// <summary>
        /// Constructor for LtetddSubBlock.
        /// </summary>
        public LtetddSubBlock()
            : base() { }

        /// <summary>
        /// Constructor for LtetddSubBlock with 2 arguments.
        /// </summary>
        /// <param name="rfBand"></param>
        /// <param name="channel"></param>
        public LtetddSubBlock(LteBand rfBand, string channel)
        {
            // The band is set outside the try, so a band error surfaces as NotSupportedException,
            // while a channel error is wrapped as "invalid channel".
            this.RFBand = rfBand;
            try
            {
                this.Channel = channel;
            }
            catch (Exception exception)
            {
                throw new Exception("invalid channel", exception);
            }
        }

        /// <summary>
        /// Gets or Sets the the band that LTE TDD based subblock supports.
        /// </summary>
        [PropertyOrder(1)]
        [Description("Band")]
        public LteBand RFBand
        {
            get { return rfBand; }
            // Only enum values above 30 are accepted; values from 0 to 30 throw and leave the
            // stored band unchanged.
            set 
            {
                if ((UInt16)value > 30)
                {
                    rfBand = value;
                }
                else
                {
                    throw new NotSupportedException("For LTE TDD the band needs to be from BAND33 to Band 41.");
                }
            }
        }

        /// <summary>
        /// Gets or Sets the channels that the LTE TDD based subblock supports.
        /// </summary>
        [PropertyOrder(2)]
        [Description("LTE Channel\r\n\nband_I:   1\r\nband_II:  2\r\nband_III: 3\r\n")]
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
        protected LtetddSubBlock(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // These bypass the RFBand setter, so a deserialized band is not range-checked.
            rfBand = (LteBand)info.GetValue("rfBand", typeof(LteBand));
            channel = info.GetString("channel");
        }

        #endregion
    }
}
