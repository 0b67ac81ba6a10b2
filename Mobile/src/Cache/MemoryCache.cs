/*
 * Pairs a key dictionary with a list ordered by use, newest first. Reads move the entry to the
 * front; writes remove any old entry for the key, then drop from the back until the data fits. One
 * lock on the dictionary guards both structures and the byte total.
 */
using System.Collections.Generic;

namespace Mobile.Cache
{
    /// <summary>
    /// Keeps entries in memory up to a total size; when a new entry does not fit, the entries
    /// used longest ago are dropped first.
    /// </summary>
    class MemoryCache : ICache
    {
        readonly long maxBytes;
        long usedBytes;
        readonly Dictionary<string, LinkedListNode<KeyValuePair<string, byte[]>>> entries = new Dictionary<string, LinkedListNode<KeyValuePair<string, byte[]>>>();
        readonly LinkedList<KeyValuePair<string, byte[]>> usage = new LinkedList<KeyValuePair<string, byte[]>>();

        public MemoryCache(long maxBytes)
        {
            this.maxBytes = maxBytes;
        }

        public byte[] GetEntry(string key)
        {
            lock (entries)
            {
                LinkedListNode<KeyValuePair<string, byte[]>> node;
                if (!entries.TryGetValue(key, out node))
                    return null;

                usage.Remove(node);
                usage.AddFirst(node);
                return node.Value.Value;
            }
        }

        public void SetEntry(string key, byte[] data)
        {
            // Null or oversized data is ignored, and an old entry for the key stays.
            if (data == null || data.Length > maxBytes)
                return;

            lock (entries)
            {
                LinkedListNode<KeyValuePair<string, byte[]>> node;
                if (entries.TryGetValue(key, out node))
                    Drop(node);

                // This cannot run out of entries, because an empty list means 0 bytes used. With
                // limit 100 and 90 used by 50 (oldest) and 40, adding 30 drops only the 50.
                while (usedBytes + data.Length > maxBytes)
                    Drop(usage.Last);

                node = usage.AddFirst(new KeyValuePair<string, byte[]>(key, data));
                entries[key] = node;
                usedBytes += data.Length;
            }
        }

        void Drop(LinkedListNode<KeyValuePair<string, byte[]>> node)
        {
            usage.Remove(node);
            entries.Remove(node.Value.Key);
            usedBytes -= node.Value.Value.Length;
        }
    }
}
