/*
 * Compiles C# source supplied at run time and runs one object from it, either to get header data
 * or line data, or to mark a document as handled. Each public entry point follows the same path.
 * It skips when the source or references are empty, puts document key values into the source
 * through DocKeyReplaceController, and compiles it with GetParameters and LoadAssemblyFromSource.
 * It then picks the first compiled type that implements the wanted interface and has a public
 * parameterless constructor, creates it and calls its one method. Header and line results are then
 * turned from SourceDataCollection objects into plain dictionaries, and HandeSubDataCollection
 * recursively turns nested collection lists into lists of dictionaries.
 */
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using System.Reflection;

using Microsoft.CSharp;

using UniversalFunctions.Public.FileExporter;
using UniversalFunctions.Public.Log;

namespace UniversalFunctions.Functions.FileExporter.Control
{
    /// <summary>The class for controlling the interaction with c sharp code</summary>
    public static class CShapController
    {
        #region Methods

        /// <summary>Gets the header level dictionary from C sharp.</summary>
        /// <param name="key">The key</param>
        /// <param name="cSharp">The C sharp.</param>
        /// <param name="references">The references.</param>
        /// <param name="logging">The logging.</param>
        /// <returns>The dictionary created from the C sharp code</returns>
        public static Dictionary<string, object> GetHeaderLevelDictionaryFromCSharp(string key, string cSharp, string references, LogController logging)
        {
            // Either value being empty means nothing is configured, so an empty dictionary is
            // returned without compiling or writing to the log.
            if (string.IsNullOrEmpty(cSharp) || string.IsNullOrEmpty(references))
            {
                return new Dictionary<string, object>();
            }

            logging.WriteLogEntry("Starting compile of C# for header/footer data");

            // replace docvalues
            cSharp = DocKeyReplaceController.ReplaceDocKeyWithData(key, cSharp);

            logging.WriteLogEntry("Compiling done");

            // compile
            var assembly = LoadAssemblyFromSource(cSharp, references);

            // GetInterfaces also reports interfaces inherited from base types, so a class that
            // gets IHeaderSourceData through a base class qualifies. GetConstructor with
            // EmptyTypes only finds a public parameterless constructor, which
            // Activator.CreateInstance below needs. If several types match, the first in GetTypes
            // order wins.
            Type t = assembly.GetTypes().FirstOrDefault(x => x.GetInterfaces().Contains(typeof(IHeaderSourceData)) && x.GetConstructor(Type.EmptyTypes) != null);

            if (t == null)
            {
                logging.WriteLogEntry("Could not find the require interface in the compiled code (ISourceData). Please make sure your code extends the required interface.");
                throw new Exception("Could not find the require interface in the compiled code (ISourceData). Please make sure your code extends the required interface.");
            }

            // The as cast gives null instead of throwing, and the check below turns that into a
            // logged exception.
            var res = Activator.CreateInstance(t) as IHeaderSourceData;

            if (res == null)
            {
                logging.WriteLogEntry("Could not find the create instance of the compiled code (ISourceData). Please make sure your code extends the required interface and that the code is correct.");
                throw new Exception("Could not find the create instance of the compiled code (ISourceData). Please make sure your code extends the required interface and that the code is correct.");
            }

            // The compiled code fills this collection through the parameters object, and it is
            // read only after the call returns.
            SourceDataCollection collection = new SourceDataCollection();
            res.CreateHeaderSourceData(new HeaderSourceDataParameters(key, collection, logging));
            return TransformHeaderSourceDataCollectionToDictionary(collection);
        }

        /// <summary>Gets the line dictionary from C sharp.</summary>
        /// <param name="key">The key</param>
        /// <param name="cSharp">The C sharp.</param>
        /// <param name="references">The references.</param>
        /// <param name="logging">The logging.</param>
        /// <returns>The list containing the list of the dictionaries of line data</returns>
        public static List<Dictionary<string, object>> GetLineDictionaryFromCSharp(string key, string cSharp, string references, LogController logging)
        {
            // Same guard as the header method: an empty list is returned with no compile and no
            // log entry.
            if (string.IsNullOrEmpty(cSharp) || string.IsNullOrEmpty(references))
            {
                return new List<Dictionary<string, object>>();
            }

            logging.WriteLogEntry("Starting compile of C# for line data");

            // replace docvalues
            cSharp = DocKeyReplaceController.ReplaceDocKeyWithData(key, cSharp);

            // compile
            var assembly = LoadAssemblyFromSource(cSharp, references);

            logging.WriteLogEntry("Compiling done");

            Type t = assembly.GetTypes().FirstOrDefault(x => x.GetInterfaces().Contains(typeof(ILineSourceData)) && x.GetConstructor(Type.EmptyTypes) != null);

            if (t == null)
            {
                logging.WriteLogEntry("Could not find the require interface in the compiled code (ISourceData). Please make sure your code extends the required interface.");
                throw new Exception("Could not find the require interface in the compiled code (ISourceData). Please make sure your code extends the required interface.");
            }

            var res = Activator.CreateInstance(t) as ILineSourceData;
            if (res == null)
            {
                logging.WriteLogEntry("Could not find the create instance of the compiled code (ISourceData). Please make sure your code extends the required interface and that the code is correct.");
                throw new Exception("Could not find the create instance of the compiled code (ISourceData). Please make sure your code extends the required interface and that the code is correct.");
            }

            // The compiled code adds one dictionary per output line, and each dictionary's
            // SourceDataCollections are merged into one flat line dictionary afterwards.
            List<Dictionary<string, SourceDataCollection>> collections = new List<Dictionary<string, SourceDataCollection>>();
            res.CreateLineSourceData(new LineSourceDataParameters(key, collections, logging));

            return TransformLineSourceDataCollectionToDictionary(collections);
        }

