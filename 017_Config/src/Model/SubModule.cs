/*
 * Pairs a module with its identifier and the flags the configuration keeps for it. It also decides
 * whether the module may run under the current license. Only Activated, SpecialModule and IsPlugin
 * can change after construction.
 */
using SBO.QuariFen;

namespace Config.Model
{
    public class SubModule
    {
        public SubModule(string uid, IModule module)
        {
            Uid = uid;
            Module = module;
            SpecialModule = false;
        }

        public string Uid { get; private set; }
        public IModule Module { get; private set; }
        public bool Activated { get; set; }
        public bool SpecialModule { get; set; }
        public bool IsPlugin { get; set; }

        public override string ToString()
        {
            return string.Format("{0} - Activated: {1} - Special: {2} - Plugin {3}", Uid, Activated, SpecialModule,
                                 IsPlugin);
        }

        /// <summary>
        /// True without any license lookup when the module does not require a license check;
        /// otherwise the answer comes from validating the module's product identifier against the
        /// add-on license.
        /// </summary>
        public bool HasActivatedLicense()
        {
            return !Module.ModuleLicenseCheck || SBOLicense.LicenseController.IsComponentValid(Module.ModuleProductIdentifier, SBO.QuariFen.Addon.License);
        }
    }
}
