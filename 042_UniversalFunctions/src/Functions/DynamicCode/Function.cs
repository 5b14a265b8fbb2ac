/*
 * Compiles and runs a snippet of C# or VB.NET code that is configured for a function code.
 * ActivateFunction looks up the configuration for the activation code and reads its language,
 * references and imports from a clone of the dynamic code settings. It can also load the code body
 * from a file, and it replaces dynamic keywords with form data before handing the text to
 * CompileAndRunCode. That method merges default and user references and imports, and wraps the
 * body in a generated class through the builder for its language. It then compiles the source with
 * CodeDOM and invokes the generated DynamicCode method with six context objects in a fixed order.
 * Failures are shown through Notification message boxes rather than thrown, except for an
 * unsupported language.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SBO.Businesslogic;
using SBO.DI;
using SBO.UI;
using UniversalFunctions.Functions.DynamicCode.Model;
using System.IO;
using System.Text;
using UniversalFunctions.Model;
using SBO.QuariFen;

namespace UniversalFunctions.Functions.DynamicCode
{
    public class Function : IFunction
    {
        #region IFunction Members

        public void ActivateFunction(IFunctionActivationArguments activationsArguments)
        {
            // A null configuration, or one without dynamic code settings, leads to the "not found"
            // message in the else branch.
            var config = UniversalFunctions.Control.ConfigurationController.GetConfiguration(activationsArguments.Code);

            if (config != null && config.DynamicCode != null)
            {
                var dynamicCodeObject = config.DynamicCode.Clone();

                var code = dynamicCodeObject.Code;

                // The prefix test ignores case, so both "CodeFromFile(...)" and
                // "codefromfile(...)" switch to reading the body from a file.
                if (code.ToLowerInvariant().StartsWith("codefromfile"))
                {
                    try
                    {
                        // The path is everything between the first "(" and the last ")", with
                        // every double quote removed; for example CodeFromFile("scripts\a.cs")
                        // gives scripts\a.cs.
                        int start = code.IndexOf("(");
                        int end = code.LastIndexOf(")");
                        string path = code.Substring(start + 1, end - start - 1);
                        path = path.Replace("\"", string.Empty);

                        // Encoding.Default is the system ANSI code page on .NET Framework. The
                        // whole file replaces the directive text as the code to compile.
                        StreamReader sr = new StreamReader(path, Encoding.Default);
                        code = sr.ReadToEnd();
                    }
                    catch (Exception ex)
                    {
                        // When the path cannot be parsed or read, only this message appears and
                        // code keeps the directive text, which still goes on to keyword
                        // replacement and compilation.
                        Notification.MessageBox("Error getting dynamic code from external source: " + ex.Message);
                    }
                }//End

                // Keywords are replaced with values from the target row and the current form
                // before compiling, so each activation compiles source that has the current data
                // embedded in it.
                code = DynamicItemData.ReplaceDynamicKeywordsWithData(activationsArguments.CommonEvent.TargetRow, activationsArguments.CurrentForm, code, (DynamicItemDataOutputStyle)1, activationsArguments.CommonEvent.FormDataObjectKey);

                ProgrammingLanguage programmingLanguage = dynamicCodeObject.Language;
                var references = dynamicCodeObject.References;
                var usings = dynamicCodeObject.UsingImports;

                GC.Collect();

                // Only a non-empty body is compiled; runCode is true here, so the compiled method
                // is also invoked.
                if (code != string.Empty)
                {
                    CompileAndRunCode(code, programmingLanguage, references, usings, activationsArguments, true);
                }
                else
                {
                    Notification.StatusbarWarning("No Dynamic Code to run");
                }
            }
            else
            {
                Notification.MessageBox(LRF.Translation.TheWantedUniversalFunctionCode + " '" + activationsArguments.Code + "' " + LRF.Translation.WasNotFound);
            }//End if-else

            GC.Collect();
        }//End

        /// <summary>
        /// Returns false when compilation fails or the generated class cannot be instantiated, and
        /// true otherwise. It also returns true when the invoked code throws, because that
        /// exception is only shown. With runCode false it only compiles and instantiates, and
        /// activationsArguments is not read.
        /// </summary>
        public static bool CompileAndRunCode(string code, ProgrammingLanguage programmingLanguage,string references, string usings, IFunctionActivationArguments activationsArguments, bool runCode)
        {
            // Default references that every compilation gets; user entries are appended after
            // them.
            List<string> referencesToUse = new List<string>
                {            
                    "System.dll",
                    "Interop.SAPbobsCOM.dll",
                    "Interop.SAPbouiCOM.dll",
                    "SBO_Functions.dll",
                    "UniversalFunctions.dll"
                };

            // User references are a semicolon-separated list with empty entries dropped. Because
            // Contains sees entries added earlier in the loop, exact duplicates are skipped;
            // "A.dll;;System.dll;A.dll" adds only A.dll. The match is case-sensitive.
            string[] userReferences = references.Split(new char[]  { ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string userRef in from userRef in userReferences
                                       where !referencesToUse.Contains(userRef)
                                       select userRef)
            {
                referencesToUse.Add(userRef);
            }//end foreach

            // Default imports for every generated source; user imports are merged from their
            // semicolon list the same way as references.
            List<string> usingsToUse = new List<string>
                {
                    "System",
                    "SAPbobsCOM",
                    "SAPbouiCOM"
                };

            string[] userUsings = usings.Split(new char[]  { ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string userUsing in from userUsing in userUsings
                                         where !usingsToUse.Contains(userUsing)
                                         select userUsing)
            {
                usingsToUse.Add(userUsing);
            }//end foreach

            var parameters = new CompilerParameters();

            foreach (var r in referencesToUse)
            {
                parameters.ReferencedAssemblies.Add(r);
            }

            // With GenerateInMemory false, the compiler writes the assembly to a file, and
            // CompiledAssembly below loads it from there.
            parameters.GenerateInMemory = false;

            CodeDomProvider provider;
            string dynamicCode;

            // Only CSharp and VbNet are handled; any other value throws, which is the only failure
            // this method raises instead of reporting.
            switch (programmingLanguage)
            {
                case ProgrammingLanguage.CSharp:
                    GetCSharpProvider(code, usingsToUse, out provider, out dynamicCode);
                    break;
                case ProgrammingLanguage.VbNet:
                    GetVbProvider(code, usingsToUse, out provider, out dynamicCode);
                    break;
                default:
                    throw new ArgumentException("Incorrect programming programmingLanguage");
            }//End switch

            var compilerResults = provider.CompileAssemblyFromSource(parameters, dynamicCode);
            if (compilerResults.Errors.HasErrors)
            {
                // Two errors give "2 Errors:" followed by two "Line: n - text" lines. The line
                // numbers count from the top of the generated source, which is why that source is
                // appended to the message.
                string errors = compilerResults.Errors.Count + " Errors:";
                for (int x = 0; x < compilerResults.Errors.Count; x++)
                {
                    errors = errors + "\r\nLine: " + compilerResults.Errors[x].Line + " - " + compilerResults.Errors[x].ErrorText;
                }//End for

                Notification.MessageBox(errors + "\r\n\r\n" + dynamicCode);
                return false;
            }//End

            var assembly = compilerResults.CompiledAssembly;
            // The name has to match the namespace and class that both builders emit; null means no
            // such type exists in the compiled assembly.
            var o = assembly.CreateInstance("B1UPCODE.B1UPCLASS");

            if (o == null)
            {
                Notification.MessageBox("Couldn't load class.");
                return false;
            }//End

            if (runCode)
            {
                // The order must match the casts at the top of the generated method: company,
                // application, inner form, wrapper form, event data, add-on data.
                object[] parameterArray = new object[6];
                parameterArray[0] = SBO.DI.Connection.SboCompany;
                parameterArray[1] = SBO.UI.Connection.SboApplication;
                parameterArray[2] = activationsArguments.CurrentForm.InnerForm;
                parameterArray[3] = activationsArguments.CurrentForm;
                parameterArray[4] = activationsArguments.CommonEvent;
                parameterArray[5] = activationsArguments.AddOnData;

                try
                {
                    // InvokeMember wraps exceptions thrown by the invoked code in a
                    // TargetInvocationException, so ex.Message below is the wrapper's message.
                    o.GetType().InvokeMember("DynamicCode", BindingFlags.InvokeMethod, null, o, parameterArray);
                }//End
                catch (Exception ex)
                {
                    Notification.MessageBox(ex.Message);
                }//End
            }//End if

            return true;
        }//End

        /// <summary>
        /// Emits one using line per import, then namespace B1UPCODE with class B1UPCLASS. Its
        /// DynamicCode(params object[]) method casts the parameters into typed locals named
        /// company, application, form, eventForm, eventData and addonData. The user code follows as
        /// the statements of that method body and can use those names.
        /// </summary>
        private static void GetCSharpProvider(string code, IEnumerable<string> usings, out CodeDomProvider provider, out string dynamicCode)
        {
            provider = CodeDomProvider.CreateProvider("CSharp");

            dynamicCode = usings.Aggregate(string.Empty, (current, @using) => current + ("using " + @using + ";" + Environment.NewLine)); 

            dynamicCode = dynamicCode + "namespace B1UPCODE " + Environment.NewLine + "{ " + Environment.NewLine + "   public class B1UPCLASS " + Environment.NewLine + "   { " + Environment.NewLine + "       public void DynamicCode(params object[] parameters) " + Environment.NewLine + "       { " +

                           Environment.NewLine + "           SAPbobsCOM.Company company = (SAPbobsCOM.Company)parameters[0];" +
                           Environment.NewLine + "           SAPbouiCOM.Application application = (SAPbouiCOM.Application)parameters[1];" +
                           Environment.NewLine + "           SAPbouiCOM.Form form = (SAPbouiCOM.Form)parameters[2];" +
                           Environment.NewLine + "           SBO.UI.B1Form eventForm = (SBO.UI.B1Form)parameters[3];" +
                           Environment.NewLine + "           UniversalFunctions.Model.CommonEventObject eventData = (UniversalFunctions.Model.CommonEventObject)parameters[4];" +
                           Environment.NewLine + "           SBO.QuariFen.AddonData addonData = (SBO.QuariFen.AddonData)parameters[5];" +

                           Environment.NewLine + code + Environment.NewLine + "       } " + Environment.NewLine + "   } " + Environment.NewLine + "} ";

        }//End

        /// <summary>
        /// VB form of the same wrapper, with Imports lines, the same namespace, class and method,
        /// and Dim declarations. Assigning Object to typed locals relies on VB's implicit
        /// conversion, and the user code is inserted as statements before End Sub.
        /// </summary>
        private static void GetVbProvider(string code, IEnumerable<string> usings, out CodeDomProvider provider, out string dynamicCode)
        {
            provider = CodeDomProvider.CreateProvider("vb");

            dynamicCode = usings.Aggregate(string.Empty, (current, @using) => current + ("Imports " + @using + Environment.NewLine));

            dynamicCode = dynamicCode + "Namespace B1UPCODE " + Environment.NewLine + "Public Class B1UPCLASS " + Environment.NewLine + "   Public Sub DynamicCode(ByVal ParamArray parameters() As Object) " + Environment.NewLine + "       Dim company As SAPbobsCOM.Company = parameters(0) " + Environment.NewLine + "       Dim application As SAPbouiCOM.Application = parameters(1) " + Environment.NewLine + "       Dim form As SAPbouiCOM.Form = parameters(2) " + Environment.NewLine + "       Dim eventForm As SBO.UI.B1Form = parameters(3) " + Environment.NewLine + "       Dim eventData As UniversalFunctions.Model.CommonEventObject = parameters(4) " + Environment.NewLine + "       Dim addonData as SBO.QuariFen.AddonData = parameters(5) " + Environment.NewLine + code + Environment.NewLine + "End Sub " + Environment.NewLine + "End Class " + Environment.NewLine + "End Namespace";

        }//End

        #endregion//End
    }//End class Function
}//End namespace
