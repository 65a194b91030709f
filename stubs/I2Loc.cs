// Stand-in for I2 Localization (namespace I2.Loc): the current language and the translation of a
// term in it. The terms come from a table that the host fills with AddTranslation. A term the table lacks for the language translates to null.
// Right-to-left fixing and parameters do nothing here: the game's languages read left to right
// and its terms carry no parameters.
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        // Language name, then term, then translation.
        static readonly Dictionary<string, Dictionary<string, string>> Terms = new Dictionary<string, Dictionary<string, string>>();

        public static string CurrentLanguage { get; set; } = "English";

        public static void AddTranslation(string language, string term, string translation)
        {
            if (!Terms.TryGetValue(language, out Dictionary<string, string> terms)) Terms[language] = terms = new Dictionary<string, string>();
            terms[term] = translation;
        }

        // The term in the current language; null when none.
        public static string GetTermTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true, bool applyParameters = false, GameObject localParametersRoot = null, bool allowLocalizedParameters = true)
        {
            string language = CurrentLanguage;
            if (Term == null || language == null) return null;
            return Terms.TryGetValue(language, out Dictionary<string, string> terms) && terms.TryGetValue(Term, out string translation) ? translation : null;
        }
    }
}
