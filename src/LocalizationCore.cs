using System;
using UnityEngine;

/// <summary>
/// Keeps the chosen language in PlayerPrefs and returns the texts of LocalizationTable for it.
/// </summary>
public class LocalizationCore
{
    public enum TranslateType
    {
        English,
        Slovak,
        None
    }

    private const string LanguageKey = "language";

    private static LocalizationCore _instance;

    private TranslateType _currentType;

    /// <summary>
    /// Setting it saves the language, so it survives a restart.
    /// </summary>
    public TranslateType CurrentType
    {
        get { return _currentType; }
        set
        {
            _currentType = value;
            PlayerPrefs.SetInt(LanguageKey, (int)value);
            PlayerPrefs.Save();
        }
    }

    private LocalizationCore()
    {
        _currentType = (TranslateType)PlayerPrefs.GetInt(LanguageKey, (int)TranslateType.English);
        if (!Enum.IsDefined(typeof(TranslateType), _currentType))
            _currentType = TranslateType.English;
    }

    public static LocalizationCore getInstance()
    {
        if (_instance == null)
            _instance = new LocalizationCore();
        return _instance;
    }

    /// <summary>
    /// Missing translations fall back to English; an unknown id gives an empty string.
    /// </summary>
    public static string Get(int id)
    {
        DefaultTranslationPair pair;
        if (!LocalizationTable.Texts.TryGetValue(id, out pair))
            return string.Empty;
        return pair.Get(getInstance().CurrentType) ?? pair.English;
    }
}

/// <summary>
/// Named ids of LocalizationTable.
/// </summary>
public enum LOCALIZATION
{
    GAMEMODE_NORMAL = 19,
    COMMON_FAILED = 28,
    GAMEMODE_RELAX = 29
}
