/*
 * Builds the controls of four configuration panes on the form: dynamic code, file importer, file
 * exporter and Crystal Report. Each static method adds to a single pane its labels, edit texts,
 * combo boxes, check boxes and buttons, plus a parameter matrix for Crystal. Most inputs are bound
 * to columns of the @BOY_41_FUNCTIONS user table, and the methods then position the items relative
 * to one another and link related ones. Items must be created before they are placed or linked,
 * and each placement takes an already positioned item as its anchor, so the order of the placement
 * calls matters.
 */
using System.Drawing;
using UniversalFunctions.Functions.DynamicCode.Model;
using UniversalFunctions.LRF;
using SboTranslation = SBO.QuariFen.LRF.SboTranslation;

namespace UniversalFunctions.View
{
	using System;
	using SBO.QuariFen;
	using SBO.UI;
	using SBO.UI.Collections;
	using SBO.UI.FormItems;

	/// <summary>The Form used to manage user configuration.</summary> 
	public partial class ConfigurationForm : ModuleFormAdapter
	{
		/// <summary>Designs the Dynamic Code Form.</summary>
		/// <param name="f">Form being designed</param>
		private static void DesignFormDynamicCode(B1Form f)
		{
			// All controls of the dynamic code pane go to pane 8; labels are created first so that
			// the layout block below can anchor to them.
			B1StaticText stRef = f.StaticTexts.AddToPane(8, "BOY_82", "References", 80);
			B1StaticText stUsing = f.StaticTexts.AddToPane(8, "BOY_83", "Using/Imports", 70);
			B1StaticText stLanguage = f.StaticTexts.AddToPane(8, "BOY_84", "Language", 60);

			B1StaticText stVarName = f.StaticTexts.AddToPane(8, "BOY_148", "Variables to use", 80);
			// These three labels only display the names and types that the code text can use; none
			// of them is bound to data.
			B1StaticText stCompany = f.StaticTexts.AddToPane(8, "BOY_149", "company     [SAPBobsCOM.Company]", 190);
			B1StaticText stApplication = f.StaticTexts.AddToPane(8, "BOY_150", "application   [SAPbouiCOM.Application]", 190);
			B1StaticText stForm = f.StaticTexts.AddToPane(8, "BOY_151", "form            [SAPbouiCOM.Form]", 190);

			// The warning is the anchor for the whole pane: it gets the only absolute position,
			// and every other item is placed relative to it or to a later item.
			B1StaticText stWarning = f.StaticTexts.AddToPane(8, "BOY_152", "WARNING: Only recommended for developers - All support from Elderix IT A/S on Dynamic Code are considered \"Premium\" (paid) support!", 665);
			stWarning.ForeColorEx = Color.Red;

			// The code area is bound to U_BOY_DYCO and gets the same 665 that the warning gets, so
			// the two line up once the area sits directly below the warning.
			B1EditText etCode = f.EditTexts.AddTextAreaToPane(8, "BOY_78", "Code", "@BOY_41_FUNCTIONS", "U_BOY_DYCO", 665, 275, true);
			B1EditText etRef = f.EditTexts.AddToPane(8, "BOY_79", "Additional references", "@BOY_41_FUNCTIONS", "U_BOY_DYCOR", 175);
			B1EditText etUs = f.EditTexts.AddToPane(8, "BOY_80", "Additional using/imports", "@BOY_41_FUNCTIONS", "U_BOY_DYCOU", 175);

			// Each key is the enum member converted to an int and then to text, so U_BOY_DYCOL
			// stores the language's numeric value, not its name; the VB.Net description is a
			// literal, while the C# one comes from Translation.
			ValidValues listProgLang = new ValidValues
				{
					{ Convert.ToInt32(ProgrammingLanguage.CSharp).ToString(), Translation.CSharp },
					{ Convert.ToInt32(ProgrammingLanguage.VbNet).ToString(), "VB.Net" }
				};
			B1ComboBox cbProgLang = f.ComboBoxes.AddToPane(8, "BOY_81", listProgLang, true, "@BOY_41_FUNCTIONS", "U_BOY_DYCOL", 50);

			B1Button btnTestCompile = f.Buttons.AddToPane(8, "BOY_153", "Test compile code", 125);

			// The chain starts here: warning, then code area, then the row of references,
			// using/imports and language controls, then the variable labels, with the test button
			// under the language label.
			stWarning.Move(120, 50);
			etCode.PlaceBelow(stWarning);
			stRef.PlaceBelow(etCode);
			etRef.PlaceRightTo(stRef);
			stUsing.PlaceRightTo(etRef, 5);
			etUs.PlaceRightTo(stUsing);
			stLanguage.PlaceRightTo(etUs, 5);
			cbProgLang.PlaceRightTo(stLanguage);
			stVarName.PlaceBelow(stRef);
			stCompany.PlaceRightTo(stVarName);
			stApplication.PlaceBelow(stCompany);
			stForm.PlaceBelow(stApplication);
			// The button hangs under stLanguage, so it moves with the language row whenever that
			// row is moved.
			btnTestCompile.PlaceBelow(stLanguage);

			// Links two fields together - in this way the style of the 2 fields is linked together. 
			etUs.LinkTo(stUsing);
		}

