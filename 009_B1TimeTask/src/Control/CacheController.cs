namespace B1TimeTask.Control
{
    /// <summary>
    /// Reloads every cached list of the module; tasks last, as they are built from the others.
    /// </summary>
    public static class CacheController
    {
        public static void RefreshAllCache()
        {
            ConfigurationController.RefreshCache();
            TaskTypeController.RefreshCache();
            TaskStatusController.RefreshCache();
            EmployeeController.RefreshCache();
            ConnectedObjectController.RefreshCache();
            TaskController.RefreshCache();
        }
    }
}