        /// <summary>Executes the mark as handled.</summary>
        /// <param name="key">The key</param>
        /// <param name="cSharp">The C sharp.</param>
        /// <param name="references">The references.</param>
        /// <param name="logging">The logging.</param>
        public static void ExecuteMarkAsHandled(string key, string cSharp, string references, LogController logging)
        {
            // With no source or references there is nothing to run, so the method returns without
            // throwing.
            if (string.IsNullOrEmpty(cSharp) || string.IsNullOrEmpty(references))
            {
                return;
            }

            logging.WriteLogEntry("Starting compile of C# for execute mark as handled");

            // replace docvalues
            cSharp = DocKeyReplaceController.ReplaceDocKeyWithData(key, cSharp);

            // compile
            var assembly = LoadAssemblyFromSource(cSharp, references);

            logging.WriteLogEntry("Compiling done");

            Type t = assembly.GetTypes().FirstOrDefault(x => x.GetInterfaces().Contains(typeof(IMarkAsHandled)) && x.GetConstructor(Type.EmptyTypes) != null);

            if (t == null)
            {
                logging.WriteLogEntry("Could not find the require interface in the compiled code (IMarkAsHandled). Please make sure your code extends the required interface.");
                throw new Exception("Could not find the require interface in the compiled code (IMarkAsHandled). Please make sure your code extends the required interface.");
            }

            var res = Activator.CreateInstance(t) as IMarkAsHandled;
            if (res == null)
            {
                logging.WriteLogEntry("Could not find the create instance of the compiled code (IMarkAsHandled). Please make sure your code extends the required interface and that the code is correct.");
                throw new Exception("Could not find the create instance of the compiled code (IMarkAsHandled). Please make sure your code extends the required interface and that the code is correct.");
            }

            // Nothing comes back from the compiled code here; only what its MarkAsHandled call
            // does matters.
            res.MarkAsHandled(new MarkAsHandledParameters(key, logging));
        }

