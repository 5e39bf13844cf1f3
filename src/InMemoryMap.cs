/*
 * String-keyed store of arbitrary objects that lasts only for the process. Set overwrites an
 * existing key, and Initialize discards every entry by swapping in a new dictionary. A null key
 * throws ArgumentNullException from the dictionary.
 */
using Welrinor;
using System.Collections.Generic;
using UnityEngine;

public class InMemoryMap : WelrinorSingleton<InMemoryMap> {
    Dictionary<string, object> map = new Dictionary<string, object>();

    public void Initialize() {
        map = new Dictionary<string, object>();
    }

    public void Set(string key, object val) {
        map[key] = val;
    }

    /// <summary>
    /// Returns default(T) for a missing key; a stored value whose type is not T throws
    /// InvalidCastException.
    /// </summary>
    public T Get<T>(string key) {
        if (map.ContainsKey(key)) {
            return (T) map[key];
        } else return default(T);
    }

    /// <summary>
    /// Returns the fallback val when the key is missing or the stored value is null, so a stored
    /// null never reaches the caller.
    /// </summary>
    public T Get<T>(string key, T val)
    {
        if (map.ContainsKey(key))
        {
            T obj = (T)map[key];
            if (obj != null)
            {
                return obj;
            }
        }
        return val;
    }
}
