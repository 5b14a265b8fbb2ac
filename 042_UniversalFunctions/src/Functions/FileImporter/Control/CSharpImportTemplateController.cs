/*
 * Produces two strings for the file importer. The first is a C# source skeleton for a class that
 * implements IImporter, and the second is a semicolon-separated list of assembly references. The
 * references are a few framework DLLs plus DLLs in the folder of the executing assembly. The two
 * static methods share no state and can be called in any order.
 */
using System;
using System.Reflection;
using System.Text;

namespace UniversalFunctions.Functions.FileImporter.Control {
    public class CSharpImportTemplateController {
        /// <summary>
        /// Each AppendLine ends its line with Environment.NewLine. The generated Import method
        /// assigns result twice, first in the success form and then in the error form, and returns
        /// the last assignment.
        /// </summary>
        public static string GetImportTemplate() {
            var sb = new StringBuilder();

            sb.AppendLine("using System.Collections.Generic;");
            sb.AppendLine("using SAPbobsCOM;");
            sb.AppendLine("using SBO.DI;");
            sb.AppendLine("using System;");
            sb.AppendLine("using UniversalFunctions.Public.FileImporter;");
            sb.AppendLine("using Elderix.Utilities.FileHandler.Model;");
            sb.AppendLine("namespace MyNameSpace");
            sb.AppendLine("{");
            sb.AppendLine("    public class CustomClass : IImporter");
            sb.AppendLine("    {");
            sb.AppendLine("        public FileHandlerResultEntry Import(FileHandlerParameters parameters)");
            sb.AppendLine("        {");
            sb.AppendLine("            var file = parameters.File;");
            sb.AppendLine("            //Do something with the file");
            sb.AppendLine("");
            sb.AppendLine("            FileHandlerResultEntry result = null;");
            sb.AppendLine("            //If ok:");
            sb.AppendLine("            result = new FileHandlerResultEntry(FileHandlerResultStatus.Success);");
            sb.AppendLine("");
            sb.AppendLine("            //Error:");
            sb.AppendLine("            result = new FileHandlerResultEntry(FileHandlerResultStatus.Error, \"Some error message\", new Exception());");
            sb.AppendLine("");
            sb.AppendLine("            return result;");
            sb.AppendLine("        }");
            sb.AppendLine("    }");
            sb.AppendLine("}");

            return sb.ToString();
        }

        public static string GetDefaultReferences() {
            var assemblyDll = System.IO.Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
            if (assemblyDll != null) {
                var sb = new StringBuilder();
                // The framework assemblies are given by bare file name. The add-on assemblies are
                // joined to the folder with a backslash.
                sb.Append(@"System.dll;");
                sb.Append(@"System.Data.dll;");
                sb.Append(@"System.Xml.dll;");
                sb.Append(assemblyDll + @"\Interop.SAPbobsCOM.dll;");
                sb.Append(assemblyDll + @"\Interop.SAPbouiCOM.dll;");
                sb.Append(assemblyDll + @"\SBO_Functions.dll;");
                sb.Append(assemblyDll + @"\UniversalFunctions.dll;");
                // The last entry has no trailing semicolon, so the list is separated by semicolons
                // rather than terminated by one.
                sb.Append(assemblyDll + @"\Elderix.Utilities.dll");
                return sb.ToString();
            }
            // An empty string means the assembly folder could not be determined.
            return string.Empty;
        }
    }
}
