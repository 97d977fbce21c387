/*
 * Holds one English string plus translations keyed by language, and picks which text to return for
 * a requested language.
 */
using System.Collections.Generic;
using System.Linq;

public class DefaultTranslationPair
{
    internal string English;
    internal Dictionary<LocalizationCore.TranslateType, string> TranslationDictionary; 

    public DefaultTranslationPair(string english, Dictionary<LocalizationCore.TranslateType, string> trans)
    {
        English = english;
        TranslationDictionary = trans;
    }

    /// <summary>
    /// Builds the dictionary from the pairs in order; a repeated key makes Dictionary.Add throw.
    /// </summary>
    public DefaultTranslationPair(string english, params KeyValuePair<LocalizationCore.TranslateType, string>[] pairs)
    {
        English = english;

        TranslationDictionary = new Dictionary<LocalizationCore.TranslateType, string>(pairs.Length);

        foreach (var keyValuePair in pairs)
        {
            TranslationDictionary.Add(keyValuePair.Key, keyValuePair.Value);
        }
    }

    public string Get(LocalizationCore.TranslateType type)
    {
        // Only Slovak and None are looked up in the dictionary, and a missing entry yields null;
        // every other language returns the English text.
        switch (type)
        {
            case LocalizationCore.TranslateType.Slovak:
            case LocalizationCore.TranslateType.None:
                 return TranslationDictionary.FirstOrDefault(pair => pair.Key == type).Value;
        }

        return English;
    }

}
