/*
 * Supplies fixed catalogues of macro command syntax, help text and argument choices as
 * string-keyed dictionaries, each built fresh on every call. GetValidValues maps each
 * MacroCommandSyntax, written as its integer value in text, to a call template and puts separator
 * rows between groups. GetCommandKeywordFromMacroCommandSyntax and GetCommandData turn the same
 * syntax values into the keyword before the parenthesis and into a CommandData record. The other
 * getters list choices for the template arguments: item and column UIDs tagged with group prefixes
 * from ItemValidValuePrefixes, menu UIDs, colours, user tables, transfer sources and targets,
 * value types and message codes. The menu, user-table and form-title lists read live data through
 * SBO helpers and Connection.SboApplication, so they need a connected application, while the rest
 * are built from literals and translation members.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SAPbouiCOM;

using SBO.QuariFen.LRF;
using SBO.Enviroment;
using SBO.UI;

using UniversalFunctions.Functions.Macro.Model;
using UniversalFunctions.LRF;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.Macro.Control
{
    /// <summary>
    /// Holds no state of its own. Every dictionary-returning member builds a new instance on each
    /// call, so a caller may change what it receives without affecting later calls or other
    /// callers.
    /// </summary>
    public static class MacroWizardController
    {
        /// <summary>
        /// Prefix for the keys of separator rows in GetValidValues. "X" plus a running number gives
        /// "X1", "X2" and so on. These cannot clash with the other keys there, because those are
        /// integers formatted as text and so never start with a letter.
        /// </summary>
        public const string CommandSplitterPrefix = "X";

        #region Properties / Fields

        /// <summary>
        /// Fifty hyphens, made by padding an empty string on the left to length 50. It is the label
        /// of every separator row.
        /// </summary>
        private static readonly string MacroCommandSplitterDefault = string.Empty.PadLeft(50, '-');

        /// <summary>
        /// Keys into ItemValidValuePrefixes that choose the tag put in front of a raw UID.
        /// DocPrefixKey serves form item UIDs and DocMatixItemPrefixKey serves item-matrix column
        /// UIDs, so a field and a column with the same number get different tags.
        /// </summary>
        private const string DocPrefixKey = "DOC";
        private const string DocMatixItemPrefixKey = "DOCI";
        private const string DocMatrixServicePrefixKey = "DOCS";
        private const string BpPrefixKey = "BP";
        private const string ItemPrefixKey = "ITM";

        /// <summary>
        /// Maps each prefix key to the tag prepended to raw UIDs in GetItemUidValidValues and
        /// GetColUidValidValues. For example, DocPrefixKey gives "D_", so UID "4" becomes "D_4".
        /// The getter builds a new dictionary on every access, so each indexer use in those lists
        /// creates one, and changing a returned instance has no effect on later reads.
        /// </summary>
        public static Dictionary<string, string> ItemValidValuePrefixes
        {
            get
            {
                // Every tag ends with an underscore, and DI_ and DS_ do not begin with D_, so no
                // tag is the start of another. A tagged key therefore has one matching tag.
                return new Dictionary<string, string>
                {
                    {DocMatixItemPrefixKey, "DI_"},
                    {DocMatrixServicePrefixKey, "DS_"},
                    {DocPrefixKey, "D_"},
                    {BpPrefixKey, "B_"},
                    {ItemPrefixKey, "I_"}
                };
            }
        }

        /// <summary>
        /// Read-only access to the separator label. All separator rows in GetValidValues share this
        /// one value, so only their keys tell them apart.
        /// </summary>
        public static string MacroCommandSplitter
        {
            get { return MacroCommandSplitterDefault; }
        }

        #endregion

        #region Valid Values

        /// <summary>
        /// Returns the macro command catalogue. Each key is a MacroCommandSyntax value converted to
        /// int and written as text, and each value is a call template whose placeholder arguments
        /// are separated by "|". Separator rows keyed "X1" to "X9" split the commands into groups.
        /// Every syntax listed here has a case in both GetCommandKeywordFromMacroCommandSyntax and
        /// GetCommandData, so a new entry needs matching cases in both, or those methods throw for
        /// it.
        /// </summary>
        public static Dictionary<string, string> GetValidValues()
        {
            // Running counter for separator keys. Each n++ uses the current value and then raises
            // it, so the first separator gets "X1", the second "X2", and after the ninth, n is 10.
            int n = 1;

            // The collection initializer calls Add for each pair. If two syntax members shared an
            // integer value, or a separator key repeated, Add would throw ArgumentException when
            // the method runs, not at compile time. Overloads of one command keep separate keys
            // and differ only in the template, as with "Activate(menuUid);" and
            // "Activate(@userTable);".
            var validValues = new Dictionary<string,string>
            {
                {
                    Convert.ToInt32(MacroCommandSyntax.Activate).ToString(), 
                    "Activate();"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.ActivateWithMenuUid).ToString(), 
                    "Activate(menuUid);"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.ActivateWithUserTable).ToString(),
                    "Activate(@userTable);"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.ActivateWithDefaultForm).ToString(),
                    "Activate(@defaultForm);"
                },
                { CommandSplitterPrefix + n++, MacroCommandSplitter },

                { 
                    Convert.ToInt32(MacroCommandSyntax.AutoPressNextPopup0Args).ToString(),
                    "AutoPressNextPopup();"
                },
                { 
                    Convert.ToInt32(MacroCommandSyntax.AutoPressNextPopup1Args).ToString(),
                    "AutoPressNextPopup($[$item.0.0]);"
                },
                { 
                    Convert.ToInt32(MacroCommandSyntax.AutoPressNextPopup2Args).ToString(),
                    "AutoPressNextPopup($[$item.0.0]|timeout);"
                },
                { CommandSplitterPrefix + n++, MacroCommandSplitter },

                {
                    Convert.ToInt32(MacroCommandSyntax.Focus).ToString(), 
                    "Focus($[$item.col.0]);"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.Click).ToString(), 
                    "Click($[$item.col.0]);"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.DoubleClick).ToString(), 
                    "DoubleClick($[$item.col.0]);"
                },
                { CommandSplitterPrefix + n++, MacroCommandSplitter },

                {
                    Convert.ToInt32(MacroCommandSyntax.Set).ToString(),
                    "Set($[$item.col.type]|valueToSet);"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.Transfer).ToString(),
                    "Transfer(source|target);"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.TransferBack).ToString(),
                    "TransferBack(source|target);"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.Blank).ToString(), 
                    "Blank($[$item.col.0]);"
                },
                { CommandSplitterPrefix + n++, MacroCommandSplitter },

                {
                    Convert.ToInt32(MacroCommandSyntax.Enable).ToString(), 
                    "Enable($[$item.col.0]);"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.Disable).ToString(), 
                    "Disable($[$item.col.0]);"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.MassEnable).ToString(), 
                    "MassEnable($[$item1.col.0]|...|$[$itemN.col.0]);"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.MassDisable).ToString(), 
                    "MassDisable($[$item1.col.0]|...|$[$itemN.col.0]);"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.Show).ToString(), 
                    "Show($[$item.col.0]);"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.Hide).ToString(), 
                    "Hide($[$item.col.0]);"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.MassShow).ToString(), 
                    "MassShow($[$item1.col.0]|...|$[$itemN.col.0]);"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.MassHide).ToString(), 
                    "MassHide($[$item1.col.0]|...|$[$itemN.col.0]);"
                },
                { CommandSplitterPrefix + n++, MacroCommandSplitter },

                {
                    Convert.ToInt32(MacroCommandSyntax.UpperCase).ToString(), 
                    "UpperCase($[$item.col.0]);"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.LowerCase).ToString(), 
                    "LowerCase($[$item.col.0]);"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.FirstCase).ToString(), 
                    "FirstCase($[$item.col.0]);"
                },
                { CommandSplitterPrefix + n++, MacroCommandSplitter },

                {
                    Convert.ToInt32(MacroCommandSyntax.BackColor).ToString(), 
                    "BackColor($[$item.col.0]|color);"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.ForeFolor).ToString(), 
                    "ForeColor($[$item.col.0]|color);"
                },
                { CommandSplitterPrefix + n++, MacroCommandSplitter },

                {
                    Convert.ToInt32(MacroCommandSyntax.StatusBar).ToString(), 
                    "StatusBar(message|type);"},
                {
                    Convert.ToInt32(MacroCommandSyntax.MessageBox).ToString(), 
                    "MessageBox(message);"
                },

                {
                    Convert.ToInt32(MacroCommandSyntax.PromptWith2Args).ToString(), 
                    "Prompt(Question|UF1);"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.PromptWith3Args).ToString(), 
                    "Prompt(Question|UF1|UF2);"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.PromptWith4Args).ToString(), 
                    "Prompt(Question|B1|B2|UF1);"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.PromptWith5Args).ToString(), 
                    "Prompt(Question|B1|B2|UF1|UF2);"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.PromptWith6Args).ToString(), 
                    "Prompt(Question|B1|B2|B3|UF1|UF2);"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.PromptWith7Args).ToString(), 
                    "Prompt(Question|B1|B2|B3|UF1|UF2|UF3);"
                },

                {
                    Convert.ToInt32(MacroCommandSyntax.WriteToEventLog).ToString(), 
                    "WriteToEventLog(message);"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.WriteToEventLogWithType).ToString(), 
                    "WriteToEventLog(message|type);"
                },
                { CommandSplitterPrefix + n++, MacroCommandSplitter },

                {
                    Convert.ToInt32(MacroCommandSyntax.Uf).ToString(), 
                    "UF(UF-UID);"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.B1PrintAndDelivery).ToString(), 
                    "B1P&D(number|type);"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.UserQuery).ToString(),
                    "UserQuery(queryId);"
                },
                { 
                    Convert.ToInt32(MacroCommandSyntax.Block).ToString(), 
                    "Block();"
                },
                { 
                    Convert.ToInt32(MacroCommandSyntax.Close).ToString(), 
                    "Close();"
                },
                { 
                    Convert.ToInt32(MacroCommandSyntax.CloseParent).ToString(), 
                    "CloseParent();"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.SetFormTitle).ToString(), 
                    "SetFormTitle(newTitle);"
                },
                
                { 
                    Convert.ToInt32(MacroCommandSyntax.Freeze).ToString(), 
                    "Freeze();"
                },
                { 
                    Convert.ToInt32(MacroCommandSyntax.UnFreeze).ToString(), 
                    "UnFreeze();"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.Panelevel).ToString(), 
                    "Panelevel(newPaneLevel);"
                },

                {
                    Convert.ToInt32(MacroCommandSyntax.ExecuteSql).ToString(), 
                    "ExecuteSQL(SQL);"
                },

                {
                    Convert.ToInt32(MacroCommandSyntax.PopFormStack).ToString(), 
                    "PopFormStack();"
                },
                
                { CommandSplitterPrefix + n++, MacroCommandSplitter},

                {
                    Convert.ToInt32(MacroCommandSyntax.Sleep).ToString(),
                    "Sleep(numberOfSecondsToSleep);"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.SendKeys).ToString(),
                    "SendKeys(keysToSend);"
                }
                
            };           

            // Nothing is cached: each call rebuilds every entry, including the nine separators.
            return validValues;
        }

        /// <summary>
        /// Reduces a syntax variant to the bare command name. In every case here, the name equals
        /// the text before the opening parenthesis in the matching GetValidValues template.
        /// Variants that differ only in argument count collapse to one name: the four Activate
        /// forms, the six Prompt forms, the three AutoPressNextPopup forms and both WriteToEventLog
        /// forms.
        /// </summary>
        public static string GetCommandKeywordFromMacroCommandSyntax(MacroCommandSyntax macroCommandSyntax)
        {
            // Each group of stacked case labels ends in a single return, so the order of the
            // groups does not change the result. Adding another variant of an existing command
            // only needs one more label in its group.
            switch (macroCommandSyntax)
            {
                case MacroCommandSyntax.Activate:
                case MacroCommandSyntax.ActivateWithMenuUid:
                case MacroCommandSyntax.ActivateWithUserTable:
                case MacroCommandSyntax.ActivateWithDefaultForm:
                    return "Activate";
                case MacroCommandSyntax.Focus:
                    return "Focus";
                case MacroCommandSyntax.Click:
                    return "Click";
                case MacroCommandSyntax.DoubleClick:
                    return "DoubleClick";
                case MacroCommandSyntax.Set:
                    return "Set";
                case MacroCommandSyntax.Transfer:
                    return "Transfer";
                case MacroCommandSyntax.TransferBack:
                    return "TransferBack";
                case MacroCommandSyntax.Blank:
                    return "Blank";
                case MacroCommandSyntax.Enable:
                    return "Enable";
                case MacroCommandSyntax.Disable:
                    return "Disable";
                case MacroCommandSyntax.Show:
                    return "Show";
                case MacroCommandSyntax.Hide:
                    return "Hide";
                case MacroCommandSyntax.UpperCase:
                    return "UpperCase";
                case MacroCommandSyntax.LowerCase:
                    return "LowerCase";
                case MacroCommandSyntax.FirstCase:
                    return "FirstCase";
                case MacroCommandSyntax.BackColor:
                    return "BackColor";
                // The keyword returned here is ForeColor, the same text the template in
                // GetValidValues uses.
                case MacroCommandSyntax.ForeFolor:
                    return "ForeColor";
                case MacroCommandSyntax.StatusBar:
                    return "StatusBar";
                case MacroCommandSyntax.MessageBox:
                    return "MessageBox";
                case MacroCommandSyntax.PromptWith2Args:
                case MacroCommandSyntax.PromptWith3Args:
                case MacroCommandSyntax.PromptWith4Args:
                case MacroCommandSyntax.PromptWith5Args:
                case MacroCommandSyntax.PromptWith6Args:
                case MacroCommandSyntax.PromptWith7Args:
                    // Prompt covers argument counts from two, Question|UF1, up to seven,
                    // Question|B1|B2|B3|UF1|UF2|UF3.
                    return "Prompt";
                case MacroCommandSyntax.Uf:
                    // Returns upper-case "UF", as in the template "UF(UF-UID);".
                    return "UF";
                case MacroCommandSyntax.UserQuery:
                    return "UserQuery";
                case MacroCommandSyntax.Block:
                    return "Block";
                case MacroCommandSyntax.Close:
                    return "Close";
                case MacroCommandSyntax.CloseParent:
                    return "CloseParent";
                case MacroCommandSyntax.SetFormTitle:
                    return "SetFormTitle";
                case MacroCommandSyntax.Freeze:
                    return "Freeze";
                case MacroCommandSyntax.UnFreeze:
                    return "UnFreeze";
                case MacroCommandSyntax.Panelevel:
                    return "Panelevel";
                case MacroCommandSyntax.Sleep:
                    return "Sleep";
                case MacroCommandSyntax.SendKeys:
                    return "SendKeys";
                case MacroCommandSyntax.AutoPressNextPopup0Args:
                case MacroCommandSyntax.AutoPressNextPopup1Args:
                case MacroCommandSyntax.AutoPressNextPopup2Args:
                    // One keyword for zero arguments, an item placeholder, or the placeholder plus
                    // a timeout.
                    return "AutoPressNextPopup";
                case MacroCommandSyntax.ExecuteSql:
                    // Returns "ExecuteSQL" with SQL in capitals, matching the template text rather
                    // than the member name.
                    return "ExecuteSQL";
                case MacroCommandSyntax.B1PrintAndDelivery:
                    // The keyword contains an ampersand, "B1P&D", exactly as the template does.
                    return "B1P&D";
                case MacroCommandSyntax.MassDisable:
                    return "MassDisable";
                case MacroCommandSyntax.MassEnable:
                    return "MassEnable";
                case MacroCommandSyntax.MassHide:
                    return "MassHide";
                case MacroCommandSyntax.MassShow:
                    return "MassShow";
                case MacroCommandSyntax.PopFormStack:
                    return "PopFormStack";
                case MacroCommandSyntax.WriteToEventLog:
                case MacroCommandSyntax.WriteToEventLogWithType:
                    // Both WriteToEventLog forms, with and without the type argument, map to one
                    // keyword.
                    return "WriteToEventLog";
                default:
                    // Any syntax without a case here, including an integer cast to the enum that
                    // matches no named member, throws ArgumentOutOfRangeException naming the
                    // parameter.
                    throw new ArgumentOutOfRangeException("macroCommandSyntax");
            }
        }

        /// <summary>
        /// Builds the help record for one syntax variant: help text, width, fcWidth and language
        /// help text, passed to the CommandData constructor in that order. width and helpText start
        /// unassigned, and the compiler rejects any case that leaves either unset. Only the default
        /// case avoids this, because it throws. fcWidth defaults to 0 and helpTextLanguage to
        /// empty, so cases that do not set them pass those defaults.
        /// </summary>
        public static CommandData GetCommandData(MacroCommandSyntax commandSyntax)
        {
            int width;
            string helpText;
            // Only Activate, Block, Close and CloseParent assign this. Activate, Close and
            // CloseParent copy their full help text, while Block gets a shorter text.
            string helpTextLanguage = string.Empty;
            // Set only for Set (35), BackColor and ForeColor (20), the three AutoPressNextPopup
            // forms (20) and the six Prompt forms (75). Every other syntax passes 0.
            int fcWidth = 0;

            switch (commandSyntax)
            {
                #region FormCommands

                // The commands without arguments all use width 500: Activate here and Block,
                // Close, CloseParent, Freeze, UnFreeze and PopFormStack below.
                case MacroCommandSyntax.Activate:
                    helpText = "Tell system that you are now on a new window";
                    helpTextLanguage = helpText;
                    width = 500;
                    break;

                // Unlike plain Activate, the argument variants of Activate set no
                // helpTextLanguage, so it stays empty for them.
                case MacroCommandSyntax.ActivateWithMenuUid:
                    helpText = "Activate a menuUid to open a new window or do a specific task on the current window (Switch mode, Go to last Line and so on.). You can find the MenuUid by acticating system infromation and hover the mouse over an menu-item selected from the top-menu";
                    width = 1;
                    break;

                case MacroCommandSyntax.ActivateWithUserTable:
                    helpText = "Activate default windows of a user-defined table. Table need to be entered with @ as prefix.";
                    width = 17;
                    break;

                case MacroCommandSyntax.ActivateWithDefaultForm:
                    helpText = "Activate default window of a default form. Default form need to be entered with @ as prefix.";
                    width = 22;
                    break;

                // Click, DoubleClick, Focus and the other single-item commands share width 2.
                // Those are Blank, Enable, Disable, Show, Hide and the three case commands. Their
                // Mass counterparts share 21.
                case MacroCommandSyntax.Click:
                    helpText = "Click on an item in current form";
                    width = 2;
                    break;

                case MacroCommandSyntax.DoubleClick:
                    helpText = "DoubleClick on an item in current form";
                    width = 2;
                    break;

                case MacroCommandSyntax.Focus:
                    helpText = "Set focus on an item in current form";
                    width = 2;
                    break;

                // Set is the only syntax with fcWidth 35.
                case MacroCommandSyntax.Set:
                    helpText = "This command can be used to set a fixed value to an item.";
                    width = 13;
                    fcWidth = 35;
                    break;

                // Transfer and TransferBack share width 12 and differ only in their help text.
                case MacroCommandSyntax.Transfer:
                    helpText = "If, in you macro, you open a new window, you can use the Transfer command to copy a value from the initial window (source) to the newly opened window (target).";
                    width = 12;
                    break;

                case MacroCommandSyntax.TransferBack:
                    helpText = "This command works almost the same as the transfer command, but it passes data from the newly opened window back to the window that opened it.";
                    width = 12;
                    break;

                case MacroCommandSyntax.Blank:
                    helpText = "Blanks the field indicated (Blank = a textfield receives an empty value).";
                    width = 2;
                    break;

                case MacroCommandSyntax.Enable:
                    helpText = "Enable a disable field.";
                    width = 2;
                    break;

                case MacroCommandSyntax.Disable:
                    helpText = "Disable an enabled field.";
                    width = 2;
                    break;

                case MacroCommandSyntax.MassEnable:
                    helpText = "Mass enabling of disabled fields (One or more).";
                    width = 21;
                    break;

                case MacroCommandSyntax.MassDisable:
                    helpText = "Mass disabling of enabled fields (One or more).";
                    width = 21;
                    break;

                case MacroCommandSyntax.Show:
                    helpText = "Shows a previously hidden field, making it visible again";
                    width = 2;
                    break;

                case MacroCommandSyntax.Hide:
                    helpText = "Hides a visible field, making it invisible to the user.";
                    width = 2;
                    break;

                case MacroCommandSyntax.MassShow:
                    helpText = "Mass show previously hidden fields, making them visible again (One or more).";
                    width = 21;
                    break;

                case MacroCommandSyntax.MassHide:
                    helpText = "Mass hide visible fields, making them invisible to the user (One or more).";
                    width = 21;
                    break;

                case MacroCommandSyntax.UpperCase:
                    helpText = "Change the casing of a string in an edittext or a column  (“my string” >> “MY STRING”)";
                    width = 2;
                    break;

                case MacroCommandSyntax.LowerCase:
                    helpText = "As Uppercase but send data to lowercase instead  (“MY STRING” >> “my string”)";
                    width = 2;
                    break;

                case MacroCommandSyntax.FirstCase:
                    helpText = "As Uppercase but send data to uppercase for first character of each word instead (“my STRING” >> “My String”)";
                    width = 2;
                    break;

                // BackColor and ForeColor use the same width pair, 10 and 20.
                case MacroCommandSyntax.BackColor:
                    helpText = "Enables you to set the backcolor (background-color) of an item using a color-name.";
                    width = 10;
                    fcWidth = 20;
                    break;

                case MacroCommandSyntax.ForeFolor:
                    helpText = "Enables you to set the forecolor (text-color) of an item using a color-name.";
                    width = 10;
                    fcWidth = 20;
                    break;

                // The three AutoPressNextPopup forms use the same widths, 15 and 20. Their help
                // texts state what the shorter forms leave to defaults: the item to press and the
                // 5-second timeout.
                case MacroCommandSyntax.AutoPressNextPopup0Args:
                    helpText = "Register that the next popup shown by SAP should be automatically be pressed by the system (Item = Default | Timeout = 5 Sec.)";
                    width = 15;
                    fcWidth = 20;
                    break;

                case MacroCommandSyntax.AutoPressNextPopup1Args:
                    helpText = "Register that the next popup shown by SAP should be automatically be pressed by the system where you decide the item to press (Timeout = 5 Sec.) ";
                    width = 15;
                    fcWidth = 20;
                    break;

                case MacroCommandSyntax.AutoPressNextPopup2Args:
                    helpText = "Register that the next popup shown by SAP should be automatically be pressed by the system where you decide the item to press and the timeout in seconds) ";
                    width = 15;
                    fcWidth = 20;
                    break;

                case MacroCommandSyntax.StatusBar:
                    helpText = "Show a statusmessage (lower left corner) [You can use dynamic syntax and/or SQL: syntax in the message]";
                    width = 4;
                    break;

                case MacroCommandSyntax.MessageBox:
                    helpText = "Show a messagebox with indicated text  [You can use dynamic syntax and/or SQL: syntax in the message]";
                    width = 5;
                    break;

                // All six Prompt forms share width 14 and fcWidth 75. Only the help text says
                // which buttons and UFs each argument count implies.
                case MacroCommandSyntax.PromptWith2Args:
                    helpText = "Show a yes/no prompt, and run indicated UF if yes is selected";
                    width = 14;
                    fcWidth = 75;
                    break;

                case MacroCommandSyntax.PromptWith3Args:
                    helpText = "Show a yes/no prompt, and run indicated UF1 if yes and UF2 if no";
                    width = 14;
                    fcWidth = 75;
                    break;

                case MacroCommandSyntax.PromptWith4Args:
                    helpText = "Show a prompt with 2 buttons where you choose the button caption (B1 and B2). UF1 if B1 is pressed";
                    width = 14;
                    fcWidth = 75;
                    break;

                case MacroCommandSyntax.PromptWith5Args:
                    helpText = "Show a prompt with 2 buttons where you choose the button caption (B1 and B2). UF1 is run if B1 is pressed, else UF2";
                    width = 14;
                    fcWidth = 75;
                    break;

                case MacroCommandSyntax.PromptWith6Args:
                    helpText = "Show a prompt with 3 buttons where you choose the button caption (B1, B2 and B3). UF1 is run if B1 is pressed. UF2 is run if B2";
                    width = 14;
                    fcWidth = 75;
                    break;

                case MacroCommandSyntax.PromptWith7Args:
                    helpText = "Show a prompt with 3 buttons where you choose the button caption (B1, B2 and B3). UF1 is run if B1 is pressed. UF2 is run if B2, else UF3";
                    width = 14;
                    fcWidth = 75;
                    break;
                case MacroCommandSyntax.Uf:
                    helpText = "This command allows you within a Macro to launch another universal function. Use this if you need to perform two or more universal functions on a specific event.";
                    width = 11;
                    break;

                case MacroCommandSyntax.UserQuery:
                    helpText = "Enables you to activate a user query in the database. (Use this for the user queries instead of the User defined menu because the menuid of a userquery is not static)";
                    width = 6;
                    break;

                // Block is the one case whose helpTextLanguage differs from its helpText.
                case MacroCommandSyntax.Block:
                    helpText = "Blocks the SAP Event in progress. The rest of the macro will be executed.";
                    helpTextLanguage = "Blocks the SAP Event";
                    width = 500;
                    break;

                case MacroCommandSyntax.Close:
                    helpText = "Closes the current window.";
                    helpTextLanguage = helpText;
                    width = 500;
                    break;

                case MacroCommandSyntax.CloseParent:
                    helpText = "Closes a parent window (if new window is opened using the macro).";
                    helpTextLanguage = helpText;
                    width = 500;
                    break;

                case MacroCommandSyntax.SetFormTitle:
                    helpText = "Set the title of the current form.";
                    width = 7;
                    break;

                case MacroCommandSyntax.Freeze:
                    helpText = "You can use this command to block in other commands and have them run faster.";
                    width = 500;
                    break;

                case MacroCommandSyntax.UnFreeze:
                    helpText = "Use this command to unfreeze a frozen form.";
                    width = 500;
                    break;

                case MacroCommandSyntax.Panelevel:
                    helpText = "Change the current Panelevel of a window.";
                    width = 8;
                    break;

                case MacroCommandSyntax.Sleep:
                    helpText = "Will cause the system to sleep the indicated number of seconds before continuing. This is sometime necessary when you simulate an advanced macro and the client cannot“keep up” showing the data.";
                    width = 3;
                    break;

                case MacroCommandSyntax.SendKeys:
                    helpText = "Simulate keystrokes on the keyboard. ONLY USE THIS IN CASES WHERE OTHER COMMANDS DOES NOT WORK (More info: http://youtu.be/9WamKUIytfE)";
                    width = 9;
                    break;

                #endregion

                // string.Format inserts Environment.NewLine at {0}, so this help text spans two
                // lines. B1PrintAndDelivery below does the same at two places.
                case MacroCommandSyntax.ExecuteSql:
                    helpText = string.Format("Executes the SQL string. {0}Take care when using this command as it does not filter out sql keywords like DROP.", Environment.NewLine);
                    width = 16;
                    break;

                case MacroCommandSyntax.B1PrintAndDelivery:
                    helpText = string.Format("Run a B1 Print & Delivery report configuration. {0} Number is the number of the report configuration. {0} Type is the type that should be run: Preview, email, PDF etc.", Environment.NewLine);
                    width = 20;
                    break;

                // PopFormStack takes no argument and shares width 500 with the other commands that
                // take none.
                case MacroCommandSyntax.PopFormStack:
                    helpText = "Remove the currenct form as the active form and make previous the current and the one before the previous";
                    width = 500;
                    break;

                // Both event log forms share one case, so they return identical CommandData
                // whether or not the type argument is present.
                case MacroCommandSyntax.WriteToEventLog:
                case MacroCommandSyntax.WriteToEventLogWithType:
                    helpText = "Write a message to the logged in users Eventlog located in the %appdata% folder";
                    width = 23;
                    break;

                // Any syntax without a case throws ArgumentException carrying the text
                // "commandSyntax".
                default:
                    throw new ArgumentException("commandSyntax");
            }

            // Each call creates a new CommandData; nothing is cached between calls.
            return new CommandData(helpText, width, fcWidth, helpTextLanguage);
        }

        /// <summary>
        /// Single-letter codes for the StatusBar type argument, mapped to labels. "N" is labelled
        /// Clear.
        /// </summary>
        public static Dictionary<string, string> GetStatusBarMessageTypes()
        {
            // A new dictionary per call, built from literals only, so it needs no connection.
            return new Dictionary<string, string>
                {
                    { "E", "Error"},
                    { "W", "Warning"},
                    { "S", "Success"},
                    { "N", "Clear"}
                };
        }

        /// <summary>
        /// SendKeys choices keyed by the CommonSendKeys member's integer value as text, the same
        /// keying scheme GetValidValues uses for commands. The labels name the key combination.
        /// </summary>
        public static Dictionary<string, string> GetCommonSendKeys()
        {
            return new Dictionary<string, string>
                {
                    { Convert.ToInt32(CommonSendKeys.Print).ToString(), "Print (CTRL+P)"},
                    { Convert.ToInt32(CommonSendKeys.FormattedSearch).ToString(), "Formatted Search (SHIFT + F2)"}
                };
        }

        /// <summary>
        /// Menu UID choices. Each key is a menu UID, and each label is built either as "parent &gt;
        /// child" or as a single form title. Labels come from B1MenuItem.GetNameOfMenuitem, from
        /// translation members, or from form titles through GetDescriptionFromFormType. The empty
        /// key offers a custom entry. Each call repeats every lookup, and an exception from any of
        /// them propagates, so no dictionary is returned.
        /// </summary>
        public static Dictionary<string, string> GetMenuUidValidValues()
        {
            // Entries under the user-defined menu, Toolbar and Purchasing headings are built as
            // "parent > child"; the inventory, finance and business partner entries are a bare
            // form title. The entry keyed 39698 reads a form title only when
            // SboVersion.IsPurchaseQuotationSupported() is true, and otherwise falls back to
            // SboTranslation.Quotation.
            return new Dictionary<string, string>
                {
                    { string.Empty, SboTranslation.Custom },

                    //User Defined Menu
                    {"5907", string.Format("{0} > {1}", B1MenuItem.GetNameOfMenuitem("512"), B1MenuItem.GetNameOfMenuitem("5907"))},

                    {"1283", string.Format("{0} > {1}", B1MenuItem.GetNameOfMenuitem("1280"), B1MenuItem.GetNameOfMenuitem("1283"))},
                    {"1284", string.Format("{0} > {1}", B1MenuItem.GetNameOfMenuitem("1280"), B1MenuItem.GetNameOfMenuitem("1284"))},
                    {"1285", string.Format("{0} > {1}", B1MenuItem.GetNameOfMenuitem("1280"), B1MenuItem.GetNameOfMenuitem("1285"))},
                    {"1286", string.Format("{0} > {1}", B1MenuItem.GetNameOfMenuitem("1280"), B1MenuItem.GetNameOfMenuitem("1286"))},
                    {"1287", string.Format("{0} > {1}", B1MenuItem.GetNameOfMenuitem("1280"), B1MenuItem.GetNameOfMenuitem("1287"))},
                    {"1292", string.Format("{0} > {1}", B1MenuItem.GetNameOfMenuitem("1280"), B1MenuItem.GetNameOfMenuitem("1292"))},
                    {"1293", string.Format("{0} > {1}", B1MenuItem.GetNameOfMenuitem("1280"), B1MenuItem.GetNameOfMenuitem("1293"))},
                    {"1299", string.Format("{0} > {1}", B1MenuItem.GetNameOfMenuitem("1280"), B1MenuItem.GetNameOfMenuitem("1299"))},
                    {"1294", string.Format("{0} > {1}", B1MenuItem.GetNameOfMenuitem("1280"), B1MenuItem.GetNameOfMenuitem("1294"))},

                    //Toolbar
                    {"1282", string.Format("{0} > {1}", Translation.Toolbar, SboTranslation.Add)},
                    {"1281", string.Format("{0} > {1}", Translation.Toolbar, SboTranslation.Find)},
                    {"520", string.Format("{0} > {1}", Translation.Toolbar, SboTranslation.Print)},
                    {"519", string.Format("{0} > {1}", Translation.Toolbar, Translation.PrintPreview)},
                    {"2049", string.Format("{0} > {1}", SboTranslation.Sales, GetDescriptionFromFormType("149"))},
                    {"2050", string.Format("{0} > {1}", SboTranslation.Sales, GetDescriptionFromFormType("139"))},
                    {"2051", string.Format("{0} > {1}", SboTranslation.Sales, GetDescriptionFromFormType("140"))},
                    {"2052", string.Format("{0} > {1}", SboTranslation.Sales, GetDescriptionFromFormType("180"))},
                    {"2079", string.Format("{0} > {1}", SboTranslation.Sales, GetDescriptionFromFormType("65308"))},
                    {"2071", string.Format("{0} > {1}", SboTranslation.Sales, GetDescriptionFromFormType("65300"))},
                    {"2053", string.Format("{0} > {1}", SboTranslation.Sales, GetDescriptionFromFormType("133"))},
                    {"2055", string.Format("{0} > {1}", SboTranslation.Sales, GetDescriptionFromFormType("179"))},

                    //Purchasing
                    {"39698", string.Format("{0} > {1}", SboTranslation.Purchase, SboVersion.IsPurchaseQuotationSupported() ? GetDescriptionFromFormType("540000988") : SboTranslation.Quotation)},
                    {"2305", string.Format("{0} > {1}", SboTranslation.Purchase, GetDescriptionFromFormType("142"))},
                    {"2306", string.Format("{0} > {1}", SboTranslation.Purchase, GetDescriptionFromFormType("143"))},
                    {"2307", string.Format("{0} > {1}", SboTranslation.Purchase, GetDescriptionFromFormType("182"))},
                    {"2330", string.Format("{0} > {1}", SboTranslation.Purchase, GetDescriptionFromFormType("65309"))},
                    {"2317", string.Format("{0} > {1}", SboTranslation.Purchase, GetDescriptionFromFormType("65301"))},
                    {"2308", string.Format("{0} > {1}", SboTranslation.Purchase, GetDescriptionFromFormType("141"))},
                    {"2309", string.Format("{0} > {1}", SboTranslation.Purchase, GetDescriptionFromFormType("181"))},
                    {"2314", string.Format("{0} > {1}", SboTranslation.Purchase, GetDescriptionFromFormType("60092"))},
                    {"2310", string.Format("{0} > {1}", SboTranslation.Purchase, GetDescriptionFromFormType("992"))},

                    //Inventory
                    {"2058", string.Format("{0}", GetDescriptionFromFormType("184"))},
                    {"2561", string.Format("{0}", GetDescriptionFromFormType("134"))},
                    {"2563", string.Format("{0}", GetDescriptionFromFormType("651"))},

                    //Finance
                    {"2817", string.Format("{0}", GetDescriptionFromFormType("170"))},
                    {"2818", string.Format("{0}", GetDescriptionFromFormType("426"))},
                    {"1540", string.Format("{0}", GetDescriptionFromFormType("392"))},
                    {"3590", string.Format("{0}", GetDescriptionFromFormType("60100"))},
                    {"3073", string.Format("{0}", GetDescriptionFromFormType("150"))},

                    {"4369", string.Format("{0}", GetDescriptionFromFormType("65211"))},

                    {"2566", string.Format("{0}", GetDescriptionFromFormType("320"))},

                    //Business Partners
                    {"3587", string.Format("{0}", GetDescriptionFromFormType("60110"))},
                };
        }

        /// <summary>
        /// Item UID choices for three groups of forms. Each key is a group tag from
        /// ItemValidValuePrefixes plus the raw UID, and each label is "group &gt; field". The tag
        /// keeps equal raw UIDs apart: "5" appears for both business partners and items and becomes
        /// "B_5" and "I_5", while "85" becomes "D_85" and "B_85". The empty key stands for a custom
        /// UID.
        /// </summary>
        public static Dictionary<string, string> GetItemUidValidValues()
        {
            // Unlike the menu list, these labels use only SboTranslation and Translation members,
            // with no form-title lookup. A repeated tagged key would make the initializer throw
            // ArgumentException on every call.
            return new Dictionary<string, string>
                {
                    {string.Empty, SboTranslation.Custom},
                    
                    #region SAP - Document
                    
                    {ItemValidValuePrefixes[DocPrefixKey] + "4", string.Format("{0} > {1}", SboTranslation.Documents, SboTranslation.BpCode)},
                    {ItemValidValuePrefixes[DocPrefixKey] + "54", string.Format("{0} > {1}", SboTranslation.Documents, SboTranslation.BpName)},
                    {ItemValidValuePrefixes[DocPrefixKey] + "16", string.Format("{0} > {1}", SboTranslation.Documents, SboTranslation.Comments)},
                    {ItemValidValuePrefixes[DocPrefixKey] + "14", string.Format("{0} > {1}", SboTranslation.Documents, Translation.CustomerRefNumber)},
                    {ItemValidValuePrefixes[DocPrefixKey] + "12", string.Format("{0} > {1}", SboTranslation.Documents, SboTranslation.DueDate)},
                    {ItemValidValuePrefixes[DocPrefixKey] + "8", string.Format("{0} > {1}", SboTranslation.Documents, SboTranslation.Number)},
                    {ItemValidValuePrefixes[DocPrefixKey] + "10", string.Format("{0} > {1}", SboTranslation.Documents, Translation.PostingDate)},
                    {ItemValidValuePrefixes[DocPrefixKey] + "29", string.Format("{0} > {1}", SboTranslation.Documents, Translation.DocTotal)},
                    {ItemValidValuePrefixes[DocPrefixKey] + "85", string.Format("{0} > {1}", SboTranslation.Documents, SboTranslation.ContactPerson)},
                    {ItemValidValuePrefixes[DocPrefixKey] + "70", string.Format("{0} > {1}", SboTranslation.Documents, SboTranslation.Currency)},
                    {ItemValidValuePrefixes[DocPrefixKey] + "3", string.Format("{0} > {1}", SboTranslation.Documents, Translation.DocumentType)},
                    {ItemValidValuePrefixes[DocPrefixKey] + "216", string.Format("{0} > {1}", SboTranslation.Documents, SboTranslation.Language)},
                    {ItemValidValuePrefixes[DocPrefixKey] + "148", string.Format("{0} > {1}", SboTranslation.Documents, SboTranslation.PaymentMethod)},
                    {ItemValidValuePrefixes[DocPrefixKey] + "47", string.Format("{0} > {1}", SboTranslation.Documents, SboTranslation.PaymentTerms)},
                    {ItemValidValuePrefixes[DocPrefixKey] + "157", string.Format("{0} > {1}", SboTranslation.Documents, SboTranslation.Project)},
                    {ItemValidValuePrefixes[DocPrefixKey] + "20", string.Format("{0} > {1}", SboTranslation.Documents, SboTranslation.SalesEmployee)},
                    {ItemValidValuePrefixes[DocPrefixKey] + "88", string.Format("{0} > {1}", SboTranslation.Documents, Translation.Series)},
                    {ItemValidValuePrefixes[DocPrefixKey] + "38", string.Format("{0} > {1}", SboTranslation.Documents, Translation.ItemBasedMatrix)},
                    {ItemValidValuePrefixes[DocPrefixKey] + "39", string.Format("{0} > {1}", SboTranslation.Documents, Translation.ServiceBasedMatrix)},

                    #endregion

                    #region SAP - Business Partners

                    {ItemValidValuePrefixes[BpPrefixKey] + "5", string.Format("{0} > {1}", SboTranslation.BusinessPartner, SboTranslation.Code)},
                    {ItemValidValuePrefixes[BpPrefixKey] + "7", string.Format("{0} > {1}", SboTranslation.BusinessPartner, SboTranslation.Name)},
                    {ItemValidValuePrefixes[BpPrefixKey] + "26", string.Format("{0} > {1}", SboTranslation.BusinessPartner, Translation.AccountBalance)},
                    {ItemValidValuePrefixes[BpPrefixKey] + "87", string.Format("{0} > {1}", SboTranslation.BusinessPartner, Translation.CommitmentLimit)},
                    {ItemValidValuePrefixes[BpPrefixKey] + "85", string.Format("{0} > {1}", SboTranslation.BusinessPartner, SboTranslation.CreditLimit)},
                    {ItemValidValuePrefixes[BpPrefixKey] + "60", string.Format("{0} > {1}", SboTranslation.BusinessPartner, SboTranslation.Email)},
                    {ItemValidValuePrefixes[BpPrefixKey] + "47", string.Format("{0} > {1}", SboTranslation.BusinessPartner, SboTranslation.Fax)},
                    {ItemValidValuePrefixes[BpPrefixKey] + "41", string.Format("{0} > {1}", SboTranslation.BusinessPartner, SboTranslation.FederalTaxId)},
                    {ItemValidValuePrefixes[BpPrefixKey] + "108", string.Format("{0} > {1}", SboTranslation.BusinessPartner, SboTranslation.Remarks)},
                    {ItemValidValuePrefixes[BpPrefixKey] + "43", string.Format("{0} > {1}", SboTranslation.BusinessPartner, Translation.Tel1)},
                    {ItemValidValuePrefixes[BpPrefixKey] + "45", string.Format("{0} > {1}", SboTranslation.BusinessPartner, Translation.Tel2)},
                    {ItemValidValuePrefixes[BpPrefixKey] + "83", string.Format("{0} > {1}", SboTranslation.BusinessPartner, SboTranslation.TotalDiscount)},
                    {ItemValidValuePrefixes[BpPrefixKey] + "394", string.Format("{0} > {1}", SboTranslation.BusinessPartner, SboTranslation.WebSite)},
                    {ItemValidValuePrefixes[BpPrefixKey] + "11", string.Format("{0} > {1}", SboTranslation.BusinessPartner, SboTranslation.Currency)},
                    {ItemValidValuePrefixes[BpPrefixKey] + "331", string.Format("{0} > {1}", SboTranslation.BusinessPartner, SboTranslation.DunningTerm)},
                    {ItemValidValuePrefixes[BpPrefixKey] + "16", string.Format("{0} > {1}", SboTranslation.BusinessPartner, SboTranslation.Group)},
                    {ItemValidValuePrefixes[BpPrefixKey] + "430", string.Format("{0} > {1}", SboTranslation.BusinessPartner, SboTranslation.Language)},
                    {ItemValidValuePrefixes[BpPrefixKey] + "75", string.Format("{0} > {1}", SboTranslation.BusinessPartner, SboTranslation.PaymentTerms)},
                    {ItemValidValuePrefixes[BpPrefixKey] + "81", string.Format("{0} > {1}", SboTranslation.BusinessPartner, SboTranslation.PriceList)},
                    {ItemValidValuePrefixes[BpPrefixKey] + "222", string.Format("{0} > {1}", SboTranslation.BusinessPartner, SboTranslation.Project)},
                    {ItemValidValuePrefixes[BpPrefixKey] + "52", string.Format("{0} > {1}", SboTranslation.BusinessPartner, SboTranslation.SalesEmployee)},
                    {ItemValidValuePrefixes[BpPrefixKey] + "102", string.Format("{0} > {1}", SboTranslation.BusinessPartner, SboTranslation.ShippingType)},
                    {ItemValidValuePrefixes[BpPrefixKey] + "40", string.Format("{0} > {1}", SboTranslation.BusinessPartner, SboTranslation.Type)},

                    #endregion

                    #region SAP - Items

                    {ItemValidValuePrefixes[ItemPrefixKey] + "5", string.Format("{0} > {1}", SboTranslation.Item, SboTranslation.ItemCode)},
                    {ItemValidValuePrefixes[ItemPrefixKey] + "7", string.Format("{0} > {1}", SboTranslation.Item, SboTranslation.ItemName)},
                    {ItemValidValuePrefixes[ItemPrefixKey] + "107", string.Format("{0} > {1}", SboTranslation.Item, SboTranslation.BarCode)},

                    #endregion
                };
        }

        /// <summary>
        /// Column UID choices in the same tagged form: "DI_" for the item-based matrix and "DS_"
        /// for the service-based matrix, so column "1" is "DI_1" in one and "DS_1" in the other.
        /// Two untagged keys lead the list: the empty key for a custom entry and "0", labelled
        /// None.
        /// </summary>
        public static Dictionary<string, string> GetColUidValidValues()
        {
            // Columns "1", "3" and "4" occur in both matrices, and only their tags keep them
            // distinct. Dropping a tag would repeat a key and make the initializer throw.
            return new Dictionary<string, string>
                {
                    {string.Empty, SboTranslation.Custom},
                    {"0", SboTranslation.None},

                    #region SAP - Document ItemMatrix

                    {ItemValidValuePrefixes[DocMatixItemPrefixKey] + "1", string.Format("{0} > {1}", Translation.ItemBasedMatrix, SboTranslation.ItemCode)},
                    {ItemValidValuePrefixes[DocMatixItemPrefixKey] + "3", string.Format("{0} > {1}", Translation.ItemBasedMatrix, SboTranslation.Description)},
                    {ItemValidValuePrefixes[DocMatixItemPrefixKey] + "4", string.Format("{0} > {1}", Translation.ItemBasedMatrix, SboTranslation.BarCode)},
                    {ItemValidValuePrefixes[DocMatixItemPrefixKey] + "11", string.Format("{0} > {1}", Translation.ItemBasedMatrix, SboTranslation.Quantity)},
                    {ItemValidValuePrefixes[DocMatixItemPrefixKey] + "14", string.Format("{0} > {1}", Translation.ItemBasedMatrix, SboTranslation.UnitPrice)},
                    {ItemValidValuePrefixes[DocMatixItemPrefixKey] + "30", string.Format("{0} > {1}", Translation.ItemBasedMatrix, SboTranslation.ProfitCenter)},
                    {ItemValidValuePrefixes[DocMatixItemPrefixKey] + "15", string.Format("{0} > {1}", Translation.ItemBasedMatrix, SboTranslation.DiscountPercentage)},
                    {ItemValidValuePrefixes[DocMatixItemPrefixKey] + "24", string.Format("{0} > {1}", Translation.ItemBasedMatrix, SboTranslation.Warehouse)},
                    {ItemValidValuePrefixes[DocMatixItemPrefixKey] + "31", string.Format("{0} > {1}", Translation.ItemBasedMatrix, SboTranslation.Project)},

                    #endregion

                    #region SAP - Document Serivce Matrix

                    {ItemValidValuePrefixes[DocMatrixServicePrefixKey] + "1", string.Format("{0} > {1}", Translation.ServiceBasedMatrix, SboTranslation.Description)},
                    {ItemValidValuePrefixes[DocMatrixServicePrefixKey] + "94", string.Format("{0} > {1}", Translation.ServiceBasedMatrix, SboTranslation.GlAccount)},
                    {ItemValidValuePrefixes[DocMatrixServicePrefixKey] + "3", string.Format("{0} > {1}", Translation.ServiceBasedMatrix, SboTranslation.ProfitCenter)},
                    {ItemValidValuePrefixes[DocMatrixServicePrefixKey] + "4", string.Format("{0} > {1}", Translation.ServiceBasedMatrix, SboTranslation.Project)},

                    #endregion
                };
        }

        /// <summary>
        /// Colour-name choices where each key equals its label, except "Disabled", whose label
        /// describes it as the SAP disabled colour.
        /// </summary>
        public static Dictionary<string, string> GetColorValidValues()
        {
            return new Dictionary<string, string>
                {
                    { "Disabled", "SAP Disabled color (Light blue)" },
                    { "Aqua", "Aqua" }, 
                    { "Azure", "Azure" },
                    { "Beige", "Beige" },
                    { "Black", "Black" },
                    { "Blue", "Blue" },
                    { "Brown", "Brown" },
                    { "Cyan", "Cyan" },
                    { "Fuchsia", "Fuchsia" },
                    { "Gold", "Gold" },
                    { "Gray", "Gray" },
                    { "Green", "Green" },
                    { "Lime", "Lime" },
                    { "Magenta", "Magenta" },
                    { "Maroon", "Maroon" },
                    { "Navy", "Navy" },
                    { "Olive", "Olive" },
                    { "Orange", "Orange" },
                    { "Pink", "Pink" },
                    { "Purple", "Purple" },
                    { "Red", "Red" },
                    { "Silver", "Silver" },
                    { "Teal", "Teal" },
                    { "White", "White" },
                    { "Yellow", "Yellow" }
                };
        }

        /// <summary>
        /// Reads UserTablesWithoutUdoTables from the shared helper and re-keys it with an "@"
        /// prefix, the form the ActivateWithUserTable help text asks for. Labels are kept
        /// unchanged. Adding the same prefix to distinct keys keeps them distinct, so ToDictionary
        /// meets no new duplicate.
        /// </summary>
        public static Dictionary<string, string> GetUserTableValidValues()
        {
            return SBO.Businesslogic.ValidValuesHelper.Common.UserTablesWithoutUdoTables.ToDictionary(x => "@" + x.Key, y => y.Value);
        }

        /// <summary>
        /// Reads a form type's title from the application's ResourceData. The result depends on the
        /// running client, and the menu list calls this once per entry on every build.
        /// </summary>
        private static string GetDescriptionFromFormType(string formType)
        {
            return Connection.SboApplication.ResourceData.GetFormInfo(formType).Title;
        }


        /// <summary>
        /// Allowed sources for Transfer and TransferBack, with each key equal to its label. They
        /// cover an "SQL:" form, item and table placeholders, and ten stores from STORE1 to
        /// STORE10.
        /// </summary>
        public static Dictionary<string, string> GetSourceTransferValidValues()
        {
            return new Dictionary<string, string>
                {
                    { "SQL:<sql>", "SQL:<sql>"},
                    { "$[$item.col.type]", "$[$item.col.type]"},
                    { "$[$table.field.type]", "$[$table.field.type]"},
                    { "STORE1", "STORE1"},
                    { "STORE2", "STORE2"},
                    { "STORE3", "STORE3"},
                    { "STORE4", "STORE4"},
                    { "STORE5", "STORE5"},
                    { "STORE6", "STORE6"},
                    { "STORE7", "STORE7"},
                    { "STORE8", "STORE8"},
                    { "STORE9", "STORE9"},
                    { "STORE10", "STORE10"}
                };
        }

        /// <summary>
        /// Targets are the source list without the "SQL:" form and the table placeholder. This
        /// leaves the item placeholder and the same ten stores, so a target can be an item or a
        /// store but not a query or a table field.
        /// </summary>
        public static Dictionary<string, string> GetTargetTransferValidValues()
        {
            return new Dictionary<string, string>
                {
                    {"$[$item.col.type]", "$[$item.col.type]"},
                    { "STORE1", "STORE1"},
                    { "STORE2", "STORE2"},
                    { "STORE3", "STORE3"},
                    { "STORE4", "STORE4"},
                    { "STORE5", "STORE5"},
                    { "STORE6", "STORE6"},
                    { "STORE7", "STORE7"},
                    { "STORE8", "STORE8"},
                    { "STORE9", "STORE9"},
                    { "STORE10", "STORE10"}
                };
        }

        /// <summary>
        /// Choices for the type part of a placeholder such as $[$item.col.type]. "0" and "STRING"
        /// are separate keys, and "0" is labelled as STRING.
        /// </summary>
        public static Dictionary<string, string> GetTypeValidValues()
        {
            return new Dictionary<string, string>
                {
                    {"0", "0 (STRING)"}, 
                    {"NUMBER", "NUMBER"},
                    {"DATE", "DATE"},
                    {"CURRENCY", "CURRENCY"},
                    {"STRING", "STRING"}
                };
        }

        /// <summary>
        /// Choices for the item argument of AutoPressNextPopup: button numbers 1 to 3 as text, plus
        /// the empty key for a custom value.
        /// </summary>
        public static Dictionary<string, string> GetAutoPressNextPopupItemValidValues()
        {
            return new Dictionary<string, string>
                {
                    {string.Empty, SboTranslation.Custom},
                    {"1", "Button 1 (OK / Yes)"},
                    {"2", "Button 2 (Cancel / No)"},
                    {"3", "Button 3 (- / Cancel)"}
                };
        }

        /// <summary>
        /// Upper-case codes for the type argument of B1P&amp;D, mapped to readable labels.
        /// </summary>
        public static Dictionary<string, string> GetB1PrintAndDeliveryType()
        {
            return new Dictionary<string, string>
                {
                    {"PRINT", "Print"},
                    {"PREVIEW", "Print Preview"},
                    {"EMAIL", "Email"},
                    {"PDF", "PDF"},
                    {"ADD", "Add"},
                    {"DOCUMENTPRINT", "Document printing"}
                };
        }

        public static Dictionary<string, string> GetWriteToEventLogValidValues()
        {
            return new Dictionary<string, string>
                {
                    {"I", "Information"},
                    {"W", "Warning"},
                    {"E", "Error"},
                };
        }

        #endregion
    }
}
