/*
 * Extends forms of type 60213 with Import and Export buttons and routes their presses to the
 * controllers. On form load the buttons are added and laid out. Export takes the code in column 1
 * of the selected row of matrix 2 and saves that layout to a file. Import reads a file, adds it as
 * a new layout and selects it in combo box 5. Each press increments the matching counter on Module
 * before the work runs.
 */
using PLDExtensions.Control;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.DI;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;

namespace PLDExtensions.View
{
    public class PrintLayoutDesignerForm : ModuleFormAdapter
    {
        public PrintLayoutDesignerForm(AddonData addonData) : base(addonData)
        {
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx != "60213") return;

            if (pVal.EventType == BoEventTypes.et_FORM_LOAD && !pVal.BeforeAction)
            {
                DesignForm(eventForm);
            }
            else if (pVal.IsItemPressed(Button.Export))
            {
                Module.ExportClicks ++;
                Export(eventForm);
            }
            else if (pVal.IsItemPressed(Button.Import))
            {
                Module.ImportClicks ++;
                Import(eventForm);
            }
        }

        private static void DesignForm(B1Form eventForm)
        {
            var importButton = eventForm.Buttons.Add(Button.Import, SboTranslation.Import, 50);
            var exportButton = eventForm.Buttons.Add(Button.Export, SboTranslation.Export, 50);

            // In Hebrew both buttons take the width of item 17 and sit above it; otherwise they
            // take the width of item 16 and sit above that. In both cases Export is placed 3 to
            // the right of Import.
            switch (Addon.CurrentRunningLanguage)
            {
                case BoLanguages.ln_Hebrew:
                    var okButton = eventForm.Buttons["17"];
                    importButton.Width = okButton.Width;
                    exportButton.Width = okButton.Width;

                    importButton.PlaceAboveEx(okButton, 5);
                    exportButton.PlaceRightTo(importButton, 3);
                    break;
                default:
                    var cancelButton = eventForm.Buttons["16"];
                    importButton.Width = cancelButton.Width;
                    exportButton.Width = cancelButton.Width;

                    importButton.PlaceAboveEx(cancelButton, 5);
                    exportButton.PlaceRightTo(importButton, 3);
                    break;
            }
        }

        private static void Import(B1Form eventForm)
        {
            var filePath = OpenFileDialog.ChooseFile(CommonDialogFilterTypes.BW);
            // An empty path from the dialog ends the import before anything is added.
            if (string.IsNullOrEmpty(filePath)) return;

            var reportSelector = eventForm.ComboBoxes["5"];
            var previousReport = reportSelector.SelectedValue;
            var importedReportCode = ImportController.Import(filePath);
            Notification.StatusbarSuccess(SboTranslation.ImportComplete);

            eventForm.Freeze();
            // If the imported code is already selected, selecting it again would not change the
            // combo box. Another value is therefore chosen first, then the imported one, with the
            // form frozen around the switch.
            if (previousReport == importedReportCode)
            {
                reportSelector.SelectByValue(importedReportCode != "TNN3" ? "TNN3" : "TNN2");
                reportSelector.SelectByValue(importedReportCode);
            }
            else
            {
                reportSelector.SelectByValue(importedReportCode);
            }
            eventForm.UnFreeze();
        }

        private static void Export(B1Form eventForm)
        {
            var matrix = eventForm.Matrixes["2"];
            var rowIndex = matrix.GetNextSelectedRow(0, BoOrderType.ot_RowOrder);
            // GetNextSelectedRow returns -1 when no row is selected, so nothing is exported and no
            // dialog opens.
            if (rowIndex == -1) return;

            var savePath = SaveFileDialog.ChooseFile(CommonDialogFilterTypes.BW);
            if (string.IsNullOrEmpty(savePath)) return;

            var reportCode = matrix.Columns["1"].GetValueAsString(rowIndex);
            ExportController.Export(reportCode, savePath);
            Notification.StatusbarSuccess(SboTranslation.ExportComplete);
        }

        private struct Button
        {
            public const string Import = "BOY_PLD_1";
            public const string Export = "BOY_PLD_2";
        }
    }
}
