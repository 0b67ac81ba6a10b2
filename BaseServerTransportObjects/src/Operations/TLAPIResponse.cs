/*
 * Defines the common result envelope for server replies: a TLAPIResult code and an optional
 * message, with typed payload responses selected by ProtoInclude tags. The code is stored once as
 * the integer _result, and both Result and ResultCode are views over it. Protobuf-net therefore
 * sends only the integer, while DataContract serialization also exposes the typed and numeric
 * forms. TLAPIResponseFolderFileNode adds a list of nodes as its payload.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ProtoBuf;
using BaseServer.TransportObjects.FilesFolders;
using BaseServer.TransportObjects.Operations.Shares;
using SharedClasses.Defines;
using BaseServer.TransportObjects.Operations.Transfers;

namespace BaseServer.TransportObjects.Operations
{
    [DataContract]
    [Serializable]
    [ProtoContract]
    [ProtoInclude(6, typeof (TLAPIResponseBool))]
    [ProtoInclude(7, typeof (TLAPIResponseString))]
    [ProtoInclude(9, typeof (TLAPIResponseLong))]
    [ProtoInclude(15, typeof (TLAPIResponseCreateShares))]
    [ProtoInclude(23, typeof (TLAPIResponseStringList))]
    [ProtoInclude(4, typeof (TLAPIResponseFolderFileNode))]
    [ProtoInclude(11, typeof (TLAPIResponseDoubleIndexDictionary))]
    [ProtoInclude(13, typeof (TLAPIResponseTrialInfo))]
    [ProtoInclude(12, typeof (TLAPIResponseInfoBox))]
    [ProtoInclude(21, typeof (TLAPIResponseLicenseUsers))]
    [ProtoInclude(22, typeof (TLAPIResponseDeviceSettings))]
    [ProtoInclude(24, typeof (TLAPIResponseDeviceSetting))]
    [ProtoInclude(8, typeof (TLAPIResponseShares))]
    [ProtoInclude(19, typeof (TLAPIResponseRootNodes))]
    [ProtoInclude(17, typeof(TLAPIResponseFileOpState))]
    [ProtoInclude(16, typeof(TLAPIResponseAsyncFileOp))]
    public class TLAPIResponse : BaseTransportObject
    {
        public TLAPIResponse()
        {
        }

        public TLAPIResponse(TLAPIResult result)
        {
            this.Result = result;
        }

        public TLAPIResponse(TLAPIResult result, string message)
        {
            this.Message = message;
            this.Result = result;
        }

        /// <summary>
        /// message is a composite format string: for example, "Folder {0} not found" with args
        /// "Docs" gives "Folder Docs not found". String.Format throws when message is null or
        /// refers to an index beyond args.
        /// </summary>
        public TLAPIResponse(TLAPIResult result, string message, params string[] args)
        {
            this.Message = String.Format(message, args);
            this.Result = result;
        }

        /// <summary>
        /// This backing integer is the only form of the result that protobuf-net sends, under tag
        /// 2.
        /// </summary>
        [DataMember]
        [ProtoMember(2)]
        public int _result { get; set; }
        [ProtoIgnore]
        [DataMember]
        public TLAPIResult Result
        {
            get
            {
                try
                {
                    return (TLAPIResult)_result;                    
                }
                catch (InvalidCastException e)
                {
                    return TLAPIResult.FAILED_OTHER;
                }
            }
            set
            {
                _result = (int)value;
            }
        }


        [DataMember]
        [ProtoMember(3)]
        public String Message { get; set; }
        /// <summary>
        /// Integer view of Result for DataContract clients. Setting it writes through to _result,
        /// so a number with no named TLAPIResult member is kept as it is.
        /// </summary>
        [DataMember]
        public int ResultCode
        {
            get { return (int) Result; }
            set { Result = (TLAPIResult) value; }
        }
    }

    [Serializable]
    [ProtoContract]
    public class TLAPIResponseFolderFileNode : TLAPIResponse
    {
        public TLAPIResponseFolderFileNode()
        {
        }

        public TLAPIResponseFolderFileNode(TLAPIResult result)
            : base(result)
        {
        }

        public TLAPIResponseFolderFileNode(TLAPIResult result, string message, IEnumerable<FolderFileNode> list)
            : base(result, message)
        {
            this.ResultList = list;
        }

        public TLAPIResponseFolderFileNode(TLAPIResult result, IEnumerable<FolderFileNode> list)
            : base(result)
        {
            this.ResultList = list;
        }

        public TLAPIResponseFolderFileNode(TLAPIResult result, String message)
            : base(result, message)
        {
        }

        /// <summary>
        /// A null sequence and an empty one write the same bytes. Tag 1 sits in this class's nested
        /// message, beneath the base's result and message.
        /// </summary>
        [ProtoMember(1)]
        public IEnumerable<FolderFileNode> ResultList { get; set; }
    }
}
