using System;
using Nokia.NtaBlockLibrary.UISupport;
using System.ComponentModel;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// This class defines the common parameter for the response.
    /// It is the basic the class for the LTE type of sub blocks.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(PropertySorter))]
    public abstract class LteResponseSubBlock : ResponseSubBlock
    {
        /// <summary>
        /// Band and channel are carried back with each LTE response, so a result can be matched to
        /// its request.
        /// </summary>
        private LteBand rfBand;
        private UInt16 lteChannel;

        /// <summary>
        /// Constructor for LteResponseSubBlock.
        /// </summary>
        public LteResponseSubBlock() : base() { }

        /// <summary>
        /// Used for responses that carry only a status and info, without band or channel.
        /// </summary>
        protected LteResponseSubBlock(Int32 status, Int32 info) : base(status, info) { }

        /// <summary>
        /// Constructor for LteResponseSubBlock.
        /// This constructor is to be used when status and info parameters are not used.
        /// </summary>
        /// <param name="rfBand"></param>
        /// <param name="lteChannel"></param>
        public LteResponseSubBlock(LteBand rfBand, UInt16 lteChannel)
        {
            // Plain setters with no range checks; any band or channel value is stored.
            RFBand = rfBand;
            LteChannel = lteChannel;
        }


        /// <summary>
        /// Gets or Sets the rf Band of the response.
        /// </summary>
        [PropertyOrder(10)]
        [Description("Band\r\n\n0=band_I, 1=band_II, 2=band_III, ...\r\n")]
        public LteBand RFBand
        {
            get { return rfBand; }
            set { rfBand = value; }
        }

        /// <summary>
        /// Gets or Sets the channel of the response.
        /// </summary>
        [PropertyOrder(1)]
        [Description("LTE channel\r\n\n3gpp E-UTRA\r\n")]
        public UInt16 LteChannel
        {
            get { return lteChannel; }
            set { lteChannel = value; }
        }
    }
}
