/*
 * Shows the bank lines parsed in a test run in a read-only grid on a form. OpenForm gets the form
 * from DesignForm, which builds it on first use and stores its layout as XML. It then sets the
 * grid captions, widths and combo values, and copies each BankLine into the form's data table row
 * by row. The form stays frozen during the fill, so it does not redraw until every row is set.
 */
using System;
using System.Collections.Generic;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.FormItems;
using SAPbouiCOM;
using BankIn.Model;

namespace BankIn.View
{
    public class ConfigurationTestForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_BANK_CONFIG_TEST";

        /// <summary>
        /// Only hands the add-on data to the ModuleFormAdapter base; the form itself is opened
        /// through the static OpenForm.
        /// </summary>
        public ConfigurationTestForm(AddonData addonData)
            : base(addonData)
        {
        }

        public static void OpenForm(List<BankLine> bankLines)
        {            
            // DesignForm runs before the try, so the UnFreeze in the finally block only runs once
            // a form exists.
            B1Form eventForm = DesignForm();
            try
            {            
                eventForm.Freeze();
                eventForm.AddEnviromentInformationToTitle();
                FormatTestGrid(eventForm);
            
                B1DataTable dataTable = eventForm.DataTables[DataTable.Resultat];                
                // All rows are added at once up front, so row i of the table matches bankLines[i]
                // in the loop.
                dataTable.Rows.Add(bankLines.Count);
                for (int i = 0; i < bankLines.Count; i++)
                {
                    BankLine bankLine = bankLines[i];

                    dataTable.SetValue(DataTable.Columns.BankDate, i, bankLine.BankDate);
                    dataTable.SetValue(DataTable.Columns.Customer, i, bankLine.CardCode);
                    // The enum is stored as its integer value, which matches the keys given to the
                    // Type combo column in FormatTestGrid.
                    dataTable.SetValue(DataTable.Columns.Type, i, Convert.ToInt32(bankLine.BankLineType));
                    // A DocNum of -1 leaves the Document cell at its default.
                    if (bankLine.DocNum != -1)
                    {
                        dataTable.SetValue(DataTable.Columns.Document, i, bankLine.DocNum);
                    }
                    dataTable.SetValue(DataTable.Columns.Amount, i, bankLine.BankAmount);
                    dataTable.SetValue(DataTable.Columns.Comment, i, bankLine.Comments);
                    // Stored as "Y" or "N" for the checkbox column.
                    dataTable.SetValue(DataTable.Columns.Validated, i, bankLine.Valid ? "Y" : "N");
                }
            }
            finally
            {                
                eventForm.UnFreeze();
            }           
        }
        
