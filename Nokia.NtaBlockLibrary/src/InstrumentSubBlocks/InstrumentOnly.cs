using System.Linq;
using System.ComponentModel;

namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    /// <summary>
    /// Demands instrument to perform the measurement, allowing the measurement to be carried out only with instruments. 
    /// NtaInstrumentServer checks the status from the instrument, before returning response for the InstrumentRequest.
    /// </summary>
    [TypeConverter(typeof(UISupport.PropertySorter))]
    public class InstrumentOnly : InstrumentExtension
    {
        /// <summary>
        /// See base class DocInfo 
        /// </summary>
        [UISupport.PropertyOrder( 0 )]
        public override Nokia.NtaBlockLibrary.InstrumentExtensionType InstrumentExtentionType
        {
            // Only the type is carried; the instrument server checks the status before it returns
            // the InstrumentRequest response.
            get { return Nokia.NtaBlockLibrary.InstrumentExtensionType.InstrumentOnly; }
        }
    }
}
