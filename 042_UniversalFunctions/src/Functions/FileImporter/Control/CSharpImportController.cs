/*
 * Builds a file importer from C# source text. GetImporter compiles the source through
 * LoadAssemblyFromSource, which takes its compiler options and assembly references from
 * GetParameters. It then creates the first compiled type that implements IImporter and has a
 * public parameterless constructor. Empty source, compiler errors and a missing importer type each
 * raise an Exception with a message for the user.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.CSharp;
using UniversalFunctions.Public.FileImporter;

namespace UniversalFunctions.Functions.FileImporter.Control
{
    internal class CSharpImportController
    {
        public static IImporter GetImporter(string cSharp, string references)
        {
            if (string.IsNullOrEmpty(cSharp))
            {
                throw new Exception("Import C# where empty. Please correct your code");
            }

            var assembly = LoadAssemblyFromSource(cSharp, references);
            // GetConstructor with Type.EmptyTypes matches only a public parameterless constructor,
            // so importer classes that need arguments are passed over. If several types qualify,
            // the first in GetTypes order is used.
            var source =
                assembly.GetTypes()
                    .FirstOrDefault(
                        t =>
                            t.GetInterfaces().Contains(typeof(IImporter)) &&
                            t.GetConstructor(Type.EmptyTypes) != null);
            if (source == null)
            {
                throw new Exception(
                    "Could not find the require interface in the compiled code (ISourceData). Please make sure your code extends the required interface.");
            }

            var sourceData = Activator.CreateInstance(source) as IImporter;
            if (sourceData == null)
            {
                throw new Exception(
                    "Could not find the create instance of the compiled code (ISourceData). Please make sure your code extends the required interface and that the code is correct.");
            }
            return sourceData;
        }

        /// <summary>
        /// references is a semicolon-separated list. Empty entries are dropped, so "A.dll;;B.dll"
        /// yields two references and an empty string yields none. If the add-on's folder cannot be
        /// determined, no references are added.
        /// </summary>
        private static CompilerParameters GetParameters(string references)
        {
            var cp = new CompilerParameters { GenerateExecutable = false, GenerateInMemory = false };

            // CodeBase is a URI; its local path is the add-on's file.
            string path = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
            if (path != null)
            {
                var referenceList = references.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var reference in referenceList)
                {
                    // Names found in neither place, such as a framework assembly name, are passed
                    // unchanged for the compiler to resolve.
                    if (File.Exists(reference) || File.Exists(path + @"\" + reference))
                    {
                        var directory = Path.GetDirectoryName(reference);
                        // A bare file name that exists relative to the working directory or in the
                        // add-on's own folder is pointed at the add-on's folder; for example
                        // "My.dll" becomes the add-on folder + "\My.dll".
                        if (string.IsNullOrEmpty(directory))
                        {
                            cp.ReferencedAssemblies.Add(path + @"\" + reference);
                        }
                        else
                        {
                            cp.ReferencedAssemblies.Add(reference);
                        }
                    }
                    else
                    {
                        cp.ReferencedAssemblies.Add(reference);
                    }
                }
            }
            return cp;
        }

        private static Assembly LoadAssemblyFromSource(string cSharp, string references)
        {
            // The provider uses the compiler version given in its options. GetParameters sets
            // GenerateInMemory to false, so the assembly is written to a file rather than kept in
            // memory.
            var csc = new CSharpCodeProvider(new Dictionary<string, string> { { "CompilerVersion", "v3.5" } });
            var results = csc.CompileAssemblyFromSource(GetParameters(references), new[] { cSharp });
            if (results.Errors.HasErrors)
            {
                // Builds one message listing each entry with its line and text; two errors give
                // the header plus two "Line: n - text" lines. The collection can also hold
                // warnings, which are then counted and listed as well.
                var errors = "Could not compile code: " + results.Errors.Count + " Errors:";
                for (var i = 0; i < results.Errors.Count; i++)
                {
                    errors += "\r\nLine: " + results.Errors[i].Line + " - " + results.Errors[i].ErrorText;
                }

                throw new Exception(errors);
            }
            return results.CompiledAssembly;
        }
    }
}
