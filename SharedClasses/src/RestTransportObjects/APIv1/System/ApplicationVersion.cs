using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace SharedClasses.RestTransportObjects.APIv1.SystemInfo
{
    /// <summary>
    /// 
    /// Opjekt, der die verschiedenen Versionsnummern enthält und die Bezugsquellen und das Datum.
    /// 
    /// </summary>
    [Serializable, ProtoContract]
    [DataContract]
    public class ApplicationVersion : BaseRestResponse
    {
        public ApplicationVersion ()
        {
        }

        /// <summary>
        /// Build number of the version.
        /// </summary>
        /// <value>The build.</value>
        [DataMember, ProtoMember (1)]
        public int Build { get; set;}

        /// <summary>
        /// Date when the newest version was deployed
        /// </summary>
        /// <value>The date.</value>
        [DataMember, ProtoMember (2)]
        public DateTime Date{ get; set;}

        /// <summary>
        /// Public version of the application
        /// </summary>
        /// <value>The version.</value>
        [DataMember, ProtoMember (3)]
        public string Version { get; set;}

        /// <summary>
        /// A list of URLs user can receive update files from.
        /// Syntax should be formatted so that it is similar a referer string.
        /// </summary>
        /// <value>The instance URLs.</value>
        [DataMember, ProtoMember (4)]
        public string[] InstanceURLs { get; set;}
    }
}
