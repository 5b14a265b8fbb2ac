/*
 * Groups the controls that make up one keyword entry on a form: its label, the item holding the
 * value, a linked button and a document type combo box. The keyword text, its KeywordType and an
 * item UID prefix are stored with them. All values are set once in the constructor and only read
 * afterwards, since the setters are private and nothing else in the class assigns them.
 */
#region

using SBO.UI;
using SBO.UI.FormItems;

#endregion

namespace B1DocumentManager.Model
{
    public class DynamicKeywordItem
    {
        public DynamicKeywordItem(KeywordType keywordType,
                                  B1StaticText staticText,
                                  B1Item dataItem,
                                  B1LinkedButton linkedButton,
                                  B1ComboBox documentTypeCombobox,
                                  string itemPrefix,
                                  string keyword)
        {
            DataItem = dataItem;
            Keyword = keyword;
            ItemPrefix = itemPrefix;
            KeywordType = keywordType;
            DocumentTypeCombobox = documentTypeCombobox;
            StaticText = staticText;
            LinkedButton = linkedButton;
        }

        // ReSharper disable MemberCanBePrivate.Global
        public string Keyword { get; private set; }
        public KeywordType KeywordType { get; private set; }
        public B1ComboBox DocumentTypeCombobox { get; private set; }
        public B1Item DataItem { get; private set; }
        public B1StaticText StaticText { get; private set; }
        public B1LinkedButton LinkedButton { get; private set; }
        public string ItemPrefix { get; private set; }

        // ReSharper restore MemberCanBePrivate.Global

        // ReSharper disable once InconsistentNaming
        public B1EditText GetDataItemAsEditText(B1Form eventForm)
        {
            // Each call wraps DataItem's InnerItem in a new B1EditText bound to the given form.
            // GetDataItemAsComboBox does the same with a B1ComboBox, and nothing here checks which
            // kind of control the item really is, so the caller chooses the wrapper.
            return new B1EditText(DataItem.InnerItem, eventForm);
        }

        // ReSharper disable once InconsistentNaming
        public B1ComboBox GetDataItemAsComboBox(B1Form eventForm)
        {
            return new B1ComboBox(DataItem.InnerItem, eventForm);
        }
    }
}
