using System;
using UnityEngine;

/// <summary>
/// Language of the voices and texts: the choice made in this session, else the saved choice, else
/// the system language when it is one of these, else English.
/// </summary>
public static class Languages
{
    public enum Language
    {
        English,
        Russian,
        Ukrainian,
        Belarusian
    }

    private const string prefs_key = "Language";

    /// <summary>
    /// Raised with the new language when SetLanguage changes it.
    /// </summary>
    public static event Action<Language> OnLangChange;

    private static Language? session_language;

    public static Language GetLanguage()
    {
        if (session_language.HasValue)
        {
            return session_language.Value;
        }
        Language lang;
        if (Enum.TryParse(PlayerPrefs.GetString(prefs_key, ""), out lang))
        {
            return lang;
        }
        if (Enum.TryParse(Application.systemLanguage.ToString(), out lang))
        {
            return lang;
        }
        return Language.English;
    }

    /// <summary>
    /// Switches to lang; with save the choice is kept in PlayerPrefs for later sessions.
    /// </summary>
    public static void SetLanguage(Language lang, bool save)
    {
        Language previous = GetLanguage();
        session_language = lang;
        if (save)
        {
            PlayerPrefs.SetString(prefs_key, lang.ToString());
            PlayerPrefs.Save();
        }
        if (previous != lang && OnLangChange != null)
        {
            OnLangChange(lang);
        }
    }
}
