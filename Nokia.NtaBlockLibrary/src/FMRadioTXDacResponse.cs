/*
 * Carries the reply to an FM radio transmit DAC request: only the status and info codes handed to
 * ResponseSubBlock, plus the fixed FMRadioTXDacResponse type tag.
 */
namespace Nokia.NtaBlockLibrary
{
    public sealed class FMRadioTXDacResponse : ResponseSubBlock
    {
        #region constructor
        public FMRadioTXDacResponse() { }
        public FMRadioTXDacResponse(int status, int info)
            : base(status, info)
        {
        }
        #endregion

        #region Property
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.FMRadioTXDacResponse; }
        }
        #endregion
    }
}
