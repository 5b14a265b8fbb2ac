/*
 * Demo activation outcomes. The failure codes sit apart at 97 to 99.
 */
namespace SBO.QuariFen
{
    public enum DemoActivationResult
    {
        Unknown = 0,
        Success = 1,
        UnknownComponent = 97,
        ComponentAllreadyHaveALicense = 98,
        NoParentLicense = 99
    }
}
