using System.ComponentModel;

namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    /// <summary>
    /// Measurement result is needed, but no subsequent checks are done
    /// </summary>
    [TypeConverter(typeof(UISupport.PropertySorter))]
    public class InstrumentIgnore : InstrumentExtension
    {
        /// <summary>
        /// See base class DocInfo 
        /// </summary>
        [UISupport.PropertyOrder(0)]
        public override Nokia.NtaBlockLibrary.InstrumentExtensionType InstrumentExtentionType
        {
            // Only the extension type is sent; this extension carries no other settings.
            get { return Nokia.NtaBlockLibrary.InstrumentExtensionType.InstrumentIgnore; }
        }
    }
}
