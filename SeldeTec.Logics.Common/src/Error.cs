namespace SeldeTec.Logics.Common
{
    /// <summary>
    /// An error that a logic part reports to the user interface instead of throwing.
    /// </summary>
    public class Error
    {
        public Error(ErrorCode code)
        {
            this.Code = code;
        }

        public enum ErrorCode
        {
            None,
            SoftwareUpdateCheckDisabled,
            InternetConnectionNotAvailable,
            ServerErrorSingIn,
            WrongCredentialsSingIn,
            CouldNotConnectToServer
        }

        public ErrorCode Code { get; private set; }

        public string Message { get; protected set; }
    }
}