		/// <summary>Designs the File Importer Form.</summary>
		/// <param name="f">Form being designed</param>
		private static void DesignFormFileImporter(B1Form f)
		{
			f.UserDatasources.Add("BOY_U1", SAPbouiCOM.BoDataType.dt_LONG_TEXT);

			B1StaticText stCToRun = f.StaticTexts.AddToPane(11, "BOY_203", Translation.CToRun, 100);
			B1StaticText stWorkFolder = f.StaticTexts.AddToPane(11, "BOY_221", Translation.WorkFolder, 100);
			B1StaticText stSucessFolder = f.StaticTexts.AddToPane(11, "BOY_206", Translation.SuccessFolder, 100);
			B1StaticText stErrorFolder = f.StaticTexts.AddToPane(11, "BOY_207", Translation.ErrorFolder, 100);
			B1StaticText stLogFolder = f.StaticTexts.AddToPane(11, "BOY_208", Translation.LogFolder, 100);
			B1StaticText stFileFilter = f.StaticTexts.AddToPane(11, "BOY_209", Translation.FileFilter, 40);

			B1EditText etCToRun = f.EditTexts.AddTextAreaToPane(11, "BOY_210", Translation.CToRun, "BOY_U1", 650, 254, true);
			// Disabling in afm_All keeps the text area read-only in every form mode.
			etCToRun.SetEnabledStatus(SAPbouiCOM.BoAutoFormMode.afm_All, false);
			B1EditText etWorkFolder = f.EditTexts.AddToPane(11, "BOY_212", Translation.WorkFolder, "@BOY_41_FUNCTIONS", "U_BOY_FI_WORK", 480);
			B1EditText etSucessFolder = f.EditTexts.AddToPane(11, "BOY_213", Translation.SuccessFolder, "@BOY_41_FUNCTIONS", "U_BOY_FI_SUCCESS", 650);
			B1EditText etErrorFolder = f.EditTexts.AddToPane(11, "BOY_214", Translation.ErrorFolder, "@BOY_41_FUNCTIONS", "U_BOY_FI_ERROR", 650);
			B1EditText etLogFolder = f.EditTexts.AddToPane(11, "BOY_215", Translation.LogFolder, "@BOY_41_FUNCTIONS", "U_BOY_FI_LOG", 650);
			B1EditText etFileFilter = f.EditTexts.AddToPane(11, "BOY_216", Translation.FileFilter, "@BOY_41_FUNCTIONS", "U_BOY_FI_FFILTER", 100);

			// Each folder field gets a matching "..." button; these buttons have no position until
			// the PlaceItems call that pairs them with their edit texts.
			B1Button btnBrowseWorkFolder = f.Buttons.AddToPane(11, "BOY_217", "...", 14, 14);
			B1Button btnBrowseSucessFolder = f.Buttons.AddToPane(11, "BOY_218", "...", 14, 14);
			B1Button btnBrowseErrorFolder = f.Buttons.AddToPane(11, "BOY_219", "...", 14, 14);
			B1Button btnBrowseLogFolder = f.Buttons.AddToPane(11, "BOY_220", "...", 14, 14);
			B1Button btnBrowseCToRun = f.Buttons.AddToPane(11, "BOY_225", "...", 14, 14);

			// The text area block is placed absolutely at the top and the folder block absolutely
			// at 314; the folder rows are then built downward from the work folder label.
			stCToRun.Move(5, 59);
			f.PlaceItems(2, false, stCToRun, etCToRun);
			btnBrowseCToRun.PlaceRightTo(etCToRun, 1);

			stWorkFolder.Move(5, 314);
			etWorkFolder.PlaceRightTo(stWorkFolder);
			stSucessFolder.PlaceBelow(stWorkFolder);

			// Arguments are given in label/field pairs, so success, error and log folders line up
			// under the work folder in that order.
			f.PlaceItems(
				2,
				true,
				stSucessFolder,
				etSucessFolder,
				stErrorFolder,
				etErrorFolder,
				stLogFolder,
				etLogFolder);

			// This call runs after the one above because it pairs each folder edit text, whose
			// position is set there, with its browse button.
			f.PlaceItems(
				2,
				false,
				1,
				1,
				etWorkFolder,
				btnBrowseWorkFolder,
				etSucessFolder,
				btnBrowseSucessFolder,
				etErrorFolder,
				btnBrowseErrorFolder,
				etLogFolder,
				btnBrowseLogFolder);

			stFileFilter.PlaceRightTo(btnBrowseWorkFolder);
			etFileFilter.PlaceRightTo(stFileFilter);
		}

