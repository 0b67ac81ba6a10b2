/*
 * Authenticated request sending a user command to a file operation identified by a string. The
 * command travels as the int _command at field 3, and Command is an unserialized enum view over
 * that same int.
 */
using ProtoBuf;
using SharedClasses.Defines;
using SharedClasses.Exceptions;
using SharedClasses.RestTransportObjects.APIv1.User.Token;

namespace BaseServer.TransportObjects.TL.TransportObjects.Operations
{
    [ProtoContract]
    public class SALFileOperationUserCommandRequest : BaseAuthenticatedRequest
    {
        public SALFileOperationUserCommandRequest()   { }

        public SALFileOperationUserCommandRequest(RemoteInstanceAccessToken remoteInstanceAccessToken,
            string fileOperationID, FileOpUserCommand command) : base(remoteInstanceAccessToken)
        {
            FileOperationID = fileOperationID;
            Command = command;
        }

        [ProtoMember(2)]
        public string FileOperationID { get; set; }

        [ProtoMember(3)]
        public int _command { get; set; }

        /// <summary>
        /// ProtoIgnore keeps this enum property off the wire, so only _command is serialized and
        /// both views share that one backing int.
        /// </summary>
        [ProtoIgnore]
        public FileOpUserCommand Command
        {
            get
            {
                try
                {
                    return (FileOpUserCommand) _command;
                }
                catch (global::System.InvalidCastException)
                {
                    return FileOpUserCommand.None;
                }
            }
            set
            {
                // Stores the enum's underlying int, so the wire value changes if FileOpUserCommand
                // members are renumbered.
                _command = (int)value;
            }
        }
    }
}
