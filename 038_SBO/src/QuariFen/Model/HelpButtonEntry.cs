using System.Collections.Generic;

namespace SBO.QuariFen.Model
{
    /// <summary>
    /// The help texts a module gives for the items of one form type.
    /// </summary>
    public class HelpButtonEntry
    {
        public string FormType { get; private set; }
        public List<HelpButtonItem> HelpButtonItems { get; private set; }

        public HelpButtonEntry(string formType)
        {
            FormType = formType;
            HelpButtonItems = new List<HelpButtonItem>();
        }
    }
}
