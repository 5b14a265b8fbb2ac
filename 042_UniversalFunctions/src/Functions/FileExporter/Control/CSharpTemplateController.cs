/*
 * Builds starter C# source text for three kinds of custom file exporter classes, and the reference
 * list compiled with them. Each template method takes the shared header from GetWithUsingSet,
 * which writes the using lines and opens namespace MyCustomCode. It then appends a CustomClass
 * that implements one interface with an empty method, and finally the closing brace of the
 * namespace.
 */
using System.IO;
using System.Reflection;
using System.Text;

namespace UniversalFunctions.Functions.FileExporter.Control
{
    public static class CSharpTemplateController
    {
        public static string GetLineDataTemplateCSharp()
        {
            StringBuilder stringBuilder = GetWithUsingSet();

            stringBuilder.AppendLine("   public class CustomClass : ILineSourceData");
            stringBuilder.AppendLine("   {");
            stringBuilder.AppendLine("      public void CreateLineSourceData(LineSourceDataParameters paramters)");
            stringBuilder.AppendLine("      {");
            stringBuilder.AppendLine("          ");
            stringBuilder.AppendLine("      }");
            stringBuilder.AppendLine("   }");
            stringBuilder.AppendLine("}");

            return stringBuilder.ToString();
        }

        public static string GetHeaderDataTemplateCSharp()
        {
            StringBuilder stringBuilder = GetWithUsingSet();

            stringBuilder.AppendLine("   public class CustomClass : IHeaderSourceData");
            stringBuilder.AppendLine("   {");
            stringBuilder.AppendLine("      public void CreateHeaderSourceData(HeaderSourceDataParameters paramters)");
            stringBuilder.AppendLine("      {");
            stringBuilder.AppendLine("          ");
            stringBuilder.AppendLine("      }");
            stringBuilder.AppendLine("   }");
            stringBuilder.AppendLine("}");

            return stringBuilder.ToString();
        }

        public static string GetMarkAsHandledTemplateCSharp()
        {
            StringBuilder stringBuilder = GetWithUsingSet();

            stringBuilder.AppendLine("   public class CustomClass : IMarkAsHandled");
            stringBuilder.AppendLine("   {");
            stringBuilder.AppendLine("      public void MarkAsHandled(MarkAsHandledParameters parameters)");
            stringBuilder.AppendLine("      {");
            stringBuilder.AppendLine("          ");
            stringBuilder.AppendLine("      }");
            stringBuilder.AppendLine("   }");
            stringBuilder.AppendLine("}");

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Leaves the namespace brace open, so every caller must append its class and then the
        /// final "}" or the template will not compile.
        /// </summary>
        private static StringBuilder GetWithUsingSet()
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("using System;");
            stringBuilder.AppendLine("using System.Collections.Generic;");
            stringBuilder.AppendLine("using System.Text;");
            stringBuilder.AppendLine("using SAPbobsCOM;");
            stringBuilder.AppendLine("using UniversalFunctions.Public.FileExporter;");
            stringBuilder.AppendLine("namespace MyCustomCode");
            stringBuilder.AppendLine("{");
            return stringBuilder;
        }

        /// <summary>
        /// Returns a semicolon-separated list: System.dll by name, then four assemblies expected in
        /// the folder of the running assembly. For a folder D the result is
        /// "System.dll;D\Interop.SAPbobsCOM.dll;D\Interop.SAPbouiCOM.dll;D\SBO_Functions.dll;D\UniversalFunctions.dll",
        /// with no trailing separator.
        /// </summary>
        public static string GetDefaultReferences()
        {
            // CodeBase is a file URI, so it is turned into a local path before the directory is
            // taken.
            string directory = Path.GetDirectoryName(new System.Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
            if (directory != null)
            {
                var sb = new StringBuilder();
                sb.Append("System.dll;");
                sb.Append(directory + "\\Interop.SAPbobsCOM.dll;");
                sb.Append(directory + "\\Interop.SAPbouiCOM.dll;");
                sb.Append(directory + "\\SBO_Functions.dll;");
                sb.Append(directory + "\\UniversalFunctions.dll");
                return sb.ToString();
            }
            // Path.GetDirectoryName gives null for a root path, and in that case an empty list is
            // returned.
            return string.Empty;
        }
    }
}
