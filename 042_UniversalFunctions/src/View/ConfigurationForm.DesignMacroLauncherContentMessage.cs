/*
 * Builds the item layouts for five panes of a SAP Business One configuration form: macro (pane 6),
 * external launcher (pane 5), content creator (pane 4), required values (pane 1) and message (pane
 * 2). Each static method takes the form, creates its items on one pane, and binds most of them to
 * fields of the header table "@BOY_41_FUNCTIONS" or to the line tables "@BOY_41_FUNC_L01" and
 * "@BOY_41_FUNC_L02". Each method then anchors one item with Move and positions the rest relative
 * to it. Every item must exist before a placement or link call refers to it, so creation always
 * comes before layout.
 */
using System;
using System.Collections.Generic;
using SBO.UI;
using SBO.UI.FormItems;
using SBO.UI.Collections;
using UniversalFunctions.LRF;
using SBO.QuariFen;
using UniversalFunctions.Model;
using SBO.QuariFen.LRF;
using UniversalFunctions.View;

namespace UniversalFunctions.View
{
    public partial class ConfigurationForm:ModuleFormAdapter
    {
        /// <summary>
        /// Lays out the macro pane: a 665 by 310 text area bound to U_BOY_MCRO, a debug checkbox
        /// bound to U_BOY_MCRODEBUG, and a command combo box with its editor, wizard and quick
        /// insert buttons. All of these sit on one row under the text area.
        /// </summary>
        private static void DesignFormMacro(B1Form f)
        {
            B1EditText txbMacro = f.EditTexts.AddTextAreaToPane(6, "BOY_50", Translation.Macro, "@BOY_41_FUNCTIONS", "U_BOY_MCRO", 665, 310, true);
            B1CheckBox cbxMacroDebug = f.CheckBoxes.AddToPane(6, "163", Translation.Debug, "@BOY_41_FUNCTIONS", "U_BOY_MCRODEBUG", 70);
            B1StaticText stxCommand = f.StaticTexts.AddToPane(6, "BOY_142", Translation.Command, 50);
            // The command combo box below binds to this form-level data source instead of a table
            // field, so its selection is not saved with the record. The data source must be
            // registered before the combo box can bind to it.
            f.UserDatasources.Add("BOY_145", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 8);
            B1ComboBox cbxCommand = f.ComboBoxes.AddToPane(6, "BOY_143",true, "BOY_145", 300);
            // Choosing a command only drives the buttons next to it, so it should not put the form
            // into update mode.
            cbxCommand.AffectsFormMode = false;
            B1Button btnWizard = f.Buttons.AddToPane(6, "BOY_146", SboTranslation.Wizard);
            btnWizard.Height = 14;
            B1Button btnQuickInsert = f.Buttons.AddToPane(6, "BOY_144", Translation.QuickInsert);
            btnQuickInsert.Height = 14;


            B1Button btnOpenEditor = f.Buttons.AddToPane(6, "BOY_162", Translation.OpenEditor, 85, 14);
            // The text area is the anchor. Every later placement measures from an item placed
            // before it, so this move has to come first. The row runs label, combo (gap 8), debug
            // checkbox (gap 5), open editor (gap 5), wizard (gap 2), quick insert.
            txbMacro.Move(120, 59);
            stxCommand.PlaceBelow(txbMacro, 2);
            cbxCommand.PlaceRightTo(stxCommand);
            cbxMacroDebug.PlaceRightTo(cbxCommand, 8);
            btnOpenEditor.PlaceRightTo(cbxMacroDebug, 5);
            btnWizard.PlaceRightTo(btnOpenEditor, 5);
            btnQuickInsert.PlaceRightTo(btnWizard, 2);
            // The wizard, quick insert, debug and open editor items are all linked to the command
            // combo box.
            btnWizard.LinkTo(cbxCommand);
            btnQuickInsert.LinkTo(cbxCommand);
            cbxMacroDebug.LinkTo(cbxCommand);
            btnOpenEditor.LinkTo(cbxCommand);

            f.Buttons.AddHelpButtonToPane(6, "163", true);
            
        }
        /// <summary>
        /// Lays out the external launcher pane with four labelled inputs. File, arguments and
        /// working directory are edit texts bound to U_BOY_FILE, U_BOY_ARGSEX and U_BOY_WDIR.
        /// Window style is a combo box bound to U_BOY_STY. It also adds browse buttons beside the
        /// file and argument fields and a common program picker beside the file browse button.
        /// </summary>
        private static void DesignFormExternalLauncher(B1Form f)
        {
            B1StaticText stxFile = f.StaticTexts.AddToPane(5, "BOY_35", Translation.FileProgram, 100);
            B1StaticText stxArgument = f.StaticTexts.AddToPane(5, "BOY_36", SboTranslation.Arguments, 100);
            B1StaticText stxStyle = f.StaticTexts.AddToPane(5, "BOY_37", Translation.Style, 100);
            B1StaticText stxDirectory = f.StaticTexts.AddToPane(5, "BOY_38", Translation.WorkingDirectory, 100);
            B1EditText txbFile = f.EditTexts.AddToPane(5, "BOY_39", Translation.FileProgram, "@BOY_41_FUNCTIONS", "U_BOY_FILE", 542);
            B1EditText txbArguments = f.EditTexts.AddToPane(5, "BOY_40", SboTranslation.Arguments, "@BOY_41_FUNCTIONS", "U_BOY_ARGSEX", 642);
            // The short codes are the values stored in U_BOY_STY. The translated texts are only
            // what the user sees.
            var validvalStyle = new ValidValues { { "NOR", Translation.Normal }, { "MIN", Translation.Minimized }, { "MAX", Translation.Maximized }, { "HID", Translation.Hidden } };
            var validvalFileType = new ValidValues();
            {
                // Each key is the numeric value of the enum member written as a string, so a
                // stored key maps back to its member through that number. Unlike the style list,
                // these descriptions are fixed English text and are not translated.
                validvalFileType.Add(Convert.ToInt32(Model.CommonExternalLauncherPrograms.CommonPrograms).ToString(), "Common Programs");
                validvalFileType.Add(Convert.ToInt32(Model.CommonExternalLauncherPrograms.WebPage).ToString(), "Webpage");
                validvalFileType.Add(Convert.ToInt32(Model.CommonExternalLauncherPrograms.InternetExplorer).ToString(), "Internet Explorer");
                validvalFileType.Add(Convert.ToInt32(Model.CommonExternalLauncherPrograms.GoogleChrome).ToString(), "Google Chrome");
                validvalFileType.Add(Convert.ToInt32(Model.CommonExternalLauncherPrograms.FireFox).ToString(), "Firefox");
                validvalFileType.Add(Convert.ToInt32(Model.CommonExternalLauncherPrograms.Word).ToString(), "Word");
                validvalFileType.Add(Convert.ToInt32(Model.CommonExternalLauncherPrograms.Excel).ToString(), "Excel");
                validvalFileType.Add(Convert.ToInt32(Model.CommonExternalLauncherPrograms.PowerPoint).ToString(), "PowerPoint");
                validvalFileType.Add(Convert.ToInt32(Model.CommonExternalLauncherPrograms.TerminalServer).ToString(), "Terminal Server");
                validvalFileType.Add(Convert.ToInt32(Model.CommonExternalLauncherPrograms.AcrobatReader).ToString(), "Acrobat Reader");
                validvalFileType.Add(Convert.ToInt32(Model.CommonExternalLauncherPrograms.Skype).ToString(), "Skype");
                validvalFileType.Add(Convert.ToInt32(Model.CommonExternalLauncherPrograms.Mail).ToString(), "Mail");
                validvalFileType.Add(Convert.ToInt32(Model.CommonExternalLauncherPrograms.WindowsExplorer).ToString(), "Windows Explorer");
                validvalFileType.Add(Convert.ToInt32(Model.CommonExternalLauncherPrograms.Notepad).ToString(), "Notepad");
                validvalFileType.Add(Convert.ToInt32(Model.CommonExternalLauncherPrograms.Paint).ToString(), "Paint");


            };
            B1ComboBox cbxStyle = f.ComboBoxes.AddToPane(5, "BOY_49", validvalStyle, true, "@BOY_41_FUNCTIONS", "U_BOY_STY", 665);
            // This is the same ValidValues instance under a second name, not a copy.
            var validvaluesCommonProg = validvalFileType;
            // The picker is bound to the data source "BOY_89" rather than to a table field, so its
            // choice is not stored in "@BOY_41_FUNCTIONS".
            B1ComboBox cbxCommonProgram = f.ComboBoxes.AddToPane(5, "BOY_77",true, "BOY_89", 97);
            cbxCommonProgram.SetValidValues(validvaluesCommonProg);
            B1EditText txbDirectory = f.EditTexts.AddToPane(5, "BOY_41", Translation.WorkingDirectory, "@BOY_41_FUNCTIONS", "U_BOY_WDIR", 665);
            B1Button btnBrowseFile = f.Buttons.AddToPane(5, "BOY_164", "...", 20, 14);
            B1Button btnBrowseArguments = f.Buttons.AddToPane(5, "BOY_165", "...", 20, 14);
            // The file label is the anchor at (5, 59). PlaceItems then lays out the four
            // label/field pairs in the order given, each placed from the one before it.
            stxFile.Move(5, 59);
            f.PlaceItems(2, true, stxFile, txbFile, stxArgument, txbArguments, stxStyle, cbxStyle, stxDirectory, txbDirectory);
            // The browse buttons are 3 units to the right of their fields. The common program
            // picker follows the file browse button, so it depends on that button already being
            // placed.
            btnBrowseFile.PlaceRightTo(txbFile, 3);
            btnBrowseArguments.PlaceRightTo(txbArguments, 3);
            cbxCommonProgram.PlaceRightTo(btnBrowseFile, 3);
            // The picker and the file browse button are linked to the file field, and the argument
            // browse button to the argument field.
            cbxCommonProgram.LinkTo(txbFile);
            btnBrowseFile.LinkTo(txbFile);
            btnBrowseArguments.LinkTo(txbArguments);
            
        }
        private static void DesignFormContentCreator(B1Form f)
        {
            B1Matrix mtxItems = f.Matrixes.AddToPane(4, "BOY_32", 590, 305, SAPbouiCOM.BoMatrixSelect.ms_Auto);
            // LineId is the row number and is the only column created with false in the first
            // flag, while every other column passes true.
            mtxItems.Columns.AddEditText("BOY_32a", "#", 25, false, true, "@BOY_41_FUNC_L02", "LineId");
            mtxItems.Columns.AddCheckBox("BOY_32ac", SboTranslation.Active, 40, true, true, "@BOY_41_FUNC_L02", "U_BOY_ACT");
            mtxItems.Columns.AddEditText("BOY_32b", SboTranslation.GuiItemUid, 75, true, true, "@BOY_41_FUNC_L02", "U_BOY_UID");
            mtxItems.Columns.AddComboBox("BOY_32i", SboTranslation.Type, 90, true, true, "@BOY_41_FUNC_L02", "U_BOY_TYP");
            mtxItems.Columns.AddEditText("BOY_32j", SboTranslation.Description, 90, true, true, "@BOY_41_FUNC_L02", "U_BOY_DESC");
            mtxItems.Columns.AddEditText("BOY_32d", SboTranslation.Left, 40, true, true, "@BOY_41_FUNC_L02", "U_BOY_LFT");
            mtxItems.Columns.AddEditText("BOY_32c", SboTranslation.Top, 40, true, true, "@BOY_41_FUNC_L02", "U_BOY_TOP");
            mtxItems.Columns.AddEditText("BOY_32e", SboTranslation.Width, 50, true, true, "@BOY_41_FUNC_L02", "U_BOY_WDT");
            mtxItems.Columns.AddEditText("BOY_32f", SboTranslation.Height, 50, true, true, "@BOY_41_FUNC_L02", "U_BOY_HGT");
            mtxItems.Columns.AddEditText("BOY_32g", Translation.FromPane, 60, true, true, "@BOY_41_FUNC_L02", "U_BOY_FPN");
            mtxItems.Columns.AddEditText("BOY_32h", Translation.ToPane, 50, true, true, "@BOY_41_FUNC_L02", "U_BOY_TPN");
            mtxItems.Columns.AddEditText("BOY_32o", Translation.DbdsField, 75, true, true, "@BOY_41_FUNC_L02", "U_BOY_BFLD");
            mtxItems.Columns.AddEditText("BOY_32n", Translation.DbdsTable, 75, true, true, "@BOY_41_FUNC_L02", "U_BOY_BTBL");
            mtxItems.Columns.AddCheckBox("BOY_32m", Translation.EditAdd, 50, true, true, "@BOY_41_FUNC_L02", "U_BOY_EAD");
            mtxItems.Columns.AddCheckBox("BOY_32l", Translation.EditFind, 55, true, true, "@BOY_41_FUNC_L02", "U_BOY_EFI");
            mtxItems.Columns.AddCheckBox("BOY_32k", Translation.EditOk, 50, true, true, "@BOY_41_FUNC_L02", "U_BOY_EOK");
            mtxItems.Columns.AddCheckBox("BOY_32ad", SboTranslation.Password, 50, true, true, "@BOY_41_FUNC_L02", "U_BOY_ISPASS");
            mtxItems.Columns.AddEditText("BOY_32p", SboTranslation.ValidValues, 80, true, true, "@BOY_41_FUNC_L02", "U_BOY_VV");
            mtxItems.Columns.AddCheckBox("BOY_32q", SboTranslation.AffectsFormMode, 90, true, true, "@BOY_41_FUNC_L02", "U_BOY_AFM");
            mtxItems.Columns.AddCheckBox("BOY_32r", SboTranslation.RightJustified, 80, true, true, "@BOY_41_FUNC_L02", "U_BOY_RJ");
            mtxItems.Columns.AddCheckBox("BOY_32s", SboTranslation.SuppressZeroes, 90, true, true, "@BOY_41_FUNC_L02", "U_BOY_SZ");
            mtxItems.Columns.AddComboBox("BOY_32t", SboTranslation.TextStyle, 60, true, true, "@BOY_41_FUNC_L02", "U_BOY_TS");
            mtxItems.Columns.AddEditText("BOY_32u", SboTranslation.ForeColor, 60, true, true, "@BOY_41_FUNC_L02", "U_BOY_FC");
            mtxItems.Columns.AddEditText("BOY_32v", SboTranslation.BackColor, 60, true, true, "@BOY_41_FUNC_L02", "U_BOY_BC");
            mtxItems.Columns.AddEditText("BOY_32w", SboTranslation.FontSize, 50, true, true, "@BOY_41_FUNC_L02", "U_BOY_FS");
            mtxItems.Columns.AddComboBox("BOY_32x", SboTranslation.LinkedObject, 70, true, true, "@BOY_41_FUNC_L02", "U_BOY_LO");
            mtxItems.Columns.AddEditText("BOY_32y", SboTranslation.LinkTo, 50, true, true, "@BOY_41_FUNC_L02", "U_BOY_LT");
            mtxItems.Columns.AddEditText("BOY_32z", SboTranslation.GroupWith, 60, true, true, "@BOY_41_FUNC_L02", "U_BOY_GW");
            mtxItems.Columns.AddEditText("BOY_32aa", SboTranslation.ValOff, 50, true, true, "@BOY_41_FUNC_L02", "U_BOY_VOFF");
            mtxItems.Columns.AddEditText("BOY_32ab", SboTranslation.ValOn, 50, true, true, "@BOY_41_FUNC_L02", "U_BOY_VON");
            B1Button btnAdd = f.Buttons.AddToPane(4, "BOY_33", SboTranslation.Add);
            B1Button btnRemove = f.Buttons.AddToPane(4, "BOY_34", SboTranslation.Remove);
            B1StaticText stxRenderMode = f.StaticTexts.AddToPane(4, "BOY_155", Translation.RenderMode, 90);
            B1ComboBox cbxRenderMode = f.ComboBoxes.AddToPane(4, "BOY_156",true, "@BOY_41_FUNCTIONS", "U_BOY_CCRENMODE");
            // The combo box copies the width of button "BOY_52" and is placed 10 units above it,
            // so that button must already be on the form when this method runs.
            cbxRenderMode.Width = f.Buttons["BOY_52"].Width;
            cbxRenderMode.PlaceAboveEx("BOY_52", 10);
            cbxRenderMode.Move(-16, 0);
            // The label is placed after the combo box's final move, so it ends up beside the combo
            // box's last position.
            stxRenderMode.PlaceLeftTo(cbxRenderMode);
            // The matrix is anchored at (120, 59), the same top-left spot as the macro text area.
            // The Add and Remove buttons are placed relative to the matrix with a spacing of 5.
            mtxItems.Move(120, 59);
            mtxItems.PlaceRelatedButtons(5, btnAdd, btnRemove);
        }
        private static void DesignFormMustHaveSpecificValue(B1Form f)
        {
            B1Matrix mtxItems = f.Matrixes.AddToPane(1, "BOY_9", 590, 320, SAPbouiCOM.BoMatrixSelect.ms_Auto);
            mtxItems.Columns.AddEditText("BOY_9a", "#", 25, false, true, "@BOY_41_FUNC_L01", "LineId");
            mtxItems.Columns.AddEditText("BOY_9b", SboTranslation.GuiItemUid, 85, true, true, "@BOY_41_FUNC_L01", "U_BOY_ITM");
            mtxItems.Columns.AddEditText("BOY_9c", SboTranslation.Column, 75, true, true, "@BOY_41_FUNC_L01", "U_BOY_COL");
            mtxItems.Columns.AddEditText("BOY_9d", SboTranslation.Description, 100, true, true, "@BOY_41_FUNC_L01", "U_BOY_DESC");
            mtxItems.Columns.AddCheckBox("BOY_9e", SboTranslation.IgnoreLastLine, 85, true, true, "@BOY_41_FUNC_L01", "U_BOY_ILL");
            mtxItems.Columns.AddComboBox("BOY_9h", Translation.ValueType, 65, true, true, "@BOY_41_FUNC_L01", "U_BOY_VTYP");
            mtxItems.Columns.AddEditText("BOY_9f", SboTranslation.ValidValues, 125, true, true, "@BOY_41_FUNC_L01", "U_BOY_VV");
            mtxItems.Columns.AddEditText("BOY_9g", Translation.EmptyValue, 75, true, true, "@BOY_41_FUNC_L01", "U_BOY_ETV");
            B1Button btnAdd = f.Buttons.AddToPane(1, "BOY_10", SboTranslation.Add);
            B1Button btnRemove = f.Buttons.AddToPane(1, "BOY_11", SboTranslation.Remove);
            mtxItems.Move(120, 59);
            mtxItems.PlaceRelatedButtons(5, btnAdd, btnRemove);
        }
        /// <summary>
        /// Lays out the message pane: a 665 by 270 text area bound to U_BOY_MSG, a type combo box
        /// bound to U_BOY_MSGT, and a block checkbox bound to U_BOY_MSGB.
        /// </summary>
        private static void DesignFormMessage(B1Form f)
        {
            B1StaticText stxMessage = f.StaticTexts.AddToPane(2, "BOY_15", SboTranslation.Message, 100);
            B1StaticText stxType = f.StaticTexts.AddToPane(2, "BOY_16", SboTranslation.Type, 100);
            B1EditText txbMessage = f.EditTexts.AddTextAreaToPane(2, "BOY_12", Translation.MessageToDisplay, "@BOY_41_FUNCTIONS", "U_BOY_MSG", 665, 270, true);
            B1ComboBox cbxType = f.ComboBoxes.AddToPane(2, "BOY_13", true, "@BOY_41_FUNCTIONS", "U_BOY_MSGT", 665);
            B1CheckBox chxBlock = f.CheckBoxes.AddToPane(2, "BOY_14", Translation.BlockEvent, "@BOY_41_FUNCTIONS", "U_BOY_MSGB");
            stxMessage.Move(5, 59);
            // The text area sits to the right of the message label at (5, 59).
            txbMessage.PlaceRightTo(stxMessage);
            // An offset of 271 clears the 270-high text area beside the message label by one unit.
            // This puts the type row just under the text area instead of overlapping it.
            stxType.PlaceBelow(stxMessage, 271);
            cbxType.PlaceRightTo(stxType);
            // The block checkbox goes 5 units under the type combo box, so it follows the combo
            // box's final position.
            chxBlock.PlaceBelow(cbxType, 5);
        }
    }
}
