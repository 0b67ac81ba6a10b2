/*
 * Returns a two-level integer map under protobuf field 1. Unlike the SortedDictionary in
 * TLAPIResponseDoubleIndexDictionary, plain Dictionary gives no key order on enumeration.
 */
using System.Collections.Generic;
using ProtoBuf;
using SharedClasses.Exceptions;
using SharedClasses.RestTransportObjects.APIv1.ResponseDictionaries;

namespace BaseServer.TransportObjects.TL.TransportObjects.Photos
{
    [ProtoContract]
    public class MonthsWithPhotosResponse : BaseTransportObject
    {
        public MonthsWithPhotosResponse()
        {
        }

        [ProtoMember(1)]
        public Dictionary<int, Dictionary<int, int>> MonthsWithPhotos { get; set; }
    }
}
