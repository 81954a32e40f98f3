using System.Collections.Generic;

/// <summary>
/// Counts the locks held under each key; it is open while no key holds a lock.
/// </summary>
public class KeyCounter
{
    private Dictionary<string, int> _locks = new Dictionary<string, int>();

    public void AddLock(string key)
    {
        int count;
        _locks.TryGetValue(key, out count);
        _locks[key] = count + 1;
    }

    /// <summary>
    /// Releases one lock of the key; a key with no lock left is dropped.
    /// </summary>
    public void RemoveLock(string key)
    {
        int count;
        if (!_locks.TryGetValue(key, out count))
            return;

        if (count > 1)
            _locks[key] = count - 1;
        else
            _locks.Remove(key);
    }

    public bool IsOpen()
    {
        return _locks.Count == 0;
    }
}
