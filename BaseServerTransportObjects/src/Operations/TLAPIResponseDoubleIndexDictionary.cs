/*
 * Returns a two-level integer map. An outer int key selects an inner SortedDictionary of int to
 * int, and both levels are sorted by key, so enumeration yields ascending keys at each level.
 */
using System.Collections.Generic;
using ProtoBuf;
using SharedClasses.Defines;
using SharedClasses.Exceptions;

namespace BaseServer.TransportObjects.Operations
{
    [ProtoContract]
    public class TLAPIResponseDoubleIndexDictionary : TLAPIResponse
    {
        public TLAPIResponseDoubleIndexDictionary() { }

        public TLAPIResponseDoubleIndexDictionary(TLAPIResult result, 
            SortedDictionary<int, SortedDictionary<int, int>> dictionary) : base(result)
        {
            DoubleIndexDictionary = dictionary;
        }

        public TLAPIResponseDoubleIndexDictionary(TLAPIResult result, 
            SortedDictionary<int, SortedDictionary<int, int>> dictionary, string message) : base(result, message)
        {
            DoubleIndexDictionary = dictionary;
        }
      
        /// <summary>
        /// Example: {1: {3: 7}} holds the value 7 under outer key 1 and inner key 3. The whole map
        /// is protobuf field 1.
        /// </summary>
        [ProtoMember(1)]
        public SortedDictionary<int, SortedDictionary<int, int>> DoubleIndexDictionary { get; set; }         
    }
}
