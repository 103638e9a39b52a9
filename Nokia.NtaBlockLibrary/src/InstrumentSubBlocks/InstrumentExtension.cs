/*
 * Declares the abstract base for instrument extensions, each of which reports its own
 * InstrumentExtensionType. The XmlInclude list registers the concrete subclasses so that
 * XmlSerializer can write and read them through base-typed members. Two of those subclasses, for
 * CDMA2000 frame error rate and receive level, are defined here. Each one holds range-checked
 * settings plus result properties that are hidden from the property grid and start at zero.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Nokia.NtaBlockLibrary.UISupport;
using Nokia.NtaBlockLibrary.InstrumentSubBlocks.Inofficial;

namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    // XmlSerializer needs every concrete subclass listed here to handle InstrumentExtension-typed
    // members; a subclass left off fails at runtime when serialized.
    [XmlInclude(typeof(InstrumentIgnore))]
    [XmlInclude(typeof(InstrumentOnly))]
    [XmlInclude(typeof(InstrumentRetrigger))]
    [XmlInclude(typeof(InstrumentSetTriggerMode))]
    [XmlInclude(typeof(InstrumentSetupTxPowerFilter))]
    //
    [XmlInclude(typeof(FftTXAnalyser))]
    [XmlInclude(typeof(Route))]
    [XmlInclude(typeof(RXArbFile))]
    [XmlInclude(typeof(RXCW))]
    [XmlInclude(typeof(TXPolarMeasure))]
    [XmlInclude(typeof(TXPowerMeasure))]
    //
    [XmlInclude(typeof(GsmRXLevelMeasure))]
    [XmlInclude(typeof(GsmRXLoopBERMeasure))]
    [XmlInclude(typeof(GsmRXLoopBLERMeasure))]
    [XmlInclude(typeof(GsmTXEvmMeasure))]
    [XmlInclude(typeof(GsmTXOrfsMeasure))]
    [XmlInclude(typeof(GsmTXPferMeasure))]
    [XmlInclude(typeof(GsmTXPvtMeasure))]
    //
    [XmlInclude(typeof(WcdmaRXLevelMeasure))]
    [XmlInclude(typeof(WcdmaRXLoopBERMeasure))]
    [XmlInclude(typeof(WcdmaTXAclrMeasure))]
    [XmlInclude(typeof(WcdmaTXEvmMeasure))]
    [XmlInclude(typeof(WcdmaTXILPCMeasure))]
    [XmlInclude(typeof(WcdmaTXObwMeasure))]
    [XmlInclude(typeof(WcdmaTXOutputPowerMeasure))]
    [XmlInclude(typeof(WcdmaTXSemMeasure))]
    //
    [XmlInclude(typeof(TdscdmaTXAclrMeasure))]
    [XmlInclude(typeof(TdscdmaTXEvmMeasure))]
    [XmlInclude(typeof(TdscdmaTXObwMeasure))]
    [XmlInclude(typeof(TdscdmaTXSemMeasure))]
    [XmlInclude(typeof(TdscdmaTXTimeMaskMeasure))]
    //
    [XmlInclude(typeof(LteRXLevelMeasure))]
    [XmlInclude(typeof(LteRXThroughputMeasure))]
    [XmlInclude(typeof(LteTXAclrMeasure))]
    [XmlInclude(typeof(LteTXEvmMeasure))]
    [XmlInclude(typeof(LteTXObwMeasure))]
    [XmlInclude(typeof(LteTXSemMeasure))]
    [XmlInclude(typeof(LteTXTimeMaskMeasure))]
    //
    [XmlInclude(typeof(Cdma2kTXAcprMeasure))]
    [XmlInclude(typeof(Cdma2kTXEvmMeasure))]
    [XmlInclude(typeof(Cdma2kTXObwMeasure))]
    [XmlInclude(typeof(Cdma2kRXFerMeasure))]
    [XmlInclude(typeof(Cdma2kRXLevelMeasure))]
    //
    [XmlInclude(typeof(TdscdmaRXBerMeasure))]
    [XmlInclude(typeof(TdscdmaRXLevelMeasure))]
    [XmlInclude(typeof(TdscdmaTXCLPCMeasure))]
    //
    [XmlInclude(typeof(AudioCWSignal))]
    [XmlInclude(typeof(AudioThdMeasure))]
    /// <summary>
    /// Base class for Instrument extensions
    /// </summary>
    public abstract class InstrumentExtension
    {
        /// <summary>
        /// Get the Instrument extension type
        /// </summary>
        public abstract InstrumentExtensionType InstrumentExtentionType { get; }
    }
}

namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
        /// <summary>
        /// FER measurement extension: NumberOfFrames and ConfidenceFerLimit are inputs checked in
        /// their setters, and FER holds the result.
        /// </summary>
        [TypeConverter(typeof(PropertySorter))]
        public class Cdma2kRXFerMeasure : InstrumentExtension
        {
            [PropertyOrder(0)]
            public override InstrumentExtensionType InstrumentExtentionType
            {
                get { return InstrumentExtensionType.Cdma2kRXFerMeasure; }
            }

            /// <summary>
            /// The default of 1000 lies inside the 200 to 10000 range that the setter enforces.
            /// </summary>
            private uint numberOfFrames = 1000;

            [PropertyOrder(1)]
            [Description("(not in use – for future purpose) " + 
                "\r\nUsed to identify which slots of the signal should be measured\r " + 
                "\n")]
            public String BlockSlot { set; get;}

            [PropertyOrder(2)]
            [Description("Defines the max amount of subframe for the Throughput calculation " +
                "\r\nRange: [200;10000]")]
            public uint NumberOfFrames
            {
                get { return this.numberOfFrames; }
                set
                {
                    // Inclusive bounds: 200 and 10000 are accepted, 199 or 10001 throw
                    // NotSupportedException, and the stored value stays unchanged.
                    if (value < 200 || value > 10000)
                    {
                        throw new NotSupportedException("NumberOfBits needs to be in range of 200 to 10000.");
                    }
                    this.numberOfFrames = value;
                }
            }

            /// <summary>
            /// The default of 0.50 is a percentage and lies inside the setter's 0 to 50 range.
            /// </summary>
            private double ferLimit = 0.50;

            [PropertyOrder(3)]
            [Description("Define the error rate[%] for a confidence FLER measurement")]
            public Double ConfidenceFerLimit 
            {
                get {return this.ferLimit; } 
                set 
                { 
                    const Double InstrumentSubBlock_FER_Min = 0;
                    const Double InstrumentSubBlock_FER_Max = 50;
                    // The bounds are inclusive, so 50 is stored and 50.1 throws
                    // ArgumentOutOfRangeException. NaN fails both comparisons, so it is stored.
                    if ( ( value < InstrumentSubBlock_FER_Min ) || ( value > InstrumentSubBlock_FER_Max ) )
                    {
                        throw new ArgumentOutOfRangeException(String.Format(
                            "Range check: value={0} outside allowable range ({1}, {2})", value, InstrumentSubBlock_FER_Min, InstrumentSubBlock_FER_Max ));
                    }
                    else
                    {
                        this.ferLimit = value; 
                    }
                } 
            }

            /// <summary>
            /// Result property: Browsable(false) keeps it out of the property grid, and it holds 0
            /// until something assigns it.
            /// </summary>
            [Browsable(false)]
            public uint FER
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Receive level extension: it has no checked settings, only BlockSlot and the hidden
        /// RXLevel result.
        /// </summary>
        [TypeConverter(typeof(PropertySorter))]
        public class Cdma2kRXLevelMeasure : InstrumentExtension
        {
            [PropertyOrder(0)]
            public override InstrumentExtensionType InstrumentExtentionType
            {
                get { return InstrumentExtensionType.Cdma2kRXLevelMeasure; }
            }

            [PropertyOrder(1)]
            [Description("(not in use – for future purpose) " + 
            "\r\nUsed to identify which slots of the signal should be measured\r " +
            "\n" )]
            public String BlockSlot {set; get;}

            /// <summary>
            /// Hidden from the property grid like FER; it reads 0.0 until it is set.
            /// </summary>
            [Browsable(false)]
            public double RXLevel
            {
                get;
                set;
            }
        }
}
