using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Extensions of lists and dictionaries.
/// </summary>
public static class CollectionExtension
{
    /// <summary>
    /// True when the collection is null or holds nothing.
    /// </summary>
    public static bool IsNullOrEmpty<T>(this IEnumerable<T> source)
    {
        return source == null || !source.Any();
    }

    /// <summary>
    /// Adds the pair unless the key is there already; tells whether it was added.
    /// </summary>
    public static bool AddIfNoKey<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
    {
        if (dictionary.ContainsKey(key))
        {
            return false;
        }
        dictionary.Add(key, value);
        return true;
    }

    /// <summary>
    /// Adds the pair, or where the key is there already, sets its value to modify(old value, value).
    /// </summary>
    public static void AddOrMod<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value, System.Func<TValue, TValue, TValue> modify)
    {
        TValue current;
        dictionary[key] = dictionary.TryGetValue(key, out current) ? modify(current, value) : value;
    }
}