		/// <summary>Designs the File Exporter Form.</summary>
		/// <param name="f">Form being designed.</param>
		private static void DesignFormFileExporter(B1Form f)
		{
			// Header and footer labels, text areas and source buttons are created and bound like
			// the body ones but hidden at once, so they still take part in placement.
			B1StaticText stExportType = f.StaticTexts.AddToPane(10, "BOY_190", Translation.ExportType, 100);
			B1StaticText stHeader = f.StaticTexts.AddToPane(10, "BOY_191", Translation.Header, 100);
			stHeader.Visible = false;
			B1StaticText stBody = f.StaticTexts.AddToPane(10, "BOY_177", "Body", 100);
			B1StaticText stFooter = f.StaticTexts.AddToPane(10, "BOY_197", Translation.Footer, 100);
			stFooter.Visible = false;
			B1StaticText stOutput = f.StaticTexts.AddToPane(10, "BOY_178", Translation.OutPut, 100);
			B1StaticText stFilePath = f.StaticTexts.AddToPane(10, "BOY_179", Translation.FilePath, 50);
			B1StaticText stLogFolder = f.StaticTexts.AddToPane(10, "BOY_222", Translation.LogFolder, 50);

			B1ComboBox cbExportType = f.ComboBoxes.AddToPane(10, "BOY_188", true, "@BOY_41_FUNCTIONS", "U_BOY_FE_EXPORTTYPE", 550);
			B1EditText etHeader = f.EditTexts.AddTextAreaToPane(10, "BOY_226", "Header", "@BOY_41_FUNCTIONS", "U_BOY_FE_HTEMPLATE", 550, 65, true);
			etHeader.Visible = false;
			B1EditText etBody = f.EditTexts.AddTextAreaToPane(10, "BOY_176", "Body", "@BOY_41_FUNCTIONS", "U_BOY_FE_BTEMPLATE", 550, 125, true);
			B1EditText etFooter = f.EditTexts.AddTextAreaToPane(10, "BOY_227", "Footer", "@BOY_41_FUNCTIONS", "U_BOY_FE_FTEMPLATE", 550, 65, true);
			etFooter.Visible = false;
			B1EditText etFilePath = f.EditTexts.AddToPane(10, "BOY_182", Translation.FilePath, "@BOY_41_FUNCTIONS", "U_BOY_FE_FILENAME", 267);
			// The file type combo and the open-file check box write to U_BOY_FE_FILETYPE and
			// U_BOY_FE_OPENDOC.
			B1ComboBox cbFileType = f.ComboBoxes.AddToPane(10, "180", true, "@BOY_41_FUNCTIONS", "U_BOY_FE_FILETYPE", 75);
			B1CheckBox cbOpenFile = f.CheckBoxes.AddToPane(10, "181", "Open file after generation", "@BOY_41_FUNCTIONS", "U_BOY_FE_OPENDOC", 150);
			B1EditText etLogFolder = f.EditTexts.AddToPane(10, "BOY_223", Translation.LogFolder, "@BOY_41_FUNCTIONS", "U_BOY_FE_LOG", 469);
			B1Button btnBrowseFilePath = f.Buttons.AddToPane(10, "BOY_183", "...", 14, 14);

			B1Button btnSourceSqlHeader = f.Buttons.AddToPane(10, "BOY_192", "Header SQL Source", 110);
			btnSourceSqlHeader.Visible = false;
			B1Button btnSourceCsHeader = f.Buttons.AddToPane(10, "BOY_228", "Header C# Source", 110);
			btnSourceCsHeader.Visible = false;
			B1Button btnSourceSqlBody = f.Buttons.AddToPane(10, "BOY_230", "Body SQL Source", 110);
			B1Button btnSourceCsBody = f.Buttons.AddToPane(10, "BOY_231", "Body C# Source", 110);
			B1Button btnLineSources = f.Buttons.AddToPane(10, "BOY_195", Translation.LineSources, 110);
			B1Button btnSourceSqlFooter = f.Buttons.AddToPane(10, "BOY_199", "Footer SQL Source", 110);
			btnSourceSqlFooter.Visible = false;
			B1Button btnSourceCsFooter = f.Buttons.AddToPane(10, "BOY_229", "Footer C# Source", 110);
			btnSourceCsFooter.Visible = false;
			// Both mark-as-handled captions share one translated text, with " SQL" or " C#"
			// appended.
			B1Button btnMarkAsHandledSql = f.Buttons.AddToPane(10, "BOY_100", Translation.MarkAsHandled + " SQL", 110);
			B1Button btnMarkAsHandledCs = f.Buttons.AddToPane(10, "BOY_232", Translation.MarkAsHandled + " C#", 110);

			B1Button btnDefaultFormatting = f.Buttons.AddToPane(10, "BOY_202", Translation.DefaultFormatting, 110, 14);
			B1Button btnBrowseLogFoler = f.Buttons.AddToPane(10, "BOY_224", "...", 14, 14);
			B1ComboBox cbEncoding = f.ComboBoxes.AddToPane(10, "BOY_187", true, "@BOY_41_FUNCTIONS", "U_BOY_FE_ENCODING", 125);

			stExportType.Move(5, 59);
			cbExportType.PlaceRightTo(stExportType);
			stHeader.PlaceBelow(stExportType);
			etHeader.PlaceRightTo(stHeader);
			// The offsets 53 and 113 are each 12 less than the heights 65 and 125 of the header
			// and body text areas placed beside them, so a change to a text area's height calls
			// for a matching change to the offset here or on the next placements.
			stBody.PlaceBelow(stHeader, 53);
			etBody.PlaceRightTo(stBody);
			// The footer label is placed 113 below the body label, which tracks the body area's
			// height of 125 in the same way.
			stFooter.PlaceBelow(stBody, 113);
			etFooter.PlaceRightTo(stFooter);
			// Output is placed 53 below the hidden footer label, matching the footer area's height
			// of 65, so the hidden rows still reserve their space.
			stOutput.PlaceBelow(stFooter, 53);
			stFilePath.PlaceRightTo(stOutput);
			etFilePath.PlaceRightTo(stFilePath);
			btnBrowseFilePath.PlaceRightTo(etFilePath, 1);
			cbFileType.PlaceRightTo(btnBrowseFilePath, 1);
			cbEncoding.PlaceRightTo(cbFileType, 1);
			cbOpenFile.PlaceBelow(etFilePath);
			cbOpenFile.Move(-3, 0);
			btnDefaultFormatting.PlaceBelow(cbEncoding);
			stLogFolder.PlaceBelow(stFilePath, 20);
			etLogFolder.PlaceRightTo(stLogFolder);
			btnBrowseLogFoler.PlaceRightTo(etLogFolder, 1);

			// Every source button column starts 5 to the right of its text area, and each second
			// button is stacked 3 below the first; the line-sources button continues the body
			// stack.
			btnSourceSqlHeader.PlaceRightTo(etHeader, 5);
			btnSourceCsHeader.PlaceBelow(btnSourceSqlHeader, 3);
			btnSourceSqlBody.PlaceRightTo(etBody, 5);
			btnSourceCsBody.PlaceBelow(btnSourceSqlBody, 3);
			btnLineSources.PlaceBelow(btnSourceCsBody, 3);
			btnSourceSqlFooter.PlaceRightTo(etFooter, 5);
			btnSourceCsFooter.PlaceBelow(btnSourceSqlFooter, 3);
			// The two mark-as-handled buttons stack beside the encoding combo, which already hangs
			// off the file path row.
			btnMarkAsHandledSql.PlaceRightTo(cbEncoding, 5);
			btnMarkAsHandledCs.PlaceBelow(btnMarkAsHandledSql, 3);

			// The browse, file type and encoding controls are all linked to etFilePath, and the
			// browse log button to etLogFolder.
			btnBrowseLogFoler.LinkTo(etLogFolder);
			btnBrowseFilePath.LinkTo(etFilePath);
			cbFileType.LinkTo(etFilePath);
			cbEncoding.LinkTo(etFilePath);
			// The UIDs passed here are those of the export type, file type and encoding combos,
			// which puts a help button on each of those three.
			f.Buttons.AddHelpButtonToPane(10, "BOY_188", true);
			f.Buttons.AddHelpButtonToPane(10, "180", true);
			f.Buttons.AddHelpButtonToPane(10, "BOY_187", true);
		}

