namespace SeldeTec.Logics.Common
{
    /// <summary>
    /// Takes characters out of texts that don't allow them, such as sheet names.
    /// </summary>
    public static class NotAllowedChars
    {
        public static string Remove(string value, char notAllowed)
        {
            return value.Replace(notAllowed.ToString(), string.Empty);
        }
    }
}
