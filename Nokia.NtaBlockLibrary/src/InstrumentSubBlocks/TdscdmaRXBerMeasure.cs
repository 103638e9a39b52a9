using System;
using Nokia.NtaBlockLibrary.UISupport;
using System.ComponentModel;


namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    /// <summary>
    /// This Class defines the extension for TdscdmaRXBerMeasure.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class TdscdmaRXBerMeasure : InstrumentExtension
    {
        /// <summary>
        /// The default of 100 lies inside the range the setter enforces, so a new object is valid
        /// without any assignment.
        /// </summary>
        private uint numberOfTransBlock = 100;

        /// <summary>
        /// The type of the extension
        /// </summary>
        [PropertyOrder(0)]
        public override InstrumentExtensionType InstrumentExtentionType
        {
            // Fixed per class; it identifies this extension as the TD-SCDMA RX BER measurement.
            get { return InstrumentExtensionType.TdscdmaRXBerMeasure; }
        }

        /// <summary>
        /// Gets or Sets the BlockSlot.
        /// </summary>
		[PropertyOrder(1)]
        [Description("(not in use – for future purpose) \r\nUsed to identify which slots of the signal should be measured\r \n")]
        public string BlockSlot
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the number of transfer blocks for BER calculation.
        /// </summary>
        [PropertyOrder(2)]
        [Description("Maximum amount of transport blocks for BER Calculation\r\n\nValid range: [1; 50000]")]
        public uint NumberOfTransBlock
        {
            // Zero is rejected, so a BER calculation always covers at least one transport block.
            get
            {
                return numberOfTransBlock;
            }
            set
            {
                // The bounds are inclusive: 1 and 50000 are accepted, while 0 and 50001 throw. The
                // stored value stays unchanged when the check fails.
                uint min = 1;
                uint max = 50000;

                if (value < min || value > max)
                {
                    throw new ArgumentOutOfRangeException(string.Format("Range check: value={0} outside allowable range ({1}, {2})", value, min, max));
                }
                numberOfTransBlock = value;
            }
        }

        /// <summary>
        /// Gets or Sets the BER.
        /// </summary>
        [Browsable(false)]
        [Description("Bit Error Rate")]
        public double BER
        {
            // This is a result field. It is hidden from the grid and filled after the measurement,
            // not edited.
            get; set;
        }       
    }


    /// <summary>
    /// This Class defines the extension for TdscdmaRXLevelMeasure.
    /// </summary>
    public class TdscdmaRXLevelMeasure : InstrumentExtension
    {

        /// <summary>
        /// The type of the extension
        /// </summary>
        [PropertyOrder(0)]
        public override InstrumentExtensionType InstrumentExtentionType
        {
            // Fixed per class; it identifies this extension as the TD-SCDMA RX level measurement.
            get { return InstrumentExtensionType.TdscdmaRXLevelMeasure; }
        }

        /// <summary>
        /// Gets or Sets the BlockSlot.
        /// </summary>
		[PropertyOrder(1)]
        [Description("(not in use – for future purpose) \r\nUsed to identify which slots of the signal should be measured\r \n")]
        public string BlockSlot
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the RXLevel.
        /// </summary>
        [Browsable(false)]
        [Description("Cell Power, reported RXLevel")]
        public double RXLevel
        {
            // This is a result field. It is hidden from the grid and carries the reported cell
            // power.
            get;set;
        }

    }
}
