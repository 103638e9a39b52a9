using System;
using Nokia.NtaBlockLibrary.UISupport;


namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// This class defines TdScdmaRXBer subblock response.
    /// </summary>
    public sealed class TdScdmaRXBerResponse : TdScdmaResponseSubBlock
    {
        /// <summary>
        /// The value is stored exactly as read from the phone, with no scaling or range check.
        /// </summary>
        private Int16 ber;

        /// <summary>
        /// Constructor for TdScdmaRXBerResponse.
        /// </summary>
        public TdScdmaRXBerResponse()
            : base()
        {

        }

        /// <summary>
        /// Status and info are accepted here but not passed on; only band and channel reach the
        /// base constructor.
        /// </summary>
        private TdScdmaRXBerResponse(Int32 status, Int32 info, TdScdmaBand band, UInt16 channel)
            : base(band, channel)
        {
        }
         /// <summary>
         /// Constructor for TdScdmaRXBerResponse.
         /// </summary>
        public TdScdmaRXBerResponse(Int32 status, Int32 info)
			: base(status, info)
        {

        }
		/// <summary>
		/// Constructor for TdScdmaRXBerResponse.
		/// </summary>
		public TdScdmaRXBerResponse(TdScdmaBand band, UInt16 channel, Int16 ber)
			: base(band, channel)
        {
            // Band and channel are set by the base constructor before the BER is assigned.
            this.Ber = ber;
        }

        /// <summary>
        /// Gets or Sets the subblock type.
        /// </summary>
        public override SubBlockType SubBlockType
        {
            get
            {
                // Fixed per class; it identifies this response type.
                return SubBlockType.TdScdmaRXBerResponse;
            }
        }

        /// <summary>
        /// Gets or Sets the Ber value.
        /// </summary>
        public Int16 Ber
        {
            get
            {
                return ber;
            }
            set
            {
                ber = value;
            }
        }

    }
}
