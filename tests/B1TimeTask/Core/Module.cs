[assembly: Tests.AddonModule(typeof(Shared.Module), "B1TimeTask")]
[assembly: Tests.AddonModule(typeof(B1TimeTask.Module), "B1TimeTask", "BOY_38_B1TT")]
