using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The texts of the loaded language. Each language has one JSON table, key to text, in
/// Resources/Languages/&lt;shortcut&gt;.json. A key that the loaded table lacks gives the English
/// text, and a key that no table has gives the key itself.
/// </summary>
public static class LocalizationManager
{
    private const string LanguagesFolder = "Languages/";
    private const string DefaultLanguage = "en";

    private static Dictionary<string, string> texts;
    private static Dictionary<string, string> defaultTexts;

    /// <summary>The shortcut of the loaded language, e.g. "en"; null before one is loaded.</summary>
    public static string LoadedLanguage { get; private set; }

    public static bool DoesJsonExist(string languageShortcut)
    {
        return languageShortcut != null && Resources.Load<TextAsset>(LanguagesFolder + languageShortcut) != null;
    }

    public static void LoadLanguage(string languageShortcut)
    {
        texts = LoadTable(languageShortcut);
        LoadedLanguage = languageShortcut;
    }

    public static string GetTextForKey(string key)
    {
        // Texts asked for before the menu has initialized the language, e.g. in a scene that was
        // started on its own, come in the saved language.
        if (LoadedLanguage == null)
            GarlaNo.LanguageController.Initialize();
        if (defaultTexts == null)
            defaultTexts = LoadTable(DefaultLanguage);

        string text;
        if (texts.TryGetValue(key, out text) || defaultTexts.TryGetValue(key, out text))
            return text;
        return key;
    }

    private static Dictionary<string, string> LoadTable(string languageShortcut)
    {
        TextAsset json = Resources.Load<TextAsset>(LanguagesFolder + languageShortcut);
        return JsonSerializer.Deserialize<Dictionary<string, string>>(json.text);
    }
}
