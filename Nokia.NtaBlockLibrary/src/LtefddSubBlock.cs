using System;
using System.Linq;
using System.Text;
using System.ComponentModel;
using Nokia.NtaBlockLibrary.UISupport;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Xml.Serialization;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// This class defines a common parameter for the LTE FDD based subblocks.
    /// </summary> 
    [Serializable]
    [TypeConverter(typeof(PropertySorter))]
    public abstract class LtefddSubBlock : SubBlock, ISerializable
    {
        /// <summary>
        /// Band and channel are written and read explicitly through SerializationInfo by the
        /// methods below.
        /// </summary>
        [NonSerialized]
        private LteBand rfBand;
        private string channel;


        /// <summary>
        /// Constructor for LtefddSubBlock.
        /// </summary>
        public LtefddSubBlock()
            : base() { }

        /// <summary>
        /// Constructor for LtefddSubBlock with 2 arguments.
        /// </summary>
        /// <param name="rfBand"></param>
        /// <param name="channel"></param>
        public LtefddSubBlock(LteBand rfBand, string channel)
        {
            // Goes through the RFBand setter, so an out-of-range band throws from the constructor.
            RFBand = rfBand;
            Channel = channel;
        }

        /// <summary>
        /// Gets or Sets the the band that LTE FDD based subblock supports.
        /// </summary>
        [PropertyOrder(1)]
        [Description("Band")]
        public LteBand RFBand
        {
            get { return rfBand; }
            // Accepts enum values 0 to 31 only; anything at or above 32 throws and leaves the
            // stored band unchanged.
            set
            {
                if ((UInt16)value < 32)
                {
                    rfBand = value;
                }
                else
                {
                    throw new NotSupportedException("For LTE FDD, the band needs to be from BAND1 to Band 31.");
                }
            }
        }

        /// <summary>
        /// Gets or Sets the channels that the LTE FDD based subblock supports.
        /// </summary>
        [PropertyOrder(2)]
        [Description("LTE FDD Channel\r\n\nband_I:   1\r\nband_II:  2\r\nband_III: 3\r\n")]
        public string Channel
        {
            // The channel is kept as free text with no validation.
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
        protected LtefddSubBlock(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // These bypass the RFBand setter, so a deserialized band is not range-checked.
            rfBand = (LteBand)info.GetValue("rfBand", typeof(LteBand));
            channel = info.GetString("channel");
        }

        #endregion
    }
}