		/// <summary>Designs the Crystal Report Form.</summary>
		/// <param name="f">Form being designed</param>
		private static void DesignFormCrystalReport(B1Form f)
		{
			// All Crystal Report controls go to pane 7; its labels mix Translation and
			// SboTranslation texts.
			B1StaticText stAction = f.StaticTexts.AddToPane(7, "BOY_55", Translation.Action, 100);
			B1StaticText stReportFile = f.StaticTexts.AddToPane(7, "BOY_53", Translation.CrystalReportFile, 100);
			B1StaticText stParameters = f.StaticTexts.AddToPane(7, "BOY_54", SboTranslation.Parameters, 100);
			B1StaticText stPrinter = f.StaticTexts.AddToPane(7, "BOY_58", SboTranslation.Printer, 40);
			B1StaticText stSaveFilePath = f.StaticTexts.AddToPane(7, "BOY_56", Translation.FilePath, 40);
			B1StaticText stSaveFileType = f.StaticTexts.AddToPane(7, "BOY_57", Translation.FileType, 50);
			B1StaticText stNumberOfCopies = f.StaticTexts.AddToPane(7, "BOY_94", SboTranslation.NumberOfCopies, 50);
			B1StaticText stDataSource = f.StaticTexts.AddToPane(7, "BOY_95", Translation.Source, 40);
			B1StaticText stViewer = f.StaticTexts.AddToPane(7, "BOY_105", Translation.Viewer, 50);
			// This label is shown in maroon and ends the layout, placed under the printer label.
			B1StaticText stAffectedClientsPreText = f.StaticTexts.AddToPane(7, "BOY_74", Translation.ClientsUsingCrystal, 550);
			stAffectedClientsPreText.ForeColorEx = Color.Maroon;

			B1EditText etReportFile = f.EditTexts.AddToPane(7, "BOY_59", Translation.CrystalReportFile, "@BOY_41_FUNCTIONS", "U_BOY_CRFILE", 515);

			B1CheckBox cbShowReport = f.CheckBoxes.AddToPane(7, "BOY_68", Translation.ShowReport, "@BOY_41_FUNCTIONS", "U_BOY_CRACTOR", 90);
			B1ComboBox cbDataSource = f.ComboBoxes.AddToPane(7, "BOY_97", true, "@BOY_41_FUNCTIONS", "U_BOY_CRDS", 224);
			B1CheckBox cbAllowSaveReport = f.CheckBoxes.AddToPane(7, "BOY_69", Translation.SaveReport, "@BOY_41_FUNCTIONS", "U_BOY_CRACTSR", 90);
			B1CheckBox cbPrintReport = f.CheckBoxes.AddToPane(7, "BOY_70", Translation.PrintReport, "@BOY_41_FUNCTIONS", "U_BOY_CRACTPR", 90);
			B1EditText etSaveFilePath = f.EditTexts.AddToPane(7, "BOY_60", Translation.FilePath, "@BOY_41_FUNCTIONS", "U_BOY_CRSAVEFILE", 300);
			B1ComboBox cbSaveFileType = f.ComboBoxes.AddToPane(7, "BOY_63", true, "@BOY_41_FUNCTIONS", "U_BOY_CRSAVEFILEFOR", 60);
			B1EditText etPrinter = f.EditTexts.AddToPane(7, "BOY_61", SboTranslation.Printer, "@BOY_41_FUNCTIONS", "U_BOY_CRPRINTER", 300);
			B1EditText etCopies = f.EditTexts.AddToPane(7, "BOY_96", SboTranslation.NumberOfCopies, "@BOY_41_FUNCTIONS", "U_BOY_CRNUMCP", 60);
			B1CheckBox cbBlockEvent = f.CheckBoxes.AddToPane(7, "BOY_72", Translation.BlockEvent, "@BOY_41_FUNCTIONS", "U_BOY_CRBLOCK", 90);
			B1CheckBox cbOpen = f.CheckBoxes.AddToPane(7, "BOY_161", SboTranslation.Open, "@BOY_41_FUNCTIONS", "U_BOY_OCRAG", 90);

			B1ComboBox cbViewer = f.ComboBoxes.AddToPane(7, "BOY_104", true, "@BOY_41_FUNCTIONS", "U_BOY_VIEWER", 60);
			// The report file's browse button gets 25 where the other browse buttons get 14.
			B1Button btnBrowseReportFile = f.Buttons.AddToPane(7, "BOY_64", "...", 25, 14);
			B1Button btnBrowseSaveFilePath = f.Buttons.AddToPane(7, "BOY_65", "...", 14, 14);
			B1Button btnBrowsePrinter = f.Buttons.AddToPane(7, "BOY_71", "...", 14, 14);
			B1Button btnReloadData = f.Buttons.AddToPane(7, "BOY_67", Translation.UpdateParameters, 100, 14);
			B1Button btnConnection = f.Buttons.AddToPane(7, "BOY_124", Translation.Connection, 75, 14);

			// The matrix rows come from @BOY_41_FUNC_L03: LineId as the "#" column, then U_BOY_PAR
			// and U_BOY_VAL; the column sizes 25 + 200 + 412 add up to 637, within the matrix's
			// 655.
			B1Matrix m = f.Matrixes.AddToPane(7, "BOY_66", 655, 225, SAPbouiCOM.BoMatrixSelect.ms_Auto);
			m.Columns.AddEditText("BOY_66a", "#", 25, false, true, "@BOY_41_FUNC_L03", "LineId");
			m.Columns.AddEditText("BOY_66b", SboTranslation.Parameter, 200, false, true, "@BOY_41_FUNC_L03", "U_BOY_PAR");
			m.Columns.AddEditText("BOY_66c", SboTranslation.Value, 412, true, true, "@BOY_41_FUNC_L03", "U_BOY_VAL");

			// The report file row is the absolute anchor; the parameters label is placed 10 below
			// it, and the matrix sits to its right.
			stReportFile.Move(5, 59);
			etReportFile.PlaceRightTo(stReportFile);
			btnBrowseReportFile.PlaceRightTo(etReportFile, 5);
			btnReloadData.PlaceRightTo(btnBrowseReportFile, 5);
			stParameters.PlaceBelow(stReportFile, 10);
			m.PlaceRightTo(stParameters);

			// The 215 offset clears the matrix, whose size is 225; resizing the matrix needs this
			// offset changed so the action rows don't overlap it.
			stAction.PlaceBelow(stParameters, 215);
			cbShowReport.PlaceRightTo(stAction);
			stDataSource.PlaceRightTo(cbShowReport);
			cbDataSource.PlaceRightTo(stDataSource);
			btnConnection.PlaceRightTo(cbDataSource, 1);
			stViewer.PlaceRightTo(btnConnection, 30);
			cbViewer.PlaceRightTo(stViewer);
			// The save, print and block check boxes stack under the show check box; the save and
			// print rows then extend to the right with their path, type, printer and copies
			// controls.
			cbAllowSaveReport.PlaceBelow(cbShowReport);
			cbPrintReport.PlaceBelow(cbAllowSaveReport);
			cbBlockEvent.PlaceBelow(cbPrintReport);
			stSaveFilePath.PlaceRightTo(cbAllowSaveReport);
			etSaveFilePath.PlaceRightTo(stSaveFilePath);
			btnBrowseSaveFilePath.PlaceRightTo(etSaveFilePath, 1);
			stSaveFileType.PlaceRightTo(btnBrowseSaveFilePath);
			cbSaveFileType.PlaceRightTo(stSaveFileType);
			cbOpen.PlaceRightTo(cbSaveFileType, 1);
			stPrinter.PlaceRightTo(cbPrintReport);
			etPrinter.PlaceRightTo(stPrinter);
			btnBrowsePrinter.PlaceRightTo(etPrinter, 1);
			stNumberOfCopies.PlaceRightTo(btnBrowsePrinter);
			etCopies.PlaceRightTo(stNumberOfCopies);
			stAffectedClientsPreText.PlaceBelow(stPrinter);

			// Links buttons to fields:
			cbDataSource.LinkTo(stDataSource);
			// The links form chains: cbOpen links to cbSaveFileType, that to stSaveFileType, that
			// to btnBrowseSaveFilePath, and that to etSaveFilePath, with the copies and viewer
			// controls chained the same way.
			btnConnection.LinkTo(cbDataSource);
			btnBrowseReportFile.LinkTo(etReportFile);
			btnBrowseSaveFilePath.LinkTo(etSaveFilePath);
			btnBrowsePrinter.LinkTo(etPrinter);
			stSaveFilePath.LinkTo(etSaveFilePath);
			stSaveFileType.LinkTo(btnBrowseSaveFilePath);
			stViewer.LinkTo(cbDataSource);
			cbViewer.LinkTo(stViewer);
			cbSaveFileType.LinkTo(stSaveFileType);
			cbOpen.LinkTo(cbSaveFileType);
			stNumberOfCopies.LinkTo(btnBrowsePrinter);
			etCopies.LinkTo(stNumberOfCopies);
		}
	}
}
