namespace CommonLocalization
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Gives the program's texts in the current language; English is the neutral language and
    /// the fallback for any text not translated.
    /// </summary>
    public class LocalizationManager
    {
        private static readonly LocalizationManager instance = new LocalizationManager();

        private readonly ResourceManager resources = new ResourceManager("CommonLocalization.Resources.Strings", typeof(LocalizationManager).Assembly);

        private LocalizationManager()
        {
            this.CurrentLanguage = CultureInfo.CurrentUICulture;
        }

        public CultureInfo CurrentLanguage { get; set; }

        public static LocalizationManager Instance()
        {
            return instance;
        }

        /// <summary>
        /// The text for the key in the current language; the key itself when no text has it.
        /// </summary>
        public static string GetTranslation(string key)
        {
            return instance.resources.GetString(key, instance.CurrentLanguage) ?? key;
        }

        public object EnglishResource(string key)
        {
            return this.resources.GetString(key, CultureInfo.InvariantCulture) ?? key;
        }
    }
}
