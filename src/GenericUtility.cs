using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Small helpers on lists and dictionaries: shuffling, replacing entries by key, safe lookups.
/// </summary>
public static class GenericUtility
{
	public static bool IsNullOrEmpty<T>(ICollection<T> collection)
	{
		return collection == null || collection.Count == 0;
	}

	/// <summary>
	/// The element at index, or default when the index is outside the list.
	/// </summary>
	public static bool TryGetValue<T>(IList<T> list, int index, out T value)
	{
		if (list != null && index >= 0 && index < list.Count)
		{
			value = list[index];
			return true;
		}
		value = default(T);
		return false;
	}

	public static void AddIfNoKey<TKey, TValue>(Dictionary<TKey, TValue> dictionary, TKey key, TValue value)
	{
		if (!dictionary.ContainsKey(key))
		{
			dictionary.Add(key, value);
		}
	}

	/// <summary>
	/// Each latest item takes the place of the entry with its key, or is added at the end when there is none.
	/// </summary>
	public static void ReplaceItemsSelfByKey<T, TKey>(List<T> self, IEnumerable<T> latest_items, Func<T, TKey> key_of)
	{
		var comparer = EqualityComparer<TKey>.Default;
		foreach (var item in latest_items)
		{
			TKey key = key_of(item);
			int index = self.FindIndex(entry => comparer.Equals(key_of(entry), key));
			if (index >= 0)
			{
				self[index] = item;
			}
			else
			{
				self.Add(item);
			}
		}
	}

	/// <summary>
	/// Shuffles the list in place (Fisher-Yates, on the engine's random numbers).
	/// </summary>
	public static void RandomizeSelf<T>(List<T> list)
	{
		for (int i = list.Count - 1; i > 0; --i)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			T temp = list[i];
			list[i] = list[j];
			list[j] = temp;
		}
	}

	/// <summary>
	/// A shuffled copy; the given sequence is left as it is.
	/// </summary>
	public static List<T> Randomize<T>(IEnumerable<T> items)
	{
		var list = items.ToList();
		RandomizeSelf(list);
		return list;
	}
}
