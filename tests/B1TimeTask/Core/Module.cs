using SBO.QuariFen;

[assembly: Tests.AddonModule(typeof(Shared.Module), "B1TimeTask")]
[assembly: Tests.AddonModule(typeof(Tests.B1TimeTask.TimeTaskModule), "B1TimeTask")]

namespace Tests.B1TimeTask
{
    /// <summary>
    /// The module as 017_Config creates it: licensed, with its own product identifier.
    /// </summary>
    public class TimeTaskModule : global::B1TimeTask.Module
    {
        public TimeTaskModule(AddonData addonData) : base(addonData)
        {
            ModuleLicenseCheck = true;
            ModuleProductIdentifier = "BOY_38_B1TT";
            Instance = this;
        }

        public static TimeTaskModule Instance { get; private set; }

        /// <summary>017 hands in the module itself, whose forms sit beside it in B1TimeTask.</summary>
        public override void RegisterModuleFormsAutomatically(IModule callingModule)
        {
            base.RegisterModuleFormsAutomatically(new global::B1TimeTask.Module(AddonData));
        }
    }
}
