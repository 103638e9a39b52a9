using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// This Block Supports the following XML tags
    /// </summary>
    /// <code>
    ///   //------------------------------
    ///   //-- Suggested XML Modification
    ///   //------------------------------
    ///   &lt;Cdma2kRXFerResponse&gt;
    ///       &lt;Channel type="string"&gt;0&lt;/Channel&gt;
    ///       &lt;RFBand type="Cdma2kBand"&gt;RFBand&lt;/RFBand&gt;
    ///       &lt;Ber type="SInt16"&gt;0&lt;/Ber&gt;
    ///   &lt;/Cdma2kRXFerResponse&gt;
    /// </code>
    [Serializable]
    public sealed class Cdma2kRXFerResponse : Cdma2kResponseSubBlock
    {
        /// <summary>
        /// Standard constructor
        /// </summary>
        public Cdma2kRXFerResponse()
        {
        }

        /// <summary>
        /// Binary deserialization: SubBlock restores the fields.
        /// </summary>
        private Cdma2kRXFerResponse(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Constructor for use only inside generated wrapper classes.
        /// </summary>
        /// <param name="status"></param>
        /// <param name="info"></param>
        public Cdma2kRXFerResponse( int status, int info )
            : base( status, info )
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="rfBand"></param>
        /// <param name="channel"></param>
        public Cdma2kRXFerResponse(Cdma2kBand rfBand, string channel, Int16 ber)
             : base(rfBand, channel)
        {
            // Ber is stored unchecked; band and channel come from the base constructor.
            this.Ber = ber;
        }

        /// <summary>
        /// Return the SubBlockType
        /// </summary>
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.Cdma2kRXFerResponse; }
        }

        /// <summary>
        /// Make a deep copy of this subblock
        /// </summary>
        /// <returns>A copy of the subblock</returns>
        public override object Clone()
        {
            // Copying is left to the base GetClone, so whatever it copies decides how deep the
            // copy goes.
            return base.GetClone();
        }

        /// <summary>
        /// Ber has no attributes, so the property grid shows it without a description or explicit
        /// order.
        /// </summary>
        private Int16 ber;

        public Int16 Ber
        {
            get { return this.ber; }
            set { this.ber = value; }
        }
    }
}
