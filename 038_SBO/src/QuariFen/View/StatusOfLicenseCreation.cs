/*
 * How license creation ended. Having no access modifier, the enum is internal.
 */
namespace SBO.QuariFen.View
{
    enum StatusOfLicenseCreation
    {
        AddedDemoLicenseAutomatically = 1,
        ShowedDemoLicenseCreationForm = 2,
        Error = 3,
    }
}
