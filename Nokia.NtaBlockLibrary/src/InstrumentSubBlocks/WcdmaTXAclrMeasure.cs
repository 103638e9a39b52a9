/*
 * Describes a WCDMA transmit adjacent channel leakage measurement attached as an instrument
 * extension. Browsable inputs choose which slot to measure, how many steps follow and where
 * measuring starts. Two hidden properties carry the carrier power and the ACLR results.
 */
using System;
using System.Linq;
using System.ComponentModel;

namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    /// <summary>
    /// Wcdma Tx Adjacent Channel Leakage Power measurement.
    /// </summary>
    [TypeConverter(typeof(UISupport.PropertySorter))]
    public class WcdmaTXAclrMeasure : InstrumentExtension
    {
        /// <summary>
        /// See base class DocInfo 
        /// </summary>
        [UISupport.PropertyOrder(0)]
        public override Nokia.NtaBlockLibrary.InstrumentExtensionType InstrumentExtentionType
        {
            get { return Nokia.NtaBlockLibrary.InstrumentExtensionType.WcdmaTXAclrMeasure; }
        }

        [Description("Used to identify which slots of the signal should be measured or if the measurement "
            +"is on multiple sub blocks. \r \nIf not defined the template of the first burst in the frame is measured"),
        UISupport.PropertyOrder(1)]
        public string BlockSlot { get; set; }

        [Description("Consequently measured steps."), UISupport.PropertyOrder(2)]
        public uint NoOfFollowingSteps { get; set; }

        [Description("Currently not supported. Derived from StepDuration from the Sub block it attached to. "+
            "Duration in 3.84MHz clock ticks."), UISupport.PropertyOrder(3)]
        public UInt16 MeasurementDuration { get; set; }

        /// <summary>
        /// One tick is 1/3,840,000 s, so 3840 ticks is 1 ms, and the UInt16 maximum of 65535 ticks
        /// is about 17.07 ms.
        /// </summary>
        [Description("Measurement start offset in 3.84 MHz clock ticks."), UISupport.PropertyOrder(4)]
        public UInt16 MeasurementOffset { get; set; }

        [Browsable(false)]
		public double ACLR_Carrier_Pwr { get; set; }

        /// <summary>
        /// A jagged array that stays null until results are assigned, and its rows may differ in
        /// length.
        /// </summary>
        [Browsable(false)]
		public double[][] ACLR { get; set; }
    }
}
