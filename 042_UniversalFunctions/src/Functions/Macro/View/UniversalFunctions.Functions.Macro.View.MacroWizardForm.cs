/*
 * Runs a floating wizard dialog that helps build one macro command line and insert it into another
 * form's macro editor. OpenForm either loads or builds the dialog through DesignForm, fills its
 * combo boxes and stores the calling form's UID. For commands outside its list, OpenForm instead
 * posts a status-bar warning and inserts text taken from a combo box on the caller. Each command
 * maps to a pane level, so choosing another entry in the Command combo (SwitchCommand) shows only
 * that command's argument fields and resizes the form. EventItem copies helper-combo picks into
 * the editable argument fields and composes a default comment. The Insert button runs
 * InsertCommand, which formats the arguments into command syntax and hands the line to the
 * configuration form; all state lives in the form's user data sources, keyed by the UID constants
 * declared at the top.
 */
using System;
using System.Drawing;
using System.Linq;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI.Events;
using SBO.UI.FormItems;
using UniversalFunctions.Model;
using UniversalFunctions.Functions.Macro.Model;
using SBO.QuariFen.LRF;
using static UniversalFunctions.Functions.Macro.Control.MacroWizardController;
using static SBO.UI.B1Form;
using static SBO.UI.Notification;
using static SBO.Businesslogic.ValidValuesHelper.Common;
using CommandSyntax = UniversalFunctions.Model.MacroCommandSyntax;
using UControlController = UniversalFunctions.Control.UniversalFunctionController;
using UfView = UniversalFunctions.View.ConfigurationForm;
using UView = UniversalFunctions.View.CustomUfChooseFromListForm;
using B1Form = SBO.UI.B1Form;
using Notification = SBO.UI.Notification;

namespace UniversalFunctions.Functions.Macro.View
{
    public class MacroWizardForm : SBO.QuariFen.ModuleFormAdapter
    {
        /// <summary>
        /// Base height of the dialog in pixels. OpenForm and SwitchCommand both reset the height to
        /// this value before adding the selected command's HeightToIncrease, so switching between
        /// commands repeatedly never piles up extra height. For example, 195 plus an extra 60
        /// always gives 255, whatever was shown before.
        /// </summary>
        private const int OriginalHeight = 195;
        /// <summary>
        /// Form type used both to load or create the dialog in DesignForm and to filter item events
        /// in EventItem. Changing it breaks the match between the stored layout and the event
        /// filter unless both places keep using this constant.
        /// </summary>
        public const string FormType = "BOY_41_MAC_WIZ";

        /// <summary>
        /// UID of the Insert button. DesignForm creates it as the OK-type button, SwitchCommand
        /// enables or disables it, and both DesignForm and RepositionBottomPart use it as the
        /// anchor that the comment row is placed above.
        /// </summary>
        private struct Button
        {
            public const string Insert = "BOY_1";
        }

        /// <summary>
        /// UIDs of combo boxes. Apart from Command, most nested groups hold a 'Common' helper list
        /// whose selection EventItem copies into a matching free-text field, so the user can either
        /// pick a listed value or type one by hand.
        /// </summary>
        private struct ComboBox
        {
            public const string Command = "BOY_8";

            public struct MenuUid
            {
                public const string MenuUidCommon = "BOY_18";
            }

            public struct ItemColPane
            {
                public const string ItemUidCommon = "BOY_25";
                public const string ColUidCommon = "BOY_31";
            }

            public struct StatusBar
            {
                public const string Type = "BOY_39";
            }

            public struct UserQuery
            {
                public const string UserQueryId = "BOY_46";
            }

            public struct SendKeys
            {
                public const string KeysToSendCommon = "BOY_57";
            }

            public struct ColorPane
            {
                public const string ItemUidCommon = "BOY_61";
                public const string ColUidCommon = "BOY_62";
                public const string ColorCommon = "BOY_63";
            }

            public struct WriteToEventLog
            {
                public const string Type = "BOY_208";
            }

            public struct Transfer
            {
                public const string SourceCommon = "BOY_81";
                public const string TargetCommon = "BOY_82";
            }

            public struct Set
            {
                public const string ItemCommon = "BOY_95";
                public const string ColCommon = "BOY_96";
                public const string TypeCommon = "BOY_97";
            }

            public struct AutoPressNextPopup
            {
                public const string ItemCommon = "BOY_136";
            }

            public struct UserDefinedTable
            {
                public const string UserTableCommon = "BOY_143";
            }

            public struct B1PrintAndDelivery
            {
                public const string Type = "BOY_193";
            }
        }

        /// <summary>
        /// UIDs of the edit texts that hold the actual command arguments. Apart from Description
        /// and Comment, each nested group belongs to a single pane and is shown only while the form
        /// is at that command's pane level.
        /// </summary>
        private struct EditText
        {
            public const string Description = "BOY_9";
            public const string Comment = "BOY_10";

            public struct MenuUidPane
            {
                public const string MenuUid = "BOY_20";
            }

            public struct ItemColPane
            {
                public const string ItemUid = "BOY_26";
                public const string ColUid = "BOY_32";
            }

            public struct SleepPane
            {
                public const string SecondsToSleep = "BOY_34";
            }

            public struct StatusBar
            {
                public const string Message = "BOY_38";
            }

            public struct WriteToEventLog
            {
                public const string Message = "BOY_207";
            }

            public struct MessageBox
            {
                public const string Message = "BOY_43";
            }

            public struct SetFormTitle
            {
                public const string NewTitle = "BOY_49";
            }

            public struct SetPaneLevel
            {
                public const string NewPaneLevel = "BOY_52";
            }

            public struct SendKeys
            {
                public const string KeysToSend = "BOY_55";
            }

            public struct UfPane
            {
                public const string Uf = "BOY_74";
            }

            public struct ColorPane
            {
                public const string ItemUid = "BOY_58";
                public const string ColUid = "BOY_59";
                public const string Color = "BOY_60";
            }

            public struct Transfer
            {
                public const string Source = "BOY_79";
                public const string Target = "BOY_80";
            }

            public struct Set
            {
                public const string Item = "BOY_91";
                public const string Col = "BOY_92";
                public const string Type = "BOY_93";
                public const string ValueToSet = "BOY_94";
            }

            public struct Prompt
            {
                public const string Question = "BOY_112";
                public const string Uf1 = "BOY_113";
                public const string Uf2 = "BOY_114";
                public const string Uf3 = "BOY_115";
                public const string B1 = "BOY_116";
                public const string B2 = "BOY_117";
                public const string B3 = "BOY_118";
            }

            public struct AutoPressNextPopup
            {
                public const string Item = "BOY_134";
                public const string Timeout = "BOY_135";
            }

            public struct ExecuteSql
            {
                public const string Sql = "BOY_138";
            }

            public struct UserdefinedTable
            {
                public const string UserTable = "BOY_142";
            }

            public class DefaultForms
            {
                public const string DefaultForm = "BOY_204";
            }

            public struct B1PrintAndDelivery
            {
                public const string ConfigurationToLaunch = "BOY_192";
            }
        }

        /// <summary>
        /// UIDs of the label items. The labels in each nested group are added only to their own
        /// pane, while Command, Description, Arguments and Comment are added without a pane and
        /// show on every level.
        /// </summary>
        private struct StaticText
        {
            public const string Command = "BOY_6";
            public const string Description = "BOY_2";
            public const string Arguments = "BOY_3";
            public const string NoArgumentsNeeded = "BOY_4";
            public const string Comment = "BOY_5";
            public const string FillOutArgumentsManually = "BOY_196";

            public struct MenuUidPane
            {
                public const string MenuUid = "BOY_17";
            }

            public struct ItemColPane
            {
                public const string ItemUid = "BOY_24";
                public const string ColUid = "BOY_30";
            }

            public struct SleepPane
            {
                public const string SecondsToSleep = "BOY_33";
            }

            public struct StatusBar
            {
                public const string Message = "BOY_36";
                public const string Type = "BOY_37";
            }

            public struct WriteToEventLog
            {
                public const string Message = "BOY_205";
                public const string Type = "BOY_206";
            }

            public struct MessageBox
            {
                public const string Message = "BOY_42";
            }

            public struct SetFormTitle
            {
                public const string NewTitle = "BOY_48";
            }

            public struct SetPaneLevel
            {
                public const string NewPaneLevel = "BOY_51";
            }

            public struct SendKeys
            {
                public const string KeysToSend = "BOY_54";
            }

            public struct UfPane
            {
                public const string Uf = "BOY_73";
            }

            public struct ColorPane
            {
                public const string ItemUid = "BOY_64";
                public const string ColUid = "BOY_65";
                public const string Color = "BOY_66";
            }

            public struct Transfer
            {
                public const string Source = "BOY_77";
                public const string Target = "BOY_78";
            }

            public struct Set
            {
                public const string Item = "BOY_87";
                public const string Col = "BOY_88";
                public const string Type = "BOY_89";
                public const string ValueToSet = "BOY_90";
            }

            public struct Prompt
            {
                public const string Question = "BOY_105";
                public const string Uf1 = "BOY_106";
                public const string Uf2 = "BOY_107";
                public const string Uf3 = "BOY_108";
                public const string B1 = "BOY_109";
                public const string B2 = "BOY_110";
                public const string B3 = "BOY_111";
            }

            public struct AutoPressNextPopup
            {
                public const string Item = "BOY_132";
                public const string Timeout = "BOY_133";
            }

            public struct ExecuteSql
            {
                public const string Sql = "BOY_139";
                public const string Warning = "BOY_140";
            }

            public struct UserQuery
            {
                public const string UserQueryId = "BOY_45";
            }

            public struct UserdefinedTable
            {
                public const string UserTable = "BOY_141";
            }

            public struct DefaultForms
            {
                public const string DefaultForm = "BOY_203";
            }

            public struct B1PrintAndDelivery
            {
                public const string ConfigurationToLaunch = "BOY_190";
                public const string Type = "BOY_191";
            }
        }

        /// <summary>
        /// UIDs of the user data sources bound to the items. InsertCommand reads every argument
        /// value from these sources, so any new edit text or combo that should feed a command must
        /// be bound to one of them. Entries named 'Common' back the helper combos and are declared
        /// with 30 characters, while the argument sources mostly allow 254.
        /// </summary>
        private struct Userdatasource
        {
            public const string ParentFormUid = "BOY_13";
            public const string Command = "BOY_14";
            public const string Description = "BOY_15";
            public const string Comment = "BOY_16";

            public struct MenuUidPane
            {
                public const string MenuUid = "BOY_19";
                public const string MenuUidCommon = "BOY_21";
            }

            public struct ItemColPane
            {
                public const string ItemUid = "BOY_22";
                public const string ItemUidCommon = "BOY_23";
                public const string ColUid = "BOY_27";
                public const string ColUidCommon = "BOY_28";
            }

            public struct SleepPane
            {
                public const string SecondsToSleep = "BOY_35";
            }

            public struct StatusBar
            {
                public const string Message = "BOY_40";
                public const string Type = "BOY_41";
            }

            public struct WriteToEventLog
            {
                public const string Message = "BOY_201";
                public const string Type = "BOY_202";
            }

            public struct MessageBox
            {
                public const string Message = "BOY_44";
            }

            public struct SetFormTitle
            {
                public const string NewTitle = "BOY_50";
            }

            public struct SetPaneLevel
            {
                public const string NewPaneLevel = "BOY_53";
            }

            public struct SendKeys
            {
                public const string KeysToSend = "BOY_55";
                public const string KeysToSendCommon = "BOY_56";
            }

            public struct UfPane
            {
                public const string Uf = "BOY_75";
            }

            public struct ColorPane
            {
                public const string ItemUid = "BOY_67";
                public const string ColUid = "BOY_68";
                public const string Color = "BOY_69";
                public const string ItemUidCommon = "BOY_70";
                public const string ColUidCommon = "BOY_71";
                public const string ColorCommon = "BOY_72";
            }

            public struct Transfer
            {
                public const string Source = "BOY_83";
                public const string Target = "BOY_84";
                public const string SourceCommon = "BOY_85";
                public const string TargetCommon = "BOY_86";
            }

