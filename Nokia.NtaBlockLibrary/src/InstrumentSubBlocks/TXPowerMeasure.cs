/*
 * Describes a transmit power measurement attached as an instrument extension. It holds an expected
 * level, a block slot selector, an optional measured span and offset within a slot, the unit of
 * those two spans, and an array of measured powers. The constructors form a chain: each shorter
 * one fills its missing arguments with defaults and passes on until the five-argument one. When
 * the unit is Percentage, the two span setters reject any value that would push their sum above
 * 100. That check runs against the unit already stored, so the unit must be set before the spans
 * for it to apply.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    [TypeConverter(typeof(PropertySorter))]
    public class TXPowerMeasure : InstrumentExtension
    {
        #region Constructor

        public TXPowerMeasure()
        { }

        /// <summary>
        /// Assignment order matters: the spans are set while SlotDurationUnit still holds its
        /// default, SubBlock, so their percentage check does not apply during construction; the
        /// unit is stored last.
        /// </summary>
        public TXPowerMeasure(double expectedLevel, string blockSlot, ushort? slotMeasureTime, ushort? slotOffsetTime, 
                                                                        EnumSlotDurationUnit slotDurationUnit)
        {
            ExpectedLevel = expectedLevel;
            BlockSlot = blockSlot;            
            SlotMeasureTime = slotMeasureTime;
            SlotOffsetTime = slotOffsetTime;    
            SlotDurationUnit = slotDurationUnit;
        }

        /// <summary>
        /// Defaults the unit to SubBlock. The shorter overloads below add, in turn, a null offset,
        /// a null measure time and a null block slot, so TXPowerMeasure(-10.0) ends with BlockSlot
        /// null, both spans null and the unit SubBlock.
        /// </summary>
        public TXPowerMeasure(double expectedLevel, string blockSlot, ushort? slotMeasureTime, ushort? slotOffsetTime)
            : this(expectedLevel, blockSlot, slotMeasureTime, slotOffsetTime, EnumSlotDurationUnit.SubBlock) { }

        public TXPowerMeasure(double expectedLevel, string blockSlot, ushort? slotMeasureTime)
            : this(expectedLevel, blockSlot, slotMeasureTime, null) { }

        public TXPowerMeasure(double expectedLevel, string blockSlot)
            : this(expectedLevel, blockSlot, null) { }

        public TXPowerMeasure(double expectedLevel)
            : this(expectedLevel, null) { }

        #endregion

        #region Property
        
        private string blockSlot;
        [Description("Used to identify which slots of the signal should be measured or if the measurement is on multiple sub blocks")]
        [PropertyOrderAttribute(1)]
        public string BlockSlot
        {
            get { return blockSlot; }
            set { blockSlot = value; }
        }

        /// <summary>
        /// Default Value : nan
        /// </summary>
        private double expectedLevel = double.NaN;
        /// <summary>
        /// The backing field defaults to NaN rather than 0, so an unset expected level stays
        /// distinct from a real level of 0.
        /// </summary>
        [PropertyOrderAttribute(2)]
        [Description("Used to determine instrument RX gain setting and trigger level.")]
        public double ExpectedLevel
        {
            get { return expectedLevel; } 
            set { expectedLevel = value;}
        }

        /// <summary>
        /// Default Value : null
        /// </summary>
        private ushort? slotOffsetTime = null;
        [PropertyOrderAttribute(3)]
        [Description("Used to identify parts of the slot not measured. Depending on Sub block type to which the extension is attached." + 
            "\r\nDefine in symbols (GSM), chip(Wcdma, Cdma, Tdscdma) or samples (LTE). Do not set when you are not sure about your doing." +
            "\r\nDefault Values : GSM 49.33 symbols(~182.15μs), WCDMA 0.0375 of step duration," +
            "TDSCDMA 100 μs , LTE FDD 0.1 of Step Duration, LTE TDD 100 μs, CDMA2K 0.25 of step duration")]
        public ushort? SlotOffsetTime
        {
            get
            {
                return slotOffsetTime;
            }
            set
            {
                if (SlotDurationUnit == EnumSlotDurationUnit.Percentage)
                {
                    // This is lifted nullable addition: if either span is null, the sum is null,
                    // the comparison is false and nothing is thrown. With the measure span at 80,
                    // an offset of 20 passes (100) but 30 throws (110). The sum is an int?, so two
                    // large ushort values cannot wrap.
                    if ((value + slotMeasureTime) > 100)
                    {
                        throw new NotSupportedException("Sum of SlotMeasureTime and SlotOffsetTime cannot be more than 100 when SlotDurationUnit is of Percentage type.");
                    }
                }

                slotOffsetTime = value;
            }
        }

        /// <summary>
        /// Default Value : null
        /// </summary>
        private ushort? slotMeasureTime = null;
        [PropertyOrderAttribute(4)]
        [Description("Used to identify parts of slot measured."+
            "Depending on Sub block type to which the extension is attached." +
            "\r\nDefine in symbols (GSM), chip(Wcdma, Cdma, Tdscdma) or samples (LTE). Do not set when you are not sure about your doing." +
            "\r\nDefault Values : GSM 49.33 symbols (~182.15μs), WCDMA 0.925 of step duration, TDSCDMA 500 μs," +
            "LTE FDD 0.8 of StepDuration,LTE TDD 800 μs,CDMA2K 0.5 of step duration")]
        public ushort? SlotMeasureTime
        {
            get
            {
                return slotMeasureTime;
            }
            set
            {
                if (SlotDurationUnit == EnumSlotDurationUnit.Percentage)
                {
                    // Mirrors the offset check with the roles swapped; on a throw, the stored
                    // measure time keeps its previous value.
                    if ((value + slotOffsetTime) > 100)
                    {
                        throw new NotSupportedException("Sum of SlotMeasureTime and SlotOffsetTime cannot be more than 100 when SlotDurationUnit is of Percentage type.");
                    }
                }

                slotMeasureTime = value;
            }
        }

        /// <summary>
        /// SubBlock is the first member and so the default for a new TXPowerMeasure; only
        /// Percentage changes how the span setters behave.
        /// </summary>
        public enum EnumSlotDurationUnit
        {
            SubBlock,
            MicroSecond,
            Percentage
        }
        private EnumSlotDurationUnit slotDurationUnit;

        [PropertyOrderAttribute(5)]
        [Description("Used to select unit of duration (SlotMeasureTime and SlotOffsetTime)" +
            "\r\nIf Sub-Block selected then it will take duration based of the RFSystem type." +
            "\r\nIf Percentage selected then define SlotOffsetTime and SlotMeasureTime in percentage of the one slot.")]
        public EnumSlotDurationUnit SlotDurationUnit
        {
            get
            {
                return slotDurationUnit;
            }
            // Changing the unit does not recheck spans already stored, so switching to Percentage
            // after setting 80 and 30 keeps both.
            set
            {
                slotDurationUnit = value;                    
            }
        }
        #endregion

        /// <summary>
        /// Hidden from the property grid; it starts as an empty array, not null, so reading its
        /// Length works before any result is stored.
        /// </summary>
        [Browsable(false)]
        public double[] Power
        {
            get { return power; }
            set { power = value; }
        }
        double[] power = new double[0];

        /// <summary>
        /// Order 0 lists the extension type first, ahead of BlockSlot at 1.
        /// </summary>
        [PropertyOrder(0)]
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.TXPowerMeasure; }
        }
    }
}
