/*
 * Carries the fields of a subscription-cancellation callback as a POST body for
 * /root/licensingv1/springboardcancelcallback. Its IReturn type tells ServiceStack clients to
 * expect a BaseRestResponse.
 */
using System;
using SharedClasses.RestTransportObjects.APIv1.Licensing;
using System.Runtime.Serialization;

namespace SharedClasses.RestTransportObjects.APIv1.Licensing
{
	[Serializable]
	[DataContract]
	[RootRoute("/root/licensingv1/springboardcancelcallback", "POST")]
	public class FastSpringCancelCallbackRequest : ServiceStack.IReturn<BaseRestResponse>
	{
		public FastSpringCancelCallbackRequest ()
		{
		}

		[DataMember]
		public string SubscriptionCustomerMail { get; set; }

		[DataMember]
		public string SubscriptionStatus { get; set; }

		[DataMember]
		public string SubscriptionCustomerUrl { get; set; }

		[DataMember]
		public string SubscriptionEndDate { get; set; }

		/// <summary>
		/// Quantity and end date travel as raw strings, so any number or date parsing is left to
		/// the receiver.
		/// </summary>
		[DataMember]
		public string SubscriptionQuantity { get; set; }

		[DataMember]
		public string SubscriptionReference { get; set; }

		[DataMember]
		public string SubscriptionReferrer { get; set; }

		/// <summary>
		/// Without a Name on DataMember, these serialize under their snake_case property names.
		/// </summary>
		[DataMember]
		public string security_data { get; set; }

		[DataMember]
		public string security_hash { get; set; }
	}
}
