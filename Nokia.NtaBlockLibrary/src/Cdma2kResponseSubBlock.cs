/*
 * Abstract base for CDMA2000 response sub-blocks. It adds an RF band and a channel string to the
 * status and info that ResponseSubBlock carries. Wrapper code uses the status/info constructor,
 * binary deserialization uses the SerializationInfo constructor, and the band/channel constructor
 * fills the two local fields. Neither field is validated.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
    [Serializable()]
    [TypeConverter(typeof(PropertySorter))]
    public abstract class Cdma2kResponseSubBlock : ResponseSubBlock
    {
        /// <summary>
        /// Standard constructor
        /// </summary>
        public Cdma2kResponseSubBlock()
            : base()
        {
        }

        /// <summary>
        /// Constructor for use only inside generated wrapper classes.
        /// </summary>
        /// <param name="status"></param>
        /// <param name="info"></param>
        protected Cdma2kResponseSubBlock( int status, int info )
            : base( status, info )
        {
        }

        /// <summary>
        /// Only forwards to the base constructor; it reads nothing of its own, so rfBand and
        /// channel are not restored here.
        /// </summary>
        protected Cdma2kResponseSubBlock(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="rfBand"></param>
        /// <param name="channel"></param>
        public Cdma2kResponseSubBlock( Cdma2kBand rfBand, string channel )
             : base()
        {
            // This constructor chains to the parameterless base, so status and info keep whatever
            // defaults the base sets.
            this.RFBand = rfBand;
            this.Channel = channel;
        }

        [NonSerialized()]
        Cdma2kBand rfBand;

        /// <summary>
        /// The order of 10 places RFBand after Channel, which is 2, in this type's sorted property
        /// list; CdmaSubBlock uses 1 and 2 instead.
        /// </summary>
        [PropertyOrder(10)]
        [Description("Band" +
            "\r\n\nCDMA2K_0: 800 MHz cellular band\r\nCDMA2K_1: 1.8 to 2.0 GHz PCS band\r\n" +
            "CDMA2K_2: 872 to 960 MHz TACS band\r\nCDMA2K_3: 832 to 925 MHz JTACS band\r\n" +
            "CDMA2K_4: 1.75 to 1.87 GHz Korean PCS band\r\nCDMA2K_5: 450 MHz NMT band\r\n" +
            "CDMA2K_6: 2 GHz IMT-2000 band\r\nCDMA2K_7: 700 MHz band\r\nCDMA2K_8: 1800 MHz band\r\n" +
            "CDMA2K_9: 900 MHz band\r\nCDMA2K_10: Secondary 800 MHz band\r\n" +
            "CDMA2K_11: 400 MHz European PAMR band\r\nCDMA2K_12: 800 MHz PAMR band\r\n" +
            "CDMA2K_13: 2.5 GHz IMT-2000 Extension Band\r\nCDMA2K_14: US PCS 1.9GHz Band\r\n" +
            "CDMA2K_15: AWS Band\r\nCDMA2K_16: US 2.5GHz Band\r\nCDMA2K_18: 700MHz Public Safety Band\r\n" +
            "CDMA2K_19: Lower 700MHz Band\r\nCDMA2K_20: L-Band\r\nCDMA2K_21: S-Band\r\n")]
        public Cdma2kBand RFBand
        {
            get { return this.rfBand; }
            set { this.rfBand = value; }
        }

        /// <summary>
        /// Kept as free text; nothing here parses or checks it, and null is stored as given.
        /// </summary>
        private string channel;

        [PropertyOrder(2)]
        [Description( "Channel" +
            "\r\n\nChannel number, definition per 3GPP UARFCN" )]
        public string Channel
        {
            get { return this.channel; }
            set { this.channel = value; }
        }
    }
}
