/*
 * Carries the reply to an FM radio receive audio-loop request: only the status and info codes
 * handed to ResponseSubBlock, plus the fixed FMRadioRXAudioLoopResponse type tag.
 */
namespace Nokia.NtaBlockLibrary
{
    public sealed class FMRadioRXAudioLoopResponse : ResponseSubBlock
    {
        #region constructor
        public FMRadioRXAudioLoopResponse() { }
        public FMRadioRXAudioLoopResponse(int status, int info)
            : base(status, info)
        {
        }
        #endregion

        #region Property
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.FMRadioRXAudioLoopResponse; }
        }
        #endregion
    }
}
