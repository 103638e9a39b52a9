/*
 * Holds the filter type and bandwidth for a TX power filter extension, and exposes them as
 * ordered, described properties for a property grid and as numeric XML enum values. FilterType is
 * stored without checks. The BandWidth setter tests each requested bandwidth against the filter
 * type already held and throws NotSupportedException on any mismatch. Callers must therefore
 * assign FilterType before BandWidth; the defaults, Bandpass and 10 MHz, already form an accepted
 * pair.
 */
using System;
using Nokia.NtaBlockLibrary.UISupport;
using System.ComponentModel;
using System.Xml.Serialization;


namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    /// <summary>
    /// This Class defines the object that defines the filter type.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class InstrumentSetupTxPowerFilter : InstrumentExtension
    {
        /// <summary>
        /// Defaults to Bandpass, the zero value of EnumFilterType, which is the filter that the
        /// default 10 MHz bandwidth requires.
        /// </summary>
        private EnumFilterType filterType;
        /// <summary>
        /// Starts at 10 MHz, so a newly built object holds an accepted pair without the BandWidth
        /// setter ever running.
        /// </summary>
        private EnumBandWidth bandWidth = EnumBandWidth._10MHz;
        #region Subclass

        /// <summary>
        /// Defines the Supported TX Power Filter BandWidth.
        /// </summary>
        public enum EnumBandWidth : UInt16
        {
            /// <summary>
            /// 1 MHz
            /// </summary>
            [Description("1 MHz")]
            [XmlEnum("0")]
            _1MHz = 0,

            /// <summary>
            /// 1.2288 MHz
            /// </summary>
            [Description("1.2288 MHz")]
            [XmlEnum("1")]
            _12288MHz = 1,

            /// <summary>
            /// 1.28 MHz
            /// </summary>
            [Description("1.28 MHz")]
            [XmlEnum("2")]
            _128MHz = 2,

            /// <summary>
            /// 1.4 MHz
            /// </summary>
            [Description("1.4 MHz")]
            [XmlEnum("3")]
            _14MHz = 3,

            /// <summary>
            /// 2MHz
            /// </summary>
            [Description("2 MHz")]
            [XmlEnum("4")]
            _2MHz = 4,

            /// <summary>
            /// 3MHz
            /// </summary>
            [Description("3 MHz")]
            [XmlEnum("5")]
            _3MHz = 5,

            /// <summary>
            /// 3.84 MHz
            /// </summary>
            [Description("3.84 MHz")]
            [XmlEnum("6")]
            _384MHz = 6,

            /// <summary>
            /// 5MHz
            /// </summary>
            [Description("5 MHz")]
            [XmlEnum("7")]
            _5MHz = 7,

            /// <summary>
            /// 10MHz
            /// </summary>
            [Description("10 MHz")]
            [XmlEnum("8")]
            _10MHz = 8,

            /// <summary>
            /// 15MHz
            /// </summary>
            [Description("15 MHz")]
            [XmlEnum("9")]
            _15MHz = 9,

            /// <summary>
            /// 20MHz
            /// </summary>
            [Description("20 MHz")]
            [XmlEnum("10")]
            _20MHz = 10,

            /// <summary>
            /// 40MHz
            /// </summary>
            [Description("40 MHz")]
            [XmlEnum("11")]
            _40MHz = 11,


        }

        /// <summary>
        /// Defines the Supported Filter Type.
        /// </summary>
        public enum EnumFilterType : ushort
        {
            /// <summary>
            /// Bandpass
            /// </summary>
            [XmlEnum("0")]
            Bandpass = 0,
            /// <summary>
            /// Gauss
            /// </summary>
            [XmlEnum("1")]
            Gauss = 1,
            /// <summary>
            /// Wcdma
            /// </summary>
            [XmlEnum("2")]
            Wcdma = 2,
            /// <summary>
            /// TD_SCDMA
            /// </summary>
            [XmlEnum("3")]
            TDSCDMA = 3,
            /// <summary>
            /// CDMA 
            /// </summary>
            [XmlEnum("4")]
            CDMA = 4,

        }
        #endregion

        /// <summary>
        /// The type of the extension
        /// </summary>
        [PropertyOrder(0)]
        public override InstrumentExtensionType InstrumentExtentionType
        {
            // A fixed tag for this extension kind; with no setter, it cannot differ between
            // instances.
            get { return InstrumentExtensionType.InstrumentSetupTxPowerFilter; }
        }

        /// <summary>
        /// Gets or Sets the Filter Type.
        /// </summary>
        [PropertyOrder(1)]
        [Description("Filter type")]
        public EnumFilterType FilterType
        {
            get
            {
                return filterType;
            }
            // Stores the value with no check; the pairing with bandWidth is tested only when
            // BandWidth is assigned.
            set { filterType = value; }
        }

        /// <summary>
        /// Gets or Sets the Bandwidth.
        /// </summary>
        [PropertyOrder(2)]
        [TypeConverter(typeof(UISupport.EnumDisplayNameEditor))]
        [Description("Bandwidth")]
        public EnumBandWidth BandWidth
        {
            get
            {
                return bandWidth;
            }
            // Every check runs before the store at the end, so a rejected value leaves the
            // previous bandwidth in place.
            set
            {
                switch (value)
                {
                    // 1 MHz pairs only with Gauss. For example, setting _1MHz while FilterType is
                    // Bandpass throws, and bandWidth stays at _10MHz.
                    case EnumBandWidth._1MHz:
                        if(FilterType!=EnumFilterType.Gauss)
                            throw new NotSupportedException(string.Format("You can select only Gauss filter with selected BandWidth. Current Filter Type : {0}", FilterType.ToString()));
                            
                        break;
                    // Each of the next three cases ties one bandwidth to one filter: 1.2288 MHz to
                    // CDMA, 1.28 MHz to TDSCDMA and 3.84 MHz to Wcdma.
                    case EnumBandWidth._12288MHz:
                         if(FilterType!=EnumFilterType.CDMA)
                            throw new NotSupportedException(string.Format("You can select only CDMA filter with selected BandWidth. Current Filter Type : {0}", FilterType.ToString()));
                        break;
                    case EnumBandWidth._128MHz:
                        if (FilterType != EnumFilterType.TDSCDMA)
                            throw new NotSupportedException(string.Format("You can select only TDSCDMA filter with selected BandWidth. Current Filter Type : {0}", FilterType.ToString()));
                        break;
                    case EnumBandWidth._384MHz:
                        if (FilterType != EnumFilterType.Wcdma)
                            throw new NotSupportedException(string.Format("You can select only Wcdma filter with selected BandWidth. Current Filter Type : {0}", FilterType.ToString()));
                        break;

                    // These labels fall through to a single Bandpass check that covers every
                    // remaining named bandwidth from 1.4 MHz to 40 MHz, except 3.84 MHz.
                    case EnumBandWidth._2MHz:
                    case EnumBandWidth._14MHz:
                    case EnumBandWidth._3MHz:
                    case EnumBandWidth._5MHz:
                    case EnumBandWidth._10MHz:
                    case EnumBandWidth._15MHz:
                    case EnumBandWidth._20MHz:
                    case EnumBandWidth._40MHz:
                        if (FilterType != EnumFilterType.Bandpass)
                            throw new NotSupportedException(string.Format("You can select only BandPass filter with selected BandWidth. Current Filter Type : {0}", FilterType.ToString()));
                           break;
                    // Reached only by numbers outside the named members, such as a value of 12
                    // cast to EnumBandWidth, which is rejected whatever the filter type.
                    default:
                        throw new NotSupportedException(string.Format("Select BandWidth not supported. Current Bandwidth : {0}", value.ToString()));
                }
                // Reached only when the bandwidth matched its required filter type.
                bandWidth = value;
            }
        }

     }
}
