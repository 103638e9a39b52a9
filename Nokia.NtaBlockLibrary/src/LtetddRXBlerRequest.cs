using System;
using Nokia.NtaBlockLibrary.UISupport;
using System.ComponentModel;
using Nokia.NtaBlockLibrary.Utility;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// This class defines the parameters of the LTE RFRx Bler.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(PropertySorter))]
    public sealed class LtetddRXBlerRequest : LtetddSubBlock, ISerializable
    {
        /// <summary>
        /// Binary deserialization: SubBlock restores the fields.
        /// </summary>
        private LtetddRXBlerRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }


        #region Members

        private UInt16 duration;
        private UInt16 configPattern;
        private RFSignalPath rfSignalPath;
        private Int16 expectedLevel;
        /// <summary>
        /// The defaults of 10000 bits and sequence 9 are the lowest values the setters accept, so a
        /// default-constructed request passes validation.
        /// </summary>
        private UInt16 amountOfBits = 10000;
        private UInt16 sequence = 9;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for LtetddRXBlerRequest.
        /// </summary>
        public LtetddRXBlerRequest()
        {

        }
        /// <summary>
        /// Constructor for LtetddRXBlerRequest.
        /// </summary>
        /// <param name="rfBand"></param>
        /// <param name="channel"></param>
        private LtetddRXBlerRequest(LteBand rfBand, string channel)
            : base(rfBand, channel)
        { }

        /// <summary>
        /// Constructor for LtetddRXBlerRequest.
        /// </summary>
        /// <param name="rfBand"></param>
        /// <param name="channel"></param>
        /// <param name="rfSignalPath"></param>
        /// <param name="expectedLevel"></param>
        /// <param name="amountOfbits"></param>
        /// <param name="sequence"></param>
        /// <param name="duration"></param>
        /// <param name="configPattern"></param>
        public LtetddRXBlerRequest(LteBand rfBand, string channel, RFSignalPath rfSignalPath, Int16 expectedLevel, UInt16 amountOfbits, UInt16 sequence, UInt16 duration, UInt16 configPattern)
            : base(rfBand, channel)
        {
            // Each value goes through its setter, so invalid bit counts or sequences throw from
            // the constructor. The band and channel were already checked by the base constructor.
            this.RFSignalPath = rfSignalPath;
            this.ExpectedLevel = expectedLevel;
            this.Duration = duration;
            this.ConfigPattern = configPattern;
            this.AmountOfBits = amountOfbits;
            this.Sequence = sequence;
        }

        #endregion

        /// <summary>
        /// Gets or Sets the subBlockType of the block.
        /// </summary>
        [PropertyOrder(0)]
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.LtetddRXBlerRequest; }
        }

        /// <summary>
        /// Gets or Sets the Signal Path parameter.
        /// </summary>
        [PropertyOrder(3)]
        [Description("RF Signal Path\r\n\n0: MainPath\r\n1: DiversityPath")]
        public RFSignalPath RFSignalPath
        {
            get { return rfSignalPath; }
            set
            {
                rfSignalPath = value;
            }
        }
        /// <summary>
        /// Gets or Sets the expected level.
        /// </summary>
        [PropertyOrder(4)]
        [Description("Expected level at the device antenna [dBm]\r\n\n(modem will find AGC setting for expected input level)\r\nInterpreted value = Value (Q8)\r\nAvailable Range: [-128.996 ,127.996] dBm\r\nResolution:  1/256 dBm/bit")]
        [TypeConverter(typeof(Q8dBmTypeConverter))]
        public Int16 ExpectedLevel
        {
            get { return expectedLevel; }
            set
            {
                // The raw Q8 value is stored unchecked; every Int16 falls within the range the
                // description states.
                expectedLevel = value;
            }

        }
        /// <summary>
        /// Gets or Sets the amount of bits.
        /// </summary>
        [PropertyOrder(5)]
        [Description("Available Range: [10000 – 30000] bits")]
        public UInt16 AmountOfBits
        {
            get
            {
                return amountOfBits;
            }
            set
            {
                // The bounds are inclusive: 10000 and 30000 are accepted, while 9999 and 30001
                // throw.
                if (10000 > value || value > 30000)
                {
                    throw new NotSupportedException("Please define the Amounts of Bits between 10000 to 30000.");
                }
                else
                {
                    amountOfBits = value;
                }
            }

        }
        /// <summary>
        /// Gets or Sets sequence. Pre-defined sequences are possible to define.
        /// </summary>
        [PropertyOrder(6)]
        [Description("Pseudorandom binary sequence {9, 11, 15, 16}")]
        public UInt16 Sequence
        {
            get
            {
                return sequence;
            }
            set
            {
                // Only the four listed PRBS orders are allowed; any other value throws and the old
                // sequence is kept.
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
                sequence = value;

            }
        }
        /// <summary>
        /// Gets or Sets the duration.
        /// </summary>
        [PropertyOrder(7)]
        [Description("Duration for which measurement is to be made\r\n\nUnit of measure: Duration in LTE Sub frames (1ms)\r\n")]
        public UInt16 Duration
        {
            get
            {
                return duration;
            }
            set
            {
                // Stored with no range check.
                duration = value;
            }

        }
        /// <summary>
        /// Gets or Sets the configuration pattern.
        /// </summary>
        [PropertyOrder(8)]
        [Description("Calibration bit pattern ,vendor specified calibrations, can include self calibrations")]
        public UInt16 ConfigPattern
        {
            get
            {
                return configPattern;
            }
            set
            {
                configPattern = value;
            }

        }
        /// <summary>
        /// Converts Q8 value to dBm.
        /// </summary>
        /// <returns></returns>
        public double GetExpectedLevelInDbm()
        {
            // The conversion is done on each call, so ExpectedLevel remains the single stored
            // value.
            return NumberConversions.ConvertQ8ToDouble(expectedLevel);
        }
        /// <summary>
        /// Calculates time in ms.
        /// </summary>
        /// <returns></returns>
        public double GetTimeInMilliseconds()
        {
            // Duration counts 1 ms LTE subframes, so a duration of 1000 gives 1000 ms.
            return duration;
        }
    }
}
