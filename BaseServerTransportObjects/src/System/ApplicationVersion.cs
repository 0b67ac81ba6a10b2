using System;
using ProtoBuf;
using SharedClasses.Exceptions;

namespace BaseServer.TransportObjects.System
{
    [ProtoContract]
    public class ApplicationVersion : BaseSystemObject
    {
        public ApplicationVersion(){}


        public ApplicationVersion(string versionString, int versionInt, DateTime versionDate, string[] instanceUrls = null)
        {
            Build = versionInt;
            Date = versionDate;
            Version = versionString;
            InstanceURLs = instanceUrls;
        }

        /// <summary>
        /// Contains internal build number
        /// </summary>
        [ProtoMember(1)]
        public int Build { get; set; }

        /// <summary>
        /// Day the version was created
        /// </summary>
        [ProtoMember(2)]
        public DateTime Date { get; set; }

        /// <summary>
        /// Contains public version string
        /// </summary>
        [ProtoMember(3)]
        public string Version { get; set; }

        /// <summary>
        /// Contains external urls which should be used for full backups of the instance
        /// Backup instance locations.
        /// Format: 'http://<IP-Adress>/beam'
        /// </summary>
        [ProtoMember(4)]
        public string[] InstanceURLs { get; set; }
    }
}
