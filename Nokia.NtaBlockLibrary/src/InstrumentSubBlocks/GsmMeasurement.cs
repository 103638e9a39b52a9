/*
 * Abstract base for GSM instrument measurements that adds a settable array of frame time slot
 * strings, null until assigned. Its extension type is reported as Route unless a subclass
 * overrides it.
 */
namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    public abstract class GsmMeasurement : InstrumentExtension
    {
        #region Constructor

        protected GsmMeasurement()
        {
        }

        #endregion

        #region Property

        private string[] frameTimeSlots;
        public string[] FrameTimeSlots
        {
            get
            {
                return frameTimeSlots;
            }
            set
            {
                frameTimeSlots = value;
            }
        }
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.Route; }
        }
        #endregion
    }
}
