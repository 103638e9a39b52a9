using System;
using System.ComponentModel;
using Nokia.NtaBlockLibrary.UISupport;


namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    /// <summary>
    /// This Class defines and object that defines the TdscdmaTXCLPCMeasure.
    /// </summary>
    public class TdscdmaTXCLPCMeasure : InstrumentExtension
    {
        /// <summary>
        /// BC is the default test segment when none is chosen.
        /// </summary>
        private TestSegmentList testSegment=TestSegmentList.BC;
        /// <summary>
        /// The type of the extension
        /// </summary>
        [PropertyOrder(0)]
        public override InstrumentExtensionType InstrumentExtentionType
        {
            // Fixed per class; it identifies this extension as the TD-SCDMA closed-loop power
            // control measurement.
            get { return InstrumentExtensionType.TdscdmaTXCLPCMeasure; }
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
        /// Gets or Sets the TestSegment.
        /// </summary>
        [PropertyOrder(2)]
        [Description("Test Segment of CLPC")]
        public TestSegmentList TestSegment
        {
            get { return testSegment; }
            set { testSegment = value; }
        }

        /// <summary>
        /// Gets or Sets the Status.
        /// </summary>
        [Browsable(false)]
        [Description("Overall Pass/Fail for the specified test segment")]
        public Int32 Status
        {
            // Result: overall pass or fail for the chosen segment. This and the following hidden
            // properties are outputs, not settings.
            get; set;
        }

        /// <summary>
        /// Gets or Sets the TestStep1dBMin_B.
        /// </summary>
        [Browsable(false)]
        [Description("Minimum step power change for one TPC request in segment B")]
        public double TestStep1dBMin_B
        {
            // The _B and _C suffixes keep the segment B and segment C results in separate fields.
            get; set;
        }

        /// <summary>
        /// Gets or Sets the TestStep1dBMin_C.
        /// </summary>
        [Browsable(false)]
        [Description("Minimum step power change for one TPC request in segment C")]
        public double TestStep1dBMin_C
        {
            get; set;
        }

        /// <summary>
        /// Gets or Sets the TestStep1dBMax_B.
        /// </summary>
        [Browsable(false)]
        [Description("Maximum step power change for one TPC request in segment B")]
        public double TestStep1dBMax_B
        {
            get; set;
        }
        
        /// <summary>
        /// Gets or Sets the TestStep1dBMax_C.
        /// </summary>
        [Browsable(false)]
        [Description("Maximum step power change for one TPC request in segment C")]
        public double TestStep1dBMax_C
        {
            get; set;
        }

        /// <summary>
        /// Gets or Sets the TestStep10dBMin_B.
        /// </summary>
        [Browsable(false)]
        [Description("Minimum step power change for 10 TPC request in segment B")]
        public double TestStep10dBMin_B
        {
            // The 10dB fields hold results for a run of 10 TPC requests, as opposed to the
            // single-request 1dB fields.
            get; set;
        }

        /// <summary>
        /// Gets or Sets the TestStep10dBMin_C.
        /// </summary>
        [Browsable(false)]
        [Description("Minimum step power change for 10 TPC request in segment C")]
        public double TestStep10dBMin_C
        {
            get; set;
        }

        /// <summary>
        /// Gets or Sets the TestStep10dBMax_B.
        /// </summary>
        [Browsable(false)]
        [Description("Maximum step power change for 10 TPC request in segment B")]
        public double TestStep10dBMax_B
        {
            get; set;
        }

        /// <summary>
        /// Gets or Sets the TestStep10dBMax_C.
        /// </summary>
        [Browsable(false)]
        [Description("Maximum step power change for 10 TPC request in segment C")]
        public double TestStep10dBMax_C
        {
            get; set;
        }

        /// <summary>
        /// Gets or Sets the TXOutputPowerMin.
        /// </summary>
        [Browsable(false)]
        [Description("Minimum UE output power of test segment B")]
        public double TXOutputPowerMin
        {
            // Per its description this holds the segment B minimum, while TXOutputPowerMax holds
            // the segment C maximum.
            get; set;
        }

        /// <summary>
        /// Gets or Sets the TXOutputPowerMax.
        /// </summary>
        [Browsable(false)]
        [Description("Maximum UE output power of test segment C")]
        public double TXOutputPowerMax
        {
            get; set;
        }
    }
}