        /// <summary>Gets the parameters.</summary>
        /// <param name="references">The references.</param>
        /// <returns>The params</returns>
        private static CompilerParameters GetParameters(string references)
        {
            // With GenerateInMemory false the compiler writes the assembly to a file, and
            // CompiledAssembly then loads it from there.
            CompilerParameters parameters = new CompilerParameters
            {
                GenerateExecutable = false,
                GenerateInMemory = false
            };

            // CodeBase is a URI; its local path is the add-on's file.
            string currentLocation = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
            // If the add-on directory cannot be found, no references are added at all and the
            // source compiles with the compiler's defaults only.
            if (currentLocation != null)
            {
                // fix path
                string[] splitReferences = references.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string reference in splitReferences)
                {
                    // A bare name such as Foo.dll that exists in the add-on directory is added as
                    // that directory plus the name. A path with a directory part, such as
                    // C:\libs\Bar.dll, is added unchanged. A bare name that exists only relative
                    // to the working directory is still given the add-on directory prefix.
                    if (File.Exists(reference) || File.Exists(currentLocation + @"\" + reference))
                    {
                        var pathToAdd = Path.GetDirectoryName(reference);
                        if (string.IsNullOrEmpty(pathToAdd))
                        {
                            parameters.ReferencedAssemblies.Add(currentLocation + @"\" + reference);
                        }
                        else
                        {
                            parameters.ReferencedAssemblies.Add(reference);
                        }
                    }
                    else
                    {
                        // Names not found as files, such as System.dll, are passed on unchanged
                        // for the compiler to resolve.
                        parameters.ReferencedAssemblies.Add(reference);
                    }
                }
            }

            return parameters;
        }

        /// <summary>Loads the assembly from source.</summary>
        /// <param name="cSharp">The C sharp.</param>
        /// <param name="references">The references.</param>
        /// <returns>The assembly</returns>
        private static Assembly LoadAssemblyFromSource(string cSharp, string references)
        {
            // The CompilerVersion option asks the provider for the v3.5 compiler, so the compiled
            // code must keep to what that compiler accepts.
            CSharpCodeProvider c = new CSharpCodeProvider(new Dictionary<string, string>
            {
                { "CompilerVersion", "v3.5" }
            });

            CompilerResults res = c.CompileAssemblyFromSource(GetParameters(references), cSharp);

            if (res.Errors.HasErrors)
            {
                // Errors also holds warnings, so the count and the listed lines include any
                // warnings next to the errors. For example, two errors and no warnings give "Could
                // not compile code: 2 Errors:" followed by one "Line: n - text" line per entry.
                string error = "Could not compile code: " + res.Errors.Count + " Errors:";
                for (int x = 0; x < res.Errors.Count; x++)
                {
                    error = error + "\r\nLine: " + res.Errors[x].Line + " - " + res.Errors[x].ErrorText;
                }

                throw new Exception(error);
            }

            return res.CompiledAssembly;
        }

        /// <summary>Transform the header source data collection to dictionary.</summary>
        /// <param name="collection">The collection.</param>
        /// <returns>The dictionary</returns>
        private static Dictionary<string, object> TransformHeaderSourceDataCollectionToDictionary(SourceDataCollection collection)
        {
            Dictionary<string, object> result = new Dictionary<string, object>();

            // Plain values are copied as they are. A value that is a List<SourceDataCollection>
            // becomes a List<Dictionary<string, object>> under the same key.
            foreach (KeyValuePair<string, object> pair in collection.Objects)
            {
                List<SourceDataCollection> t1 = pair.Value as List<SourceDataCollection>;
                if (t1 != null)
                {
                    HandeSubDataCollection(result, pair.Key, t1);
                }
                else
                {
                    result.Add(pair.Key, pair.Value);
                }
            }

            return result;
        }

        /// <summary>Transform the line source data collection to dictionary.</summary>
        /// <param name="values">The values.</param>
        /// <returns>The collection of dictionaries</returns>
        private static List<Dictionary<string, object>> TransformLineSourceDataCollectionToDictionary(List<Dictionary<string, SourceDataCollection>> values)
        {
            List<Dictionary<string, object>> result = new List<Dictionary<string, object>>();

            foreach (Dictionary<string, SourceDataCollection> val in values)
            {
                Dictionary<string, object> line = new Dictionary<string, object>();
                // All collections of one line write into the same dictionary, so a key used in two
                // of them makes Add throw ArgumentException. For example, collections {A:1} and
                // {B:2} give the line {A:1, B:2}.
                foreach (KeyValuePair<string, SourceDataCollection> pair1 in val)
                {
                    foreach (KeyValuePair<string, object> pair in pair1.Value.Objects)
                    {
                        List<SourceDataCollection> t1 = pair.Value as List<SourceDataCollection>;
                        if (t1 != null)
                        {
                            HandeSubDataCollection(line, pair.Key, t1);
                        }
                        else
                        {
                            line.Add(pair.Key, pair.Value);
                        }
                    }
                }

                result.Add(line);
            }

            return result;
        }

        /// <summary>Handes the sub data collection.</summary>
        /// <param name="addTo">The add to.</param>
        /// <param name="key">The key.</param>
        /// <param name="dataCollection">The data collection.</param>
        private static void HandeSubDataCollection(Dictionary<string, object> addTo, string key, List<SourceDataCollection> dataCollection)
        {
            // Recurses once per nested level, so depth is limited only by the data. For example,
            // key Items holding two collections, each {Qty:1}, gives Items mapped to a list of two
            // dictionaries, each {Qty:1}.
            List<Dictionary<string, object>> result = new List<Dictionary<string, object>>();
            foreach (SourceDataCollection collection in dataCollection)
            {
                Dictionary<string, object> subLine = new Dictionary<string, object>();
                foreach (KeyValuePair<string, object> pair in collection.Objects)
                {
                    List<SourceDataCollection> t1 = pair.Value as List<SourceDataCollection>;
                    if (t1 != null)
                    {
                        HandeSubDataCollection(subLine, pair.Key, t1);
                    }
                    else
                    {
                        subLine.Add(pair.Key, pair.Value);
                    }
                }

                result.Add(subLine);
            }

            // Add throws ArgumentException if addTo already has this key.
            addTo.Add(key, result);
        }

        #endregion Methods
    }
}
