// The add-on starts Shared and Universal Functions beside the module (017 creates all three).
[assembly: Tests.AddonModule(typeof(Shared.Module), "ItemPlacementTool")]
[assembly: Tests.AddonModule(typeof(UniversalFunctions.Module), "ItemPlacementTool")]
[assembly: Tests.AddonModule(typeof(ItemPlacementTool.Module), "ItemPlacementTool")]
