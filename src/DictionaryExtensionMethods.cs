using System;
using System.Collections.Generic;
using System.Linq;



public static class DictionaryExtensionMethods
{
    /// <summary>
    /// Find if two dictionaries are equal to each other
    /// </summary>
    /// <typeparam name="TKey">Key type</typeparam>
    /// <typeparam name="TValue">Value type</typeparam>
    /// <param name="dictionary"></param>
    /// <param name="otherDictionary">other dictionary</param>
    /// <returns>true if dictionaries contents are the same</returns>
	public static bool ContentEquals<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, Dictionary<TKey, TValue> otherDictionary)
	{
		// A null dictionary counts as empty, so null equals an empty dictionary. Sorting by key
		// makes insertion order irrelevant; keys must be comparable.
		return (otherDictionary ?? new Dictionary<TKey, TValue>())
			.OrderBy(kvp => kvp.Key)
			.SequenceEqual((dictionary ?? new Dictionary<TKey, TValue>()).OrderBy(kvp => kvp.Key));
	}
}
