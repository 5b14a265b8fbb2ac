// The add-on starts Shared and Universal Functions beside the module (017 creates all three).
[assembly: Tests.AddonModule(typeof(Shared.Module), "AddAndEditMenus")]
[assembly: Tests.AddonModule(typeof(UniversalFunctions.Module), "AddAndEditMenus")]
[assembly: Tests.AddonModule(typeof(AddAndEditMenus.Module), "AddAndEditMenus")]
