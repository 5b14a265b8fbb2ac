namespace Toolbox.Model
{
    /// <summary>
    /// One form type offered in the select types dialog: its type, the client's title of the form
    /// and whether it is chosen.
    /// </summary>
    public class FormTypeEntry
    {
        public FormTypeEntry(bool selected, string formType, string title)
        {
            Selected = selected;
            FormType = formType;
            Title = title;
        }

        public bool Selected { get; private set; }

        public string FormType { get; private set; }

        public string Title { get; private set; }
    }
}
