/*
 * Compiles user-written C# or VB.NET snippets at runtime and puts their string results into text.
 * ReplaceDotNotSnippetIfExist looks for "@" plus each stored code name in the text. Each match
 * goes to GetResultFromCode, which fills in dynamic keywords and merges the default and user
 * references and usings. It then wraps the snippet in a generated class through GetCSharpProvider
 * or GetVbProvider, compiles it with CodeDom and calls DynamicCode by reflection. Every call
 * compiles a new assembly. Failures show a message box and give an empty string, except an unknown
 * language, which throws.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using SBO.QuariFen;
using SBO.QuariFen.Control;
using SBO.QuariFen.Model;
using SBO.Businesslogic;
using SBO.DI;
using SBO.Logging;
using SBO.UI;
using Shared.Model;

namespace Shared.Control
{
    public class DotNetCodeExecutorController
    {
        #region Public methods

        /// <summary>
        /// Replace the dot notation params if any exist
        /// </summary>
        /// <param name="text"></param>
        /// <param name="currentForm"></param>
        /// <param name="addOnData"></param>
        /// <param name="eventObject"></param>
        /// <returns></returns>
        public static string ReplaceDotNotSnippetIfExist(string text, B1Form currentForm, AddonData addOnData, DotNetEventObject eventObject)
        {
            var dotNetCodes = DotNetCodeController.GetDotNotCode();

            foreach (var dotNetCode in dotNetCodes)
            {
                var textKey = "@" + dotNetCode.Code;

                if (!text.Contains(textKey)) continue;
                // A snippet runs once for each matching code, not once for each occurrence; its
                // one result fills every occurrence of the key.
                var result = GetResultFromCode(dotNetCode, currentForm, addOnData, eventObject, true);
                // Example: "Total: @SUM", with a code SUM whose snippet returns "42", becomes
                // "Total: 42". If the snippet fails, the key is replaced by an empty string.
                text = text.Replace(textKey, result);
            }
            return text;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Gets the result based on a specific dot net code task
        /// </summary>
        /// <returns></returns>
        internal static string GetResultFromCode(DotNetCode dotNetCode, B1Form currentForm, AddonData addOnData, DotNetEventObject eventObject, bool runCode)
        {
            // Replace any dynamic values
            var code = DynamicItemData.ReplaceDynamicKeywordsWithData(eventObject.Row, currentForm, dotNetCode.CodeToRun, DynamicItemDataOutputStyle.RawStyle, eventObject.FormDataObjectKey);

            // eventObject is dereferenced by the keyword replacement above, so it must not be
            // null. References and UsingImports are split below, so they must not be null either.
            var language = dotNetCode.Language;
            var referencesString = dotNetCode.References;
            var usingsString = dotNetCode.UsingImports;

            // An empty snippet returns an empty string without compiling anything.
            if (code == String.Empty)
            {
                return String.Empty;
            }

            // These references are always present, so the wrapper's casts to the interop types and
            // the add-on types resolve without the user listing them.
            var referencesToUse = new List<string>
                {
                    "System.dll",
                    "Interop.SAPbobsCOM.dll",
                    "Interop.SAPbouiCOM.dll",
                    "SBO_Functions.dll",
                    "Shared.dll"
                };

            // Entries are separated by semicolons, empty entries are dropped, and names already
            // present are skipped by exact, case-sensitive match. Example:
            // "System.dll;MyLib.dll;;System.dll" adds only MyLib.dll.
            var references = referencesString.Split(new[] {';'}, StringSplitOptions.RemoveEmptyEntries);
            foreach (var userRef in references.Where(userRef => !referencesToUse.Contains(userRef)))
            {
                referencesToUse.Add(userRef);
            }

            var usingsToUse = new List<string>
                {
                    "System",
                    "SAPbobsCOM",
                    "SAPbouiCOM"
                };

            // Usings follow the same rules, and each one becomes one line of generated source
            // placed before the snippet.
            var usings = usingsString.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

            foreach (var userUsing in usings.Where(userUsing => !usingsToUse.Contains(userUsing)))
            {
                usingsToUse.Add(userUsing);
            }

            var cp = new CompilerParameters();

            foreach (var spesRef in referencesToUse)
            {
                cp.ReferencedAssemblies.Add(spesRef);
            }

            cp.GenerateInMemory = false;

            CodeDomProvider provider;
            string dynamicCode;

            // An unrecognised language throws ArgumentException, which is not caught here and
            // reaches the caller of ReplaceDotNotSnippetIfExist.
            switch (language)
            {
                case DotNetProgrammingLanauge.CSharp:
                    GetCSharpProvider(code, usingsToUse, out provider, out dynamicCode);
                    break;
                case DotNetProgrammingLanauge.VbNet:
                    GetVbProvider(code, usingsToUse, out provider, out dynamicCode);
                    break;
                default:
                    throw new ArgumentException("Error in DotNetCode: Incorrect programming programming language");
            }

            var cr = provider.CompileAssemblyFromSource(cp, dynamicCode);

            if (cr.Errors.HasErrors)
            {
                var err = cr.Errors.Count + " Errors:";
                for (var x = 0; x < cr.Errors.Count; x++)
                {
                    err = err + "\r\nLine: " + cr.Errors[x].Line + " - " + cr.Errors[x].ErrorText;
                }
                Notification.MessageBox("Error in DotNetCode: " + err + "\r\n\r\n" + dynamicCode);
                return String.Empty;
            }

            var assembly = cr.CompiledAssembly;
            // This name must match the namespace and class that both wrapper builders emit;
            // CreateInstance returns null when the type is not found.
            var someClassInstance = assembly.CreateInstance("B1UPCODE.B1UPCLASS");

            if (someClassInstance == null)
            {
                Notification.MessageBox("Error in DotNetCode: Couldn't load class.");
                return String.Empty;
            }

            // With runCode false, the call only proves that the snippet compiles and its class can
            // be created.
            if (!runCode)
            {
                return "Success";
            }

            // The index order is fixed by the wrappers, which read parameters[0] to parameters[5]
            // into company, application, form, eventForm, eventData and addonData. currentForm
            // must not be null here.
            var parameters = new object[6];
            parameters[0] = SBO.DI.Connection.SboCompany;
            parameters[1] = SBO.UI.Connection.SboApplication;
            parameters[2] = currentForm.InnerForm;
            parameters[3] = currentForm;
            parameters[4] = eventObject;
            parameters[5] = addOnData;
            try
            {
                var res = someClassInstance.GetType().InvokeMember("DynamicCode", System.Reflection.BindingFlags.InvokeMethod, null, someClassInstance, parameters);
                // A null return from the snippet throws at ToString, and the catch below turns
                // that into an empty result.
                return res.ToString();
            }
            catch (Exception e)
            {
                // Reflection wraps exceptions thrown by the snippet, so the log gets the full text
                // including the inner exception, while the message box shows only the outer
                // message.
                Log.WriteDefaultLogEntry("Error in DotNetCode: " + e);
                Notification.MessageBox("Error in DotNetCode: " + e.Message);
                return String.Empty;
            }
        }

        /// <summary>
        /// Get c# code provider
        /// </summary>
        /// <param name="code"></param>
        /// <param name="usings"></param>
        /// <param name="provider"></param>
        /// <param name="dynamicCode"></param>
        private static void GetCSharpProvider(string code, IEnumerable<string> usings, out CodeDomProvider provider, out string dynamicCode)
        {
            provider = CodeDomProvider.CreateProvider("CSharp");

            // Example: ["System", "SAPbobsCOM"] gives "using System;" and "using SAPbobsCOM;" on
            // separate lines.
            dynamicCode = usings.Aggregate(String.Empty, (current, @using) => current + "using " + @using + ";" + Environment.NewLine);
            // The snippet becomes the body of DynamicCode after the six typed locals, so it can
            // use them by name and must return a string on every path.
            dynamicCode += "namespace B1UPCODE " + Environment.NewLine +
                          "{ " + Environment.NewLine +
                          "   public class B1UPCLASS " + Environment.NewLine +
                          "   { " + Environment.NewLine +
                          "       public string DynamicCode(params object[] parameters) " + Environment.NewLine +
                          "       { " + Environment.NewLine +
                          "           SAPbobsCOM.Company company = (SAPbobsCOM.Company)parameters[0];" + Environment.NewLine +
                          "           SAPbouiCOM.Application application = (SAPbouiCOM.Application)parameters[1];" + Environment.NewLine +
                          "           SAPbouiCOM.Form form = (SAPbouiCOM.Form)parameters[2];" + Environment.NewLine +
                          "           SBO.UI.B1Form eventForm = (SBO.UI.B1Form)parameters[3];" + Environment.NewLine +
                          "           Shared.Model.DotNetEventObject eventData = (Shared.Model.DotNetEventObject)parameters[4];" + Environment.NewLine +
                          "           SBO.QuariFen.AddonData addonData = (SBO.QuariFen.AddonData)parameters[5];" + Environment.NewLine +
                          code + Environment.NewLine +
                          "       } " + Environment.NewLine +
                          "   } " + Environment.NewLine +
                          "} ";
        }

        /// <summary>
        /// Get vb.net code provider
        /// </summary>
        /// <param name="code"></param>
        /// <param name="usings"></param>
        /// <param name="provider"></param>
        /// <param name="dynamicCode"></param>
        private static void GetVbProvider(string code, IEnumerable<string> usings, out CodeDomProvider provider, out string dynamicCode)
        {
            provider = CodeDomProvider.CreateProvider("vb");
            dynamicCode = usings.Aggregate(String.Empty, (current, @using) => current + "Imports " + @using + Environment.NewLine);
            // As in C#, the snippet is the body of a function returning String. Here the Object
            // elements are assigned to the typed variables without explicit conversion.
            dynamicCode += "Namespace B1UPCODE " + Environment.NewLine +
                          "Public Class B1UPCLASS " + Environment.NewLine +
                          "   Public Function DynamicCode(ByVal ParamArray parameters() As Object) As String " + Environment.NewLine +
                          "       Dim company As SAPbobsCOM.Company = parameters(0) " + Environment.NewLine +
                          "       Dim application As SAPbouiCOM.Application = parameters(1) " + Environment.NewLine +
                          "       Dim form As SAPbouiCOM.Form = parameters(2) " + Environment.NewLine +
                          "       Dim eventForm As SBO.UI.B1Form = parameters(3) " + Environment.NewLine +
                          "       Dim eventData As Shared.Model.DotNetEventObject = parameters(4) " + Environment.NewLine +
                          "       Dim addonData as SBO.QuariFen.AddonData = parameters(5) " + Environment.NewLine +
                          code + Environment.NewLine +
                          "End Function " + Environment.NewLine +
                          "End Class " + Environment.NewLine +
                          "End Namespace";

        }

        #endregion
    }
}
