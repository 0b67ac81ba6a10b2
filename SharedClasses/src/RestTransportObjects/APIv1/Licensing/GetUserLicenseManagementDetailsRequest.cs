/*
 * A POST request for /root/licensingv1/getuserlicensemanagementdetails naming a target UserID
 * alongside the verified token. The reply type is UserLicenseManagementResponse.
 */
using System;
using ServiceStack;
using System.Runtime.Serialization;
using SharedClasses.RestTransportObjects.APIv1.User.Token;

namespace SharedClasses.RestTransportObjects.APIv1.Licensing
{
	[Serializable]
	[DataContract]
	[RootRoute("/root/licensingv1/getuserlicensemanagementdetails", "POST")]
	public class GetUserLicenseManagementDetailsRequest : IReturn<UserLicenseManagementResponse>
	{
		public GetUserLicenseManagementDetailsRequest ()
		{

		}

		[DataMember]
		public VerifiedAuthenticationToken AuthToken {get;set;}

		[DataMember]
		public Guid UserID {get;set;}
	}
}
