namespace SBO.QuariFen
{
    /// <summary>
    /// License check outcomes with explicit numbers 0 to 10. Valid is 7, so a zero default means
    /// InvalidStructure, not success.
    /// </summary>
    public enum Status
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
        InvalidData = 10,
    }
}
