/*
 * Gives each numeric text id an English string and a Slovak one, for LocalizationCore.Get to look
 * up. Texts is filled once, when the class is first used. Pair turns the two strings of each entry
 * into one DefaultTranslationPair. A text whose id is missing from the table comes back from Get
 * as an empty string.
 */
using System.Collections.Generic;

/// <summary>
/// English and Slovak text of every id passed to LocalizationCore.Get. In Slovak the '#' stands
/// after a colon so the count needs no declension.
/// </summary>
public static class LocalizationTable
{
    /// <summary>
    /// Ids jump from 29 to 32, so Get returns an empty string for 30 and 31. The LOCALIZATION enum
    /// names ids 19, 28 and 29 and has to keep matching these keys. The initializer calls Add for
    /// each entry, so a repeated id throws and the type then fails to initialise. In texts 21 to
    /// 24, '#' marks where a count goes. Text 5 begins mid-sentence, so it only reads as a sentence
    /// once something is put in front of it.
    /// </summary>
    internal static readonly Dictionary<int, DefaultTranslationPair> Texts = new Dictionary<int, DefaultTranslationPair>
    {
        { 0, Pair("Permission to read the storage was denied.", "Prístup k úložisku bol zamietnutý.") },
        { 1, Pair("There is no Music folder on /sdcard. Choose a folder with your music.", "Na /sdcard nie je priečinok Music. Vyber priečinok so svojou hudbou.") },
        { 2, Pair("No Music folder was found. Choose a folder with your music.", "Priečinok Music sa nenašiel. Vyber priečinok so svojou hudbou.") },
        { 3, Pair("Choose a folder with your music.", "Vyber priečinok so svojou hudbou.") },
        { 4, Pair("There are no mp3 tracks in this folder.", "V tomto priečinku nie sú žiadne mp3 skladby.") },
        { 5, Pair("contains an unsupported character (% or #). Please rename the file.", "obsahuje nepodporovaný znak (% alebo #). Premenuj, prosím, súbor.") },
        { 6, Pair("The track is longer than 8 minutes.", "Skladba je dlhšia ako 8 minút.") },
        { 7, Pair("The track is shorter than 1 minute.", "Skladba je kratšia ako 1 minúta.") },
        { 8, Pair("Buy", "Kúpiť") },
        { 9, Pair("Owned", "Vlastnené") },
        { 10, Pair("This ship is a reward, it can't be constructed.", "Táto loď je odmena, nedá sa zostrojiť.") },
        { 11, Pair("Your level is too low.", "Tvoja úroveň je príliš nízka.") },
        { 12, Pair("You don't have enough ship parts.", "Nemáš dosť súčiastok lode.") },
        { 13, Pair("This ship is a reward, it can't be bought.", "Táto loď je odmena, nedá sa kúpiť.") },
        { 14, Pair("You don't have enough coins.", "Nemáš dosť mincí.") },
        { 15, Pair("You already own this item.", "Túto vec už vlastníš.") },
        { 16, Pair("D-Pad", "Smerový ovládač") },
        { 17, Pair("The time server can't be reached. Check your internet connection.", "Časový server je nedostupný. Skontroluj pripojenie na internet.") },
        { 18, Pair("You already own Valia, so you get 50,000 coins instead.", "Loď Valia už vlastníš, preto namiesto nej dostávaš 50 000 mincí.") },
        { 19, Pair("Normal", "Normálny") },
        { 20, Pair("Endless", "Nekonečný") },
        { 21, Pair("Play # tracks.", "Zahraj skladby: #.") },
        { 22, Pair("Use # respawn tokens.", "Použi žetóny oživenia: #.") },
        { 23, Pair("Kill # enemies.", "Znič nepriateľov: #.") },
        { 24, Pair("Collect # ship parts.", "Pozbieraj súčiastky lode: #.") },
        { 25, Pair("Buy 5 respawn tokens.", "Kúp 5 žetónov oživenia.") },
        { 26, Pair("Play 5 tracks in Relax mode.", "Zahraj 5 skladieb v režime Relax.") },
        { 27, Pair("Choose a track first.", "Najprv vyber skladbu.") },
        { 28, Pair("Failed", "Neúspech") },
        { 29, Pair("Relax", "Relax") },
        { 32, Pair("Reward claimed: ", "Získaná odmena: ") },
        { 33, Pair("experience", "skúseností") },
        { 34, Pair("Enjoy!", "Užívaj si ju!") },
        { 35, Pair("The file is larger than 25 MB.", "Súbor je väčší ako 25 MB.") }
    };

    /// <summary>
    /// Each entry gets a translation for Slovak only. English goes in as the pair's base text,
    /// which Get reads as pair.English when no translation comes back for the current language.
    /// </summary>
    private static DefaultTranslationPair Pair(string english, string slovak)
    {
        return new DefaultTranslationPair(english, new KeyValuePair<LocalizationCore.TranslateType, string>(LocalizationCore.TranslateType.Slovak, slovak));
    }
}
