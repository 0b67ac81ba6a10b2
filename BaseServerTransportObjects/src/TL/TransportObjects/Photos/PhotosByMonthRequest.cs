/*
 * Authenticated request for photos of one month, with a start index, a count and a share Guid. All
 * five values are set together by the argument-taking constructor.
 */
using System;
using ProtoBuf;
using SharedClasses.Defines;
using SharedClasses.Exceptions;
using SharedClasses.RestTransportObjects.APIv1.User.Token;

namespace BaseServer.TransportObjects.TL.TransportObjects.Photos
{
    [ProtoContract]
    public class PhotosByMonthRequest : BaseAuthenticatedRequest
    {
        public PhotosByMonthRequest() { }

        public PhotosByMonthRequest(RemoteInstanceAccessToken remoteInstanceAccessToken,
            int year, int month, int startIndex, int count, Guid shareId) : base(remoteInstanceAccessToken)
        {
            Year = year;
            Month = month;
            StartIndex = startIndex;
            Count = count;
            ShareId = shareId;
        }

        [ProtoMember(2)] 
        public int Year { get; set; }

        /// <summary>
        /// Year and Month are plain ints with no range check, so a value such as Month 13 passes
        /// through unchanged.
        /// </summary>
        [ProtoMember(3)]
        public int Month { get; set; }

        [ProtoMember(4)]
        public int StartIndex { get; set; }

        [ProtoMember(5)]
        public int Count { get; set; }

        /// <summary>
        /// Tags here run from 2 to 6, unlike the other photo requests, which put ShareID at 24.
        /// </summary>
        [ProtoMember(6)]
        public Guid ShareId { get; set; }
    }
}
