[assembly: Tests.AddonModule(typeof(Shared.Module), "B1Print")]
[assembly: Tests.AddonModule(typeof(UniversalFunctions.Module), "B1Print")]
[assembly: Tests.AddonModule(typeof(B1Print.Module), "B1Print", "BOY_PRINT")]
