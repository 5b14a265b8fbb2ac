namespace B1DocumentManager.Model
{
    /// <summary>
    /// Identifies the record on a form that documents are filed against or searched for. All values
    /// are fixed at construction.
    /// </summary>
    public class FormData
    {
        public FormData(RootType rootType, string key, string objectType, string objectKey)
        {
            RootType = rootType;
            Key = key;
            ObjectType = objectType;
            ObjectKey = objectKey;
        }

        /// <summary>
        ///     Get the root type
        /// </summary>
        public RootType RootType { get; private set; }

        /// <summary>
        ///     Get the object key
        /// </summary>
        public string Key { get;  private set; }

        /// <summary>
        ///     Gets the object type of the form
        /// </summary>
        public string ObjectType { get; private set; }

        /// <summary>
        ///     Gets the objectkey
        /// </summary>
        public string ObjectKey { get; private set; }
    }
}
