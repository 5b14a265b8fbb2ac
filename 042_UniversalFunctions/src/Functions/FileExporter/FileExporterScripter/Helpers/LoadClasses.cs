/*
 * Maps scripter keywords to node classes and builds an instance for a parsed node by reflection.
 * The registry is filled on the first GetTask call with three entries, and lookups ignore case. An
 * unregistered name, a missing constructor or a constructor that throws all make
 * CreateClassFromNode return null instead of raising an exception.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using Shared.Control;
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Control;
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Functions;
using UniversalFunctions.LRF;

namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Helpers
{
    public static class LoadClasses
    {
        /// <summary>
        /// Stays null until the first lookup. Keys are compared ignoring case under the invariant
        /// culture.
        /// </summary>
        private static Dictionary<string, Type> _registeredClasses;

        private static void AddClasses()
        {
            _registeredClasses = new Dictionary<string, Type>(StringComparer.InvariantCultureIgnoreCase);

            //Scripter keywords
            RegisterClass("Script".ToUpperInvariant(), typeof(Script));

            RegisterClass("StringFunction".ToUpperInvariant(), typeof(StringFunction));

            RegisterClass("foreach".ToUpperInvariant(), typeof(ForeachFunc));
        }//End

        private static void RegisterClass(string taskName, Type classType)
        {
            // Assigning through the indexer means that registering an existing name replaces its
            // type instead of throwing.
            _registeredClasses[taskName] = classType;
        }//End

        private static Root GetTask(Root parent, NodeRoot node, StringBuilder writer)
        {
            // first time we get called, add commands to registry
            if (_registeredClasses == null)
            {
                AddClasses();
            }//End if

            if (node == null)
            {
                return null;
            }//End if

            if (!_registeredClasses.ContainsKey(node.Name.ToUpperInvariant()))
            {
                return null;
            }//End if

            ConstructorInfo ci;
            object result = null;

            try
            {
                // The constructor is matched on the runtime types of node and writer, so a class
                // needs a (Root, exact node type, StringBuilder) constructor. Without one,
                // GetConstructor returns null, ci.Invoke throws, and the empty catch leaves result
                // null.
                ci = _registeredClasses[node.Name.ToUpperInvariant()].GetConstructor(new[] { typeof(Root), node.GetType(), writer.GetType() });

                result = ci.Invoke(new object[] { parent, node, writer });
            }//End
            catch
            {
                // No success, did not find class
            }//End try/catch

            return (Root)result;
        }//End

        /// <summary>
        /// Passes GetTask's result through unchanged, null included.
        /// </summary>
        public static Root CreateClassFromNode(Root parent, NodeRoot node, StringBuilder writer) // used internally 
        {
            Root root = GetTask(parent, node, writer);

            if (root == null)
            {
                return null;
            }//End if

            return root;
        }//End public static Root CreateClassFromNode
    }//End public static class LoadClasses
}//End namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Helpers