            public struct Set
            {
                public const string Item = "BOY_98";
                public const string ItemCommon = "BOY_99";
                public const string Col = "BOY_100";
                public const string ColCommon = "BOY_101";
                public const string Type = "BOY_102";
                public const string TypeCommon = "BOY_103";
                public const string ValueToSet = "BOY_104";
            }

            public struct Prompt
            {
                public const string Question = "BOY_119";
                public const string Uf1 = "BOY_120";
                public const string Uf2 = "BOY_121";
                public const string Uf3 = "BOY_122";
                public const string B1 = "BOY_123";
                public const string B2 = "BOY_124";
                public const string B3 = "BOY_125";
            }

            public struct AutoPressNextPopup
            {
                public const string ItemCommon = "BOY_129";
                public const string Item = "BOY_130";
                public const string Timeout = "BOY_131";
            }

            public struct ExecuteSql
            {
                public const string Sql = "BOY_137";
            }

            public struct UserQuery
            {
                public const string UserQueryId = "BOY_47";
            }

            public struct UserdefinedTable
            {
                public const string UserTable = "BOY_144";
                public const string UserTableCommon = "BOY_145";
            }

            public struct DefaultForms
            {
                public const string DefaultForm = "BOY_200";
            }

            public struct B1PrintAndDelivery
            {
                public const string ConfigurationToLaunch = "BOY_194";
                public const string Type = "BOY_195";
            }
        }

        /// <summary>
        /// UIDs of the linked-button arrows next to UF fields. EventItem handles a press on one of
        /// them by opening the configuration form for the UF code currently held in the linked
        /// field's data source.
        /// </summary>
        private struct LinkedButton
        {
            public struct UfPane
            {
                public const string Uf = "BOY_76";
            }

            public struct Prompt
            {
                public const string Uf1 = "BOY_126";
                public const string Uf2 = "BOY_127";
                public const string Uf3 = "BOY_128";
            }
        }

        /// <summary>
        /// Pane levels for the argument panes. OpenForm and SwitchCommand set form.PaneLevel from
        /// CommandData.Panelevel, and SAP Business One then shows only the items that were added
        /// for that level, plus the items added without a pane. NoArgumentsNeeded is set by
        /// SwitchCommand for Command values starting with 'X'. At that level only a label saying no
        /// arguments are needed appears. MassChange shows only a hint that the arguments must be
        /// typed by hand.
        /// </summary>
        public struct Panelevel
        {
            public const int MenuUid = 1;
            public const int ItemCol = 2;
            public const int Sleep = 3;
            public const int StatusBar = 4;
            public const int MessageBox = 5;
            public const int UserQuery = 6;
            public const int SetFormTitle = 7;
            public const int SetPaneLevel = 8;
            public const int SendKeys = 9;
            public const int Color = 10;
            public const int UfPane = 11;
            public const int Transfer = 12;
            public const int Set = 13;
            public const int Prompt = 14;
            public const int AutoPressNextPopup = 15;
            public const int ExecuteSql = 16;
            public const int UserTable = 17;
            public const int B1PrintAndDelivery = 20;
            public const int MassChange = 21;
            public const int DefaultForm = 22;
            public const int WriteToEventLog = 23;
            public const int NoArgumentsNeeded = 500;
        }

        /// <summary>
        /// Only forwards the add-on data to the module adapter base. All wizard logic is static and
        /// works on whichever B1Form is passed in.
        /// </summary>
        public MacroWizardForm(AddonData addonData) : base(addonData)
        {
        }

        /// <summary>
        /// Dispatches item events of the wizard. The else-if chain handles at most one branch per
        /// event, matched by item UID and event kind. Most branches keep the editable argument
        /// fields and the comment in step with picks made in the helper combos.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // The base handler runs first for events of every form type. The wizard's own handling
            // below applies only to forms whose FormTypeEx equals FormType.
            base.EventItem(pVal, eventForm);
            if (pVal.FormTypeEx == FormType)
            {
                // Choosing another command swaps the visible pane, the description, the comment
                // and the form height.
                if (pVal.IsComboSelect(ComboBox.Command))
                {
                    SwitchCommand(eventForm);
                }
                else if (pVal.IsComboSelect(ComboBox.MenuUid.MenuUidCommon))
                {
                    // The selected command is read as its integer value so that its keyword can
                    // prefix the generated comment. The comment then reads as the keyword, a
                    // space, and the chosen menu's description.
                    var data = (MacroCommandSyntax) eventForm.ComboBoxes[ComboBox.Command]
                        .GetDataSourceValueAsInteger();
                    string menuUid = eventForm.UserDatasources[Userdatasource.MenuUidPane.MenuUidCommon]
                        .ValueAsString;
                    // Copies the menu UID picked in the helper list into the editable field that
                    // InsertCommand actually reads. The user can still change it afterwards
                    // without affecting the helper combo.
                    eventForm.UserDatasources[Userdatasource.MenuUidPane.MenuUid].ValueAsString = menuUid;
                    eventForm.UserDatasources[Userdatasource.Comment].ValueAsString =
                        $"{GetCommandKeywordFromMacroCommandSyntax(data)} {eventForm.ComboBoxes[ComboBox.MenuUid.MenuUidCommon].SelectedDescription}";
                }
                else if (pVal.IsComboSelect(ComboBox.UserDefinedTable.UserTableCommon))
                {
                    var data = (MacroCommandSyntax) eventForm.ComboBoxes[ComboBox.Command]
                        .GetDataSourceValueAsInteger();
                    string userTable = eventForm.UserDatasources[Userdatasource.UserdefinedTable.UserTableCommon]
                        .ValueAsString;
                    // The user-table pane follows the same pattern: the picked table goes into the
                    // editable field, and the comment becomes the keyword plus the table's
                    // description.
                    eventForm.UserDatasources[Userdatasource.UserdefinedTable.UserTable].ValueAsString = userTable;
                    eventForm.UserDatasources[Userdatasource.Comment].ValueAsString =
                        $"{GetCommandKeywordFromMacroCommandSyntax(data)} {eventForm.ComboBoxes[ComboBox.UserDefinedTable.UserTableCommon].SelectedDescription}";
                }
                else if (pVal.IsComboSelect(ComboBox.ItemColPane.ItemUidCommon))
                {
                    var data = (MacroCommandSyntax) eventForm.ComboBoxes[ComboBox.Command]
                        .GetDataSourceValueAsInteger();
                    string itemUid = eventForm.UserDatasources[Userdatasource.ItemColPane.ItemUidCommon]
                        .ValueAsString;
                    // Helper values can carry a prefix listed in ItemValidValuePrefixes.
                    // RemovePrefixes strips it, so only the bare item UID lands in the argument
                    // field.
                    eventForm.UserDatasources[Userdatasource.ItemColPane.ItemUid].ValueAsString =
                        RemovePrefixes(itemUid);
                    eventForm.UserDatasources[Userdatasource.Comment].ValueAsString =
                        $"{GetCommandKeywordFromMacroCommandSyntax(data)} {eventForm.ComboBoxes[ComboBox.ItemColPane.ItemUidCommon].SelectedDescription}";
                    // Picking a new item clears both column fields, so a column chosen for the
                    // previous item is not carried over into the next command.
                    eventForm.UserDatasources[Userdatasource.ItemColPane.ColUidCommon].ValueAsString = string.Empty;
                    eventForm.UserDatasources[Userdatasource.ItemColPane.ColUid].ValueAsString = string.Empty;
                }
                else if (pVal.IsComboSelect(ComboBox.ItemColPane.ColUidCommon))
                {
                    var data = (MacroCommandSyntax) eventForm.ComboBoxes[ComboBox.Command]
                        .GetDataSourceValueAsInteger();
                    string colUid = eventForm.UserDatasources[Userdatasource.ItemColPane.ColUidCommon].ValueAsString;
                    eventForm.UserDatasources[Userdatasource.ItemColPane.ColUid].ValueAsString =
                        RemovePrefixes(colUid);
                    // The comment names both item and column, joined by ' > ', using the
                    // descriptions currently shown in the two helper combos.
                    eventForm.UserDatasources[Userdatasource.Comment].ValueAsString =
                        $"{GetCommandKeywordFromMacroCommandSyntax(data)} {eventForm.ComboBoxes[ComboBox.ItemColPane.ItemUidCommon].SelectedDescription} > {eventForm.ComboBoxes[ComboBox.ItemColPane.ColUidCommon].SelectedDescription}";
                }
                else if (pVal.IsComboSelect(ComboBox.UserQuery.UserQueryId))
                {
                    // For user queries, the comment becomes the query's description alone, without
                    // a command keyword. The query ID stays in the combo's bound data source,
                    // which is the value InsertCommand reads.
                    eventForm.UserDatasources[Userdatasource.Comment].ValueAsString =
                        eventForm.ComboBoxes[ComboBox.UserQuery.UserQueryId].SelectedDescription;
                }
                else if (pVal.IsComboSelect(ComboBox.ColorPane.ItemUidCommon))
                {
                    var data = (MacroCommandSyntax) eventForm.ComboBoxes[ComboBox.Command]
                        .GetDataSourceValueAsInteger();
                    string itemUid = eventForm.UserDatasources[Userdatasource.ColorPane.ItemUidCommon].ValueAsString;
                    eventForm.UserDatasources[Userdatasource.ColorPane.ItemUid].ValueAsString = RemovePrefixes(itemUid);
                    eventForm.UserDatasources[Userdatasource.Comment].ValueAsString =
                        $"{GetCommandKeywordFromMacroCommandSyntax(data)} {eventForm.ComboBoxes[ComboBox.ColorPane.ItemUidCommon].SelectedDescription}";
                    // As in the item/column pane, picking a new item for a color command clears
                    // any previously chosen column.
                    eventForm.UserDatasources[Userdatasource.ColorPane.ColUidCommon].ValueAsString = string.Empty;
                    eventForm.UserDatasources[Userdatasource.ColorPane.ColUid].ValueAsString = string.Empty;
                }
                else if (pVal.IsComboSelect(ComboBox.ColorPane.ColUidCommon))
                {
                    var data = (MacroCommandSyntax) eventForm.ComboBoxes[ComboBox.Command]
                        .GetDataSourceValueAsInteger();
                    string colUid = eventForm.UserDatasources[Userdatasource.ColorPane.ColUidCommon].ValueAsString;
                    eventForm.UserDatasources[Userdatasource.ColorPane.ColUid].ValueAsString = RemovePrefixes(colUid);
                    eventForm.UserDatasources[Userdatasource.Comment].ValueAsString =
                        $"{GetCommandKeywordFromMacroCommandSyntax(data)} {eventForm.ComboBoxes[ComboBox.ColorPane.ItemUidCommon].SelectedDescription} > {eventForm.ComboBoxes[ComboBox.ColorPane.ColUidCommon].SelectedDescription}";
                }
                else if (pVal.IsComboSelect(ComboBox.ColorPane.ColorCommon))
                {
                    // The color, transfer source and target, Set type and auto-press item are
                    // copied as the raw selected value. These branches do not call RemovePrefixes
                    // and leave the comment untouched.
                    eventForm.UserDatasources[Userdatasource.ColorPane.Color].ValueAsString =
                        eventForm.ComboBoxes[ComboBox.ColorPane.ColorCommon].SelectedValue;
                }
                else if (pVal.IsComboSelect(ComboBox.Transfer.SourceCommon))
                {
                    // Transfer source and target are copied verbatim. Their helper lists are
                    // filled in OpenForm from GetSourceTransferValidValues and
                    // GetTargetTransferValidValues.
                    eventForm.UserDatasources[Userdatasource.Transfer.Source].ValueAsString =
                        eventForm.ComboBoxes[ComboBox.Transfer.SourceCommon].SelectedValue;
                }
                else if (pVal.IsComboSelect(ComboBox.Transfer.TargetCommon))
                {
                    eventForm.UserDatasources[Userdatasource.Transfer.Target].ValueAsString =
                        eventForm.ComboBoxes[ComboBox.Transfer.TargetCommon].SelectedValue;
                }
                else if (pVal.IsComboSelect(ComboBox.Set.ItemCommon))
                {
                    // Set item and column helper values are stripped of prefixes like the
                    // item/column pane. Unlike that pane, they neither update the comment nor
                    // clear the column when the item changes.
                    eventForm.UserDatasources[Userdatasource.Set.Item].ValueAsString =
                        RemovePrefixes(eventForm.ComboBoxes[ComboBox.Set.ItemCommon].SelectedValue);
                }
                else if (pVal.IsComboSelect(ComboBox.Set.ColCommon))
                {
                    eventForm.UserDatasources[Userdatasource.Set.Col].ValueAsString =
                        RemovePrefixes(eventForm.ComboBoxes[ComboBox.Set.ColCommon].SelectedValue);
                }
                else if (pVal.IsComboSelect(ComboBox.Set.TypeCommon))
                {
                    eventForm.UserDatasources[Userdatasource.Set.Type].ValueAsString =
                        eventForm.ComboBoxes[ComboBox.Set.TypeCommon].SelectedValue;
                }
                else if (pVal.IsComboSelect(ComboBox.AutoPressNextPopup.ItemCommon))
                {
                    // The auto-press item is taken without RemovePrefixes, so the selected value
                    // reaches the argument field exactly as the list holds it.
                    eventForm.UserDatasources[Userdatasource.AutoPressNextPopup.Item].ValueAsString =
                        eventForm.ComboBoxes[ComboBox.AutoPressNextPopup.ItemCommon].SelectedValue;
                }
                else if (pVal.IsComboSelect(ComboBox.SendKeys.KeysToSendCommon))
                {
                    // The helper combo's value is read as an integer and mapped to a fixed key
                    // sequence. Any value not covered by the switch leaves both the keys field and
                    // the comment unchanged.
                    var keys = (CommonSendKeys) eventForm.UserDatasources[Userdatasource.SendKeys.KeysToSendCommon]
                        .ValueAsInteger;
                    switch (keys)
                    {
                        case CommonSendKeys.FormattedSearch:
                            // In SendKeys notation '+' stands for Shift, so this sends Shift+F2
                            // and sets a readable comment.
                            eventForm.UserDatasources[Userdatasource.SendKeys.KeysToSend].ValueAsString =
                                "+{F2}";
                            eventForm.UserDatasources[Userdatasource.Comment].ValueAsString =
                                "Formatted Search";
                            break;
                        case CommonSendKeys.Print:
                            // '^' stands for Ctrl, so this sends Ctrl+P.
                            eventForm.UserDatasources[Userdatasource.SendKeys.KeysToSend].ValueAsString =
                                "^P";
                            eventForm.UserDatasources[Userdatasource.Comment].ValueAsString =
                                "Print";
                            break;
                    }
                }
                else if (pVal.IsItemPressed(LinkedButton.UfPane.Uf))
                {
                    // The linked button opens the configuration form for whatever UF code is
                    // currently in the field, whether or not that code exists.
                    UfView.OpenForm(eventForm.UserDatasources[Userdatasource.UfPane.Uf].ValueAsString);
                }
                else if (pVal.BeforeAction && pVal.ItemUID == EditText.UfPane.Uf && pVal.EventType ==
                         BoEventTypes.et_KEY_DOWN && pVal.CharPressed == 9)
                {
                    // Handles Tab (character 9) in the UF field before the client processes it. If
                    // the entered UF does not exist, the custom choose-from-list opens and the key
                    // event is cancelled.
                    CheckAndOpenCustomUfChooseFromListIfNeeded(pVal, eventForm, true);
                }
                else if (pVal.IsItemPressed(LinkedButton.Prompt.Uf1))
                {
                    UfView.OpenForm(eventForm.UserDatasources[Userdatasource.Prompt.Uf1].ValueAsString);
                }
                else if (pVal.BeforeAction && pVal.ItemUID == EditText.Prompt.Uf1 && pVal.EventType ==
                         BoEventTypes.et_KEY_DOWN && pVal.CharPressed == 9)
                {
                    // The three prompt UF fields repeat the UF pane's pattern: the linked button
                    // opens the UF, and Tab in the field checks the code.
                    CheckAndOpenCustomUfChooseFromListIfNeeded(pVal, eventForm, true);
                }
                else if (pVal.IsItemPressed(LinkedButton.Prompt.Uf2))
                {
                    UfView.OpenForm(eventForm.UserDatasources[Userdatasource.Prompt.Uf2].ValueAsString);
                }
                else if (pVal.BeforeAction && pVal.ItemUID == EditText.Prompt.Uf2 && pVal.EventType ==
                         BoEventTypes.et_KEY_DOWN && pVal.CharPressed == 9)
                {
                    CheckAndOpenCustomUfChooseFromListIfNeeded(pVal, eventForm, true);
                }
                else if (pVal.IsItemPressed(LinkedButton.Prompt.Uf3))
                {
                    UfView.OpenForm(eventForm.UserDatasources[Userdatasource.Prompt.Uf3].ValueAsString);
                }
                else if (pVal.BeforeAction && pVal.ItemUID == EditText.Prompt.Uf3 && pVal.EventType ==
                         BoEventTypes.et_KEY_DOWN && pVal.CharPressed == 9)
                {
                    CheckAndOpenCustomUfChooseFromListIfNeeded(pVal, eventForm, true);
                }
                else if (pVal.IsItemPressed(Button.Insert))
                {
                    // Insert builds the command line from the current pane and sends it to the
                    // parent form.
                    InsertCommand(eventForm);
                }
            }
        }

