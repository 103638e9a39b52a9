namespace SeldeTec.Logics.Common.Errors
{
    /// <summary>
    /// The server refused the user name or password.
    /// </summary>
    public class WrongCredentialsSingInError : Error
    {
        public WrongCredentialsSingInError()
            : base(ErrorCode.WrongCredentialsSingIn)
        {
        }
    }
}
