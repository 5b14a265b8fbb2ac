namespace MasterDataManager.Model
{
    /// <summary>
    /// Form type to use for the form settings manager
    /// </summary>
    public class FormSettingsFormType
    {
        /// <summary>
        /// Form type to use for the form settings manager
        /// </summary>
        /// <param name="formtype">FormType</param>
        /// <param name="name">Name</param>
        /// <param name="category">Category</param>
        public FormSettingsFormType(string formtype, string name, FormTypeCategory category)
        {
            FormType = formtype;
            Name = name;
            Category = category;
        }

        /// <summary>
        /// Name of the formtype
        /// </summary>
        public string Name { get; private set; }
        /// <summary>
        /// FormType value
        /// </summary>
        public string FormType { get; private set; }
        /// <summary>
        /// Category of the form
        /// </summary>
        public FormTypeCategory Category { get; private set; }
    }
}
