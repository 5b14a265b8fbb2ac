/*
 * Lists the possible outcomes of a license check as one enum. Several alias names share a number
 * with a main state, and the other states have their own numbers from 11 to 24.
 */
namespace SBOLicense
{
	public enum SboLicenseStatus
	{
		/// <summary>
		/// Because this is zero, an unset field of this type reads as InvalidStructure, not None.
		/// </summary>
		InvalidStructure = 0,
		UserNotAssignedLicense = 1,
		InvalidNumberOfAssignedUsers = 2,
		InvalidProductId = 3,
		InvalidCustomerIdentifier = 4,
		LicenseExpired = 5,
		NotValid = 6,
		Valid = 7,
		LicenseDoesNotExist = 8,
		Timeout = 9,
		InvalidData = 10,
		// Other names callers use for the same states; they share the values above, so
		// LicenseChecker.ConvertSboLicenseStatus maps them too.
		Ok = Valid,
		ValidLicense = Valid,
		Invalid = NotValid,
		ComponentInvalid = NotValid,
		InvalidLicenseNoLicenseFound = LicenseDoesNotExist,
		NotInLicense = LicenseDoesNotExist,
		Expired = LicenseExpired,
		ExpiredLicense = LicenseExpired,
		PluginNotAssignedToUser = UserNotAssignedLicense,
		ProductInvalid = InvalidProductId,
		InstallNumberInvalid = InvalidCustomerIdentifier,
		NoMoreUsersAvaliable = InvalidNumberOfAssignedUsers,
		// States of their own.
		SchemaValidationError = 11,
		None = 12,
		InstallationKeyInvalid = 13,
		BranchNameMissmatch = 14,
		InvalidCredentials = 15,
		Demo = 16,
		InvalidCompany = 17,
		DemoExpired = 18,
		ParentModuleMissing = 19,
		ComponentUsesDifferentProductIdentifierThanLicense = 20,
		ClientMismatch = 21,
		HostMismatch = 22,
		Released = 23,
		Unknown = 24
	}
}
