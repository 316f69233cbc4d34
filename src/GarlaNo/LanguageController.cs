using System;
using System.Collections.Generic;
using UnityEngine;

namespace GarlaNo
{
    /// <summary>
    /// The player's language: names to shortcuts, the saved choice, and the change of language.
    /// Names come as the language list shows them: a localized name (the text of the key
    /// "Polish" in the loaded language) or, for the languages whose name has no key yet, the
    /// plain lowercase name ("swedish").
    /// </summary>
    public static class LanguageController
    {
        private const string LanguagePrefsKey = "Language";
        private const string DefaultLanguage = "en";

        /// <summary>Raised when the player has changed the language.</summary>
        public static event Action LanguageChanged;

        // Shortcut (the name of the language's JSON table) to the key of the language's name.
        private static readonly Dictionary<string, string> languageNames = new Dictionary<string, string>
        {
            { "en", "English" }, { "pl", "Polish" }, { "it", "Italian" }, { "fr", "French" }, { "de", "German" },
            { "ru", "Russian" }, { "pt", "Portuguese" }, { "es", "Spanish" }, { "zh", "Chinese" }, { "ja", "Japanese" },
            { "tr", "Turkish" }, { "sv", "swedish" }, { "cs", "czech" }, { "ar", "arabic" }, { "ko", "korean" },
            { "nl", "dutch" }, { "da", "danish" }, { "hr", "croatian" }, { "hu", "hungarian" }, { "ro", "romanian" },
            { "sk", "slovak" }, { "el", "greek" }, { "uk", "ukrainian" }, { "be", "belarusian" }, { "lt", "lithuanian" },
            { "no", "norwegian" }
        };

        /// <summary>Loads the saved language, or English when none is saved.</summary>
        public static void Initialize()
        {
            string shortcut = PlayerPrefs.GetString(LanguagePrefsKey, DefaultLanguage);
            if (!LocalizationManager.DoesJsonExist(shortcut))
                shortcut = DefaultLanguage;
            LocalizationManager.LoadLanguage(shortcut);
        }

        /// <summary>The shortcut of a language by its shown or plain name; null for an unknown name.</summary>
        public static string GetLanguageShortcut(string fullName)
        {
            foreach (KeyValuePair<string, string> language in languageNames)
            {
                if (string.Equals(language.Value, fullName, StringComparison.OrdinalIgnoreCase)
                    || LocalizationManager.GetTextForKey(language.Value) == fullName)
                    return language.Key;
            }
            return null;
        }

        /// <summary>The name of a language as the language list shows it.</summary>
        public static string GetLanguageFullName(string shortcut)
        {
            return LocalizationManager.GetTextForKey(languageNames[shortcut]);
        }

        public static void ChangeLanguageUsingFullName(string fullName)
        {
            string shortcut = GetLanguageShortcut(fullName);
            LocalizationManager.LoadLanguage(shortcut);
            PlayerPrefs.SetString(LanguagePrefsKey, shortcut);
            LanguageChanged?.Invoke();
        }
    }
}
