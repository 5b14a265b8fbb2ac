/*
 * Holds the root folders for business partner and item files, each with a flag saying whether it
 * is active. All values are set once in the constructor and only read afterwards.
 */
namespace B1DocumentManager.Model
{
    public class FolderConfig
    {
        public FolderConfig(string bpRootFolder, string itemsRootFolder, bool bpActive, bool itemsActive)
        {
            this.ItemsActive = itemsActive;
            this.BpActive = bpActive;
            this.ItemsRootFolder = itemsRootFolder;
            this.BpRootFolder = bpRootFolder;
        }

        public string BpRootFolder { get; private set; }
        public string ItemsRootFolder { get; private set; }
        public bool BpActive { get; private set; }
        public bool ItemsActive { get; private set; }
    }
}