        /// <summary>
        /// Opens the custom choose-from-list when the UF code in the event's edit text does not
        /// exist. With reactOnEmptyValue false, an empty field is skipped entirely. Every caller
        /// here passes true, so an empty field is also looked up, and the list opens when no UF
        /// matches it.
        /// </summary>
        private static void CheckAndOpenCustomUfChooseFromListIfNeeded(B1ItemEvent pVal, B1Form eventForm,
                                                                       bool reactOnEmptyValue)
        {
            // The value is read from the item that raised the event, so the same method serves the
            // UF pane and all three prompt UF fields.
            string originalUfValue = eventForm.EditTexts[pVal.ItemUID].ValueAsString;
            if (originalUfValue != string.Empty || reactOnEmptyValue)
            {
                // Existence is checked through UniversalFunctionController, so a code that is
                // typed correctly and already defined lets the Tab proceed normally.
                bool exists = UControlController.ExistUniversalFunction(originalUfValue);
                if (!exists)
                {
                    // Form UID, item UID, column UID and row of the triggering field are passed
                    // along, identifying the field the list was opened for.
                    UView.OpenForm(originalUfValue, pVal.FormUID, pVal.ItemUID, pVal.ColUID, pVal.Row);
                    // Setting BubbleEvent to false cancels the key-down, so the client does not
                    // process the Tab while the list is being opened.
                    pVal.BubbleEvent = false;
                }
            }
        }

        /// <summary>
        /// Removes every occurrence of every prefix value in ItemValidValuePrefixes, applying them
        /// one after another through Aggregate. string.Replace removes matches anywhere in the
        /// text, not only at the start. For example, with a prefix value 'P_', the input 'P_38'
        /// becomes '38'.
        /// </summary>
        private static string RemovePrefixes(string selected)
        {
            return ItemValidValuePrefixes.Aggregate(selected,
                (current, pair) => current.Replace(pair.Value, string.Empty));
        }

