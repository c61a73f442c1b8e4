// Stand-in for the BridaVo localisation manager: the current language and a key's text in it. The project ships
// no language table, so in every language a key reads as itself (which keeps the texts the game compares distinct).
namespace BridaVo
{
    public static class Manager
    {
        static SupportedLanguages s_Language = SupportedLanguages.English;

        public static void SetCurrentLanguage(SupportedLanguages language) { s_Language = language; }

        public static SupportedLanguages GetCurrentLanguage() { return s_Language; }

        /// <summary>The key's text in the current language: with no table shipped, the key itself.</summary>
        public static string GetText(string key) { return key; }

        internal static void ResetStatics() { s_Language = SupportedLanguages.English; }
    }
}
