/*
 * Byte-array cache keyed by string; the implementations here return null on a miss.
 */
namespace Mobile.Cache
{
    interface ICache
    {
        byte[] GetEntry(string key);
        void SetEntry(string key, byte[] data);
    }
}
