using System;
using System.Linq;
using Nokia.NtaBlockLibrary.UISupport;
using System.Xml.Serialization;


namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// This class defines the response to the RF LTE FDD based parameters.
    /// </summary>
    public sealed class LtefddRXBlerResponse : LteResponseSubBlock
    {
        /// <summary>
        /// The value is stored exactly as read from the phone, with no scaling or range check.
        /// </summary>
        private Int16 ber;

        /// <summary>
        /// Constructor for LtefddRXBlerResponse.
        /// </summary>
        public LtefddRXBlerResponse()
            : base()
        {
        }
        /// <summary>
        /// Constructor for LtefddRXBlerResponse.
        /// </summary>
        public LtefddRXBlerResponse(Int32 status, Int32 info)
            : base(status, info) { }
		/// <summary>
		/// Constructor for LtefddRXBlerResponse.
		/// </summary>
		public LtefddRXBlerResponse(LteBand rfBand, UInt16 channel, Int16 ber)
			: base(rfBand, channel)
        {
            // Band and channel are set by the base constructor before the BER is assigned.
            this.Ber = ber;
        }

        /// <summary>
        /// Gets or Sets the subblock type of the response.
        /// </summary>
        public override SubBlockType SubBlockType
        {
            // Fixed per class; it identifies this response type.
            get { return SubBlockType.LtefddRXBlerResponse; }
        }

        /// <summary>
        /// Gets or Sets the ber value read from the phone.
        /// </summary>
        public Int16 Ber
        {
            get
            {
                return ber;
            }
            set { ber = value; }
        }
    }
}
