/*
 * Immutable record of one document template for a root type, with its code, display name, file
 * path and a flag marking the default; the constructor fixes every value, and each has only a
 * private setter.
 */
namespace B1DocumentManager.Model
{
    /// <summary>
    /// Class which describes a template configuration.
    /// </summary>
    public class TemplateConfiguration
    {
        public TemplateConfiguration(string code, bool defaultTemplate, string templateName, string filePath, RootType root)
        {
            IsDefaultTemplate = defaultTemplate;
            Root = root;
            Code = code;
            TemplateName = templateName;
            FilePath = filePath;
        }

        public RootType Root { get; private set; }
        public string Code { get; private set; }
        public bool IsDefaultTemplate { get; private set; }
        public string TemplateName { get; private set; }
        public string FilePath { get; private set; }
    }
}
