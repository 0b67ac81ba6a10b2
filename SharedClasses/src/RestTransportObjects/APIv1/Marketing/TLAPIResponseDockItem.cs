/*
 * Holds the same four dock-item fields as RequestUserDockItemResponse, but as a separate
 * BaseRestResponse type. No route or request in these files names it as a return type.
 */
using System;
using System.Runtime.Serialization;
using SharedClasses.RestTransportObjects.APIv1.User.Token;
using ServiceStack;

namespace SharedClasses.RestTransportObjects.APIv1.Marketing
{
    [Serializable]
    [DataContract]
    public class TLAPIResponseDockItem : BaseRestResponse
    {
        /// <summary>
        /// A parameterless constructor is kept for deserialization, and it leaves every field at
        /// its default.
        /// </summary>
        public TLAPIResponseDockItem()
        {
           
        }

        [DataMember]
        public DockType DockItemType { get; set; }
        [DataMember]
        public string Text { get; set; }
        [DataMember]
        public string Url { get; set; }
        [DataMember] 
        public string Text2 { get; set; }
    }
}
