using Nokia.NtaBlockLibrary.UISupport;
using Nokia.NtaBlockLibrary.InstrumentSubBlocks;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// This Block Supports the following XML tags
    /// </summary>
    /// <code>
    ///   //------------------------------
    ///   //-- Suggested XML Modification
    ///   //------------------------------
    ///   &lt;EndCallResponse/&gt;
    /// </code>
    public sealed class EndCallResponse : ResponseSubBlock
    {
        /// <summary>
        /// Standard constructor
        /// Required by the Serializer!
        /// </summary>
        public EndCallResponse()
        {
        }

        /// <summary>
        /// Constructor for use only inside generated wrapper classes.
        /// </summary>
        /// <param name="status"></param>
        /// <param name="info"></param>
        public EndCallResponse(int status, int info)
            : base(status, info)
        {
        }

        /// <summary>
        /// Return the SubBlockType
        /// </summary>
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.EndCallResponse; }
        }

        /// <summary>
        /// Make a copy of the subblock
        /// </summary>
        /// <returns>A copy of the subblock</returns>
        public override object Clone()
        {
            // There are no fields of its own, so the base GetClone copies everything this block
            // has.
            return base.GetClone();
        }
    }
}
