/*
 * Abstract base for a tree of exporter script functions that all write into one shared
 * StringBuilder. The constructor turns each child node of its NodeRoot into a function object
 * through LoadClasses.CreateClassFromNode and keeps the non-null results in node order. DoWork
 * then runs those children depth-first, each one only when its WantToDoSomething returns true.
 * Script values come from the node's ValuesToInsert table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Control;
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Helpers;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Functions
{
    public abstract class Root
    {
        protected readonly List<Root> Childs;
        readonly Root _parent;
        public readonly NodeRoot Node;
        public Debugging Debugging;

        public StringBuilder Writer { get; private set; }

        protected Root(Root parent, NodeRoot node, StringBuilder writer)
        {
            Writer = writer;
            _parent = parent;
            Node = node;
            Debugging = node.Debugging;
            Node.FunctionConnectedTo = this;
            Childs = new List<Root>();
            List<NodeRoot> nodeRootChilds = node.ChildFunctions;
            // Select is lazy, so each child is built inside the loop below, with this object as
            // its parent and the same writer; children that come back null are skipped.
            IEnumerable<Root> rootChilds = nodeRootChilds.Select(child => LoadClasses.CreateClassFromNode(this, child, writer));
            IEnumerable<Root> newRoots = rootChilds.Where(classNode => classNode != null);
            foreach (Root root in newRoots)
            {
                Childs.Add(root);
            }
        }
        public virtual void DoWork()
        {
            foreach (Root rootClass in Childs)
            {
                if (rootClass.WantToDoSomething())
                {
                    rootClass.DoWork();
                }
            }
        }

        public Root GetParent()
        {
            return _parent;
        }

        /// <summary>
        /// The variableName argument is not used here. The key is upper-cased before lookup, and a
        /// missing key yields string.Empty rather than null.
        /// </summary>
        public virtual object GetValueFromVariableName(string variableName, string nameOfKeyToGet)
        {
            if (Node.ValuesToInsert.ContainsKey(nameOfKeyToGet.ToUpperInvariant()))
            {
                return Node.ValuesToInsert[nameOfKeyToGet.ToUpperInvariant()];
            }
            return string.Empty;
        }

        public abstract bool WantToDoSomething();
    }
}
