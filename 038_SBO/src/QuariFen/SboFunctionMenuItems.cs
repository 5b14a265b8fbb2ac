/*
 * Fixed unique IDs for the add-on's function menu entries, kept together so menu creation and menu
 * event handling use the same strings.
 */
using SBOLicense;

namespace SBO.QuariFen
{
  public struct SboFunctionMenuItems
  {
    #region Menu items
    public const string XmlMode = "BOY_SBO_XMLMODE";
    public const string UnfreezeCurrentWindow = "BOY_SBO_UNFREEZE_CURRENT";
    public const string CurrentWindowInformation = "BOY_SBO_CURRENT_WINDOW_INFO";
    public const string SaveCurrentWindowAsXml = "BOY_SBO_CURRENT_WINDOW_XML";

    public static string ShutdownAddon = "BOY_SBO_SHUTDOWN";
    #endregion
  }
}
