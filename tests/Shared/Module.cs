[assembly: Tests.AddonModule(typeof(Shared.Module), "Shared")]
