/*
 * Holds the player's saved profile and its file storage, plus a front-inserting list and shared
 * math, random and text helpers. PlayerData keeps coins, experience, level and an item-count
 * inventory; DataSerializer writes it with DataContractSerializer to a fixed file in
 * persistentDataPath and returns null when that file is missing or unreadable. Experience is
 * cumulative: reaching the threshold raises it by 30 percent, rounded up to a thousand through
 * Helper.CeilToInteger.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using UnityEngine;

public class FIFOList<T> : List<T>
{
    /// <summary>
    /// Hides List.Add with new, so this insert-at-front only runs through a FIFOList reference;
    /// through a List&lt;T&gt; reference Add still appends.
    /// </summary>
    public new void Add(T elem)
    {
        Insert(0, elem);
    }
    public T PushFirst()
    {
        // Rotates the first item to the end and returns it: [d, a, b] gives d and leaves [a, b,
        // d]. An empty list throws.
        T elem = this[0];
        RemoveAt(0);
        Insert(Count, elem);
        return elem;
    }
    public T PushFrom(int index)
    {
        T elem = this[index];
        RemoveAt(index);
        Insert(Count, elem);
        return elem;
    }
}
/// <summary>
/// DataContractSerializer writes every field of a [Serializable] type, internal ones included, and
/// does not run this constructor when reading.
/// </summary>
[Serializable]
public class PlayerData
{
    public Dictionary<string, int> Inventory;
    public List<Objective> ActualObjectives;

    public long Experience;
    public int Coins;
    public int Level;
    public int Parts;
    public int MissionPhase;

    internal string _lastRouletteSpin;

    internal long _nextLevelUpExperience;

    public PlayerData(long startingNextLevelExperience)
    {
        _nextLevelUpExperience = startingNextLevelExperience;
        Level = 0;
        Inventory = new Dictionary<string, int>();
        ActualObjectives = new List<Objective>();
        MissionPhase = 0;
    }

    public void AddExperience(int exp)
    {
        Experience += exp;
        CheckLevel();
    }

    public void CheckLevel()
    {
        if (CanLevelUp())
            LevelUp();
    }

    private void LevelUp()
    {
        // Recursing before Level++ lets one call add several levels. Example: threshold 5000 with
        // 7000 experience gives 6500, rounded to 7000, still reached, so again 9100, rounded to
        // 10000; Level rises by 2.
        _nextLevelUpExperience = Helper.CeilToInteger(_nextLevelUpExperience * 1.3f, 1000);
        if (CanLevelUp())
            LevelUp();
        Level++;
    }

    public void AddItem(string item)
    {
        if (Inventory.ContainsKey(item))
        {
            Inventory[item] ++;
        }
        else
        {
            Inventory.Add(item, 1);
        }
    }
    public void AddItem(string item, int amount)
    {
        if (Inventory.ContainsKey(item))
        {
            Inventory[item] += amount;
        }
        else
        {
            Inventory.Add(item, amount);
        }
    }

    /// <summary>
    /// At a count of 1 or below the key is removed, so HasItem turns false; a missing item is
    /// ignored.
    /// </summary>
    public void UseItem(string item)
    {
        if (Inventory.ContainsKey(item))
            if (Inventory[item] <= 1)
                Inventory.Remove(item);
            else
                Inventory[item]--;
    }
    public bool HasItem(string item)
    {
        return Inventory.ContainsKey(item);
    }
    public int GetItemAmount(string item)
    {
        return Inventory.ContainsKey(item) ? Inventory[item] : 0;
    }
    public override string ToString()
    {
        return "Level: " + Level + " Experience: " + Experience + " NextLevel: " + _nextLevelUpExperience + " Coins: " + Coins + " Phase: " + MissionPhase;
    }

    public bool CanBuy(int price)
    {
        return Coins >= price;
    }
    public void AddCoins(int amount)
    {
        Coins += amount;
    }

    /// <summary>
    /// The four reserved keys shadow inventory items of the same name; any other key returns that
    /// item's count, 0 if absent.
    /// </summary>
    public long this[string key]
    {
        get
        {
            if (key == "experience")
                return Experience;
            if (key == "coins")
                return Coins;
            if (key == "level")
                return Level;
            if (key == "nextLevel")
                return _nextLevelUpExperience;
            return GetItemAmount(key);
        }
    }

    public bool CanLevelUp()
    {
        return Experience >= _nextLevelUpExperience;
    }
}

public class DataSerializer
{
    public static readonly string SLPath;

    static DataSerializer()
    {
        SLPath = Application.persistentDataPath + Path.DirectorySeparatorChar + "savedata.bin";
    }

    public static void DeleteAll()
    {
        File.Delete(SLPath);
    }

    public static void WriteData(PlayerData data)
    {
        var serializer = new DataContractSerializer(typeof(PlayerData));
        // File.Create replaces any existing save.
        using (FileStream stream = File.Create(SLPath))
        {
            serializer.WriteObject(stream, data);
        }
    }

    public static PlayerData LoadData()
    {
        if (!File.Exists(SLPath))
            return null;
        var serializer = new DataContractSerializer(typeof(PlayerData));
        try
        {
            using (FileStream stream = File.Open(SLPath, FileMode.Open))
            {
                return (PlayerData)serializer.ReadObject(stream);
            }
        }
        catch (SerializationException)
        {
            // Content that fails to deserialize yields null, so the caller builds a fresh profile;
            // other exceptions, such as IO errors, propagate.
            return null;
        }
        catch (XmlException)
        {
            return null;
        }
    }
}

/// <summary>
/// Small math, random and text helpers shared by the scripts.
/// </summary>
public static class Helper
{
    /// <summary>
    /// Rounds up to a multiple of step, e.g. 6500 with step 1000 gives 7000.
    /// </summary>
    public static long CeilToInteger(float value, int step)
    {
        // Ceiling rounds toward positive infinity, so -6500 with step 1000 gives -6000.
        return (long)Math.Ceiling((double)value / step) * step;
    }

    /// <summary>
    /// Floors to a multiple of step, e.g. 1.237 with step 0.01 gives 1.23. Decimal keeps 1.23 from
    /// flooring to 1.22.
    /// </summary>
    public static float FloorToSpecifier(float value, float step)
    {
        decimal decimalStep = (decimal)step;
        // Decimal division by a zero step throws DivideByZeroException; negatives floor downward,
        // so -1.237 gives -1.24.
        return (float)(decimal.Floor((decimal)value / decimalStep) * decimalStep);
    }

    public static float Clamp1(float value)
    {
        return Mathf.Clamp01(value);
    }

    public static bool Approximately(float a, float b, float tolerance)
    {
        // Inclusive: a difference exactly equal to the tolerance counts as equal.
        return Math.Abs(a - b) <= tolerance;
    }

    public static T GetRandomEnum<T>() where T : struct, Enum
    {
        return GetRandomElement(Enum.GetValues<T>());
    }

    public static T GetRandomElement<T>(T[] array)
    {
        // The int Range excludes its maximum, so indices run from 0 to Length - 1; an empty array
        // throws.
        return array[UnityEngine.Random.Range(0, array.Length)];
    }

    public static KeyValuePair<TKey, TValue> GetRandomElement<TKey, TValue>(Dictionary<TKey, TValue> dictionary)
    {
        // Copies the dictionary into a list on every call in order to index it.
        return new List<KeyValuePair<TKey, TValue>>(dictionary)[UnityEngine.Random.Range(0, dictionary.Count)];
    }

    /// <summary>
    /// Picks count different items, or all of them when count exceeds the array length.
    /// </summary>
    public static List<T> GetRandomElements<T>(T[] items, int count)
    {
        // Works on a copy, so the input array is untouched; removing each pick prevents repeats,
        // and a count of 0 or less returns an empty list.
        List<T> left = new List<T>(items);
        List<T> picked = new List<T>();
        while (picked.Count < count && left.Count > 0)
        {
            int index = UnityEngine.Random.Range(0, left.Count);
            picked.Add(left[index]);
            left.RemoveAt(index);
        }
        return picked;
    }

    public static float RandomRanges(float min, float max)
    {
        // The float overload of Range includes max.
        return UnityEngine.Random.Range(min, max);
    }

    /// <summary>
    /// Drops accents, e.g. "čšľ" gives "csl".
    /// </summary>
    public static string RemoveDiacritics(string text)
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        // FormD splits accented letters into a base letter plus combining marks; the marks are
        // dropped and the rest recomposed.
        foreach (char c in text.Normalize(System.Text.NormalizationForm.FormD))
        {
            if (System.Globalization.CharUnicodeInfo.GetUnicodeCategory(c) != System.Globalization.UnicodeCategory.NonSpacingMark)
                builder.Append(c);
        }
        return builder.ToString().Normalize(System.Text.NormalizationForm.FormC);
    }
}
