namespace SeldeTec.Logics.Common.Errors
{
    /// <summary>
    /// The server could not be reached; the message tells why.
    /// </summary>
    public class CouldNotConnectToServerCommonError : Error
    {
        public CouldNotConnectToServerCommonError(string message)
            : base(ErrorCode.CouldNotConnectToServer)
        {
            this.Message = message;
        }
    }
}
