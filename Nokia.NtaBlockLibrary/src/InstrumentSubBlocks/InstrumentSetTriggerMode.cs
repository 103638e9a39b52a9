using System.ComponentModel;
using Nokia.NtaBlockLibrary.UISupport;
using System.Xml.Serialization;

namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    /// <summary>
    /// This Class defines an object that defines the trigger method
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class InstrumentSetTriggerMode : InstrumentExtension
    {
        #region Subclass
        /// <summary>
        /// Defines the Supported InstrumentSetRFPowerTriggerMethod types.
        /// </summary>
        public enum TriggerType : ushort
        {
            /// <summary>
            /// The XmlEnum names fix the saved text to the numeric codes, so saved files depend on
            /// these strings rather than on the member names.
            /// </summary>
            [XmlEnum("0")]
            RisingEdge = 0,
            [XmlEnum("1")]
            FallingEdge,
            [XmlEnum("2")]
            Immediate
            
        }
        #endregion
        /// <summary>
        /// Defaults to RisingEdge, the zero value.
        /// </summary>
        private TriggerType triggerMethod;

		/// <summary>
		/// The type of the extension
		/// </summary>
		[PropertyOrder(0)]
		public override InstrumentExtensionType InstrumentExtentionType
		{
			// Fixed per class; it identifies this extension as the trigger mode setting.
			get { return InstrumentExtensionType.InstrumentSetTriggerMode; }
		}

        /// <summary>
        /// Gets or Sets the trigger method.
        /// </summary>
        [PropertyOrder(1)]
        [Description("Select the type of the tirgger method you need. This extension can be used only once per BlockSequence.")]
        public TriggerType TriggerMethod
        {
            get
            {
                return triggerMethod;
            }
            set { triggerMethod = value; }
        }
    }
}
