/*
 * Two-level dictionary: reading the indexer with an unknown outer key first adds an empty inner
 * dictionary, while the two-key ContainsKey checks both levels without adding anything.
 */
using System.Collections.Generic;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    public new Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            if (!ContainsKey(key))
            {
                Add(key, new Dictionary<T2, T3>());
            }

            Dictionary<T2, T3> val;
            TryGetValue(key, out val);
            return val;
        }
    }

    public bool ContainsKey(T1 key1, T2 key2)
    {
        Dictionary<T2, T3> val;
        TryGetValue(key1, out val);
        if (val == null) return false;
        return val.ContainsKey(key2);
    }
}
