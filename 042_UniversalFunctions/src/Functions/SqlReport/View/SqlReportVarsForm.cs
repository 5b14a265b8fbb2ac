/*
 * Asks the user for values for the numbered placeholders [%0] to [%19] in a stored SQL report
 * query, then opens the report with those values filled in. OpenForm takes a layout from
 * DesignForm and calls CreateSqlVar for each placeholder in the query, which shows an edit field
 * or a combo box bound to its own datasource. The report settings ride along in hidden user
 * datasources on the same form. On OK, LaunchSqlReportWithVars substitutes the values through
 * GetVarData, closes this form and opens SqlReportForm. Other event handlers fill choose-from-list
 * picks, open linked records and give super users a menu entry to edit the configuration.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.DataAccess;
using SBO.DI;
using SBO.ID;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using static SBO.Businesslogic.ValidValuesHelper;
using Shared.Control;
using UniversalFunctions.View;
using UniversalFunctions.Functions.SqlReport.Model;
using SQLReportModel = UniversalFunctions.Functions.SqlReport.Model;
using UniversalFunctions.LRF;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.SqlReport.View
{
    /// <summary>
    /// The variable prompt form. It keeps no instance state: everything a later event needs,
    /// including the query, the report settings and the entered values, is stored in the form's
    /// user datasources.
    /// </summary>
    public class SqlReportVarsForm : ModuleFormAdapter
    {
        /// <summary>
        /// Form type id. The event handlers compare against it, and DesignForm uses it as the key
        /// for the cached layout.
        /// </summary>
        public const string FormType = "BOY_41_SQLREPORTVAR";

        public SqlReportVarsForm(AddonData addonData)
            : base(addonData)
        {
        }

        /// <summary>
        /// Routes item events for this form. OK starts the report, a choose-from-list result is
        /// written into its edit field, and a linked-button press opens the record named in the
        /// matching edit field.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // The base handler runs first for every form. The form-type filter comes after it, so
            // the shared handling is never skipped.
            base.EventItem(pVal, eventForm);

            // This handler receives events for other form types too, so it leaves at this point
            // for anything that is not this form.
            if (pVal.FormTypeEx != FormType)
                return;

            // Only one branch runs per event. The linked-button branches react in the before
            // phase, so ActivateLinkedButton can cancel the standard link action. The
            // choose-from-list test pairs each edit field with the list that CreateSqlVar attaches
            // to it, and the same index must be used in both places.
            if (pVal.IsItemPressed(Buttons.Ok))
                LaunchSqlReportWithVars(eventForm);
            else if (pVal.IsChooseFromList(EditText.Var0, ChooseFromList.Var0) || pVal.IsChooseFromList(EditText.Var1, ChooseFromList.Var1) || pVal.IsChooseFromList(EditText.Var2, ChooseFromList.Var2) || pVal.IsChooseFromList(EditText.Var3, ChooseFromList.Var3) || pVal.IsChooseFromList(EditText.Var4, ChooseFromList.Var4)
                || pVal.IsChooseFromList(EditText.Var5, ChooseFromList.Var5) || pVal.IsChooseFromList(EditText.Var6, ChooseFromList.Var6) || pVal.IsChooseFromList(EditText.Var7, ChooseFromList.Var7) || pVal.IsChooseFromList(EditText.Var8, ChooseFromList.Var8) || pVal.IsChooseFromList(EditText.Var9, ChooseFromList.Var9)
                || pVal.IsChooseFromList(EditText.Var10, ChooseFromList.Var10) || pVal.IsChooseFromList(EditText.Var11, ChooseFromList.Var11) || pVal.IsChooseFromList(EditText.Var12, ChooseFromList.Var12) || pVal.IsChooseFromList(EditText.Var13, ChooseFromList.Var13) || pVal.IsChooseFromList(EditText.Var14, ChooseFromList.Var14)
                || pVal.IsChooseFromList(EditText.Var15, ChooseFromList.Var15) || pVal.IsChooseFromList(EditText.Var16, ChooseFromList.Var16) || pVal.IsChooseFromList(EditText.Var17, ChooseFromList.Var17) || pVal.IsChooseFromList(EditText.Var18, ChooseFromList.Var18) || pVal.IsChooseFromList(EditText.Var19, ChooseFromList.Var19))
                SetChooseFromList(pVal, eventForm);
            else if (pVal.IsItemPressed(LinkedButton.Var0, EventState.Before))
                ActivateLinkedButton(pVal, eventForm, EditText.Var0);
            else if (pVal.IsItemPressed(LinkedButton.Var1, EventState.Before))
                ActivateLinkedButton(pVal, eventForm, EditText.Var1);
            else if (pVal.IsItemPressed(LinkedButton.Var2, EventState.Before))
                ActivateLinkedButton(pVal, eventForm, EditText.Var2);
            else if (pVal.IsItemPressed(LinkedButton.Var3, EventState.Before))
                ActivateLinkedButton(pVal, eventForm, EditText.Var3);
            else if (pVal.IsItemPressed(LinkedButton.Var4, EventState.Before))
                ActivateLinkedButton(pVal, eventForm, EditText.Var4);
            else if (pVal.IsItemPressed(LinkedButton.Var5, EventState.Before))
                ActivateLinkedButton(pVal, eventForm, EditText.Var5);
            else if (pVal.IsItemPressed(LinkedButton.Var6, EventState.Before))
                ActivateLinkedButton(pVal, eventForm, EditText.Var6);
            else if (pVal.IsItemPressed(LinkedButton.Var7, EventState.Before))
                ActivateLinkedButton(pVal, eventForm, EditText.Var7);
            else if (pVal.IsItemPressed(LinkedButton.Var8, EventState.Before))
                ActivateLinkedButton(pVal, eventForm, EditText.Var8);
            else if (pVal.IsItemPressed(LinkedButton.Var9, EventState.Before))
                ActivateLinkedButton(pVal, eventForm, EditText.Var9);
            else if (pVal.IsItemPressed(LinkedButton.Var10, EventState.Before))
                ActivateLinkedButton(pVal, eventForm, EditText.Var10);
            else if (pVal.IsItemPressed(LinkedButton.Var11, EventState.Before))
                ActivateLinkedButton(pVal, eventForm, EditText.Var11);
            else if (pVal.IsItemPressed(LinkedButton.Var12, EventState.Before))
                ActivateLinkedButton(pVal, eventForm, EditText.Var12);
            else if (pVal.IsItemPressed(LinkedButton.Var13, EventState.Before))
                ActivateLinkedButton(pVal, eventForm, EditText.Var13);
            else if (pVal.IsItemPressed(LinkedButton.Var14, EventState.Before))
                ActivateLinkedButton(pVal, eventForm, EditText.Var14);
            else if (pVal.IsItemPressed(LinkedButton.Var15, EventState.Before))
                ActivateLinkedButton(pVal, eventForm, EditText.Var15);
            else if (pVal.IsItemPressed(LinkedButton.Var16, EventState.Before))
                ActivateLinkedButton(pVal, eventForm, EditText.Var16);
            else if (pVal.IsItemPressed(LinkedButton.Var17, EventState.Before))
                ActivateLinkedButton(pVal, eventForm, EditText.Var17);
            else if (pVal.IsItemPressed(LinkedButton.Var18, EventState.Before))
                ActivateLinkedButton(pVal, eventForm, EditText.Var18);
            else if (pVal.IsItemPressed(LinkedButton.Var19, EventState.Before))
                ActivateLinkedButton(pVal, eventForm, EditText.Var19);
        }

        /// <summary>
        /// Writes the value picked in a choose-from-list into the edit field that raised the event.
        /// Which column is copied depends on the list's object type.
        /// </summary>
        private static void SetChooseFromList(B1ItemEvent pVal, B1Form eventForm)
        {
            // The event's item id selects the edit field, and the event's list id selects the list
            // definition, which supplies the object type.
            B1EditText edit = eventForm.EditTexts[pVal.ItemUID];
            string boType = eventForm.ChooseFromLists[pVal.ChooseFromListUID].ObjectType;

            // The codes listed here are the ones that GetTypeAndDescriptionForVar sets up with the
            // DocNum field. Keeping the two lists in step means the user sees the same number the
            // list searched on.
            switch (boType)
            {
                case "14":
                case "15":
                case "203":
                case "13":
                case "17":
                case "23":
                case "16":
                case "19":
                case "204":
                case "20":
                case "18":
                case "22":
                case "540000006":
                case "21":
                case "24":
                case "46":
                case "59":
                case "60":
                case "202":
                    // Copies the visible document number from the first selected row. If several
                    // rows are selected, only row 0 is used.
                    edit.SetDatasourceValue(pVal.SelectedObjects.GetValueAsString("DocNum", 0));
                    break;
                // Object type "30" is the one GetTypeAndDescriptionForVar creates for OJDT with
                // the field "Number", so that column is taken here.
                case "30":
                    edit.SetDatasourceValue(pVal.SelectedObjects.GetValueAsString("Number", 0));
                    break;
                // Any other object type copies the first column of the first selected row, without
                // naming a field.
                default:
                    edit.SetDatasourceValue(pVal.SelectedObjects.GetValueAsString(0, 0));
                    break;
            }
        }

        /// <summary>
        /// Adds a right-click entry for editing the report configuration, shown only to super users
        /// and only on this form type.
        /// </summary>
        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);
            // Non-super users never see the entry, so the menu handler below is reached only
            // through it.
            if (!SBO.Enviroment.UserInformation.CurrentUser.IsSuperUser)
                return;
            switch (eventForm.TypeEx)
            {
                case FormType:
                    // The entry is added in the before phase so it appears in the menu that is
                    // about to open. It is removed in the after phase, so it never stays behind on
                    // other forms.
                    if (pVal.BeforeAction)
                    {
                        // The icon is a bitmap file in the add-on's resource folder, joined with a
                        // backslash.
                        string addonResourceFolder = AddonData.GetAddonResourceFolder();
                        string filename = string.Format(@"{0}\edit_sql_report.bmp", addonResourceFolder);
                        RightClickController.GetRightClickMenuItemParent().AddMenuItem("BOY_41_EQSLVR", Translation.EditThisSqlReportConfiguration, filename);
                    }
                    else
                        B1MenuItem.RemoveMenuItem("BOY_41_EQSLVR");
                    // Any other form type falls through without changing the menu.
                    break;
            }
        }

        /// <summary>
        /// Handles the custom right-click entry. It reacts to the menu id alone, which is unique to
        /// this form.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            switch(pVal.MenuUID)
            {
                // Acts only in the after phase, once the menu click has been processed.
                case "BOY_41_EQSLVR":
                    if (!pVal.BeforeAction)
                        OpenUniversalFunction(eventForm);
                    break;
            }
        }

        /// <summary>
        /// Opens the configuration form for the universal function this report came from. OpenForm
        /// stored its code on the form.
        /// </summary>
        private static void OpenUniversalFunction(B1Form eventForm)
        {
            // The code was written by OpenForm from the activation arguments. It is a short text
            // of up to 30 characters.
            string functionCode = eventForm.UserDatasources[Userdatasource.UniversalFunctionCode].ValueAsString;
            ConfigurationForm.OpenForm(functionCode);

        }

        /// <summary>
        /// Opens the record whose number is in the given edit field. For document-like object types
        /// it first converts the user-visible number into the internal entry key.
        /// </summary>
        private static void ActivateLinkedButton(B1ItemEvent pVal, B1Form eventForm, string editUid)
        {
            var edit = eventForm.EditTexts[editUid];
            string chooseFromListUid = edit.ChooseFromListUid;
            // Edit fields without a choose-from-list have no object type to open, so the press is
            // left alone.
            if (string.IsNullOrEmpty(chooseFromListUid))
                return;
            // The object type comes from the list that CreateSqlVar attached, not from the linked
            // button itself.
            string boType = eventForm.ChooseFromLists[chooseFromListUid].ObjectType;
            // The key is the text currently shown in the edit field, usually a document number
            // typed or picked by the user.
            string key = edit.ValueAsString;
            SAPbobsCOM.BoObjectTypes type;
            // Each handled case sets BubbleEvent to false, so the standard link action does not
            // also run. The default case lets the event continue, and the linked button uses the
            // object type CreateSqlVar gave it.
            switch (boType)
            {
                case "14":
                case "15":
                case "203":
                case "13":
                case "17":
                case "23":
                case "16":
                case "19":
                case "204":
                case "20":
                case "18":
                case "540000006":
                case "22":
                case "21":
                    // The numeric code is cast directly to BoObjectTypes, which relies on the code
                    // matching a value of that enum.
                    type = (SAPbobsCOM.BoObjectTypes)Convert.ToInt32(boType);
                    // Looks up the internal entry from the document number, then opens it through
                    // the form's universal link button.
                    eventForm.ActivateUniversalLinkButton(boType, B1BusinessObjects.Documents.GetDocEntryFromDocNumber(type, key));
                    // Cancels default processing, because the record has already been opened.
                    pVal.BubbleEvent = false;
                    break;
                // The journal lookup takes an integer. Convert.ToInt32 throws for text that is not
                // a number.
                case "30":
                    eventForm.ActivateUniversalLinkButton(boType, B1BusinessObjects.JournalEntries.GetDocEntryFromDocNum(Convert.ToInt32(key)));
                    pVal.BubbleEvent = false;
                    break;
                // For code "24" the number is resolved as an incoming payment, whatever the enum
                // value of the code would be.
                case "24":
                    eventForm.ActivateUniversalLinkButton(boType, B1BusinessObjects.Payments.GetDocEntryFromDocNumber(SAPbobsCOM.BoObjectTypes.oIncomingPayments, key));
                    pVal.BubbleEvent = false;
                    break;
                // For code "46" the number is resolved as an outgoing vendor payment.
                case "46":
                    eventForm.ActivateUniversalLinkButton(boType, B1BusinessObjects.Payments.GetDocEntryFromDocNumber(SAPbobsCOM.BoObjectTypes.oVendorPayments, key));
                    pVal.BubbleEvent = false;
                    break;
                // For code "60" the number is resolved as an inventory goods exit document.
                case "60":
                    eventForm.ActivateUniversalLinkButton(boType, B1BusinessObjects.Documents.GetDocEntryFromDocNumber(SAPbobsCOM.BoObjectTypes.oInventoryGenExit, key));
                    pVal.BubbleEvent = false;
                    break;
                // For code "59" the number is resolved as an inventory goods entry document.
                case "59":
                    eventForm.ActivateUniversalLinkButton(boType, B1BusinessObjects.Documents.GetDocEntryFromDocNumber(SAPbobsCOM.BoObjectTypes.oInventoryGenEntry, key));
                    pVal.BubbleEvent = false;
                    break;
                // Production orders are looked up by integer number, so the key must be numeric
                // text.
                case "202":
                    eventForm.ActivateUniversalLinkButton(boType, B1BusinessObjects.ProductionOrders.GetDocEntryFromDocNum(Convert.ToInt32(key)));
                    pVal.BubbleEvent = false;
                    break;
                // Unlisted types keep BubbleEvent unchanged.
                default:
                    break;
            }

        }

        /// <summary>
        /// Datasource ids that carry state from OpenForm to the OK handler. The settings entries
        /// are created in DesignForm. The Var entries are created only by CreateSqlVar, and only
        /// for placeholders found in the query.
        /// </summary>
        private struct Userdatasource
        {
            /// <summary>
            /// The query with its placeholders still in place. Substitution happens only when OK is
            /// pressed.
            /// </summary>
            public const string Sql = "BOY_5";
            public const string Width = "BOY_6";
            public const string Height = "BOY_7";
            public const string CollapsLevel = "BOY_8";
            public const string Title = "BOY_9";
            /// <summary>
            /// Stored as a one-character short text and read back as a boolean.
            /// </summary>
            public const string StartCollapsed = "BOY_10";
            public const string Format = "BOY_11";
            /// <summary>
            /// State string passed through to the report form, limited to 10 characters by its
            /// datasource.
            /// </summary>
            public const string State = "BOY_12";
            /// <summary>
            /// Value datasources for variables 0 to 19. Their data type and length come from the
            /// variable definition, so GetVarData formats each one by its actual type.
            /// </summary>
            public const string Var0 = "BOY_13";
            public const string Var1 = "BOY_14";
            public const string Var2 = "BOY_15";
            public const string Var3 = "BOY_16";
            public const string Var4 = "BOY_17";
            public const string Var5 = "BOY_47";
            public const string Var6 = "BOY_48";
            public const string Var7 = "BOY_49";
            public const string Var8 = "BOY_50";
            public const string Var9 = "BOY_51";
            public const string Var10 = "BOY_52";
            public const string Var11 = "BOY_53";
            public const string Var12 = "BOY_54";
            public const string Var13 = "BOY_55";
            public const string Var14 = "BOY_56";
            public const string Var15 = "BOY_57";
            public const string Var16 = "BOY_58";
            public const string Var17 = "BOY_59";
            public const string Var18 = "BOY_60";
            public const string Var19 = "BOY_61";
            /// <summary>
            /// Holds the report's refresh option enum, stored as an integer.
            /// </summary>
            public const string RefreshOption = "BOY_28";
            public const string SelectDataTarget = "BOY_29";
            /// <summary>
            /// Unique id of the form the function was started from, passed on to the report form.
            /// </summary>
            public const string SelectDataParentFormUid = "BOY_30";
            public const string AutoRefreshSeconds = "BOY_41";
            /// <summary>
            /// Universal function code, used both by the report and by the right-click
            /// configuration entry.
            /// </summary>
            public const string UniversalFunctionCode = "BOY_141";
        }

        /// <summary>
        /// Id of the OK button, which is added in OpenForm, not in DesignForm.
        /// </summary>
        private struct Buttons
        {
            public const string Ok = "BOY_1";
        }

        /// <summary>
        /// Label ids for variables 0 to 19. The same index in every id struct belongs to one
        /// variable row.
        /// </summary>
        private struct StaticText
        {
            public const string Var0 = "BOY_23";
            public const string Var1 = "BOY_24";
            public const string Var2 = "BOY_25";
            public const string Var3 = "BOY_26";
            public const string Var4 = "BOY_27";
            public const string Var5 = "BOY_126";
            public const string Var6 = "BOY_127";
            public const string Var7 = "BOY_128";
            public const string Var8 = "BOY_129";
            public const string Var9 = "BOY_130";
            public const string Var10 = "BOY_131";
            public const string Var11 = "BOY_132";
            public const string Var12 = "BOY_133";
            public const string Var13 = "BOY_134";
            public const string Var14 = "BOY_135";
            public const string Var15 = "BOY_136";
            public const string Var16 = "BOY_137";
            public const string Var17 = "BOY_138";
            public const string Var18 = "BOY_139";
            public const string Var19 = "BOY_140";
        }

        /// <summary>
        /// Edit field ids used for free-entry variables. They are also the targets of the linked
        /// buttons and lists with the same index.
        /// </summary>
        private struct EditText
        {
            public const string Var0 = "BOY_18";
            public const string Var1 = "BOY_19";
            public const string Var2 = "BOY_20";
            public const string Var3 = "BOY_21";
            public const string Var4 = "BOY_22";
            public const string Var5 = "BOY_63";
            public const string Var6 = "BOY_64";
            public const string Var7 = "BOY_65";
            public const string Var8 = "BOY_66";
            public const string Var9 = "BOY_67";
            public const string Var10 = "BOY_68";
            public const string Var11 = "BOY_69";
            public const string Var12 = "BOY_70";
            public const string Var13 = "BOY_71";
            public const string Var14 = "BOY_72";
            public const string Var15 = "BOY_73";
            public const string Var16 = "BOY_74";
            public const string Var17 = "BOY_75";
            public const string Var18 = "BOY_76";
            public const string Var19 = "BOY_77";
        }

        /// <summary>
        /// Choose-from-list ids. A list is added only when a variable's definition names an object
        /// table.
        /// </summary>
        private struct ChooseFromList
        {
            public const string Var0 = "BOY_31";
            public const string Var1 = "BOY_32";
            public const string Var2 = "BOY_33";
            public const string Var3 = "BOY_34";
            public const string Var4 = "BOY_35";
            public const string Var5 = "BOY_95";
            public const string Var6 = "BOY_96";
            public const string Var7 = "BOY_97";
            public const string Var8 = "BOY_98";
            public const string Var9 = "BOY_99";
            public const string Var10 = "BOY_100";
            public const string Var11 = "BOY_101";
            public const string Var12 = "BOY_102";
            public const string Var13 = "BOY_103";
            public const string Var14 = "BOY_104";
            public const string Var15 = "BOY_105";
            public const string Var16 = "BOY_106";
            public const string Var17 = "BOY_107";
            public const string Var18 = "BOY_108";
            public const string Var19 = "BOY_109";
        }

        /// <summary>
        /// Linked button ids, one for each edit field.
        /// </summary>
        private struct LinkedButton
        {
            public const string Var0 = "BOY_36"; //Var0
            public const string Var1 = "BOY_37"; //Var1
            public const string Var2 = "BOY_38"; //Var2
            public const string Var3 = "BOY_39"; //Var3
            public const string Var4 = "BOY_40"; //Var4
            public const string Var5 = "BOY_"; //Var5
            public const string Var6 = "BOY_111"; //Var6
            public const string Var7 = "BOY_112"; //Var7
            public const string Var8 = "BOY_113"; //Var8
            public const string Var9 = "BOY_114"; //Var9
            public const string Var10 = "BOY_115"; //Var10
            public const string Var11 = "BOY_116"; //Var11
            public const string Var12 = "BOY_117"; //Var12
            public const string Var13 = "BOY_118"; //Var13
            public const string Var14 = "BOY_119"; //Var14
            public const string Var15 = "BOY_120"; //Var15
            public const string Var16 = "BOY_121"; //Var16
            public const string Var17 = "BOY_122"; //Var17
            public const string Var18 = "BOY_123"; //Var18
            public const string Var19 = "BOY_124"; //Var19
        }

        /// <summary>
        /// Combo box ids used for variables with a fixed list of values. Each combo occupies the
        /// same spot as the edit field with the same index.
        /// </summary>
        private struct ComboBox
        {
            public const string Var0 = "BOY_42"; //Var0
            public const string Var1 = "BOY_43"; //Var1
            public const string Var2 = "BOY_44"; //Var2
            public const string Var3 = "BOY_45"; //Var3
            public const string Var4 = "BOY_46"; //Var4
            public const string Var5 = "BOY_79"; //Var5
            public const string Var6 = "BOY_80"; //Var6
            public const string Var7 = "BOY_81"; //Var7
            public const string Var8 = "BOY_82"; //Var8
            public const string Var9 = "BOY_83"; //Var9
            public const string Var10 = "BOY_84"; //Var10
            public const string Var11 = "BOY_85"; //Var11
            public const string Var12 = "BOY_86"; //Var12
            public const string Var13 = "BOY_87"; //Var13
            public const string Var14 = "BOY_88"; //Var14
            public const string Var15 = "BOY_89"; //Var15
            public const string Var16 = "BOY_90"; //Var16
            public const string Var17 = "BOY_91"; //Var17
            public const string Var18 = "BOY_92"; //Var18
            public const string Var19 = "BOY_93"; //Var19
        }

        /// <summary>
        /// Builds the layout with all twenty variable rows present but hidden. If a saved design
        /// for this form type exists, it is returned unchanged.
        /// </summary>
        private static B1Form DesignForm()
        {

            B1Form result;

            // A saved design skips all of the building below. Layout changes made here take effect
            // only when no saved design is found.
            result = B1Form.GetFromXml(FormType);
            if (result != null)
                return result;
            // Initial size is 350 by 170. OpenForm later recomputes the height from the number of
            // variables shown.
            result = new B1Form(Translation.DefineSurveyVariables, FormType, BoFormBorderStyle.fbs_FixedNoTitle, 350, 170, false);

            // Adds the universal link button that ActivateLinkedButton uses to open records.
            result.AddUniversalLinkButton();

            // Only the settings datasources are created here. Variable datasources are left out so
            // CreateSqlVar can add them with a per-variable type and length.
            result.UserDatasources.Add(Userdatasource.Sql, BoDataType.dt_LONG_TEXT);
            result.UserDatasources.Add(Userdatasource.Width, BoDataType.dt_LONG_NUMBER);
            result.UserDatasources.Add(Userdatasource.Title, BoDataType.dt_LONG_TEXT);
            result.UserDatasources.Add(Userdatasource.Height, BoDataType.dt_LONG_NUMBER);
            // One character is enough, because the value is only ever read and written as a
            // boolean.
            result.UserDatasources.Add(Userdatasource.StartCollapsed, BoDataType.dt_SHORT_TEXT, 1);
            // 0xa sets a length of 10 characters for the state string.
            result.UserDatasources.Add(Userdatasource.State, BoDataType.dt_SHORT_TEXT, 0xa);
            result.UserDatasources.Add(Userdatasource.CollapsLevel, BoDataType.dt_LONG_NUMBER);
            result.UserDatasources.Add(Userdatasource.Format, BoDataType.dt_LONG_TEXT);
            result.UserDatasources.Add(Userdatasource.RefreshOption, BoDataType.dt_LONG_NUMBER);
            result.UserDatasources.Add(Userdatasource.SelectDataTarget, BoDataType.dt_LONG_TEXT);
            // Length 254 holds the parent form's unique id.
            result.UserDatasources.Add(Userdatasource.SelectDataParentFormUid, BoDataType.dt_SHORT_TEXT, 254);
            result.UserDatasources.Add(Userdatasource.AutoRefreshSeconds, BoDataType.dt_LONG_NUMBER);
            // Length 30 limits the universal function code.
            result.UserDatasources.Add(Userdatasource.UniversalFunctionCode, BoDataType.dt_SHORT_TEXT, 30);


            // Each label is 150 wide and gets a default caption. CreateSqlVar replaces the caption
            // with the variable's description.
            B1StaticText var0 = result.StaticTexts.Add(StaticText.Var0, Translation.Variable + " 0", 150);
            B1StaticText var1 = result.StaticTexts.Add(StaticText.Var1, Translation.Variable + " 1", 150);
            B1StaticText var2 = result.StaticTexts.Add(StaticText.Var2, Translation.Variable + " 2", 150);
            B1StaticText var3 = result.StaticTexts.Add(StaticText.Var3, Translation.Variable + " 3", 150);
            B1StaticText var4 = result.StaticTexts.Add(StaticText.Var4, Translation.Variable + " 4", 150);
            B1StaticText var5 = result.StaticTexts.Add(StaticText.Var5, Translation.Variable + " 5", 150);
            B1StaticText var6 = result.StaticTexts.Add(StaticText.Var6, Translation.Variable + " 6", 150);
            B1StaticText var7 = result.StaticTexts.Add(StaticText.Var7, Translation.Variable + " 7", 150);
            B1StaticText var8 = result.StaticTexts.Add(StaticText.Var8, Translation.Variable + " 8", 150);
            B1StaticText var9 = result.StaticTexts.Add(StaticText.Var9, Translation.Variable + " 9", 150);
            B1StaticText var10 = result.StaticTexts.Add(StaticText.Var10, Translation.Variable + " 10", 150);
            B1StaticText var11 = result.StaticTexts.Add(StaticText.Var11, Translation.Variable + " 11", 150);
            B1StaticText var12 = result.StaticTexts.Add(StaticText.Var12, Translation.Variable + " 12", 150);
            B1StaticText var13 = result.StaticTexts.Add(StaticText.Var13, Translation.Variable + " 13", 150);
            B1StaticText var14 = result.StaticTexts.Add(StaticText.Var14, Translation.Variable + " 14", 150);
            B1StaticText var15 = result.StaticTexts.Add(StaticText.Var15, Translation.Variable + " 15", 150);
            B1StaticText var16 = result.StaticTexts.Add(StaticText.Var16, Translation.Variable + " 16", 150);
            B1StaticText var17 = result.StaticTexts.Add(StaticText.Var17, Translation.Variable + " 17", 150);
            B1StaticText var18 = result.StaticTexts.Add(StaticText.Var18, Translation.Variable + " 18", 150);
            B1StaticText var19 = result.StaticTexts.Add(StaticText.Var19, Translation.Variable + " 19", 150);
            // Everything starts hidden. CreateSqlVar shows only the controls for placeholders the
            // query actually uses.
            var0.Visible = false;
            var1.Visible = false;
            var2.Visible = false;
            var3.Visible = false;
            var4.Visible = false;
            var5.Visible = false;
            var6.Visible = false;
            var7.Visible = false;
            var8.Visible = false;
            var9.Visible = false;
            var10.Visible = false;
            var11.Visible = false;
            var12.Visible = false;
            var13.Visible = false;
            var14.Visible = false;
            var15.Visible = false;
            var16.Visible = false;
            var17.Visible = false;
            var18.Visible = false;
            var19.Visible = false;


            // Edit fields are created with the same captions and width as the labels.
            B1EditText var0edit = result.EditTexts.Add(EditText.Var0, Translation.Variable + " 0", 150);
            B1EditText var1edit = result.EditTexts.Add(EditText.Var1, Translation.Variable + " 1", 150);
            B1EditText var2edit = result.EditTexts.Add(EditText.Var2, Translation.Variable + " 2", 150);
            B1EditText var3edit = result.EditTexts.Add(EditText.Var3, Translation.Variable + " 3", 150);
            B1EditText var4edit = result.EditTexts.Add(EditText.Var4, Translation.Variable + " 4", 150);
            B1EditText var5edit = result.EditTexts.Add(EditText.Var5, Translation.Variable + " 5", 150);
            B1EditText var6edit = result.EditTexts.Add(EditText.Var6, Translation.Variable + " 6", 150);
            B1EditText var7edit = result.EditTexts.Add(EditText.Var7, Translation.Variable + " 7", 150);
            B1EditText var8edit = result.EditTexts.Add(EditText.Var8, Translation.Variable + " 8", 150);
            B1EditText var9edit = result.EditTexts.Add(EditText.Var9, Translation.Variable + " 9", 150);
            B1EditText var10edit = result.EditTexts.Add(EditText.Var10, Translation.Variable + " 10", 150);
            B1EditText var11edit = result.EditTexts.Add(EditText.Var11, Translation.Variable + " 11", 150);
            B1EditText var12edit = result.EditTexts.Add(EditText.Var12, Translation.Variable + " 12", 150);
            B1EditText var13edit = result.EditTexts.Add(EditText.Var13, Translation.Variable + " 13", 150);
            B1EditText var14edit = result.EditTexts.Add(EditText.Var14, Translation.Variable + " 14", 150);
            B1EditText var15edit = result.EditTexts.Add(EditText.Var15, Translation.Variable + " 15", 150);
            B1EditText var16edit = result.EditTexts.Add(EditText.Var16, Translation.Variable + " 16", 150);
            B1EditText var17edit = result.EditTexts.Add(EditText.Var17, Translation.Variable + " 17", 150);
            B1EditText var18edit = result.EditTexts.Add(EditText.Var18, Translation.Variable + " 18", 150);
            B1EditText var19edit = result.EditTexts.Add(EditText.Var19, Translation.Variable + " 19", 150);
            // Hidden until CreateSqlVar finds a variable with no fixed value list.
            var0edit.Visible = false;
            var1edit.Visible = false;
            var2edit.Visible = false;
            var3edit.Visible = false;
            var4edit.Visible = false;
            var5edit.Visible = false;
            var6edit.Visible = false;
            var7edit.Visible = false;
            var8edit.Visible = false;
            var9edit.Visible = false;
            var10edit.Visible = false;
            var11edit.Visible = false;
            var12edit.Visible = false;
            var13edit.Visible = false;
            var14edit.Visible = false;
            var15edit.Visible = false;
            var16edit.Visible = false;
            var17edit.Visible = false;
            var18edit.Visible = false;
            var19edit.Visible = false;

            // One combo per variable, used in place of the edit field when the definition supplies
            // valid values.
            B1ComboBox var0combo = result.ComboBoxes.Add(ComboBox.Var0, true, 150);
            B1ComboBox var1combo = result.ComboBoxes.Add(ComboBox.Var1, true, 150);
            B1ComboBox var2combo = result.ComboBoxes.Add(ComboBox.Var2, true, 150);
            B1ComboBox var3combo = result.ComboBoxes.Add(ComboBox.Var3, true, 150);
            B1ComboBox var4combo = result.ComboBoxes.Add(ComboBox.Var4, true, 150);
            B1ComboBox var5combo = result.ComboBoxes.Add(ComboBox.Var5, true, 150);
            B1ComboBox var6combo = result.ComboBoxes.Add(ComboBox.Var6, true, 150);
            B1ComboBox var7combo = result.ComboBoxes.Add(ComboBox.Var7, true, 150);
            B1ComboBox var8combo = result.ComboBoxes.Add(ComboBox.Var8, true, 150);
            B1ComboBox var9combo = result.ComboBoxes.Add(ComboBox.Var9, true, 150);
            B1ComboBox var10combo = result.ComboBoxes.Add(ComboBox.Var10, true, 150);
            B1ComboBox var11combo = result.ComboBoxes.Add(ComboBox.Var11, true, 150);
            B1ComboBox var12combo = result.ComboBoxes.Add(ComboBox.Var12, true, 150);
            B1ComboBox var13combo = result.ComboBoxes.Add(ComboBox.Var13, true, 150);
            B1ComboBox var14combo = result.ComboBoxes.Add(ComboBox.Var14, true, 150);
            B1ComboBox var15combo = result.ComboBoxes.Add(ComboBox.Var15, true, 150);
            B1ComboBox var16combo = result.ComboBoxes.Add(ComboBox.Var16, true, 150);
            B1ComboBox var17combo = result.ComboBoxes.Add(ComboBox.Var17, true, 150);
            B1ComboBox var18combo = result.ComboBoxes.Add(ComboBox.Var18, true, 150);
            B1ComboBox var19combo = result.ComboBoxes.Add(ComboBox.Var19, true, 150);
            // Hidden until CreateSqlVar finds a variable with valid values.
            var0combo.Visible = false;
            var1combo.Visible = false;
            var2combo.Visible = false;
            var3combo.Visible = false;
            var4combo.Visible = false;
            var5combo.Visible = false;
            var6combo.Visible = false;
            var7combo.Visible = false;
            var8combo.Visible = false;
            var9combo.Visible = false;
            var10combo.Visible = false;
            var11combo.Visible = false;
            var12combo.Visible = false;
            var13combo.Visible = false;
            var14combo.Visible = false;
            var15combo.Visible = false;
            var16combo.Visible = false;
            var17combo.Visible = false;
            var18combo.Visible = false;
            var19combo.Visible = false;

            // Each linked button is attached to its edit field with no built-in object.
            // CreateSqlVar sets the object type later.
            B1LinkedButton var0Linkbutton = result.LinkedButtons.Add(LinkedButton.Var0, EditText.Var0, BoLinkedObject.lf_None);
            B1LinkedButton var1Linkbutton = result.LinkedButtons.Add(LinkedButton.Var1, EditText.Var1, BoLinkedObject.lf_None);
            B1LinkedButton var2Linkbutton = result.LinkedButtons.Add(LinkedButton.Var2, EditText.Var2, BoLinkedObject.lf_None);
            B1LinkedButton var3Linkbutton = result.LinkedButtons.Add(LinkedButton.Var3, EditText.Var3, BoLinkedObject.lf_None);
            B1LinkedButton var4Linkbutton = result.LinkedButtons.Add(LinkedButton.Var4, EditText.Var4, BoLinkedObject.lf_None);
            B1LinkedButton var5Linkbutton = result.LinkedButtons.Add(LinkedButton.Var5, EditText.Var5, BoLinkedObject.lf_None);
            B1LinkedButton var6Linkbutton = result.LinkedButtons.Add(LinkedButton.Var6, EditText.Var6, BoLinkedObject.lf_None);
            B1LinkedButton var7Linkbutton = result.LinkedButtons.Add(LinkedButton.Var7, EditText.Var7, BoLinkedObject.lf_None);
            B1LinkedButton var8Linkbutton = result.LinkedButtons.Add(LinkedButton.Var8, EditText.Var8, BoLinkedObject.lf_None);
            B1LinkedButton var9Linkbutton = result.LinkedButtons.Add(LinkedButton.Var9, EditText.Var9, BoLinkedObject.lf_None);
            B1LinkedButton var10Linkbutton = result.LinkedButtons.Add(LinkedButton.Var10, EditText.Var10, BoLinkedObject.lf_None);
            B1LinkedButton var11Linkbutton = result.LinkedButtons.Add(LinkedButton.Var11, EditText.Var11, BoLinkedObject.lf_None);
            B1LinkedButton var12Linkbutton = result.LinkedButtons.Add(LinkedButton.Var12, EditText.Var12, BoLinkedObject.lf_None);
            B1LinkedButton var13Linkbutton = result.LinkedButtons.Add(LinkedButton.Var13, EditText.Var13, BoLinkedObject.lf_None);
            B1LinkedButton var14Linkbutton = result.LinkedButtons.Add(LinkedButton.Var14, EditText.Var14, BoLinkedObject.lf_None);
            B1LinkedButton var15Linkbutton = result.LinkedButtons.Add(LinkedButton.Var15, EditText.Var15, BoLinkedObject.lf_None);
            B1LinkedButton var16Linkbutton = result.LinkedButtons.Add(LinkedButton.Var16, EditText.Var16, BoLinkedObject.lf_None);
            B1LinkedButton var17Linkbutton = result.LinkedButtons.Add(LinkedButton.Var17, EditText.Var17, BoLinkedObject.lf_None);
            B1LinkedButton var18Linkbutton = result.LinkedButtons.Add(LinkedButton.Var18, EditText.Var18, BoLinkedObject.lf_None);
            B1LinkedButton var19Linkbutton = result.LinkedButtons.Add(LinkedButton.Var19, EditText.Var19, BoLinkedObject.lf_None);
            // Hidden until a variable names an object table.
            var0Linkbutton.Visible = false;
            var1Linkbutton.Visible = false;
            var2Linkbutton.Visible = false;
            var3Linkbutton.Visible = false;
            var4Linkbutton.Visible = false;
            var5Linkbutton.Visible = false;
            var6Linkbutton.Visible = false;
            var7Linkbutton.Visible = false;
            var8Linkbutton.Visible = false;
            var9Linkbutton.Visible = false;
            var10Linkbutton.Visible = false;
            var11Linkbutton.Visible = false;
            var12Linkbutton.Visible = false;
            var13Linkbutton.Visible = false;
            var14Linkbutton.Visible = false;
            var15Linkbutton.Visible = false;
            var16Linkbutton.Visible = false;
            var17Linkbutton.Visible = false;
            var18Linkbutton.Visible = false;
            var19Linkbutton.Visible = false;

            // Sets the starting position of the first label, which the placement below builds on.
            var0.Move(5, 5);
            // Lays out label and edit field pairs in index order. Because all rows are hidden, the
            // hidden rows still take their place in this layout.
            result.PlaceItems(
                2, true,
                15, 5,
                var0, var0edit, 
                var1, var1edit, 
                var2, var2edit, 
                var3, var3edit,
                var4, var4edit,
                var5, var5edit,
                var6, var6edit,
                var7, var7edit,
                var8, var8edit,
                var9, var9edit,
                var10, var10edit,
                var11, var11edit,
                var12, var12edit,
                var13, var13edit,
                var14, var14edit,
                var15, var15edit,
                var16, var16edit,
                var17, var17edit,
                var18, var18edit,
                var19, var19edit

                );

            // Each combo is moved onto the position of its edit field. Only one of the two is ever
            // made visible, so they share one slot.
            var0combo.Left = var0edit.Left;
            var1combo.Left = var1edit.Left;
            var2combo.Left = var2edit.Left;
            var3combo.Left = var3edit.Left;
            var4combo.Left = var4edit.Left;
            var5combo.Left = var5edit.Left;
            var6combo.Left = var6edit.Left;
            var7combo.Left = var7edit.Left;
            var8combo.Left = var8edit.Left;
            var9combo.Left = var9edit.Left;
            var10combo.Left = var10edit.Left;
            var11combo.Left = var11edit.Left;
            var12combo.Left = var12edit.Left;
            var13combo.Left = var13edit.Left;
            var14combo.Left = var14edit.Left;
            var15combo.Left = var15edit.Left;
            var16combo.Left = var16edit.Left;
            var17combo.Left = var17edit.Left;
            var18combo.Left = var18edit.Left;
            var19combo.Left = var19edit.Left;


            // The vertical position is matched as well, so the combo fully covers the edit slot.
            var0combo.Top = var0edit.Top;
            var1combo.Top = var1edit.Top;
            var2combo.Top = var2edit.Top;
            var3combo.Top = var3edit.Top;
            var4combo.Top = var4edit.Top;
            var5combo.Top = var5edit.Top;
            var6combo.Top = var6edit.Top;
            var7combo.Top = var7edit.Top;
            var8combo.Top = var8edit.Top;
            var9combo.Top = var9edit.Top;
            var10combo.Top = var10edit.Top;
            var11combo.Top = var11edit.Top;
            var12combo.Top = var12edit.Top;
            var13combo.Top = var13edit.Top;
            var14combo.Top = var14edit.Top;
            var15combo.Top = var15edit.Top;
            var16combo.Top = var16edit.Top;
            var17combo.Top = var17edit.Top;
            var18combo.Top = var18edit.Top;
            var19combo.Top = var19edit.Top;


            // Connects each edit field to its linked button.
            var0edit.LinkToLinkButton(var0Linkbutton);
            var1edit.LinkToLinkButton(var1Linkbutton);
            var2edit.LinkToLinkButton(var2Linkbutton);
            var3edit.LinkToLinkButton(var3Linkbutton);
            var4edit.LinkToLinkButton(var4Linkbutton);
            var5edit.LinkToLinkButton(var5Linkbutton);
            var6edit.LinkToLinkButton(var6Linkbutton);
            var7edit.LinkToLinkButton(var7Linkbutton);
            var8edit.LinkToLinkButton(var8Linkbutton);
            var9edit.LinkToLinkButton(var9Linkbutton);
            var10edit.LinkToLinkButton(var10Linkbutton);
            var11edit.LinkToLinkButton(var11Linkbutton);
            var12edit.LinkToLinkButton(var12Linkbutton);
            var13edit.LinkToLinkButton(var13Linkbutton);
            var14edit.LinkToLinkButton(var14Linkbutton);
            var15edit.LinkToLinkButton(var15Linkbutton);
            var16edit.LinkToLinkButton(var16Linkbutton);
            var17edit.LinkToLinkButton(var17Linkbutton);
            var18edit.LinkToLinkButton(var18Linkbutton);
            var19edit.LinkToLinkButton(var19Linkbutton);


            // The combo is linked to the same button as its edit field, so the button follows
            // whichever control is shown.
            var0combo.LinkToLinkButton(var0Linkbutton);
            var1combo.LinkToLinkButton(var1Linkbutton);
            var2combo.LinkToLinkButton(var2Linkbutton);
            var3combo.LinkToLinkButton(var3Linkbutton);
            var4combo.LinkToLinkButton(var4Linkbutton);
            var5combo.LinkToLinkButton(var5Linkbutton);
            var6combo.LinkToLinkButton(var6Linkbutton);
            var7combo.LinkToLinkButton(var7Linkbutton);
            var8combo.LinkToLinkButton(var8Linkbutton);
            var9combo.LinkToLinkButton(var9Linkbutton);
            var10combo.LinkToLinkButton(var10Linkbutton);
            var11combo.LinkToLinkButton(var11Linkbutton);
            var12combo.LinkToLinkButton(var12Linkbutton);
            var13combo.LinkToLinkButton(var13Linkbutton);
            var14combo.LinkToLinkButton(var14Linkbutton);
            var15combo.LinkToLinkButton(var15Linkbutton);
            var16combo.LinkToLinkButton(var16Linkbutton);
            var17combo.LinkToLinkButton(var17Linkbutton);
            var18combo.LinkToLinkButton(var18Linkbutton);
            var19combo.LinkToLinkButton(var19Linkbutton);

            // Runs before saving, so whatever it adds is part of the cached design.
            result.AddSupportForHebrewLanguage();

            // Saves the design so later calls to GetFromXml return it without rebuilding.
            result.SaveToXML();

            return result;
        }

        /// <summary>
        /// Opens the prompt for one report run. It shows a row for each placeholder in the query,
        /// sizes the form to fit, and stores every report setting in hidden datasources for
        /// LaunchSqlReportWithVars to read back.
        /// </summary>
        public static void OpenForm(UniversalFunctions.Model.IFunctionActivationArguments activationsArguments, string sql, int width, int height, int collapslevel, bool startCollaped, string title,
            string stateStr, string format, string sqlVars, SQLReportModel.RefreshOption refreshOption, string selectDataTarget, int autoRefreshSeconds)
        {

            // Gets the hidden layout, either newly built or taken from the saved design.
            B1Form f = DesignForm();
            try
            {
                // The form is frozen while the rows are shown and resized. The finally block
                // always unfreezes it, even if setup throws.
                f.Freeze();
                // Counts the rows shown. CreateSqlVar increments it and the height below is based
                // on it.
                int numberOfVars = 0;

                // Placeholders are checked from 19 down to 0. Every shown edit field takes focus
                // in turn, so the lowest-numbered edit field ends up focused. A test such as
                // "[%1]" does not match "[%10]", because the closing bracket must follow the
                // digit.
                if (sql.Contains("[%19]"))
                    CreateSqlVar(f, sqlVars, ref numberOfVars, StaticText.Var19, EditText.Var19, ComboBox.Var19, Userdatasource.Var19, LinkedButton.Var19, ChooseFromList.Var19, 19);

                if (sql.Contains("[%18]"))
                    CreateSqlVar(f, sqlVars, ref numberOfVars, StaticText.Var18, EditText.Var18, ComboBox.Var18, Userdatasource.Var18, LinkedButton.Var18, ChooseFromList.Var18, 18);

                if (sql.Contains("[%17]"))
                    CreateSqlVar(f, sqlVars, ref numberOfVars, StaticText.Var17, EditText.Var17, ComboBox.Var17, Userdatasource.Var17, LinkedButton.Var17, ChooseFromList.Var17, 17);

                if (sql.Contains("[%16]"))
                    CreateSqlVar(f, sqlVars, ref numberOfVars, StaticText.Var16, EditText.Var16, ComboBox.Var16, Userdatasource.Var16, LinkedButton.Var16, ChooseFromList.Var16, 16);

                if (sql.Contains("[%15]"))
                    CreateSqlVar(f, sqlVars, ref numberOfVars, StaticText.Var15, EditText.Var15, ComboBox.Var15, Userdatasource.Var15, LinkedButton.Var15, ChooseFromList.Var15, 15);

                if (sql.Contains("[%14]"))
                    CreateSqlVar(f, sqlVars, ref numberOfVars, StaticText.Var14, EditText.Var14, ComboBox.Var14, Userdatasource.Var14, LinkedButton.Var14, ChooseFromList.Var14, 14);

                if (sql.Contains("[%13]"))
                    CreateSqlVar(f, sqlVars, ref numberOfVars, StaticText.Var13, EditText.Var13, ComboBox.Var13, Userdatasource.Var13, LinkedButton.Var13, ChooseFromList.Var13, 13);

                if (sql.Contains("[%12]"))
                    CreateSqlVar(f, sqlVars, ref numberOfVars, StaticText.Var12, EditText.Var12, ComboBox.Var12, Userdatasource.Var12, LinkedButton.Var12, ChooseFromList.Var12, 12);

                if (sql.Contains("[%11]"))
                    CreateSqlVar(f, sqlVars, ref numberOfVars, StaticText.Var11, EditText.Var11, ComboBox.Var11, Userdatasource.Var11, LinkedButton.Var11, ChooseFromList.Var11, 11);

                if (sql.Contains("[%10]"))
                    CreateSqlVar(f, sqlVars, ref numberOfVars, StaticText.Var10, EditText.Var10, ComboBox.Var10, Userdatasource.Var10, LinkedButton.Var10, ChooseFromList.Var10, 10);

                if (sql.Contains("[%9]"))
                    CreateSqlVar(f, sqlVars, ref numberOfVars, StaticText.Var9, EditText.Var9, ComboBox.Var9, Userdatasource.Var9, LinkedButton.Var9, ChooseFromList.Var9, 9);

                if (sql.Contains("[%8]"))
                    CreateSqlVar(f, sqlVars, ref numberOfVars, StaticText.Var8, EditText.Var8, ComboBox.Var8, Userdatasource.Var8, LinkedButton.Var8, ChooseFromList.Var8, 8);

                if (sql.Contains("[%7]"))
                    CreateSqlVar(f, sqlVars, ref numberOfVars, StaticText.Var7, EditText.Var7, ComboBox.Var7, Userdatasource.Var7, LinkedButton.Var7, ChooseFromList.Var7, 7);

                if (sql.Contains("[%6]"))
                    CreateSqlVar(f, sqlVars, ref numberOfVars, StaticText.Var6, EditText.Var6, ComboBox.Var6, Userdatasource.Var6, LinkedButton.Var6, ChooseFromList.Var6, 6);

                if (sql.Contains("[%5]"))
                    CreateSqlVar(f, sqlVars, ref numberOfVars, StaticText.Var5, EditText.Var5, ComboBox.Var5, Userdatasource.Var5, LinkedButton.Var5, ChooseFromList.Var5, 5);

                if (sql.Contains("[%4]"))
                    CreateSqlVar(f, sqlVars, ref numberOfVars, StaticText.Var4, EditText.Var4, ComboBox.Var4, Userdatasource.Var4, LinkedButton.Var4, ChooseFromList.Var4, 4);

                if (sql.Contains("[%3]"))
                    CreateSqlVar(f, sqlVars, ref numberOfVars, StaticText.Var3, EditText.Var3, ComboBox.Var3, Userdatasource.Var3, LinkedButton.Var3, ChooseFromList.Var3, 3);

                if (sql.Contains("[%2]"))
                    CreateSqlVar(f, sqlVars, ref numberOfVars, StaticText.Var2, EditText.Var2, ComboBox.Var2, Userdatasource.Var2, LinkedButton.Var2, ChooseFromList.Var2, 2);

                if (sql.Contains("[%1]"))
                    CreateSqlVar(f, sqlVars, ref numberOfVars, StaticText.Var1, EditText.Var1, ComboBox.Var1, Userdatasource.Var1, LinkedButton.Var1, ChooseFromList.Var1, 1);

                // Variable 0 is handled last, so if it is an edit field it keeps the focus.
                if (sql.Contains("[%0]"))
                    CreateSqlVar(f, sqlVars, ref numberOfVars, StaticText.Var0, EditText.Var0, ComboBox.Var0, Userdatasource.Var0, LinkedButton.Var0, ChooseFromList.Var0, 0);


                // Height is 65 plus 20 per variable. Three placeholders give 65 + 60 = 125, and a
                // query with none gives 65.
                int height2 = 65;
                height2 += (numberOfVars * 20);
                f.Height = height2;

                // OK raises the item-pressed event handled by EventItem. Cancel closes the form
                // without running the report.
                f.Buttons.AddOk(Buttons.Ok, "OK");
                f.Buttons.AddCancel();

                // These settings do not affect this form. They are stored here only so the OK
                // handler can pass them to the report form unchanged.
                f.UserDatasources[Userdatasource.CollapsLevel].ValueAsInteger = collapslevel;
                f.UserDatasources[Userdatasource.Format].ValueAsString = format;
                f.UserDatasources[Userdatasource.Height].ValueAsInteger = height;
                // The raw query is stored with its placeholders. GetVarData substitutes them only
                // when OK is pressed.
                f.UserDatasources[Userdatasource.Sql].ValueAsString = sql;
                f.UserDatasources[Userdatasource.StartCollapsed].ValueAsBoolean = startCollaped;
                f.UserDatasources[Userdatasource.State].ValueAsString = stateStr;
                f.UserDatasources[Userdatasource.Title].ValueAsString = title;
                f.UserDatasources[Userdatasource.Width].ValueAsInteger = width;
                f.UserDatasources[Userdatasource.RefreshOption].ValueAsInteger = Convert.ToInt32(refreshOption);
                f.UserDatasources[Userdatasource.SelectDataTarget].ValueAsString = selectDataTarget;
                // Records which form started the function, so the report can send selected data
                // back to it.
                f.UserDatasources[Userdatasource.SelectDataParentFormUid].ValueAsString = activationsArguments.CurrentForm.UniqueID;
                f.UserDatasources[Userdatasource.AutoRefreshSeconds].ValueAsInteger = autoRefreshSeconds;
                // The function code is kept for the report form and for the right-click
                // configuration menu.
                f.UserDatasources[Userdatasource.UniversalFunctionCode].ValueAsString = activationsArguments.Code;
            }
            finally
            {
                // Unfreezing in finally keeps the form from being left frozen if any setup step
                // fails.
                f.UnFreeze();
            }
        }

        /// <summary>
        /// Shows one variable row. It sets the label to the description, adds a value datasource of
        /// the defined type, and binds either the edit field or the combo to it.
        /// </summary>
        private static void CreateSqlVar(B1Form f, string sqlVars, ref int numberOfVars, string staticTextUid, string editTextUid, string comboUid, string userdatasourceUid, string linkedButtonUid, string chooseFromListUid, int varId)
        {
            // Parses this variable's definition from the semicolon-separated variable string.
            // Defaults are used when there is no entry for it.
            SQLReportModel.SqlVariableDataObject data = GetTypeAndDescriptionForVar(sqlVars, varId);
            var label = f.StaticTexts[staticTextUid];
            label.Visible = true;
            label.Caption = data.Description;
            // The datasource is created here for each opened form. GetVarData later reads its
            // DataType to decide how to format the value.
            B1UserDatasource uds = f.UserDatasources.Add(userdatasourceUid, data.DataType, data.DataTypeLenght);
            
            // With no fixed values the edit field is used. With values the combo is used. A SQL
            // definition that returns no rows therefore falls back to free entry.
            if (data.ValidValues.Count == 0)
            {
                B1EditText edit = f.EditTexts[editTextUid];
                edit.Visible = true;
                // Binds the edit field to the variable's own user datasource, so the typed value
                // lands where GetVarData reads it.
                edit.DataBind.SetBound(true, String.Empty, userdatasourceUid);
                // An object type is set only for the table definitions in
                // GetTypeAndDescriptionForVar. Plain text, number and date variables get no list
                // or link.
                if (!string.IsNullOrEmpty(data.ObjectType))
                {
                    var linkbutton = f.LinkedButtons[linkedButtonUid];
                    linkbutton.LinkedObjectType = data.ObjectType;
                    linkbutton.Visible = true;

                    // Adds the list and attaches it to the edit field through the field that
                    // defines the key. EventItem and SetChooseFromList then handle the picks.
                    f.ChooseFromLists.Add(chooseFromListUid, data.ObjectType);
                    edit.SetChooseFromList(chooseFromListUid, data.ObjectTypeFieldName);
                }
                // Each call moves focus. Because OpenForm goes from high to low index, the lowest
                // visible edit field keeps it.
                edit.Focus();
            }
            else
            {
                // The combo path is used for SQL-backed and predefined value lists.
                B1ComboBox combo = f.ComboBoxes[comboUid];
                combo.Visible = true;
                combo.DataBind.SetBound(true, String.Empty, userdatasourceUid);
                // Fills the combo with key and description pairs from the definition.
                combo.SetValidValues(data.ValidValues);
                // Preselects the first key so the variable is never empty. Dictionary order gives
                // the first row of a SQL query, or the first entry of the predefined list.
                uds.ValueAsString = data.ValidValues.First().Key;
            }
            // Counted only after the row is set up, so OpenForm's height matches the rows shown.
            numberOfVars++;
        }

        /// <summary>
        /// Handles OK. It reads every setting and entered value, fills the query and the title,
        /// closes this form, and opens the report form with the result.
        /// </summary>
        private static void LaunchSqlReportWithVars(B1Form sqlReportVarsForm)
        {
            // All values are read before Close, so nothing is read from a closed form.
            string sql = sqlReportVarsForm.UserDatasources[Userdatasource.Sql].ValueAsString;
            int width = sqlReportVarsForm.UserDatasources[Userdatasource.Width].ValueAsInteger;
            int height = sqlReportVarsForm.UserDatasources[Userdatasource.Height].ValueAsInteger;
            int collapslevel = sqlReportVarsForm.UserDatasources[Userdatasource.CollapsLevel].ValueAsInteger;
            bool startCollaped = sqlReportVarsForm.UserDatasources[Userdatasource.StartCollapsed].ValueAsBoolean;
            string title = sqlReportVarsForm.UserDatasources[Userdatasource.Title].ValueAsString;
            string format = sqlReportVarsForm.UserDatasources[Userdatasource.Format].ValueAsString;
            string stateStr = sqlReportVarsForm.UserDatasources[Userdatasource.State].ValueAsString;
            string uniFuncCode = sqlReportVarsForm.UserDatasources[Userdatasource.UniversalFunctionCode].ValueAsString;
            // The refresh option was stored as an integer and is cast back to the enum.
            SQLReportModel.RefreshOption refreshOption = (SQLReportModel.RefreshOption)sqlReportVarsForm.UserDatasources[Userdatasource.RefreshOption].ValueAsInteger;
            string selectDataTarget = sqlReportVarsForm.UserDatasources[Userdatasource.SelectDataTarget].ValueAsString;
            string selectDataParentFormUid = sqlReportVarsForm.UserDatasources[Userdatasource.SelectDataParentFormUid].ValueAsString;
            int autoRefreshSeconds = sqlReportVarsForm.UserDatasources[Userdatasource.AutoRefreshSeconds].ValueAsInteger;

            // Fills placeholders from 0 to 19 in turn, each call working on the result of the one
            // before. Values are formatted for SQL, with quotes doubled and invariant numbers and
            // dates.
            sql = GetVarData(sqlReportVarsForm, sql, 0, Userdatasource.Var0, FormatType.SqlBased);
            sql = GetVarData(sqlReportVarsForm, sql, 1, Userdatasource.Var1, FormatType.SqlBased);
            sql = GetVarData(sqlReportVarsForm, sql, 2, Userdatasource.Var2, FormatType.SqlBased);
            sql = GetVarData(sqlReportVarsForm, sql, 3, Userdatasource.Var3, FormatType.SqlBased);
            sql = GetVarData(sqlReportVarsForm, sql, 4, Userdatasource.Var4, FormatType.SqlBased);
            sql = GetVarData(sqlReportVarsForm, sql, 5, Userdatasource.Var5, FormatType.SqlBased);
            sql = GetVarData(sqlReportVarsForm, sql, 6, Userdatasource.Var6, FormatType.SqlBased);
            sql = GetVarData(sqlReportVarsForm, sql, 7, Userdatasource.Var7, FormatType.SqlBased);
            sql = GetVarData(sqlReportVarsForm, sql, 8, Userdatasource.Var8, FormatType.SqlBased);
            sql = GetVarData(sqlReportVarsForm, sql, 9, Userdatasource.Var9, FormatType.SqlBased);
            sql = GetVarData(sqlReportVarsForm, sql, 10, Userdatasource.Var10, FormatType.SqlBased);
            sql = GetVarData(sqlReportVarsForm, sql, 11, Userdatasource.Var11, FormatType.SqlBased);
            sql = GetVarData(sqlReportVarsForm, sql, 12, Userdatasource.Var12, FormatType.SqlBased);
            sql = GetVarData(sqlReportVarsForm, sql, 13, Userdatasource.Var13, FormatType.SqlBased);
            sql = GetVarData(sqlReportVarsForm, sql, 14, Userdatasource.Var14, FormatType.SqlBased);
            sql = GetVarData(sqlReportVarsForm, sql, 15, Userdatasource.Var15, FormatType.SqlBased);
            sql = GetVarData(sqlReportVarsForm, sql, 16, Userdatasource.Var16, FormatType.SqlBased);
            sql = GetVarData(sqlReportVarsForm, sql, 17, Userdatasource.Var17, FormatType.SqlBased);
            sql = GetVarData(sqlReportVarsForm, sql, 18, Userdatasource.Var18, FormatType.SqlBased);
            sql = GetVarData(sqlReportVarsForm, sql, 19, Userdatasource.Var19, FormatType.SqlBased);

            // The title gets the same substitution in display format, using culture dates and
            // numbers and quotes left as typed. A placeholder still ends up wrapped in quotes, so
            // "Sales [%0]" with value C1 becomes "Sales 'C1'".
            title = GetVarData(sqlReportVarsForm, title, 0, Userdatasource.Var0, FormatType.TitleBased);
            title = GetVarData(sqlReportVarsForm, title, 1, Userdatasource.Var1, FormatType.TitleBased);
            title = GetVarData(sqlReportVarsForm, title, 2, Userdatasource.Var2, FormatType.TitleBased);
            title = GetVarData(sqlReportVarsForm, title, 3, Userdatasource.Var3, FormatType.TitleBased);
            title = GetVarData(sqlReportVarsForm, title, 4, Userdatasource.Var4, FormatType.TitleBased);
            title = GetVarData(sqlReportVarsForm, title, 5, Userdatasource.Var5, FormatType.TitleBased);
            title = GetVarData(sqlReportVarsForm, title, 6, Userdatasource.Var6, FormatType.TitleBased);
            title = GetVarData(sqlReportVarsForm, title, 7, Userdatasource.Var7, FormatType.TitleBased);
            title = GetVarData(sqlReportVarsForm, title, 8, Userdatasource.Var8, FormatType.TitleBased);
            title = GetVarData(sqlReportVarsForm, title, 9, Userdatasource.Var9, FormatType.TitleBased);
            title = GetVarData(sqlReportVarsForm, title, 10, Userdatasource.Var10, FormatType.TitleBased);
            title = GetVarData(sqlReportVarsForm, title, 11, Userdatasource.Var11, FormatType.TitleBased);
            title = GetVarData(sqlReportVarsForm, title, 12, Userdatasource.Var12, FormatType.TitleBased);
            title = GetVarData(sqlReportVarsForm, title, 13, Userdatasource.Var13, FormatType.TitleBased);
            title = GetVarData(sqlReportVarsForm, title, 14, Userdatasource.Var14, FormatType.TitleBased);
            title = GetVarData(sqlReportVarsForm, title, 15, Userdatasource.Var15, FormatType.TitleBased);
            title = GetVarData(sqlReportVarsForm, title, 16, Userdatasource.Var16, FormatType.TitleBased);
            title = GetVarData(sqlReportVarsForm, title, 17, Userdatasource.Var17, FormatType.TitleBased);
            title = GetVarData(sqlReportVarsForm, title, 18, Userdatasource.Var18, FormatType.TitleBased);
            title = GetVarData(sqlReportVarsForm, title, 19, Userdatasource.Var19, FormatType.TitleBased);

            // Closes the prompt before the report opens. The report therefore does not depend on
            // this form.
            sqlReportVarsForm.Close();

            // Passes the filled query and title with the unchanged settings. Here format comes
            // before stateStr, the reverse of this class's OpenForm.
            SqlReportForm.OpenForm(sql, width, height, collapslevel, startCollaped, title, format, stateStr, refreshOption, selectDataTarget, selectDataParentFormUid, autoRefreshSeconds, uniFuncCode);
        }

        /// <summary>
        /// Replaces placeholder varId in the text with the value from its datasource. Inside a LIKE
        /// string literal the value is inserted without quotes. Everywhere else the placeholder
        /// becomes a quoted literal.
        /// </summary>
        private static string GetVarData(B1Form sqlReportVarsForm, string sql, int varId, string udsUid, FormatType formatType)
        {
            // Does nothing when the placeholder is absent. The datasource is therefore read only
            // for placeholders that CreateSqlVar set up from the same query.
            if (sql.Contains("[%" + varId + "]"))
            {
                // Data types without a case below leave the value as an empty string.
                string dataAsStr = string.Empty;
                B1UserDatasource uds = sqlReportVarsForm.UserDatasources[udsUid];
                // Formats by the datasource's data type, which CreateSqlVar took from the variable
                // definition.
                switch (uds.DataType)
                {
                    case BoDataType.dt_DATE:
                        {
                            DateTime date = uds.ValueAsDateTime;
                            // An unset date is replaced by 1 January 1753, so an empty date field
                            // still produces a date.
                            if (date == DateTime.MinValue)
                                date = new DateTime(1753, 1, 1);
                            switch (formatType)
                            {
                                case FormatType.SqlBased:
                                    // SQL gets a compact date such as 20240315, whatever the
                                    // user's locale.
                                    dataAsStr = date.ToString("yyyyMMdd");
                                    break;
                                case FormatType.TitleBased:
                                    // The title shows the date in the current culture's short
                                    // format.
                                    dataAsStr = date.ToShortDateString();
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException("formatType");
                            }
                        }
                        break;
                    case BoDataType.dt_SUM:
                    case BoDataType.dt_PRICE:
                    case BoDataType.dt_RATE:
                    case BoDataType.dt_QUANTITY:
                    case BoDataType.dt_PERCENT:
                    case BoDataType.dt_MEASURE:
                        switch (formatType)
                        {
                            case FormatType.SqlBased:
                                double doubleVal = uds.ValueAsDouble;
                                // Invariant culture keeps the decimal point a dot, so 1234.5 stays
                                // "1234.5" in SQL even where the locale uses a comma.
                                dataAsStr = doubleVal.ToString(CultureInfo.InvariantCulture);
                                break;
                            case FormatType.TitleBased:
                                // The title uses the current culture, so it may show a comma as
                                // the decimal separator.
                                dataAsStr = uds.ValueAsDouble.ToString();
                                break;
                            default:
                                throw new ArgumentOutOfRangeException("formatType");
                        }
                        break;
                    case BoDataType.dt_LONG_NUMBER:
                    case BoDataType.dt_SHORT_NUMBER:
                        {
                            switch (formatType)
                            {
                                case FormatType.SqlBased:
                                    int intVal = uds.ValueAsInteger;
                                    // Integers are written with invariant formatting for SQL.
                                    dataAsStr = intVal.ToString(CultureInfo.InvariantCulture);
                                    break;
                                case FormatType.TitleBased:
                                    dataAsStr = uds.ValueAsInteger.ToString();
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException("formatType");
                            }
                        }
                        break;
                    case BoDataType.dt_LONG_TEXT:
                    case BoDataType.dt_SHORT_TEXT:
                        // Text keeps its value. Only the SQL form doubles single quotes, so O'Neil
                        // becomes O''Neil and stays one literal once it is quoted below.
                        dataAsStr = uds.ValueAsString;
                        if (formatType == FormatType.SqlBased && dataAsStr != null)
                            dataAsStr = dataAsStr.Replace("'", "''");
                        break;
                }
                // Quotes the user put around the placeholder are stripped first, because the final
                // step adds its own. '[%0]' would otherwise become ''value''.
                sql = sql.Replace("'[%" + varId + "]'", "[%" + varId + "]");
                // Finds a LIKE, then a single-quoted literal that contains the placeholder,
                // case-insensitively. With LIKE '%[%0]%' and the value abc, the clause becomes
                // LIKE '%abc%'.
                string pattern = "LIKE[^']*'[^']*(?<vari>\\[%" + varId + "\\])[^']*'";
                var regex = new Regex(pattern, RegexOptions.IgnoreCase);
                // Each match is replaced everywhere in the text. Later identical matches find
                // nothing left to replace, which does no harm.
                MatchCollection matches = regex.Matches(sql);
                for (int i = 0; i < matches.Count; i++)
                {
                    Match match = matches[i];
                    string vari = match.Groups["vari"].Value;
                    string newstr = match.Value.Replace(vari, dataAsStr);
                    sql = sql.Replace(match.Value, newstr);
                }
                // Remaining placeholders become quoted literals. Given CardCode = '[%0]' and the
                // value C1, the quotes are stripped above and added back here, giving CardCode =
                // 'C1'.
                sql = sql.Replace("[%" + varId + "]", "'" + dataAsStr + "'");
            }

            // Returns the text unchanged when the placeholder is not present.
            return sql;
        }

        /// <summary>
        /// Parses the definition of one variable from a semicolon-separated string such as
        /// "%0[OCRD|Customer];%1[DATE|From]". It returns the data type, length, description,
        /// choose-from-list settings and valid values used by CreateSqlVar.
        /// </summary>
        private static SQLReportModel.SqlVariableDataObject GetTypeAndDescriptionForVar(string sqlVars, int varId)
        {
            // Without a matching entry, or for an unknown definition, the variable is short text
            // of 254 characters with the caption "Variable n".
            var type = BoDataType.dt_SHORT_TEXT;
            string desc = "Variable " + varId;
            int lenght = 254;
            string chooseFromListObjectType = null;
            string chooseFromListField = null;
            var validValues = new Dictionary<string, string>();

            // Entries are cut at every semicolon, so a definition, including a SQL: query, cannot
            // itself contain one.
            string[] split = sqlVars.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string s in split)
            {
                // The prefix includes the opening bracket, so "%1[" does not match "%10[". If
                // several entries name the same variable, the later ones overwrite the earlier
                // values.
                if (s.Trim().StartsWith("%" + varId + "["))
                {
                    string s2 = s.Trim();
                    int length = varId.ToString().Length;
                    // Takes the text between the brackets, assuming the entry ends with "]". For
                    // "%3[INT]", the digit length is 1, the start is 3 and the count is 7-3-1=3,
                    // giving "INT". For "%12[OCRD|Customer]" it gives "OCRD|Customer".
                    string temp = s2.Substring(((2 + length)), s2.Length - 3 - length);
                    string def;
                    // The text before "|" is the type definition and the text after it is the
                    // caption shown on the label.
                    if (temp.Contains("|"))
                    {
                        string[] split2 = temp.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                        def = split2[0];
                        desc = split2[1];
                    }
                    else
                        def = temp;
                    // The prefix is matched case-insensitively. The rest of the text is run as a
                    // query whose first column is the key and second column is the description.
                    if (def.ToUpperInvariant().StartsWith("SQL:"))
                    {
                        // Remove(0, 4) drops the "SQL:" prefix. Only the query text is passed on.
                        IDataLayerReader rs = DataLayer.GetRecords(def.Remove(0, 4));
                        try
                        {
                            var distinctValidValues = new List<string>();
                            foreach (IDataLayerReaderRow row in rs.Rows)
                            {
                                // Duplicate keys are compared case-insensitively. The first row
                                // wins, which also avoids a duplicate-key exception from the
                                // dictionary.
                                string key = row.GetValueAsString(0);
                                if (!distinctValidValues.Contains(key.ToUpperInvariant()))
                                {
                                    validValues.Add(key, row.GetValueAsString(1));
                                    distinctValidValues.Add(key.ToUpperInvariant());
                                }
                            }
                        }
                        finally
                        {
                            // The reader is closed in finally, even if reading a row throws.
                            rs.Close();
                        }
                    }
                    else
                    {
                        // Matched case-insensitively. Table names set a length, an object type for
                        // the choose-from-list and the field it searches. Lookup names load a
                        // predefined value list instead.
                        switch (def.ToUpperInvariant())
                        {
                            // Integer variables get a short number datasource, which GetVarData
                            // writes as a plain integer.
                            case "INTEGER":
                            case "INT":
                                type = BoDataType.dt_SHORT_NUMBER;
                                break;
                            // NUMBER uses the sum type, so GetVarData formats it as a decimal.
                            case "NUMBER":
                                type = BoDataType.dt_SUM;
                                break;
                            // Date variables use the date type, which GetVarData formats as
                            // yyyyMMdd in SQL.
                            case "DATE":
                                type = BoDataType.dt_DATE;
                                break;
                            // A business partner variable: 15 characters, object type "2",
                            // searched by CardCode. SetChooseFromList copies the first column of
                            // the pick for this type.
                            case "OCRD":
                                lenght = 15;
                                chooseFromListObjectType = "2";
                                chooseFromListField = "CardCode";
                                break;
                            case "OITM":
                                lenght = 20;
                                chooseFromListObjectType = "4";
                                chooseFromListField = "ItemCode";
                                break;
                            case "OWHS":
                                lenght = 8;
                                chooseFromListObjectType = "64";
                                chooseFromListField = "WhsCode";
                                break;
                            case "OOPR":
                                lenght = 8;
                                chooseFromListObjectType = "97";
                                chooseFromListField = "OpprId";
                                break;
                            case "OACT":
                                lenght = 15;
                                chooseFromListObjectType = "1";
                                chooseFromListField = "AcctCode";
                                break;
                            case "OCLG":
                                lenght = 8;
                                chooseFromListObjectType = "33";
                                chooseFromListField = "ClgCode";
                                break;
                            case "OHEM":
                                lenght = 8;
                                chooseFromListObjectType = "171";
                                chooseFromListField = "EmpId";
                                break;
                            case "OPKL":
                                lenght = 8;
                                chooseFromListObjectType = "156";
                                chooseFromListField = "AbsEntry";
                                break;
                            case "OINS":
                                lenght = 8;
                                chooseFromListObjectType = "176";
                                chooseFromListField = "insID";
                                break;
                            case "OSCL":
                                lenght = 8;
                                chooseFromListObjectType = "191";
                                chooseFromListField = "callID";
                                break;
                            case "OCTR":
                                lenght = 8;
                                chooseFromListObjectType = "190";
                                chooseFromListField = "ContractID";
                                break;
                            case "OSLT":
                                lenght = 8;
                                chooseFromListObjectType = "189";
                                chooseFromListField = "SltCode";
                                break;
                            // Journal entries use object type "30" with the field "Number", which
                            // SetChooseFromList and ActivateLinkedButton handle specially.
                            case "OJDT":
                                lenght = 20;
                                chooseFromListObjectType = "30";
                                chooseFromListField = "Number";
                                break;
                            // These document tables all use DocNum, with the object type looked up
                            // from the table name.
                            case "OQUT":
                            case "ORDR":
                            case "ODLN":
                            case "ORDN":
                            case "OINV":
                            case "ORIN":
                            case "ODPI":
                            case "OPOR":
                            case "OPDN":
                            case "ORPD":
                            case "OPCH":
                            case "ORPC":
                            case "ODPO":
                                lenght = 20;
                                // def is passed as written by the user, not upper-cased, even
                                // though the switch matched it case-insensitively.
                                chooseFromListObjectType = ObjectType.GetFromTable(def);
                                chooseFromListField = "DocNum";
                                break;
                            case "ORCT":
                                lenght = 20;
                                chooseFromListObjectType = "24";
                                chooseFromListField = "DocNum";
                                break;
                            case "OVPM":
                                lenght = 20;
                                chooseFromListObjectType = "46";
                                chooseFromListField = "DocNum";
                                break;
                            case "OIGN":
                                lenght = 20;
                                chooseFromListObjectType = "59";
                                chooseFromListField = "DocNum";
                                break;
                            case "OIGE":
                                lenght = 20;
                                chooseFromListObjectType = "60";
                                chooseFromListField = "DocNum";
                                break;
                            case "OWOR":
                                lenght = 20;
                                chooseFromListObjectType = "202";
                                chooseFromListField = "DocNum";
                                break;
                            case "OPRJ":
                                lenght = 20;
                                chooseFromListObjectType = "63";
                                chooseFromListField = "PrjCode";
                                break;
                            // From here on, each name replaces the dictionary with a predefined
                            // list of values, so the variable is shown as a combo box.
                            case "OITB":
                                {
                                    lenght = 20;
                                    validValues = Common.ItemGroups;
                                }
                                break;
                            case "OSLP":
                                {
                                    lenght = 20;
                                    validValues = Common.SalesEmployees;
                                }
                                break;
                            case "OSHP":
                                {
                                    lenght = 20;
                                    validValues = Common.ShippingTypes;
                                }
                                break;
                            case "OCLT":
                                {
                                    lenght = 20;
                                    validValues = Common.ActivityTypes;
                                }
                                break;
                            case "OCRG":
                                {
                                    lenght = 20;
                                    validValues = Common.BpGroups;
                                }
                                break;
                            case "OCRG_C":
                                {
                                    lenght = 20;
                                    validValues = Common.BpCustomerGroups;
                                }
                                break;
                            case "OCRG_S":
                                {
                                    lenght = 20;
                                    validValues = Common.BpSupplierGroups;
                                }
                                break;
                            case "OBPP":
                                {
                                    lenght = 20;
                                    validValues = Common.BpPriorities;
                                }
                                break;
                            case "OBGD":
                                {
                                    lenght = 20;
                                    validValues = Common.BudgetDistributionMethods;
                                }
                                break;
                            case "OCRY":
                                {
                                    lenght = 20;
                                    validValues = Common.Countries;
                                }
                                break;
                            case "OCRN":
                                {
                                    lenght = 20;
                                    validValues = Common.Currencies;
                                }
                                break;
                            case "OARG":
                                {
                                    lenght = 20;
                                    validValues = Common.CustomsGroups;
                                }
                                break;
                            case "OOCR":
                                {
                                    lenght = 20;
                                    validValues = Common.DistributionRules;
                                }
                                break;
                            case "ODUT":
                                {
                                    lenght = 20;
                                    validValues = Common.DunningTerms;
                                }
                                break;
                            case "OEXD":
                                {
                                    lenght = 20;
                                    validValues = Common.Freight;
                                }
                                break;
                            case "OHLD":
                                {
                                    lenght = 20;
                                    validValues = Common.Holidays;

                                }
                                break;
                            case "OIDC":
                                {
                                    lenght = 20;
                                    validValues = Common.Indicators;
                                }
                                break;
                            case "OCYC":
                                {
                                    lenght = 20;
                                    validValues = Common.InventoryCycles;
                                }
                                break;
                            case "OLNG":
                                {
                                    lenght = 20;
                                    validValues = Common.Languages;
                                }
                                break;
                            case "OLGT":
                                {
                                    lenght = 20;
                                    validValues = Common.LengthAndWidthUoM;
                                }
                                break;
                            case "OMRC":
                                {
                                    lenght = 20;
                                    validValues = Common.Manufacturers;
                                }
                                break;
                            case "OPYM":
                                {
                                    lenght = 20;
                                    validValues = Common.PaymentMethods;
                                }
                                break;
                            case "OPYM_IN":
                                {
                                    lenght = 20;
                                    validValues = Common.PaymentMethodsIn;
                                }
                                break;
                            case "OPYM_OUT":
                                {
                                    lenght = 20;
                                    validValues = Common.PaymentMethodsOut;
                                }
                                break;
                            case "OCTG":
                                {
                                    lenght = 20;
                                    validValues = Common.PaymentTerms;
                                }
                                break;
                            case "OPLN":
                                {
                                    lenght = 20;
                                    validValues = Common.Pricelists;
                                }
                                break;
                            case "OTER":
                                {
                                    lenght = 20;
                                    validValues = Common.Territories;
                                }
                                break;
                            case "OUSR":
                                {
                                    lenght = 20;
                                    validValues = Common.Users;
                                }
                                break;
                            case "OWGT":
                                {
                                    lenght = 20;
                                    validValues = Common.WeightUoM;
                                }
                                break;
                            // YES_NO and NO_YES give two-value lists. The first entry, which
                            // CreateSqlVar preselects, comes from each list's order.
                            case "YES_NO":
                                {
                                    lenght = 20;
                                    validValues = Common.YesNo;
                                }
                                break;
                            case "NO_YES":
                                {
                                    lenght = 20;
                                    validValues = Common.NoYes;
                                }
                                break;
                        }
                    }
                }
            }

            // Bundles the parsed settings. Without a matching entry, the defaults set at the top
            // are returned.
            return new SQLReportModel.SqlVariableDataObject(type, lenght, desc, chooseFromListObjectType, chooseFromListField, validValues);
        }
    }
}
