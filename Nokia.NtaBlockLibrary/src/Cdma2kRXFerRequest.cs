/*
 * Holds the settings for a CDMA2000 receive frame error rate request: band and channel come from
 * CdmaSubBlock, and this class adds signal path, expected level, bit count, sequence, duration and
 * a calibration pattern. AmountOfBits and Sequence validate in their setters and throw
 * NotSupportedException on bad input. Their field defaults already pass those checks, so an object
 * built by the parameterless constructor is valid. The full constructor assigns through the
 * properties, so the same checks apply there.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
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
    ///   &lt;Cdma2kRXFerRequest&gt;
    ///       &lt;Channel type="string"&gt;UTRA frequency channel&lt;/Channel&gt;
    ///       &lt;RFBand type="Cdma2kBand" &gt;RFBand&lt;/RFBand&gt;
    ///       &lt;RFSignalPath type="RFSignalPath" &gt;RFSignalPath&lt;/RFSignalPath&gt;
    ///       &lt;ExpectedLevel type="short" &gt;ExpectedLevel&lt;/ExpectedLevel&gt;
    ///       &lt;AmountOfBits type="ushort" &gt;AmountOfBits&lt;/AmountOfBits&gt;
    ///       &lt;Sequence type="ushort" &gt;Sequence&lt;/Sequence&gt;
    ///       &lt;Duration type="ushort" &gt;Duration&lt;/Duration&gt;
    ///       &lt;ConfigPattern type="ushort" &gt;ConfigPattern&lt;/ConfigPattern&gt;
    ///   &lt;/Cdma2kRXFerRequest&gt;
    /// </code>
    [TypeConverter(typeof(PropertySorter))]
    public sealed class Cdma2kRXFerRequest : CdmaSubBlock
    {
        /// <summary>
        /// NonSerialized applies only to the duration field below; XmlSerializer ignores this
        /// attribute and works from the public properties.
        /// </summary>
        [NonSerialized()]
        private UInt16 duration;
        private UInt16 configPattern;
        private Int16 expectedLevel;
        private RFSignalPath rfSignalPath;
        /// <summary>
        /// 10000 is the lowest value the AmountOfBits setter accepts, so the default is valid
        /// without the setter ever running.
        /// </summary>
        private UInt16 amountOfBits = 10000;
        /// <summary>
        /// 9 is one of the four values the Sequence setter allows.
        /// </summary>
        private UInt16 sequence = 9;

        /// <summary>
        /// Standard constructor
        /// Required by the Serializer!
        /// </summary>
        public Cdma2kRXFerRequest()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="rfBand"></param>
        /// <param name="channel"></param>
        private Cdma2kRXFerRequest(
                 Cdma2kBand rfBand,
                 string channel )
            : base( rfBand, channel )
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public Cdma2kRXFerRequest(
         Cdma2kBand rfBand,
         string channel,
         RFSignalPath rfSignal,
         Int16 expectedLevel,
         UInt16 amountOfbits,
         UInt16 sequence,
         UInt16 duration,
         UInt16 configPattern)
            : base( rfBand, channel )
        {
            // Because these go through the setters, an out-of-range bit count such as 5000, or a
            // sequence such as 10, makes the constructor throw NotSupportedException.
            this.RFSignalPath = rfSignal;
            this.Duration = duration;
            this.ExpectedLevel = expectedLevel;
            this.ConfigPattern = configPattern;
            this.AmountOfBits = amountOfbits;
            this.Sequence = sequence;
        }

        /// <summary>
        /// Return the SubBlockType
        /// </summary>
        [PropertyOrder(0)]
        public override SubBlockType SubBlockType
        {
            // Fixed per class, so every instance reports the same block type.
            get { return SubBlockType.Cdma2kRXFerRequest; }
        }

        [PropertyOrder(3)]
        [Description( "RF Signal Path" +
         "\r\n\n" +
         "0: MainPath\r\n" +
         "1: DiversityPath" )]
        public RFSignalPath RFSignalPath
        {
            get { return this.rfSignalPath; }
            set { this.rfSignalPath = value; }
        }

        /// <summary>
        /// ExpectedLevel stores the raw Q8 value, where dBm is value / 256; for example -15360
        /// means -60 dBm, and 32767 gives the 127.996 dBm top of the range.
        /// </summary>
        [PropertyOrder(4)]

        [TypeConverter(typeof(Q8dBmTypeConverter))]
        [Description("Expected level at the device antenna [dBm]" +
            "\r\n\n" +
            "(modem will find AGC setting for expected input level)\r\n" +
            "Interpreted value = Value (Q8)\r\n" +
            "Available Range: [-128.996 ,127.996] dBm\r\nResolution:  1/256 dBm/bit")]
        public Int16 ExpectedLevel
        {
            get { return this.expectedLevel; }
            set { this.expectedLevel = value; }
        }

        [PropertyOrder(5)]
        [Description("Available Range: [10000 – 30000] bits")]
        public UInt16 AmountOfBits
        {
            get { return this.amountOfBits; }
            set
            {
                // Both ends are inclusive: 10000 and 30000 are stored, 9999 throws. A rejected
                // value leaves the previous one in place.
                if (value < 10000 || value > 30000)
                {
                    throw new NotSupportedException("Please define the Amounts of Bits between 10000 to 30000.");
                }
                this.amountOfBits = value;
            }
        }

        [PropertyOrder(6)]
        [Description("Pseudorandom binary sequence {9, 11, 15, 16}")]
        public UInt16 Sequence
        {
            get { return this.sequence; }
            set
            {
                // Only 9, 11, 15 and 16 pass; any other value, for example 10, throws before the
                // field is changed.
                switch (value)
                {
                    case 9:
                        break;
                    case 11:
                        break;
                    case 15:
                        break;
                    case 16:
                        break;
                    default:
                        throw new NotSupportedException("Possible values of Sequence is 9, 11, 15 or 16.");
                }
                this.sequence = value;
            }
        }

        /// <summary>
        /// Stored unchecked as a count of chips at 1.2288 MHz; 12288 chips is 10 ms, and the UInt16
        /// maximum of 65535 is about 53.33 ms.
        /// </summary>
        [Description("Specifies the duration of time for which the measurement is to be made" + 
            "\r\n\nUnit of measure: CDMA2K chip time (1/1.2288MHz)\r\nAvailable Range: [0;53.333]ms " +
            "\r\nResolution:   s/bit")] 
        [PropertyOrder(7)]
        public UInt16 Duration
        {
            get { return this.duration; }
            set { this.duration = value; }
        }

        /// <summary>
        /// Passed through with no range check.
        /// </summary>
        [Description( "Calibration bit pattern ," +
                      "vendor specified calibrations, can include self calibrations")]
        [PropertyOrder(8)]
        public UInt16 ConfigPattern
        {
            get { return this.configPattern; }
            set { this.configPattern = value; }
        }
    }
}
