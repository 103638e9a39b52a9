using System;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// Abstract class for the response SubBlocks of the tdscdma type.
    /// </summary>
    public abstract class TdScdmaResponseSubBlock : ResponseSubBlock
    {
        /// <summary>
        /// Band and channel are carried back with each TD-SCDMA response. Here the channel is
        /// numeric, whereas the request keeps it as a string.
        /// </summary>
        private TdScdmaBand rfBand;
        private UInt16 channel;

        /// <summary>
        /// Constructor for TdScdmaResponseSubBlock.
        /// </summary>
        public TdScdmaResponseSubBlock()
            : base()
        {
        }
        /// <summary>
        /// Constructor for TdScdmaResponseSubBlock.
        /// </summary>
        /// <param name="status"></param>
        /// <param name="info"></param>
        protected TdScdmaResponseSubBlock(Int32 status, Int32 info)
            : base(status, info)
        {
        }
        /// <summary>
        /// Constructor for TdScdmaResponseSubBlock.
        /// </summary>
        /// <param name="rfBand"></param>
        /// <param name="channel"></param>
        public TdScdmaResponseSubBlock(TdScdmaBand rfBand, UInt16 channel)
        {
            // Plain setters with no range checks; any band or channel value is stored.
            this.RFBand = rfBand;
            this.Channel = channel;
        }

        /// <summary>
        /// Gets or Sets the rf band of response SubBlocks of the type tdscdma.
        /// </summary>
        public TdScdmaBand RFBand
	    {
            get { return rfBand; }
            set { rfBand = value; }
	    }

        /// <summary>
        /// Gets or Sets the channel number of response SubBlocks of the type tdscdma.
        /// </summary>
        public UInt16 Channel
        {
            get { return channel; }
            set { channel = value; }
        }
    }
}
