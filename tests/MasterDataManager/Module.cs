[assembly: Tests.AddonModule(typeof(MasterDataManager.Module), "MasterDataManager")]
