/*
 * A POST request for /root/unittestv1/deleteusertrials naming a user by Guid. It carries a
 * MasterUnittestToken string in place of a VerifiedAuthenticationToken.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;
using SharedClasses.RestTransportObjects.APIv1;

namespace SharedClasses.RestTransportObjects.APIv1.UnitTest
{
	[Serializable]
	[DataContract]
	[RootRoute("/root/unittestv1/deleteusertrials", "POST")]
	public class DeleteAllUserTrialsRequest : IReturn<BaseRestResponse>
	{
		public DeleteAllUserTrialsRequest ()
		{
		}

		[DataMember]
		public string MasterUnittestToken { get; set; }

		[DataMember]
		public Guid UserID { get; set; }
	}
}
