/*
 * Reply describing one dock item: its DockType, a text, a URL and a second text, added to whatever
 * BaseRestResponse already carries.
 */
using System;
using System.Runtime.Serialization;

namespace SharedClasses.RestTransportObjects.APIv1.Marketing
{
    [Serializable]
    [DataContract]
    public class RequestUserDockItemResponse : BaseRestResponse
    {
        /// <summary>
        /// A parameterless constructor is kept so the reply can be deserialized.
        /// </summary>
        public RequestUserDockItemResponse()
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
