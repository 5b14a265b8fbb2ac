/*
 * Contract for a form handler inside a module. The handler keeps the form it works on in
 * CurrentForm, receives the same UI events as a module, and offers typed lookups on that form.
 * Most lookups take an item uid. Choose-from-lists, data tables and user datasources take their
 * own uid, and the DB datasource lookup takes a table name.
 */
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using B1Form = SBO.UI.B1Form;

namespace SBO.QuariFen
{
    public interface IModuleForm
    {
        /// <summary>
        /// This property is settable, so the handler's target form can be switched, and every
        /// lookup method below is named for this current form.
        /// </summary>
        B1Form CurrentForm { get; set; }

        AddonData AddonData { get; }

        void EventItem(B1ItemEvent pVal, B1Form eventForm);
        void EventMenu(B1MenuEvent pVal, B1Form eventForm);
        void EventPrint(B1PrintEvent pVal, B1Form eventForm);
        void EventProgressBar(B1ProgressBarEvent pVal);
        void EventReportData(B1ReportDataEvent pVal, B1Form eventForm);
        void EventFormData(B1FormDataEvent pVal, B1Form eventForm);
        void EventRightClick(B1RightClickEvent pVal, B1Form eventForm);
        void EventStatusBar(string text, SAPbouiCOM.BoStatusBarMessageType messageType);
        void EventExternal(ExternalEvent pVal, B1Form eventForm);

        B1Item GetItemOnCurrentForm(string itemUid);
        B1StaticText GetStaticTextOnCurrentForm(string itemUid);
        B1EditText GetEditTextOnCurrentForm(string itemUid);
        B1ComboBox GetComboBoxOnCurrentForm(string itemUid);
        B1Grid GetGridOnCurrentForm(string itemUid);
        B1Matrix GetMatrixOnCurrentForm(string itemUid);
        B1CheckBox GetCheckboxOnCurrentForm(string itemUid);
        B1Button GetButtonOnCurrentForm(string itemUid);
        B1ButtonCombobox GetButtonComboboxOnCurrentForm(string itemUid);
        B1ChooseFormList GetChooseFromListOnCurrentForm(string chooseFromListUid);
        B1DataTable GetDataTableOnCurrentForm(string dataTableUid);
        B1DBDatasource GetDbDatasourceOnCurrentForm(string table);
        B1Folder GetFolderOnCurrentForm(string itemUid);
        B1LinkedButton GetLinkedButtonOnCurrentForm(string itemUid);
        B1OptionBtn GetOptionBtnOnCurrentForm(string itemUid);
        B1PictureBox GetPictureBoxOnCurrentForm(string itemUid);
        B1Rectangle GetRectangleOnCurrentForm(string itemUid);
        B1UserDatasource GetUserdatasourceOnCurrentForm(string udsUid);
    }
}