        /// <summary>
        /// Builds the final command line from the wizard's data sources and inserts it into the
        /// parent form's macro through UfView.InsertCommand. If the parent form is no longer open,
        /// the method does nothing and shows no message.
        /// </summary>
        private static void InsertCommand(B1Form eventForm)
        {
            // The parent is looked up again by the UID stored in OpenForm, so a parent that was
            // closed in the meantime is detected here.
            string originalFormUid = eventForm.UserDatasources[Userdatasource.ParentFormUid].ValueAsString;
            bool isOpen = IsFormOpen(originalFormUid, false);
            if (isOpen)
            {
                var form = GetForm(originalFormUid);
                // Fallback text. When a command's required arguments are missing, the selected
                // entry's description from the Command combo is inserted instead of a syntax line.
                string defaultDescription = eventForm.ComboBoxes[ComboBox.Command].SelectedDescription;
                string comment = eventForm.UserDatasources[Userdatasource.Comment].ValueAsString;
                // Normalises the comment to exactly one leading '//': one existing pair is
                // stripped, then re-added if anything is left. 'Print' and '//Print' both become
                // '//Print'. An empty comment, or '//' alone, stays empty, so no bare marker is
                // appended.
                if (comment.StartsWith("//"))
                {
                    comment = comment.Substring(2);
                }
                if (!string.IsNullOrEmpty(comment))
                {
                    comment = $"//{comment}";
                }
                string description = defaultDescription;
                var commandSyntax = (MacroCommandSyntax) eventForm.UserDatasources[Userdatasource.Command]
                    .ValueAsInteger;
                // Keyword text for the selected command, which every branch below places in front
                // of its parenthesised argument list, as in '<keyword>(args);'.
                string command = GetCommandKeywordFromMacroCommandSyntax(commandSyntax);
                // Each branch reads only its own pane's data sources and overwrites the
                // description only when the mandatory arguments are present. Commands without a
                // case here keep the Command combo's description.
                switch (commandSyntax)
                {
                    case CommandSyntax.ActivateWithMenuUid:
                        string menuUid = eventForm.UserDatasources[Userdatasource.MenuUidPane.MenuUid].ValueAsString;
                        if (!string.IsNullOrEmpty(menuUid))
                        {
                            description = $"{command}({menuUid});";
                        }
                        break;
                    case CommandSyntax.ActivateWithUserTable:
                        string userTable = eventForm.UserDatasources[Userdatasource.UserdefinedTable.UserTable]
                            .ValueAsString;
                        if (!string.IsNullOrEmpty(userTable))
                        {
                            description = $"{command}({userTable});";
                        }
                        break;
                    case CommandSyntax.ActivateWithDefaultForm:
                        string defaultForm = eventForm.UserDatasources[Userdatasource.DefaultForms.DefaultForm]
                            .ValueAsString;
                        if (!string.IsNullOrEmpty(defaultForm))
                        {
                            description = $"{command}({defaultForm});";
                        }
                        break;
                    case CommandSyntax.Focus:
                    case CommandSyntax.Click:
                    case CommandSyntax.DoubleClick:
                    case CommandSyntax.Blank:
                    case CommandSyntax.Enable:
                    case CommandSyntax.Disable:
                    case CommandSyntax.Show:
                    case CommandSyntax.Hide:
                    case CommandSyntax.UpperCase:
                    case CommandSyntax.LowerCase:
                    case CommandSyntax.FirstCase:
                        // Item-targeting commands share the item/column pane and write a reference
                        // of the form $[$item.col.0]. An empty column becomes 0: item 38 without a
                        // column gives '<keyword>($[$38.0.0]);', and with column 1 it gives
                        // '<keyword>($[$38.1.0]);'. Without an item the fallback stays.
                        string itemUid = eventForm.UserDatasources[Userdatasource.ItemColPane.ItemUid].ValueAsString;
                        string colUid = eventForm.UserDatasources[Userdatasource.ItemColPane.ColUid].ValueAsString;
                        if (!string.IsNullOrEmpty(itemUid))
                        {
                            if (string.IsNullOrEmpty(colUid))
                            {
                                colUid = "0";
                            }
                            description = $"{command}($[${itemUid}.{colUid}.0]);";
                        }
                        break;
                    case CommandSyntax.MassHide:
                    case CommandSyntax.MassShow:
                    case CommandSyntax.MassEnable:
                    case CommandSyntax.MassDisable:
                        // Mass commands take a variable list of references, so the wizard inserts
                        // a fixed placeholder pattern that the user then edits by hand.
                        description = $"{command}($[$item1.col.0]|...|$[$itemN.col.0]);";
                        break;
                    case CommandSyntax.Sleep:
                        int timeAsInteger = eventForm.UserDatasources[Userdatasource.SleepPane.SecondsToSleep]
                            .ValueAsInteger;
                        // Zero or negative seconds keep the fallback description. OpenForm
                        // pre-fills 1, so an untouched Sleep pane produces '<keyword>(1);'.
                        if (timeAsInteger > 0)
                        {
                            string timeAsString = timeAsInteger.ToString();
                            description = $"{command}({timeAsString});";
                        }
                        break;
                    case CommandSyntax.StatusBar:
                        string message = eventForm.UserDatasources[Userdatasource.StatusBar.Message].ValueAsString;
                        string typeOfMessage = eventForm.UserDatasources[Userdatasource.StatusBar.Type].ValueAsString;
                        // Message and type are joined with '|'. An empty type still leaves the
                        // separator, so 'Hello' with no type gives '<keyword>(Hello|);'. Without a
                        // message the fallback stays.
                        if (!string.IsNullOrEmpty(message))
                        {
                            description = $"{command}({message}|{typeOfMessage});";
                        }
                        break;
                    case CommandSyntax.MessageBox:
                        string textMessage = eventForm.UserDatasources[Userdatasource.MessageBox.Message].ValueAsString;
                        if (!string.IsNullOrEmpty(textMessage))
                        {
                            description = $"{command}({textMessage});";
                        }
                        break;
                    case CommandSyntax.SetFormTitle:
                        string newTitle = eventForm.UserDatasources[Userdatasource.SetFormTitle.NewTitle]
                            .ValueAsString;
                        if (!string.IsNullOrEmpty(newTitle))
                        {
                            description = $"{command}({newTitle});";
                        }
                        break;
                    case CommandSyntax.SendKeys:
                        string keysToSend = eventForm.UserDatasources[Userdatasource.SendKeys.KeysToSend]
                            .ValueAsString;
                        if (!string.IsNullOrEmpty(keysToSend))
                        {
                            description = $"{command}({keysToSend});";
                        }
                        break;
                    case CommandSyntax.Uf:
                        string uf = eventForm.UserDatasources[Userdatasource.UfPane.Uf].ValueAsString;
                        if (!string.IsNullOrEmpty(uf))
                        {
                            description = $"{command}({uf});";
                        }
                        break;
                    case CommandSyntax.Panelevel:
                        int paneLevel = eventForm.UserDatasources[Userdatasource.SetPaneLevel.NewPaneLevel]
                            .ValueAsInteger;
                        // A pane level of 0 counts as not entered and keeps the fallback
                        // description.
                        if (paneLevel != 0)
                        {
                            description = $"{command}({paneLevel});";
                        }
                        break;
                    case CommandSyntax.UserQuery:
                        int userQueryId = eventForm.UserDatasources[Userdatasource.UserQuery.UserQueryId].ValueAsInteger;
                        // The query ID comes from the combo's bound long-number source. An ID of 0
                        // counts as no selection.
                        if (userQueryId != 0)
                        {
                            description = $"{command}({userQueryId});";
                        }
                        break;
                    case CommandSyntax.Transfer:
                    case CommandSyntax.TransferBack:
                        string source = eventForm.UserDatasources[Userdatasource.Transfer.Source].ValueAsString;
                        string target = eventForm.UserDatasources[Userdatasource.Transfer.Target].ValueAsString;
                        // Both ends are required. Transfer and TransferBack share the format
                        // 'source|target' and differ only in their keyword.
                        if (!string.IsNullOrEmpty(source) && !string.IsNullOrEmpty(target))
                        {
                            description = $"{command}({source}|{target});";
                        }
                        break;
                    case CommandSyntax.Set:
                        string item = eventForm.UserDatasources[Userdatasource.Set.Item].ValueAsString;
                        string col = eventForm.UserDatasources[Userdatasource.Set.Col].ValueAsString;
                        string type = eventForm.UserDatasources[Userdatasource.Set.Type].ValueAsString;
                        string valueToSet = eventForm.UserDatasources[Userdatasource.Set.ValueToSet].ValueAsString;
                        // Item and value are required, while column and type default to 0. For
                        // example, item 38 with value ABC gives '<keyword>($[$38.0.0]|ABC);'.
                        if (!string.IsNullOrEmpty(item) && !string.IsNullOrEmpty(valueToSet))
                        {
                            if (string.IsNullOrEmpty(col))
                            {
                                col = "0";
                            }
                            if (string.IsNullOrEmpty(type))
                            {
                                type = "0";
                            }
                            description = $"{command}($[${item}.{col}.{type}]|{valueToSet});";
                        }
                        break;
                    case CommandSyntax.BackColor:
                    case CommandSyntax.ForeFolor:
                        string colorItemUid = eventForm.UserDatasources[Userdatasource.ColorPane.ItemUid].ValueAsString;
                        string colorColUid = eventForm.UserDatasources[Userdatasource.ColorPane.ColUid].ValueAsString;
                        string color = eventForm.UserDatasources[Userdatasource.ColorPane.Color].ValueAsString;
                        // Color commands need both an item and a color. An empty column becomes 0,
                        // and the type slot of the reference is always 0, e.g.
                        // '<keyword>($[$38.0.0]|color)'.
                        if (!string.IsNullOrEmpty(colorItemUid) && !string.IsNullOrEmpty(color))
                        {
                            if (string.IsNullOrEmpty(colorColUid))
                            {
                                colorColUid = "0";
                            }
                            description = $"{command}($[${colorItemUid}.{colorColUid}.0]|{color});";
                        }
                        break;
                    case CommandSyntax.PromptWith2Args:
                    case CommandSyntax.PromptWith3Args:
                    case CommandSyntax.PromptWith4Args:
                    case CommandSyntax.PromptWith5Args:
                    case CommandSyntax.PromptWith6Args:
                    case CommandSyntax.PromptWith7Args:
                        // All six prompt variants read the same seven fields. The format written
                        // depends only on which optional fields are filled, not on the variant
                        // chosen in the Command combo; only the keyword comes from the variant.
                        string question = eventForm.UserDatasources[Userdatasource.Prompt.Question].ValueAsString;
                        string b1 = eventForm.UserDatasources[Userdatasource.Prompt.B1].ValueAsString;
                        string b2 = eventForm.UserDatasources[Userdatasource.Prompt.B2].ValueAsString;
                        string b3 = eventForm.UserDatasources[Userdatasource.Prompt.B3].ValueAsString;
                        string uf1 = eventForm.UserDatasources[Userdatasource.Prompt.Uf1].ValueAsString;
                        string uf2 = eventForm.UserDatasources[Userdatasource.Prompt.Uf2].ValueAsString;
                        string uf3 = eventForm.UserDatasources[Userdatasource.Prompt.Uf3].ValueAsString;
                        // Question and UF1 are mandatory. The branches run from most to fewest
                        // arguments, and a field that fits only a longer form is dropped. For
                        // example, B3 filled without UF2 falls to 'question|b1|b2|uf1', and UF3 is
                        // written only when all three buttons and UF2 are set.
                        if (!string.IsNullOrEmpty(question) && !string.IsNullOrEmpty(uf1))
                        {
                            if (!string.IsNullOrEmpty(b1) && !string.IsNullOrEmpty(b2) && !string.IsNullOrEmpty(b3) &&
                                !string.IsNullOrEmpty(uf2) && !string.IsNullOrEmpty(uf3))
                            {
                                description = $"{command}({question}|{b1}|{b2}|{b3}|{uf1}|{uf2}|{uf3});";
                            }
                            else if (!string.IsNullOrEmpty(b1) && !string.IsNullOrEmpty(b2) && !string.IsNullOrEmpty(b3) &&
                                     !string.IsNullOrEmpty(uf2))
                            {
                                description = $"{command}({question}|{b1}|{b2}|{b3}|{uf1}|{uf2});";
                            }
                            else if (!string.IsNullOrEmpty(b1) && !string.IsNullOrEmpty(b2) &&
                                     !string.IsNullOrEmpty(uf2))
                            {
                                description = $"{command}({question}|{b1}|{b2}|{uf1}|{uf2});";
                            }
                            else if (!string.IsNullOrEmpty(b1) && !string.IsNullOrEmpty(b2))
                            {
                                description = $"{command}({question}|{b1}|{b2}|{uf1});";
                            }
                            else if (!string.IsNullOrEmpty(uf2))
                            {
                                // Without both B1 and B2, no button captions are written. The
                                // result is 'question|uf1|uf2' when UF2 is set, otherwise
                                // 'question|uf1', so B1 alone is ignored.
                                description = $"{command}({question}|{uf1}|{uf2});";
                            }
                            else
                            {
                                description = $"{command}({question}|{uf1});";
                            }
                        }
                        break;
                    case CommandSyntax.AutoPressNextPopup0Args:
                    case CommandSyntax.AutoPressNextPopup1Args:
                    case CommandSyntax.AutoPressNextPopup2Args:
                        string item2 = eventForm.UserDatasources[Userdatasource.AutoPressNextPopup.Item].ValueAsString;
                        int timeoutSecAsInteger = eventForm.UserDatasources[Userdatasource.AutoPressNextPopup.Timeout]
                            .ValueAsInteger;
                        // Writes as many arguments as are filled, whichever of the 0/1/2-argument
                        // variants was chosen: item with a positive timeout, item alone, or empty
                        // parentheses. A timeout without an item is dropped.
                        if (!string.IsNullOrEmpty(item2) && timeoutSecAsInteger > 0)
                        {
                            description = $"{command}($[${item2}.0.0]|{timeoutSecAsInteger});";
                        }
                        else if (!string.IsNullOrEmpty(item2))
                        {
                            description = $"{command}($[${item2}.0.0]);";
                        }
                        else
                        {
                            description = $"{command}();";
                        }
                        break;
                    case CommandSyntax.ExecuteSql:
                        string sql = eventForm.UserDatasources[Userdatasource.ExecuteSql.Sql].ValueAsString;
                        if (!string.IsNullOrEmpty(sql))
                        {
                            description = $"{command}({sql});";
                        }
                        break;
                    case CommandSyntax.B1PrintAndDelivery:
                        string copies = eventForm.UserDatasources[Userdatasource.B1PrintAndDelivery.Type].ValueAsString;
                        string confCode = eventForm.UserDatasources[Userdatasource.B1PrintAndDelivery.ConfigurationToLaunch].ValueAsString;
                        // Both the configuration code and the type are required, and the output
                        // order is 'code|type'.
                        if (!string.IsNullOrEmpty(copies) && !string.IsNullOrEmpty(confCode))
                        {
                            description = $"{command}({confCode}|{copies});";
                        }
                        break;
                    case CommandSyntax.WriteToEventLog:
                    case CommandSyntax.WriteToEventLogWithType:
                        string logMessage = eventForm.UserDatasources[Userdatasource.WriteToEventLog.Message]
                            .ValueAsString;
                        string logType = eventForm.UserDatasources[Userdatasource.WriteToEventLog.Type]
                            .ValueAsString;
                        // Unlike most commands, this one always writes a call, even when the
                        // message is empty. The type is appended after '|' only when one was
                        // chosen.
                        description = !string.IsNullOrEmpty(logType)
                            ? $"{command}({logMessage}|{logType});"
                            : $"{command}({logMessage});";
                        break;
                }
                // The comment is appended after a space, so an empty comment leaves a trailing
                // space on the inserted line.
                UfView.InsertCommand(form,
                    $"{description} {comment}");
            }
        }

