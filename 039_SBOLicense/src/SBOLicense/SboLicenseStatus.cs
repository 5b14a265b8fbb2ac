namespace SBOLicense
{
	/// <summary>
	/// Explicit values make 0, the default for an unset field, mean InvalidStructure.
	/// </summary>
	public enum SboLicenseStatus
	{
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
		InvalidData = 10
	}
}
