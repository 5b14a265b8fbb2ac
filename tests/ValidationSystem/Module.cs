// The add-on starts Shared and Universal Functions beside the module (017 creates all three).
[assembly: Tests.AddonModule(typeof(Shared.Module), "ValidationSystem")]
[assembly: Tests.AddonModule(typeof(UniversalFunctions.Module), "ValidationSystem")]
[assembly: Tests.AddonModule(typeof(ValidationSystem.Module), "ValidationSystem")]
