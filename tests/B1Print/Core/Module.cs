using SBO.QuariFen;

[assembly: Tests.AddonModule(typeof(Shared.Module), "B1Print")]
[assembly: Tests.AddonModule(typeof(UniversalFunctions.Module), "B1Print")]
[assembly: Tests.AddonModule(typeof(Tests.B1Print.PrintModule), "B1Print")]

namespace Tests.B1Print
{
    /// <summary>
    /// The module as 017_Config creates it: licensed, with its own product identifier.
    /// </summary>
    public class PrintModule : global::B1Print.Module
    {
        public PrintModule(AddonData addonData) : base(addonData)
        {
            ModuleLicenseCheck = true;
            ModuleProductIdentifier = "BOY_PRINT";
        }

        /// <summary>017 hands in the module itself, whose forms sit beside it in B1Print (an
        /// instance left unconstructed, so it joins no event of its own).</summary>
        public override void RegisterModuleFormsAutomatically(IModule callingModule)
        {
            base.RegisterModuleFormsAutomatically((IModule)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(global::B1Print.Module)));
        }
    }
}
