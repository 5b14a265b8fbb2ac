namespace B1MailChimp.Control
{
    /// <summary>
    /// Clears every cached answer of the mailing-list service and the saved merge tag mapping.
    /// </summary>
    public static class CacheController
    {
        public static void ClearAllCache()
        {
            ListController.RefreshCache();
            MemberController.RefreshCache();
            GroupController.RefreshCache();
            MailChimpMergeVarsController.RefreshCache();
            MergeTagsMapperController.ResetCache();
        }
    }
}
