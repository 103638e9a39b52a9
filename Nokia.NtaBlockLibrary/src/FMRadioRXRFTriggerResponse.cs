/*
 * Carries the reply to an FM radio receive RF trigger request: only the status and info codes
 * handed to ResponseSubBlock, plus the fixed FMRadioRXRFTriggerResponse type tag.
 */
namespace Nokia.NtaBlockLibrary
{
    public sealed class FMRadioRXRFTriggerResponse : ResponseSubBlock
    {
        #region constructor
        public FMRadioRXRFTriggerResponse() { }
        public FMRadioRXRFTriggerResponse(int status, int info)
            : base(status, info)
        {
        }
        #endregion

        #region Property
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.FMRadioRXRFTriggerResponse; }
        }
        #endregion
    }
}
