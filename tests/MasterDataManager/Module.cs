[assembly: Tests.AddonModule(typeof(MasterDataManager.Module))]
