using System;
using ServiceStack;
using System.Runtime.Serialization;
using SharedClasses;
using SharedClasses.RestTransportObjects.APIv1.Licensing;

namespace SharedClasses.RestTransportObjects.APIv1.Licensing
{
	[Serializable]
	[DataContract]
	public class UserLicenseManagementResponse : BaseRestResponse
	{
		public UserLicenseManagementResponse ()
		{
		}

		/// <summary>
		/// The ID of the License user
		/// </summary>
		/// <value>The user ID</value>
		[DataMember]
		public Guid UserID { get; set; }

		/// <summary>
		/// Type of the license.
		/// </summary>
		/// <value>The type of the license.</value>
		[DataMember]
		public Defines.LicenseType LicenseType { get; set; }

		/// <summary>
		/// Date the licensing expires at
		/// </summary>
		/// <value>The expiry date</value>
		[DataMember]
		public DateTime? ExpiryDate { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is a trial license
		/// </summary>
		/// <value><c>true</c> if this instance is a trial license; otherwise, <c>false</c>.</value>
		[DataMember]
		public bool IsTrial { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is license owner or not,
		/// i.e. when the user is in a group license without being the account owner 
		/// or if the user is a standalone license.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is license owner; otherwise, <c>false</c>.
		/// </value>
		[DataMember]
		public bool? IsLicenseOwner { get; set; }

		/// <summary>
		/// Gets or sets the license owner mail if a license owner is set, or null.
		/// </summary>
		/// <value>The license owner mail.</value>
		[DataMember]
		public string LicenseOwnerMail { get; set; }

		/// <summary>
		/// Gets a link where the license owner/account can manage the license
		/// </summary>
		/// <value>The fast spring management link.</value>
		[DataMember]
		public string FastSpringManagementLink { get; set; }

		/// <summary>
		/// Gets the fast spring ID which identifies this license in fast spring, is set to NULL if user is not the license owner
		/// </summary>
		/// <value>The fast spring ID.</value>
		[DataMember]
		public String FastSpringID { get; set; }

		/// <summary>
		/// Gets how many licenses of this license are already used.
		/// Is set to NULL if this license does not belong to a license group
		/// </summary>
		/// <value>The used licenses.</value>
		[DataMember]
		public int? UsedLicenses { get; set; }

		/// <summary>
		/// Gets the amount of licenses for this license group
		/// Is set to NULL if this license does not belong to a license group
		/// </summary>
		/// <value>The amount of licenses.</value>
		[DataMember]
		public int? AmountOfLicenses { get; set; }
	}
}