        // ReSharper disable once FunctionComplexityOverflow
        private static void SwitchCommand(B1Form eventForm)
        {
            // Rebuilds the wizard for the command now held in the Command data source. The form
            // stays frozen during all changes and is unfrozen in finally. An exception therefore
            // does not leave it frozen, for example from an empty or non-numeric value that does
            // not start with 'X'.
            try
            {
                eventForm.Freeze();
                string commandAsString = eventForm.UserDatasources[Userdatasource.Command].ValueAsString;
                // Values starting with 'X' are not converted. They show the no-arguments pane,
                // disable Insert, and blank the description and the comment. Any other value goes
                // to Convert.ToInt32, which throws on an empty or non-numeric string.
                if (!commandAsString.StartsWith("X"))
                {
                    var commandSyntax = (MacroCommandSyntax) Convert.ToInt32(commandAsString);
                    Functions.Macro.Model.CommandData data = GetCommandData(commandSyntax);

                    // The height is reset before the command's extra height is added. For example,
                    // 195 plus 60 gives 255, regardless of what the previous command had added.
                    eventForm.Height = OriginalHeight;
                    eventForm.UserDatasources[Userdatasource.Description].ValueAsString = data.Description;
                    eventForm.UserDatasources[Userdatasource.Comment].ValueAsString = data.Comment;
                    eventForm.PaneLevel = data.Panelevel;
                    // Insert is re-enabled here because an earlier 'X' selection may have disabled
                    // it.
                    eventForm.Buttons[Button.Insert].Enabled = true;

                    eventForm.Height += data.HeightToIncrease;
                }
                else
                {
                    // The height is not reset on this path, so the form keeps the size of the
                    // previously shown command.
                    eventForm.PaneLevel = Panelevel.NoArgumentsNeeded;
                    eventForm.Buttons[Button.Insert].Enabled = false;
                    eventForm.UserDatasources[Userdatasource.Description].ValueAsString = string.Empty;
                    eventForm.UserDatasources[Userdatasource.Comment].ValueAsString = string.Empty;
                }
                // Runs on both paths after any height change, so Insert, Cancel and the comment
                // row follow the new bottom edge.
                RepositionBottomPart(eventForm);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Pins the bottom row to the current client height: both buttons sit 5 px above the bottom
        /// edge. For example, ClientHeight 230 and a button height of 19 give Top 206. The comment
        /// label goes 10 px above Insert, with its edit text to the right. It must run after every
        /// height change.
        /// </summary>
        private static void RepositionBottomPart(B1Form eventForm)
        {
            eventForm.Buttons[Button.Insert].Top = eventForm.ClientHeight -
                                                   eventForm.Buttons[Button.Insert].Height - 5;
            // '2' is the UID SAP Business One uses for the Cancel button.
            eventForm.Buttons["2"].Top = eventForm.ClientHeight -
                                         eventForm.Buttons["2"].Height - 5;
            eventForm.StaticTexts[StaticText.Comment].PlaceAboveEx(Button.Insert, 10);
            eventForm.EditTexts[EditText.Comment].PlaceRightTo(StaticText.Comment);
        }

        /// <summary>
        /// Entry point from the macro editor. Commands listed in the switch open the wizard preset
        /// to that command. Any other command shows a status-bar warning and inserts text straight
        /// into the parent form without opening a wizard.
        /// </summary>
        public static void OpenForm(MacroCommandSyntax commandSyntax, B1Form parentForm)
        {
            // Fetched before the switch, although only the wizard branch uses it.
            Functions.Macro.Model.CommandData data = GetCommandData(commandSyntax);
            switch (commandSyntax)
            {
                case CommandSyntax.Activate:
                case CommandSyntax.ActivateWithMenuUid:
                case CommandSyntax.Focus:
                case CommandSyntax.Click:
                case CommandSyntax.DoubleClick:
                case CommandSyntax.Set:
                case CommandSyntax.Transfer:
                case CommandSyntax.TransferBack:
                case CommandSyntax.Blank:
                case CommandSyntax.Enable:
                case CommandSyntax.Disable:
                case CommandSyntax.Show:
                case CommandSyntax.Hide:
                case CommandSyntax.UpperCase:
                case CommandSyntax.LowerCase:
                case CommandSyntax.FirstCase:
                case CommandSyntax.BackColor:
                case CommandSyntax.ForeFolor:
                case CommandSyntax.StatusBar:
                case CommandSyntax.MessageBox:
                case CommandSyntax.PromptWith2Args:
                case CommandSyntax.PromptWith3Args:
                case CommandSyntax.PromptWith4Args:
                case CommandSyntax.PromptWith5Args:
                case CommandSyntax.PromptWith6Args:
                case CommandSyntax.PromptWith7Args:
                case CommandSyntax.Uf:
                case CommandSyntax.UserQuery:
                case CommandSyntax.Block:
                case CommandSyntax.Close:
                case CommandSyntax.SetFormTitle:
                case CommandSyntax.Freeze:
                case CommandSyntax.UnFreeze:
                case CommandSyntax.Panelevel:
                case CommandSyntax.Sleep:
                case CommandSyntax.SendKeys:
                case CommandSyntax.AutoPressNextPopup0Args:
                case CommandSyntax.AutoPressNextPopup1Args:
                case CommandSyntax.AutoPressNextPopup2Args:
                case CommandSyntax.ExecuteSql:
                case CommandSyntax.ActivateWithUserTable:
                case CommandSyntax.CloseParent:
                case CommandSyntax.B1PrintAndDelivery:
                case CommandSyntax.MassHide:
                case CommandSyntax.MassShow:
                case CommandSyntax.MassEnable:
                case CommandSyntax.MassDisable:
                case CommandSyntax.PopFormStack:
                case CommandSyntax.ActivateWithDefaultForm:
                case CommandSyntax.WriteToEventLog:
                case CommandSyntax.WriteToEventLogWithType:
                    // DesignForm returns the stored layout or builds it. Everything below sets
                    // per-call values and lists, so it runs each time the wizard opens.
                    B1Form form = DesignForm();
                    try
                    {
                        form.Freeze();
                        form.Height = OriginalHeight;

                        var command = form.ComboBoxes[ComboBox.Command];
                        // The Command combo shows both value and description, and its list is
                        // refilled on every open.
                        command.ExpandType = BoExpandType.et_ValueDescription;
                        command.SetValidValues(GetValidValues());

                        // The caller is remembered by UID so that InsertCommand can find it again
                        // later. It is overwritten each time the wizard opens.
                        form.UserDatasources[Userdatasource.ParentFormUid].ValueAsString = parentForm.UniqueID;
                        // Stored as an integer. SwitchCommand later reads this source as a string
                        // and converts it back.
                        form.UserDatasources[Userdatasource.Command].ValueAsInteger = Convert.ToInt32(commandSyntax);
                        form.UserDatasources[Userdatasource.Description].ValueAsString = data.Description;
                        form.UserDatasources[Userdatasource.Comment].ValueAsString = data.Comment;
                        // Shows only the preset command's argument pane, the same step
                        // SwitchCommand performs when the combo changes later.
                        form.PaneLevel = data.Panelevel;

                        // Added after the reset to OriginalHeight above, so the height is exactly
                        // the base plus the command's extra.
                        form.Height += data.HeightToIncrease;

                        // Each helper combo gets its valid values fresh on every open. The
                        // item/column, color and Set panes all fill from the same
                        // GetItemUidValidValues and GetColUidValidValues calls.
                        form.ComboBoxes[ComboBox.MenuUid.MenuUidCommon].SetValidValues(GetMenuUidValidValues());
                        form.ComboBoxes[ComboBox.UserDefinedTable.UserTableCommon]
                            .SetValidValues(GetUserTableValidValues());
                        form.ComboBoxes[ComboBox.ItemColPane.ItemUidCommon].SetValidValues(GetItemUidValidValues());
                        form.ComboBoxes[ComboBox.ItemColPane.ColUidCommon].SetValidValues(GetColUidValidValues());
                        form.ComboBoxes[ComboBox.StatusBar.Type].SetValidValues(GetStatusBarMessageTypes());
                        form.ComboBoxes[ComboBox.UserQuery.UserQueryId].SetValidValues(UserQueries);
                        form.ComboBoxes[ComboBox.SendKeys.KeysToSendCommon].SetValidValues(GetCommonSendKeys());
                        form.ComboBoxes[ComboBox.ColorPane.ItemUidCommon].SetValidValues(GetItemUidValidValues());
                        form.ComboBoxes[ComboBox.ColorPane.ColUidCommon].SetValidValues(GetColUidValidValues());
                        form.ComboBoxes[ComboBox.ColorPane.ColorCommon].SetValidValues(GetColorValidValues());
                        form.ComboBoxes[ComboBox.WriteToEventLog.Type].SetValidValues(GetWriteToEventLogValidValues());
                        form.ComboBoxes[ComboBox.Transfer.SourceCommon].SetValidValues(GetSourceTransferValidValues());
                        form.ComboBoxes[ComboBox.Transfer.TargetCommon].SetValidValues(GetTargetTransferValidValues());
                        form.ComboBoxes[ComboBox.Set.ItemCommon].SetValidValues(GetItemUidValidValues());
                        form.ComboBoxes[ComboBox.Set.ColCommon].SetValidValues(GetColUidValidValues());
                        form.ComboBoxes[ComboBox.Set.TypeCommon].SetValidValues(GetTypeValidValues());
                        form.ComboBoxes[ComboBox.AutoPressNextPopup.ItemCommon]
                            .SetValidValues(GetAutoPressNextPopupItemValidValues());
                        form.ComboBoxes[ComboBox.B1PrintAndDelivery.Type].SetValidValues(GetB1PrintAndDeliveryType());

                        // Pre-filled so that Sleep yields '<keyword>(1);' even when the user types
                        // nothing. No other argument field is set here.
                        form.UserDatasources[Userdatasource.SleepPane.SecondsToSleep].ValueAsInteger = 1;
                        // Needed after the height change so the buttons and the comment row sit on
                        // the new bottom edge.
                        RepositionBottomPart(form);
                    }
                    finally
                    {
                        // UnFreeze in finally keeps the wizard responsive even if filling a combo
                        // throws.
                        form.UnFreeze();
                    }
                    break;
                default:
                    // Commands outside the wizard's list fall back to a quick insert. A warning
                    // appears in the status bar, then the selected description of the parent
                    // form's combo with the user-table helper UID is inserted as it is.
                    Notification.StatusbarWarning(
                        LRF.Translation.CommandNotSupportedByWizardQuickInsertUsedInstead);
                    string defaultDescription =
                        parentForm.ComboBoxes[ComboBox.UserDefinedTable.UserTableCommon].SelectedDescription;
                    UfView.InsertCommand(parentForm, defaultDescription);
                    break;
            }
        }

        /// <summary>
        /// Returns the wizard form and builds its full layout only when GetFromXml yields none for
        /// FormType. Every pane's items are created up front and stacked at the same spot below the
        /// description. Pane levels then make sure only one pane's items are visible at a time. The
        /// built form is passed to SaveToXML at the end.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form form = GetFromXml(FormType);
            if (form is null)
            {
                // A floating window 600 px wide at OriginalHeight. Callers add each command's
                // extra height later.
                form = new B1Form(LRF.Translation.CommandWizard, FormType, BoFormBorderStyle.fbs_Floating, 600,
                    OriginalHeight, false);
                // Shared sources: Command holds the selected syntax value, Comment and
                // ParentFormUid allow 254 characters, and Description is long text for the
                // multi-line area.
                form.UserDatasources.Add(Userdatasource.Command, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(Userdatasource.Comment, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(Userdatasource.Description, BoDataType.dt_LONG_TEXT);
                form.UserDatasources.Add(Userdatasource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 254);
                B1StaticText commandLabel = form.StaticTexts.Add(StaticText.Arguments,
                    SboTranslation.Arguments, 100);
                B1StaticText commandHeadline = form.StaticTexts.Add(StaticText.Command,
                    LRF.Translation.Command, 100);
                B1StaticText commentLabel =
                    form.StaticTexts.Add(StaticText.Comment, SboTranslation.Comment, 100);
                B1StaticText descriptionLabel =
                    form.StaticTexts.Add(StaticText.Description, SboTranslation.Description, 100);
                // Added at pane NoArgumentsNeeded, so the label appears only when SwitchCommand
                // selects that level.
                B1StaticText noArgumentsNeeded = form.StaticTexts.AddToPane(Panelevel.NoArgumentsNeeded,
                    StaticText.NoArgumentsNeeded, LRF.Translation.NoArgumentsNeeded, 400);
                // The Command combo is bound to the Command source, which OpenForm writes and
                // SwitchCommand reads.
                B1ComboBox command = form.ComboBoxes.Add(ComboBox.Command, true,
                    Userdatasource.Command, 440);
                B1EditText description = form.EditTexts.AddTextArea(EditText.Description,
                    SboTranslation.Description,
                    Userdatasource.Description, 440, 50, false);
                // The description area is read-only and only displays the text that OpenForm and
                // SwitchCommand put into its source.
                description.Enabled = false;
                B1EditText comment = form.EditTexts.Add(EditText.Comment, SboTranslation.Comment,
                    Userdatasource.Comment, 440);

                // Insert is created as the OK-type button with a translated caption, and AddCancel
                // supplies the Cancel button.
                form.Buttons.AddOk(Button.Insert, LRF.Translation.Insert);
                form.Buttons.AddCancel();

                // Layout is relative. The headline sits at 5,5 with the combo to its right, the
                // description goes below it, and the comment row is anchored above Insert so
                // RepositionBottomPart can move it with the button.
                commandHeadline.Move(5, 5);
                command.PlaceRightTo(commandHeadline);
                descriptionLabel.PlaceBelow(commandHeadline);
                description.PlaceRightTo(descriptionLabel);
                commandLabel.PlaceBelow(descriptionLabel, 40);
                noArgumentsNeeded.PlaceBelow(description, 5);
                commentLabel.PlaceAboveEx(Button.Insert, 10);
                comment.PlaceRightTo(commentLabel);

                //B1Form-MenuUid-Pane
                form.UserDatasources.Add(Userdatasource.MenuUidPane.MenuUid, BoDataType.dt_SHORT_TEXT, 254);
                // Each helper pane pairs a 30-character source for the helper combo with a
                // 254-character source for the editable value; here they hold menu UIDs.
                form.UserDatasources.Add(Userdatasource.MenuUidPane.MenuUidCommon, BoDataType.dt_SHORT_TEXT, 30);
                B1StaticText menuUidLabel = form.StaticTexts.AddToPane(Panelevel.MenuUid, StaticText.MenuUidPane.MenuUid,
                    "menuUid", 100);
                B1ComboBox menuUidCommon = form.ComboBoxes.AddToPane(Panelevel.MenuUid,
                    ComboBox.MenuUid.MenuUidCommon, true,
                    Userdatasource.MenuUidPane.MenuUidCommon, 200);
                B1EditText editMenuUid = form.EditTexts.AddToPane(Panelevel.MenuUid, EditText.MenuUidPane.MenuUid,
                    "menuUid", Userdatasource.MenuUidPane.MenuUid, 120);
                // Every pane's first row is placed 5 px below the description. Further rows use
                // 20, 35, 50 and so on, which are 15 px steps, so panes overlap on screen but
                // never show together.
                menuUidLabel.PlaceBelow(description, 5);
                menuUidCommon.PlaceRightTo(menuUidLabel);
                editMenuUid.PlaceRightTo(menuUidCommon, 5);

                //B1Form-Item/Col-Pane
                form.UserDatasources.Add(Userdatasource.ItemColPane.ItemUid, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(Userdatasource.ItemColPane.ItemUidCommon, BoDataType.dt_SHORT_TEXT, 30);
                B1StaticText itemLabel = form.StaticTexts.AddToPane(Panelevel.ItemCol, StaticText.ItemColPane.ItemUid,
                    "item", 100);
                B1ComboBox itemCommon = form.ComboBoxes.AddToPane(Panelevel.ItemCol,
                    ComboBox.ItemColPane.ItemUidCommon, true,
                    Userdatasource.ItemColPane.ItemUidCommon, 200);
                B1EditText editItem = form.EditTexts.AddToPane(Panelevel.ItemCol, EditText.ItemColPane.ItemUid,
                    "item", Userdatasource.ItemColPane.ItemUid, 120);
                itemLabel.PlaceBelow(description, 5);
                itemCommon.PlaceRightTo(itemLabel);
                editItem.PlaceRightTo(itemCommon, 5);

                //B1Form-Col-Pane
                form.UserDatasources.Add(Userdatasource.ItemColPane.ColUid, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(Userdatasource.ItemColPane.ColUidCommon, BoDataType.dt_SHORT_TEXT, 30);
                B1StaticText colLabel = form.StaticTexts.AddToPane(Panelevel.ItemCol, StaticText.ItemColPane.ColUid,
                    "col", 100);
                B1ComboBox colCommon = form.ComboBoxes.AddToPane(Panelevel.ItemCol,
                    ComboBox.ItemColPane.ColUidCommon, true,
                    Userdatasource.ItemColPane.ColUidCommon, 200);
                B1EditText editCol = form.EditTexts.AddToPane(Panelevel.ItemCol, EditText.ItemColPane.ColUid,
                    "col", Userdatasource.ItemColPane.ColUid, 120);
                // The column row sits one step (20 px) below the description, under the item row
                // of the same pane.
                colLabel.PlaceBelow(description, 20);
                colCommon.PlaceRightTo(colLabel);
                editCol.PlaceRightTo(colCommon, 5);

                //B1Form-Sleep-Pane
                form.UserDatasources.Add(Userdatasource.SleepPane.SecondsToSleep, BoDataType.dt_LONG_NUMBER);
                B1StaticText secondsToSleepLabel =
                    form.StaticTexts.AddToPane(Panelevel.Sleep, StaticText.SleepPane.SecondsToSleep, "numberOfSecondsToSleep", 150);
                B1EditText secondsToSleep = form.EditTexts.AddToPane(Panelevel.Sleep,
                    EditText.SleepPane.SecondsToSleep, "numberOfSecondsToSleep", Userdatasource.SleepPane.SecondsToSleep, 275);
                secondsToSleepLabel.PlaceBelow(description, 5);
                secondsToSleep.PlaceRightTo(secondsToSleepLabel);

                //B1Form-StatusBar-Pane
                form.UserDatasources.Add(Userdatasource.StatusBar.Message, BoDataType.dt_SHORT_TEXT, 254);
                // The status-bar type holds a single character, the value chosen in the type
                // combo.
                form.UserDatasources.Add(Userdatasource.StatusBar.Type, BoDataType.dt_SHORT_TEXT, 1);
                B1StaticText statusBarMessageLabel = form.StaticTexts.AddToPane(Panelevel.StatusBar,
                    StaticText.StatusBar.Message, "message", 100);
                B1StaticText statusBarTypeLabel = form.StaticTexts.AddToPane(Panelevel.StatusBar,
                    StaticText.StatusBar.Type, "type", 100);
                B1EditText statusBarMessage =
                    form.EditTexts.AddToPane(Panelevel.StatusBar, EditText.StatusBar.Message, "message",
                        Userdatasource.StatusBar.Message, 325);
                B1ComboBox statusBarType = form.ComboBoxes.AddToPane(Panelevel.StatusBar,
                    ComboBox.StatusBar.Type, true,
                    Userdatasource.StatusBar.Type, 325);
                statusBarMessageLabel.PlaceBelow(description, 5);
                statusBarMessage.PlaceRightTo(statusBarMessageLabel);
                statusBarTypeLabel.PlaceBelow(statusBarMessageLabel);
                statusBarType.PlaceRightTo(statusBarTypeLabel);

                //B1Form-WriteToEventLog-Pane
                form.UserDatasources.Add(Userdatasource.WriteToEventLog.Message, BoDataType.dt_SHORT_TEXT, 254);
                // Same two-row layout as the status-bar pane, with its own one-character type
                // source and combo.
                form.UserDatasources.Add(Userdatasource.WriteToEventLog.Type, BoDataType.dt_SHORT_TEXT, 1);
                B1StaticText writeToEventLogMessage = form.StaticTexts.AddToPane(Panelevel.WriteToEventLog,
                    StaticText.WriteToEventLog.Message, "message", 100);
                B1StaticText writeToEventLogType = form.StaticTexts.AddToPane(Panelevel.WriteToEventLog,
                    StaticText.WriteToEventLog.Type, "type", 100);
                B1EditText writeToEventLogMessageEx =
                    form.EditTexts.AddToPane(Panelevel.WriteToEventLog, EditText.WriteToEventLog.Message,
                        "message",
                        Userdatasource.WriteToEventLog.Message, 325);
                B1ComboBox writeToEventLogTypeEx = form.ComboBoxes.AddToPane(Panelevel.WriteToEventLog,
                    ComboBox.WriteToEventLog.Type, true,
                    Userdatasource.WriteToEventLog.Type, 325);

                writeToEventLogMessage.PlaceBelow(description, 5);
                writeToEventLogMessageEx.PlaceRightTo(writeToEventLogMessage);
                writeToEventLogType.PlaceBelow(writeToEventLogMessage);
                writeToEventLogTypeEx.PlaceRightTo(writeToEventLogType);

                //B1Form-MessageBox-Pane
                form.UserDatasources.Add(Userdatasource.MessageBox.Message, BoDataType.dt_SHORT_TEXT, 254);
                B1StaticText messageBoxMessageLabel = form.StaticTexts.AddToPane(Panelevel.MessageBox,
                    StaticText.MessageBox.Message, "message", 100);
                B1EditText messageBoxMessage =
                    form.EditTexts.AddToPane(Panelevel.MessageBox, EditText.MessageBox.Message,
                        "message",
                        Userdatasource.MessageBox.Message, 325);
                messageBoxMessageLabel.PlaceBelow(description, 5);
                messageBoxMessage.PlaceRightTo(messageBoxMessageLabel);

                //B1Form-UserQuery-Pane
                form.UserDatasources.Add(Userdatasource.UserQuery.UserQueryId, BoDataType.dt_LONG_NUMBER, 254);
                // The query ID is numeric, and its combo binds directly to that source without a
                // separate helper source.
                B1StaticText userQueryIdLabel = form.StaticTexts.AddToPane(Panelevel.UserQuery,
                    StaticText.UserQuery.UserQueryId, "queryId", 100);
                B1ComboBox userQueryId = form.ComboBoxes.AddToPane(Panelevel.UserQuery,
                    ComboBox.UserQuery.UserQueryId, true,
                    Userdatasource.UserQuery.UserQueryId, 325);
                userQueryIdLabel.PlaceBelow(description, 5);
                userQueryId.PlaceRightTo(userQueryIdLabel);

                //B1Form-SetFormTitle-Pane
                form.UserDatasources.Add(Userdatasource.SetFormTitle.NewTitle, BoDataType.dt_SHORT_TEXT, 254);
                B1StaticText newTitleLabel = form.StaticTexts.AddToPane(Panelevel.SetFormTitle,
                    StaticText.SetFormTitle.NewTitle, "newTitle", 100);
                B1EditText newTitle = form.EditTexts.AddToPane(Panelevel.SetFormTitle, EditText.SetFormTitle.NewTitle,
                    "newTitle", Userdatasource.SetFormTitle.NewTitle, 325);
                newTitleLabel.PlaceBelow(description, 5);
                newTitle.PlaceRightTo(newTitleLabel);

                //B1Form-SetPaneLevel-Pane
                form.UserDatasources.Add(Userdatasource.SetPaneLevel.NewPaneLevel, BoDataType.dt_LONG_NUMBER, 11);
                // The target pane level is numeric; InsertCommand treats 0 as not entered.
                B1StaticText newPaneLevelLabel = form.StaticTexts.AddToPane(Panelevel.SetPaneLevel,
                    StaticText.SetPaneLevel.NewPaneLevel, "newPaneLevel", 100);
                B1EditText editNewPaneLevel = form.EditTexts.AddToPane(Panelevel.SetPaneLevel,
                    EditText.SetPaneLevel.NewPaneLevel, "newPaneLevel",
                    Userdatasource.SetPaneLevel.NewPaneLevel, 325);
                newPaneLevelLabel.PlaceBelow(description, 5);
                editNewPaneLevel.PlaceRightTo(newPaneLevelLabel);

                //B1Form-SendKeys-Pane
                form.UserDatasources.Add(Userdatasource.SendKeys.KeysToSend, BoDataType.dt_SHORT_TEXT, 254);
                // The SendKeys helper combo is bound to a short-text source that EventItem reads
                // back as an integer to pick a preset key sequence.
                form.UserDatasources.Add(Userdatasource.SendKeys.KeysToSendCommon, BoDataType.dt_SHORT_TEXT, 30);
                B1StaticText keysToSend =
                    form.StaticTexts.AddToPane(Panelevel.SendKeys, StaticText.SendKeys.KeysToSend, "keysToSend", 100);
                B1ComboBox keysToSendCommon = form.ComboBoxes.AddToPane(Panelevel.SendKeys,
                    ComboBox.SendKeys.KeysToSendCommon, true,
                    Userdatasource.SendKeys.KeysToSendCommon, 170);
                B1EditText keysToSendCommand = form.EditTexts.AddToPane(Panelevel.SendKeys, EditText.SendKeys.KeysToSend,
                    "keysToSend", Userdatasource.SendKeys.KeysToSend, 150);
                keysToSend.PlaceBelow(description, 5);
                keysToSendCommon.PlaceRightTo(keysToSend);
                keysToSendCommand.PlaceRightTo(keysToSendCommon, 5);

                //B1Form-Color-Setting-Pane
                form.UserDatasources.Add(Userdatasource.ColorPane.ItemUid, BoDataType.dt_SHORT_TEXT, 254);
                // The color pane repeats the item/column pattern and adds a third row for the
                // color at offset 35.
                form.UserDatasources.Add(Userdatasource.ColorPane.ItemUidCommon, BoDataType.dt_SHORT_TEXT, 30);
                B1StaticText colorItemLabel =
                    form.StaticTexts.AddToPane(Panelevel.Color, StaticText.ColorPane.ItemUid, "item", 100);
                B1ComboBox colorItemCommon = form.ComboBoxes.AddToPane(Panelevel.Color,
                    ComboBox.ColorPane.ItemUidCommon, true,
                    Userdatasource.ColorPane.ItemUidCommon, 200);
                B1EditText colorItem = form.EditTexts.AddToPane(Panelevel.Color, EditText.ColorPane.ItemUid,
                    "item", Userdatasource.ColorPane.ItemUid, 120);
                colorItemLabel.PlaceBelow(description, 5);
                colorItemCommon.PlaceRightTo(colorItemLabel);
                colorItem.PlaceRightTo(colorItemCommon, 5);

                //B1Form-Color-Setting-Pane
                form.UserDatasources.Add(Userdatasource.ColorPane.ColUid, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(Userdatasource.ColorPane.ColUidCommon, BoDataType.dt_SHORT_TEXT, 30);
                B1StaticText colorColLabel =
                    form.StaticTexts.AddToPane(Panelevel.Color, StaticText.ColorPane.ColUid, "col", 100);
                B1ComboBox colorColCommon = form.ComboBoxes.AddToPane(Panelevel.Color,
                    ComboBox.ColorPane.ColUidCommon, true,
                    Userdatasource.ColorPane.ColUidCommon, 200);
                B1EditText colorCol = form.EditTexts.AddToPane(Panelevel.Color, EditText.ColorPane.ColUid, "col",
                    Userdatasource.ColorPane.ColUid, 120);
                colorColLabel.PlaceBelow(description, 20);
                colorColCommon.PlaceRightTo(colorColLabel);
                colorCol.PlaceRightTo(colorColCommon, 5);

                //B1Form-Color-Setting-Pane
                form.UserDatasources.Add(Userdatasource.ColorPane.Color, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(Userdatasource.ColorPane.ColorCommon, BoDataType.dt_SHORT_TEXT, 30);
                B1StaticText colorLabel =
                    form.StaticTexts.AddToPane(Panelevel.Color, StaticText.ColorPane.Color, "color", 100);
                B1ComboBox colorCommon = form.ComboBoxes.AddToPane(Panelevel.Color,
                    ComboBox.ColorPane.ColorCommon, true,
                    Userdatasource.ColorPane.ColorCommon, 200);
                B1EditText color = form.EditTexts.AddToPane(Panelevel.Color, EditText.ColorPane.Color, "color",
                    Userdatasource.ColorPane.Color, 120);
                colorLabel.PlaceBelow(description, 35);
                colorCommon.PlaceRightTo(colorLabel);
                color.PlaceRightTo(colorCommon, 5);

                // Hint-only pane with no inputs, just a translated text telling the user to type
                // the arguments by hand.
                B1StaticText fillOutArgumentsManually = form.StaticTexts.AddToPane(Panelevel.MassChange, StaticText.FillOutArgumentsManually, LRF.Translation.YouNeedToFillOutTheArgumentsManually, 400);
                fillOutArgumentsManually.PlaceBelow(description, 5);

                //B1Form-UF-Pane
                form.UserDatasources.Add(Userdatasource.UfPane.Uf, BoDataType.dt_SHORT_TEXT, 8);
                // The UF source added just above is limited to 8 characters, the same length as
                // the prompt's UF1 to UF3 sources.
                B1StaticText ufLabel = form.StaticTexts.AddToPane(Panelevel.UfPane, StaticText.UfPane.Uf,
                    "UF-UID", 100);
                B1EditText ufEdit = form.EditTexts.AddToPane(Panelevel.UfPane, EditText.UfPane.Uf, "UF-UID",
                    Userdatasource.UfPane.Uf, 325);
                // With lf_None the linked button targets no standard object. EventItem handles its
                // press by opening the UF configuration form itself.
                B1LinkedButton ufOpenFormLinkedButton =
                    form.LinkedButtons.Add(LinkedButton.UfPane.Uf, EditText.UfPane.Uf, BoLinkedObject.lf_None);
                ufLabel.PlaceBelow(description, 5);
                ufEdit.PlaceRightTo(ufLabel);
                // Ties the arrow to the edit text. The same linking is done for the three prompt
                // UF fields.
                ufEdit.LinkToLinkButton(ufOpenFormLinkedButton);

                //B1Form-Transfer-Setting-Pane
                form.UserDatasources.Add(Userdatasource.Transfer.Source, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(Userdatasource.Transfer.SourceCommon, BoDataType.dt_SHORT_TEXT, 30);
                B1StaticText transferSourceLabel = form.StaticTexts.AddToPane(Panelevel.Transfer,
                    StaticText.Transfer.Source, "source", 100);
                B1ComboBox transferSourceCommon = form.ComboBoxes.AddToPane(Panelevel.Transfer,
                    ComboBox.Transfer.SourceCommon, true, Userdatasource.Transfer.SourceCommon, 200);
                B1EditText transferSourceCommand = form.EditTexts.AddToPane(Panelevel.Transfer,
                    EditText.Transfer.Source,
                    "source",
                    Userdatasource.Transfer.Source, 120);
                transferSourceLabel.PlaceBelow(description, 5);
                transferSourceCommon.PlaceRightTo(transferSourceLabel);
                transferSourceCommand.PlaceRightTo(transferSourceCommon, 5);

                //B1Form-Transfer-Setting-Pane
                form.UserDatasources.Add(Userdatasource.Transfer.Target, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(Userdatasource.Transfer.TargetCommon, BoDataType.dt_SHORT_TEXT, 30);
                B1StaticText transferTargetLabel = form.StaticTexts.AddToPane(Panelevel.Transfer,
                    StaticText.Transfer.Target, "target", 100);
                B1ComboBox transferTargetCommon = form.ComboBoxes.AddToPane(Panelevel.Transfer,
                    ComboBox.Transfer.TargetCommon, true, Userdatasource.Transfer.TargetCommon, 200);
                B1EditText transferTargetCommand = form.EditTexts.AddToPane(Panelevel.Transfer,
                    EditText.Transfer.Target,
                    "target",
                    Userdatasource.Transfer.Target, 120);
                transferTargetLabel.PlaceBelow(description, 20);
                transferTargetCommon.PlaceRightTo(transferTargetLabel);
                transferTargetCommand.PlaceRightTo(transferTargetCommon, 5);

                //B1Form-Set-Setting-Pane
                form.UserDatasources.Add(Userdatasource.Set.Item, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(Userdatasource.Set.ItemCommon, BoDataType.dt_SHORT_TEXT, 30);
                B1StaticText setItemLabel =
                    form.StaticTexts.AddToPane(Panelevel.Set, StaticText.Set.Item, "item", 100);
                B1ComboBox setItemCommon = form.ComboBoxes.AddToPane(Panelevel.Set, ComboBox.Set.ItemCommon, true,
                    Userdatasource.Set.ItemCommon, 200);
                B1EditText setItemCommand = form.EditTexts.AddToPane(Panelevel.Set, EditText.Set.Item, "item",
                    Userdatasource.Set.Item, 120);
                setItemLabel.PlaceBelow(description, 5);
                setItemCommon.PlaceRightTo(setItemLabel);
                setItemCommand.PlaceRightTo(setItemCommon, 5);

                //B1Form-Set-Setting-Pane
                form.UserDatasources.Add(Userdatasource.Set.Col, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(Userdatasource.Set.ColCommon, BoDataType.dt_SHORT_TEXT, 30);
                B1StaticText setColLabel =
                    form.StaticTexts.AddToPane(Panelevel.Set, StaticText.Set.Col, "col", 100);
                B1ComboBox setColCommon = form.ComboBoxes.AddToPane(Panelevel.Set, ComboBox.Set.ColCommon, true,
                    Userdatasource.Set.ColCommon, 200);
                B1EditText setColCommand = form.EditTexts.AddToPane(Panelevel.Set, EditText.Set.Col, "col",
                    Userdatasource.Set.Col, 120);
                setColLabel.PlaceBelow(description, 20);
                setColCommon.PlaceRightTo(setColLabel);
                setColCommand.PlaceRightTo(setColCommon, 5);

                //B1Form-Set-Setting-Pane
                form.UserDatasources.Add(Userdatasource.Set.Type, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(Userdatasource.Set.TypeCommon, BoDataType.dt_SHORT_TEXT, 30);
                B1StaticText setTypeLabel =
                    form.StaticTexts.AddToPane(Panelevel.Set, StaticText.Set.Type, "type", 100);
                B1ComboBox setTypeCommon = form.ComboBoxes.AddToPane(Panelevel.Set, ComboBox.Set.TypeCommon, true,
                    Userdatasource.Set.TypeCommon, 200);
                B1EditText setTypeCommand = form.EditTexts.AddToPane(Panelevel.Set, EditText.Set.Type, "type",
                    Userdatasource.Set.Type, 120);
                setTypeLabel.PlaceBelow(description, 35);
                setTypeCommon.PlaceRightTo(setTypeLabel);
                setTypeCommand.PlaceRightTo(setTypeCommon, 5);

                //B1Form-Set-Setting-Pane
                form.UserDatasources.Add(Userdatasource.Set.ValueToSet, BoDataType.dt_SHORT_TEXT, 254);
                B1StaticText setValueToSetLabel =
                    form.StaticTexts.AddToPane(Panelevel.Set, StaticText.Set.ValueToSet, "valueToSet", 100);
                B1EditText valueToSet = form.EditTexts.AddToPane(Panelevel.Set, EditText.Set.ValueToSet,
                    "valueToSet", Userdatasource.Set.ValueToSet, 325);
                setValueToSetLabel.PlaceBelow(description, 50);
                valueToSet.PlaceRightTo(setValueToSetLabel);

                //B1Form-Prompt-Pane
                form.UserDatasources.Add(Userdatasource.Prompt.B1, BoDataType.dt_SHORT_TEXT, 30);
                // Button captions are limited to 30 characters, the question to 254, and each UF
                // to 8.
                form.UserDatasources.Add(Userdatasource.Prompt.B2, BoDataType.dt_SHORT_TEXT, 30);
                form.UserDatasources.Add(Userdatasource.Prompt.B3, BoDataType.dt_SHORT_TEXT, 30);
                form.UserDatasources.Add(Userdatasource.Prompt.Question, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(Userdatasource.Prompt.Uf1, BoDataType.dt_SHORT_TEXT, 8);
                form.UserDatasources.Add(Userdatasource.Prompt.Uf2, BoDataType.dt_SHORT_TEXT, 8);
                form.UserDatasources.Add(Userdatasource.Prompt.Uf3, BoDataType.dt_SHORT_TEXT, 8);
                B1LinkedButton promptUfOpenFormLinkedButton1;
                B1LinkedButton promptUfOpenFormLinkedButton2;
                B1LinkedButton promptUfOpenFormLinkedButton3;
                B1StaticText promptQuestionLabel =
                    form.StaticTexts.AddToPane(Panelevel.Prompt, StaticText.Prompt.Question, "Question", 100);
                B1EditText promptQuestion = form.EditTexts.AddToPane(Panelevel.Prompt, EditText.Prompt.Question,
                    "Question", Userdatasource.Prompt.Question, 325);
                B1StaticText promptUf1Label =
                    form.StaticTexts.AddToPane(Panelevel.Prompt, StaticText.Prompt.Uf1, "UF1", 100);
                B1EditText promptUf1 = form.EditTexts.AddToPane(Panelevel.Prompt, EditText.Prompt.Uf1, "UF1",
                    Userdatasource.Prompt.Uf1, 325);
                B1StaticText promptUf2Label =
                    form.StaticTexts.AddToPane(Panelevel.Prompt, StaticText.Prompt.Uf2, "UF2 (Optional)", 100);
                B1EditText promptUf2 = form.EditTexts.AddToPane(Panelevel.Prompt, EditText.Prompt.Uf2,
                    "UF2 (Optional)", Userdatasource.Prompt.Uf2, 325);
                B1StaticText promptUf3Label =
                    form.StaticTexts.AddToPane(Panelevel.Prompt, StaticText.Prompt.Uf3, "UF3 (Optional)", 100);
                B1EditText promptUf3 = form.EditTexts.AddToPane(Panelevel.Prompt, EditText.Prompt.Uf3,
                    "UF3 (Optional)", Userdatasource.Prompt.Uf3, 325);
                B1StaticText promptB1Label =
                    form.StaticTexts.AddToPane(Panelevel.Prompt, StaticText.Prompt.B1, "Button1 (Optional)", 100);
                B1StaticText promptB2Label =
                    form.StaticTexts.AddToPane(Panelevel.Prompt, StaticText.Prompt.B2, "Button2 (Optional)", 100);
                B1StaticText promptB3Label =
                    form.StaticTexts.AddToPane(Panelevel.Prompt, StaticText.Prompt.B3, "Button3 (Optional)", 100);
                B1EditText promptB1 = form.EditTexts.AddToPane(Panelevel.Prompt, EditText.Prompt.B1,
                    "Button1 (Optional)",
                    Userdatasource.Prompt.B1, 325);
                B1EditText promptB2 = form.EditTexts.AddToPane(Panelevel.Prompt, EditText.Prompt.B2,
                    "Button2 (Optional)",
                    Userdatasource.Prompt.B2, 325);
                B1EditText promptB3 = form.EditTexts.AddToPane(Panelevel.Prompt, EditText.Prompt.B3,
                    "Button3 (Optional)",
                    Userdatasource.Prompt.B3, 325);
                // The linked buttons point to the UF edit texts created above and are tied to them
                // at the end of the pane.
                promptUfOpenFormLinkedButton1 = form.LinkedButtons.Add(LinkedButton.Prompt.Uf1,
                    EditText.Prompt.Uf1, BoLinkedObject.lf_None);
                promptUfOpenFormLinkedButton2 = form.LinkedButtons.Add(LinkedButton.Prompt.Uf2,
                    EditText.Prompt.Uf2, BoLinkedObject.lf_None);
                promptUfOpenFormLinkedButton3 = form.LinkedButtons.Add(LinkedButton.Prompt.Uf3,
                    EditText.Prompt.Uf3, BoLinkedObject.lf_None);
                // Seven rows at 15 px steps, from 5 to 95 below the description.
                promptQuestionLabel.PlaceBelow(description, 5);
                promptQuestion.PlaceRightTo(promptQuestionLabel);
                promptUf1Label.PlaceBelow(description, 20);
                promptUf1.PlaceRightTo(promptUf1Label);
                promptUf2Label.PlaceBelow(description, 35);
                promptUf2.PlaceRightTo(promptUf2Label);
                promptUf3Label.PlaceBelow(description, 50);
                promptUf3.PlaceRightTo(promptUf3Label);
                promptB1Label.PlaceBelow(description, 65);
                promptB1.PlaceRightTo(promptB1Label);
                promptB2Label.PlaceBelow(description, 80);
                promptB2.PlaceRightTo(promptB2Label);
                promptB3Label.PlaceBelow(description, 95);
                promptB3.PlaceRightTo(promptB3Label);
                promptUf1.LinkToLinkButton(promptUfOpenFormLinkedButton1);
                promptUf2.LinkToLinkButton(promptUfOpenFormLinkedButton2);
                promptUf3.LinkToLinkButton(promptUfOpenFormLinkedButton3);

                //B1Form-ItemForSleep-CommonValidValues-Pane
                form.UserDatasources.Add(Userdatasource.AutoPressNextPopup.Item, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(Userdatasource.AutoPressNextPopup.ItemCommon, BoDataType.dt_SHORT_TEXT, 30);
                B1StaticText autoPressNextPopupItemLabel = form.StaticTexts.AddToPane(Panelevel.AutoPressNextPopup,
                    StaticText.AutoPressNextPopup.Item, "item (Optional)", 100);
                // Item and timeout are both labelled optional, and InsertCommand omits whichever
                // one is missing.
                B1ComboBox autoPressNextPopupItemCommon = form.ComboBoxes.AddToPane(Panelevel.AutoPressNextPopup,
                    ComboBox.AutoPressNextPopup.ItemCommon, true, Userdatasource.AutoPressNextPopup.ItemCommon, 200);
                B1EditText autoPressNextPopupItem = form.EditTexts.AddToPane(Panelevel.AutoPressNextPopup,
                    EditText.AutoPressNextPopup.Item, "item (Optional)", Userdatasource.AutoPressNextPopup.Item, 120);
                autoPressNextPopupItemLabel.PlaceBelow(description, 5);
                autoPressNextPopupItemCommon.PlaceRightTo(autoPressNextPopupItemLabel);
                autoPressNextPopupItem.PlaceRightTo(autoPressNextPopupItemCommon, 5);

                //B1Form-Timeout-Setting-Pane
                form.UserDatasources.Add(Userdatasource.AutoPressNextPopup.Timeout, BoDataType.dt_LONG_NUMBER, 254);
                B1StaticText autoPressNextPopupTimeoutLabel = form.StaticTexts.AddToPane(Panelevel.AutoPressNextPopup,
                    StaticText.AutoPressNextPopup.Timeout, "timeout sec. (Optional)", 100);
                B1EditText autoPressNextPopupTimeout = form.EditTexts.AddToPane(Panelevel.AutoPressNextPopup,
                    EditText.AutoPressNextPopup.Timeout, "timeout sec. (Optional)", Userdatasource.AutoPressNextPopup.Timeout, 325);
                autoPressNextPopupTimeoutLabel.PlaceBelow(description, 20);
                autoPressNextPopupTimeout.PlaceRightTo(autoPressNextPopupTimeoutLabel);

                //B1Form-ExecuteSql-Pane
                form.UserDatasources.Add(Userdatasource.ExecuteSql.Sql, BoDataType.dt_LONG_TEXT);
                // A narrow 40 px label leaves room for the 385 px statement field beside it within
                // the 600 px form.
                B1StaticText sql = form.StaticTexts.AddToPane(Panelevel.ExecuteSql, StaticText.ExecuteSql.Sql,
                    "SQL", 40);
                B1StaticText sqlWarning= form.StaticTexts.AddToPane(Panelevel.ExecuteSql, StaticText.ExecuteSql.Warning,
                    LRF.Translation.WARNINGTakeCareWhenUsingThisCommandAsItDoesNOTFilterOutSqlKeywordsLikeDROP,
                    440);
                // The warning that the command does not filter SQL keywords is drawn in maroon and
                // placed under the SQL label.
                sqlWarning.ForeColorEx = Color.Maroon;
                B1EditText statement = form.EditTexts.AddToPane(Panelevel.ExecuteSql, EditText.ExecuteSql.Sql,
                    "SQL", Userdatasource.ExecuteSql.Sql, 385);
                sql.PlaceBelow(description, 5);
                sqlWarning.PlaceBelow(sql);
                statement.PlaceRightTo(sql);

                //B1Form-UserDefinedTable-Pane
                form.UserDatasources.Add(Userdatasource.UserdefinedTable.UserTable, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(Userdatasource.UserdefinedTable.UserTableCommon, BoDataType.dt_SHORT_TEXT, 30);
                B1StaticText userTableLabel = form.StaticTexts.AddToPane(Panelevel.UserTable,
                    StaticText.UserdefinedTable.UserTable, "@usertable", 100);
                B1ComboBox userTableCommon = form.ComboBoxes.AddToPane(Panelevel.UserTable,
                    ComboBox.UserDefinedTable.UserTableCommon, true, Userdatasource.UserdefinedTable.UserTableCommon, 200);
                // The table pane follows the helper-plus-edit pattern: the helper source feeds
                // EventItem, and the edit source feeds InsertCommand.
                B1EditText userTable = form.EditTexts.AddToPane(Panelevel.UserTable,
                    EditText.UserdefinedTable.UserTable,
                    "@userTable", Userdatasource.UserdefinedTable.UserTable, 120);
                userTableLabel.PlaceBelow(description, 5);
                userTableCommon.PlaceRightTo(userTableLabel);
                userTable.PlaceRightTo(userTableCommon, 5);

                // B1Form-DefaultForm-Panel
                form.UserDatasources.Add(Userdatasource.DefaultForms.DefaultForm, BoDataType.dt_SHORT_TEXT, 254);
                B1StaticText defaultFormLabel = form.StaticTexts.AddToPane(Panelevel.DefaultForm,
                    StaticText.DefaultForms.DefaultForm, "@defaultForm", 100);
                // The default-form pane has no helper combo, so the value is typed directly.
                B1EditText defaultForm = form.EditTexts.AddToPane(Panelevel.DefaultForm,
                    EditText.DefaultForms.DefaultForm,
                    "@defaultForm", Userdatasource.DefaultForms.DefaultForm, 335);
                defaultFormLabel.PlaceBelow(description, 5);
                defaultForm.PlaceRightTo(defaultFormLabel, 5);
                
                // B1Form-B1PrintAndDelivery-Panel
                form.UserDatasources.Add(Userdatasource.B1PrintAndDelivery.ConfigurationToLaunch, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(Userdatasource.B1PrintAndDelivery.Type, BoDataType.dt_SHORT_TEXT, 30);
                // The first row's label reads 'number', while its field holds the configuration
                // code that InsertCommand writes first.
                B1StaticText nrOfCopiesLabel = form.StaticTexts.AddToPane(Panelevel.B1PrintAndDelivery,
                    StaticText.B1PrintAndDelivery.ConfigurationToLaunch, "number", 100);
                B1StaticText typeLabel = form.StaticTexts.AddToPane(Panelevel.B1PrintAndDelivery,
                    StaticText.B1PrintAndDelivery.Type, "type", 100);
                B1EditText confLaunch = form.EditTexts.AddToPane(Panelevel.B1PrintAndDelivery,
                    EditText.B1PrintAndDelivery.ConfigurationToLaunch,
                    "code",
                    Userdatasource.B1PrintAndDelivery.ConfigurationToLaunch, 325);
                B1ComboBox type = form.ComboBoxes.AddToPane(Panelevel.B1PrintAndDelivery,
                    ComboBox.B1PrintAndDelivery.Type, true, Userdatasource.B1PrintAndDelivery.Type, 325);
                nrOfCopiesLabel.PlaceBelow(description, 5);
                confLaunch.PlaceRightTo(nrOfCopiesLabel);
                typeLabel.PlaceBelow(nrOfCopiesLabel);
                type.PlaceRightTo(typeLabel);

                form.AddSupportForHebrewLanguage();

                // Saving happens only on this build path, after the complete layout is in place.
                form.SaveToXML();
            }

            // Either the form from GetFromXml or the one just built, so it is never null here.
            return form;
        }
    }
}
