namespace SeldeTec.Application.Model
{
    /// <summary>
    /// The authorised service vendor the user works for, sent with VID requests.
    /// </summary>
    public class Asv
    {
        public string AsvNumber { get; set; }

        public string CountryCode { get; set; }
    }
}
