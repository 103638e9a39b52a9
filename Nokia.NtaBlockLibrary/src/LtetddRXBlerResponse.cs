using System;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// This class defines the response to the RF LTE TDD based parameters.
    /// </summary>
    public sealed class LtetddRXBlerResponse : LteResponseSubBlock
    {

        /// <summary>
        /// The value is stored exactly as read from the phone, with no scaling or range check.
        /// </summary>
        private Int16 ber;

        /// <summary>
        /// Constructor for LtetddRXBlerResponse.
        /// </summary>
        public LtetddRXBlerResponse()
            : base()
        {
        }
        /// <summary>
        /// Constructor for LtetddRXBlerResponse.
        /// </summary>
        public LtetddRXBlerResponse(Int32 status, Int32 info)
            : base(status, info) { }


        /// <summary>
        /// Constructor for LtetddRXBlerResponse.
        /// </summary>
        public LtetddRXBlerResponse(LteBand rfBand, UInt16 channel, Int16 ber)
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
            get { return SubBlockType.LtetddRXBlerResponse; }
        }


        /// <summary>
        /// Raw BER value returned for the TDD request.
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
