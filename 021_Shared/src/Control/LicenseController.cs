/*
 * Reports whether the licensed edition is "Lite", ignoring letter case.
 */
using SBO;
using static SBO.QuariFen.Addon;
namespace Shared.Control
{
    public static class LicenseController
    {
        public static bool IsLiteEdition()
        {
            return License.Edition.ToUpperInvariant() == "Lite".ToUpperInvariant();
        }
    }
}
