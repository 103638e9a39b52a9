/*
 * Carries the reply to a GSM receive sync request with only status and info codes and the
 * GsmRXSyncResponse tag; unlike the FM responses, it derives from ResponseSubBlockData.
 */
namespace Nokia.NtaBlockLibrary
{
    public sealed class GsmRXSyncResponse : ResponseSubBlockData
    {
        #region Constructor
        public GsmRXSyncResponse() { }
        public GsmRXSyncResponse(int status, int info)
            : base(status, info)
        {
        }
        #endregion
        #region Property
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.GsmRXSyncResponse; }
        }
        #endregion
    }
}
