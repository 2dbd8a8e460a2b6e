/*
 * Stores values under two keys by keeping one inner dictionary per outer key. Reading through the
 * indexer creates and stores an empty inner dictionary for an unseen key, so `d[a][b] = v` needs
 * no setup.
 */
using System.Collections.Generic;
using UnityEngine;

public class MultiKeyDictionary<T1, T2, T3>: Dictionary<T1, Dictionary<T2, T3>>
{
    public new Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            if (!ContainsKey(key))
                Add(key, new Dictionary<T2, T3>());
            Dictionary<T2, T3> retrievedValue;
            TryGetValue(key, out retrievedValue);
            return retrievedValue;
        }
    }
    
    /// <summary>
    /// Unlike the indexer, this check never adds an outer key.
    /// </summary>
    public bool ContainsKey(T1 key1, T2 key2)
    {
        Dictionary<T2, T3> retrievedValue;
        TryGetValue(key1, out retrievedValue);
        if(retrievedValue == null)
        {
            return false;
        }else{
            return retrievedValue.ContainsKey(key2);
        }
    }
}
