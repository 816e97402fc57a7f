using System.Globalization;

namespace MovieMaker.Translation
{
    public class Language
    {
        /// <summary>
        /// The two-letter language code, for example "en" or "de".
        /// </summary>
        public string Alias { get; set; }
    }

    public static class LanguageLoader
    {
        /// <summary>
        /// The language of the current UI culture, or null for the invariant culture.
        /// </summary>
        public static Language GetCurrentLanguage()
        {
            var culture = CultureInfo.CurrentUICulture;
            return culture.Equals(CultureInfo.InvariantCulture) ? null : new Language { Alias = culture.TwoLetterISOLanguageName };
        }
    }
}