        /// <summary>
        /// When B1Form.GetFromXml returns null for FormType, the form, its data table and its grid
        /// are built in code and stored with SaveToXML. Otherwise the returned form is used as it
        /// is.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form eventForm = B1Form.GetFromXml(FormType);
            if (eventForm == null)
            {
                eventForm = new B1Form("Test resultat", FormType, BoFormBorderStyle.fbs_Fixed ,800, 420, false);
                eventForm.Buttons.AddOk("2", "Luk");
                B1DataTable dataTable = eventForm.DataTables.Add(DataTable.Resultat);
                dataTable.Columns.Add(DataTable.Columns.BankDate, BoFieldsType.ft_Date);
                dataTable.Columns.Add(DataTable.Columns.Customer, BoFieldsType.ft_AlphaNumeric, 15);
                dataTable.Columns.Add(DataTable.Columns.Type, BoFieldsType.ft_AlphaNumeric, 11);
                dataTable.Columns.Add(DataTable.Columns.Document, BoFieldsType.ft_Integer, 11);
                dataTable.Columns.Add(DataTable.Columns.Amount, BoFieldsType.ft_Float);
                dataTable.Columns.Add(DataTable.Columns.Comment, BoFieldsType.ft_AlphaNumeric, 254);
                dataTable.Columns.Add(DataTable.Columns.Validated, BoFieldsType.ft_AlphaNumeric, 1);
                // The grid is bound to the data table, so the values OpenForm sets appear in it.
                B1Grid grid = eventForm.Grids.Add(Grid.Resultat, dataTable, 775, 350,BoMatrixSelect.ms_None);
                grid.Move(5,5);
                eventForm.SupportedModes = BoAutoFormMode.afm_Ok;
                eventForm.SaveToXML();
            }
            return eventForm;
        }

        /// <summary>
        /// Runs on every OpenForm call, whether the form was just built or came from GetFromXml.
        /// </summary>
        private static void FormatTestGrid(B1Form eventForm)
        {            
            B1Grid grid = eventForm.Grids[Grid.Resultat];
            // The whole grid is disabled, and the OK checkbox is also made non-editable further
            // down, so the results can only be viewed.
            grid.Enabled = false;
            
            B1GridColumn bankDateColumn = grid.Columns[DataTable.Columns.BankDate];
            bankDateColumn.Width = 60;
            bankDateColumn.TitleObject.Caption = "Bank dato";
            
            B1GridColumnEditText customerEditTextColumn = grid.EditTextColumns[DataTable.Columns.Customer];
            customerEditTextColumn.TitleObject.Caption = "Kunde";
            customerEditTextColumn.Width = 100;
            customerEditTextColumn.LinkedObjectType = "2";

            B1GridColumnComboBox typeComboBoxColumn = grid.ComboBoxColumns[DataTable.Columns.Type];
            typeComboBoxColumn.TitleObject.Caption = "Type";
            typeComboBoxColumn.DisplayType = BoComboDisplayType.cdt_both;
            typeComboBoxColumn.Width = 70;
            // Values are added only when the column has none, so a form that already holds them
            // does not get them twice.
            if (typeComboBoxColumn.ValidValues.Count == 0)
            {
                Dictionary<string, string> validValues = new Dictionary<string, string>
                                                         {
                                                             {Convert.ToInt32(BankLineType.DownPayment).ToString(), "Forudbetaling"},
                                                             {Convert.ToInt32(BankLineType.Invoice).ToString(), "Faktura"}
                                                         };
                typeComboBoxColumn.SetValidValues(validValues);
            }
            
            B1GridColumnEditText documentEditTextColumn = grid.EditTextColumns[DataTable.Columns.Document];
            documentEditTextColumn.TitleObject.Caption = "Dokument";
            documentEditTextColumn.Width = 75;
            
            B1GridColumnEditText amountEditTextColumn = grid.EditTextColumns[DataTable.Columns.Amount];
            amountEditTextColumn.TitleObject.Caption = "Beløb";
            amountEditTextColumn.Width = 75;
            amountEditTextColumn.RightJustified = true;
            
            B1GridColumn commentColumn = grid.Columns[DataTable.Columns.Comment];
            commentColumn.Width = 400;
            commentColumn.TitleObject.Caption = "Kommentar";

            B1GridColumnCheckBox validatedCheckBoxColumn = grid.CheckBoxColumns[DataTable.Columns.Validated];
            validatedCheckBoxColumn.TitleObject.Caption = "OK";
            validatedCheckBoxColumn.Width = 25;
            validatedCheckBoxColumn.Editable = false;
        }

        private struct DataTable
        {
            /// <summary>
            /// Inside this class, DataTable names this nested struct rather than
            /// SAPbouiCOM.DataTable. Its constants are the UIDs the data table and its columns are
            /// created and looked up by.
            /// </summary>
            public const string Resultat = "BOY_3"; 
         
            public struct Columns
            {
                public const string Document = "U_BOY_FAK";
                public const string Amount = "U_BOY_AMO";
                public const string Comment = "U_BOY_KOM";
                public const string Validated = "U_BOY_VAL";
                public const string BankDate = "U_BOY_BANK";
                public const string Customer = "U_BOY_FP";
                public const string Type = "U_BOY_TYPE";
            }
             
        }

        private struct Grid
        {
            /// <summary>
            /// UID under which DesignForm adds the grid and FormatTestGrid looks it up.
            /// </summary>
            public const string Resultat = "BOY_2";
        }
    }
}
