// The program starts these two (012's Main); Config creates every other module beneath it.
[assembly: Tests.AddonModule(typeof(Config.Module), "Config")]
[assembly: Tests.AddonModule(typeof(Shared.Module), "Config")]
