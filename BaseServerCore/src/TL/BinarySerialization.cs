/*
 * Turns an object into a byte array and back through one shared serializer instance. A null object
 * becomes an empty array, and a null or empty array becomes default(T), so null survives a round
 * trip.
 */
using System.IO;

using ProtoBuf;

using SharedClasses;


namespace BaseServer.Core.TL {
    public static class BinarySerialization {
        /// <summary>
        /// A single instance serves every call, so every type goes through the same serializer.
        /// </summary>
        private static readonly TransportObjectsSerializer serializer = new TransportObjectsSerializer();

        public static byte[] Serialize<T>(T o) where T : new() {
            if(o == null) {
                // This can only happen for reference types; for a struct, o is never null.
                return new byte[0];
            }
            using(MemoryStream s = new MemoryStream()) {
                serializer.Serialize(s, o);
                return s.ToArray();
            }
        }

        public static T Deserialize<T>(byte[] b) where T : new() {

            if(b != null && b.Length > 0) {
                using(MemoryStream s = new MemoryStream(b)) {
                    return (T)serializer.Deserialize(s, null, typeof(T));
                }
            } else {
                // For reference types this is null, not a new T, even though T has a parameterless
                // constructor.
                return default(T);
            }
        }
    }
}
