using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using SBO.DataAccess;
using SBO.QuariFen.Control;
using SBO.UI;

namespace SBO.QuariFen
{
    /// <summary>
    /// Identity, version, folders and connection state of the running add-on. The program creates
    /// it once and hands it to Addon.Start and to every module.
    /// </summary>
    public class AddonData
    {
        /// <summary>
        /// Takes version and install folder from the assembly that creates it (the add-on program).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AddonData(string name, string title, bool handlesFlickering, bool maximizeAfterCreation)
        {
            var assembly = Assembly.GetCallingAssembly();
            ProductIdentifier = name;
            AddonHumanName = title;
            HandlesFlickering = handlesFlickering;
            MaximizeAfterCreation = maximizeAfterCreation;
            AssemblyVersion = assembly.GetName().Version;
            AddOnVersion = AssemblyVersion.ToString();
            AddonPath = Path.GetDirectoryName(assembly.Location);
            // The add-on always connects through the client's single sign-on and always checks its
            // licence.
            SingleSignOn = true;
            DoValidSystemCheck = true;
        }

        /// <summary>
        /// Set while the "XML Mode" debug menu is checked.
        /// </summary>
        public static bool IsXmlMode { get; set; }

        public string ProductIdentifier { get; private set; }
        public string AddonHumanName { get; private set; }
        public bool HandlesFlickering { get; private set; }
        public bool MaximizeAfterCreation { get; private set; }
        public System.Version AssemblyVersion { get; private set; }
        public string AddOnVersion { get; private set; }
        public string AddonPath { get; private set; }
        public bool SingleSignOn { get; private set; }
        public bool DoValidSystemCheck { get; private set; }
        public bool ConnectedToUi { get; set; }
        public bool ConnectedToDi { get; set; }

        /// <summary>
        /// The product's menu header; modules add their menu items under it.
        /// </summary>
        public B1MenuItem AddonMenuItemHeader { get; set; }

        /// <summary>
        /// Prefix of the add-on's own form types and menu ids.
        /// </summary>
        public string ElderixItNamespace
        {
            get { return "BOY"; }
        }

        public bool IsDevelopmentMode
        {
            get { return Debugger.IsAttached; }
        }

        /// <summary>
        /// Id under which the add-on is registered with the client (OARI), or -1 when it is not.
        /// </summary>
        public int AddOnIdInSboCommon
        {
            get
            {
                var command = new DataLayerCommand("SELECT AddOnID FROM OARI WHERE AddOnName = @AddOnName");
                command.AddParameter("@AddOnName", AddonHumanName);
                var record = DataLayer.GetRecord(command);
                try
                {
                    return record.HasRow ? record.GetValueAsInteger("AddOnID") : -1;
                }
                finally
                {
                    record.Close();
                }
            }
        }

        /// <summary>
        /// True on the maker's own installation (setting ElderixInstallationNumber; empty matches
        /// none), which gets the debug menus.
        /// </summary>
        public bool IsElderixInstallNo()
        {
            var installationNumber = Properties.Settings.Default.ElderixInstallationNumber;
            return !string.IsNullOrEmpty(installationNumber) &&
                   Connection.SboApplication.Company.InstallationId == installationNumber;
        }

        public string GetAddonFolder()
        {
            return new FolderController(this).GetAddonFolder();
        }

        public string GetAddonResourceFolder()
        {
            return new FolderController(this).GetAddonResourceFolder();
        }

        public string GetAddonDocumentationFolder()
        {
            return new FolderController(this).GetAddonDocumentationFolder();
        }

        public string GetUserFolder()
        {
            return new FolderController(this).GetUserFolder();
        }

        public string GetUserEventlogFolder()
        {
            return new FolderController(this).GetUserEventlogFolder();
        }

        public string GetUserCachedDataFolder()
        {
            return new FolderController(this).GetUserCachedDataFolder();
        }
    }
}
