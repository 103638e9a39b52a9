using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// PropertySorter orders this sub-block's properties in property grids by their PropertyOrder
    /// values, so SubBlockType at 0 comes before Duration at 3 and ConfigPattern at 4.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    [Serializable]
    public sealed class LtefddTXAlignRequest : LtefddSubBlock, ISerializable
    {
        /// <summary>
        /// Binary deserialization: SubBlock restores the fields.
        /// </summary>
        private LtefddTXAlignRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// durarion of measurement specially needed for CW 
        /// Valid Range: [0.001 ms,25ms]
        /// Valid Steps: 1µs
        /// </summary>
        private ushort duration;

        /// <summary>
        /// Raw 16-bit calibration pattern. It is passed through as given and never interpreted
        /// here.
        /// </summary>
        private ushort configPattern;

        #region Constructors

        /// <summary>
        /// Leaves Duration and ConfigPattern at zero. Callers set them through the properties
        /// before use.
        /// </summary>
        public LtefddTXAlignRequest()
            : base()
        {
        }

        /// <summary>
        /// Sets only band and channel, so duration and pattern stay zero.
        /// </summary>
        private LtefddTXAlignRequest(
           LteBand rfBand,
           string channel)
            : base(rfBand, channel)
        {
        }

        /// <summary>
        /// Both values go through the property setters, which store any ushort without a range
        /// check. For example, 25 ms at 1 µs per unit is 25000, and 0.001 ms is 1.
        /// </summary>
        public LtefddTXAlignRequest(
            LteBand rfBand,
            string channel,
            ushort duration,
            ushort configPattern)
            : base(rfBand, channel)
        {
            // Duration counts whole microseconds, so the ushort ceiling of 65535 (about 65.5 ms)
            // lies above the 25 ms limit, and larger values are not rejected.
            Duration = duration;
            ConfigPattern = configPattern;
        }

        #endregion Constructors

        [PropertyOrder(0)]
        public override SubBlockType SubBlockType
        {
            get
            {
                // Fixed type tag that tells this LTE FDD alignment request apart from other
                // sub-blocks that share the base class.
                return SubBlockType.LtefddTXAlignRequest;
            }
        }

        /// <summary>
        /// Duration for which measurement is to be made
        /// Duration in multiple of N * 1 µs
        /// Valid Range: [0.001;25]ms
        /// Resolution: 1 µs/bit
        /// </summary>
        [PropertyOrder(3), Description("Duration for which measurement is to be made\r\n\n" +
            "Duration in multiple of N * 1 µs\r\n\n" +
            "Valid Range: [0.001;25]ms\r\n\n" +
            "Resolution: 1 µs/bit\r\n")]
        public ushort Duration
        {
            get { return this.duration; }
            // Stores the value unchanged, with no check against the [0.001;25] ms range.
            set { this.duration = value; }
        }

        /// <summary>
        /// Calibration bit pattern ,vendor specified calibrations, can include
        /// self calibrations
        /// </summary>
        [PropertyOrder(4), Description("Calibration bit pattern ,vendor specified calibrations, can include self calibrations")]
        public ushort ConfigPattern
        {
            get { return this.configPattern; }
            set { this.configPattern = value; }
        }
    }

    #region TX Align Request

    /// <summary>
    /// Cdma2kTXAlignRequest sub-block used to configure measurement
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public sealed class Cdma2kTXAlignRequest : CdmaSubBlock
    {
        #region Private Fields

        /// <summary>
        /// Counts 1.2288 MHz clock ticks, not microseconds. For example, 1228 ticks is about 0.999
        /// ms, and the ushort maximum of 65535 ticks is about 53.3 ms.
        /// </summary>
        private ushort duration;

        /// <summary>
        /// Carries the same kind of calibration bit pattern as the LTE request. It is kept as an
        /// opaque 16-bit value.
        /// </summary>
        private ushort configPattern;

        #endregion Private Fields

        #region Constructors

        public Cdma2kTXAlignRequest()
            : base()
        {
        }

        private Cdma2kTXAlignRequest(
           Cdma2kBand rfBand,
           string channel)
            : base(rfBand, channel)
        {
        }

       /// <summary>
       /// Same field order as the LTE request, but Duration here is read in CDMA clock ticks rather
       /// than microseconds.
       /// </summary>
       public Cdma2kTXAlignRequest(
            Cdma2kBand rfBand,
            string channel,
            ushort duration,
            ushort configPattern)
            : base(rfBand, channel)
        {
            Duration = duration;
            ConfigPattern = configPattern;
        }

        #endregion Constructors

        #region Public Properties

        [PropertyOrder(0)]
        public override SubBlockType SubBlockType
        {
            get
            {
                // CDMA2000 counterpart of the LTE alignment request tag. Only this value and the
                // duration unit set the two request classes apart.
                return SubBlockType.Cdma2kTXAlignRequest;
            }
        }

        /// <summary>
        /// Duration for which measurement is to be made
        /// Unit of measure: Duration in 1.2288 MHz Clock ticks
        /// </summary>
        [PropertyOrder(3), Description("Duration for which measurement is to be made\r\n\n" +
            "Unit of measure: Duration in 1.2288 MHz Clock ticks\r\n")]
        public ushort Duration
        {
            get { return this.duration; }
            // Stores the tick count unchanged. No conversion to time is done in this class.
            set { this.duration = value; }
        }

        /// <summary>
        /// Calibration bit pattern,vendor specified calibrations, can include
        /// self calibrations
        /// </summary>
        [PropertyOrder(4), Description("Calibration bit pattern ,vendor specified calibrations, can include self calibrations")]
        public ushort ConfigPattern
        {
            get { return this.configPattern; }
            set { this.configPattern = value; }
        }
        #endregion Public Properties     
    }

    #endregion TX Align Request

    /// <summary>
    /// Adds no fields of its own. The band, channel, status and info values live in
    /// Cdma2kResponseSubBlock, and this class only supplies the DAC response type tag.
    /// </summary>
    public sealed class Cdma2kTXDacResponse : Cdma2kResponseSubBlock
    {
        #region Constructors

        public Cdma2kTXDacResponse()
            : base()
        {
        }

        public Cdma2kTXDacResponse(
          Cdma2kBand rfBand,
          string channel)
            : base(rfBand, channel)
        {
        }

        /// <summary>
        /// Status and info are handed to the base class unchanged. Their meaning is not interpreted
        /// here.
        /// </summary>
        public Cdma2kTXDacResponse(int status, int info)
            : base(status, info)
        {
        }

        #endregion Constructors

        public override SubBlockType SubBlockType
        {
            get
            {
                // Distinguishes this response from the dBm response, which has the same structure.
                return SubBlockType.Cdma2kTXDacResponse;
            }
        }
    }

    /// <summary>
    /// Same structure as the DAC response, differing only in the type tag it reports.
    /// </summary>
    public sealed class Cdma2kTXDbmResponse : Cdma2kResponseSubBlock
    {
        #region Constructors

        public Cdma2kTXDbmResponse()
            : base()
        {
        }

        public Cdma2kTXDbmResponse(
          Cdma2kBand rfBand,
          string channel)
            : base(rfBand, channel)
        {
        }

        /// <summary>
        /// Passes status and info to the base class, as the DAC response does.
        /// </summary>
        public Cdma2kTXDbmResponse(int status, int info)
            : base(status, info)
        {
        }

        #endregion Constructors

        public override SubBlockType SubBlockType
        {
            get
            {
                // The only member that sets this class apart from Cdma2kTXDacResponse.
                return SubBlockType.Cdma2kTXDbmResponse;
            }
        }
    }
}
