/*
 * Keeps one process-wide dictionary of named stores, each holding a RootDefinition whose
 * expression gives the stored value. Names are upper-cased on every lookup and write, so "store1"
 * and "STORE1" are the same entry. Add rejects existing names, while Update and GetValue reject
 * missing ones. The string overloads wrap the value in a LiteralExpression.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SAPbouiCOM;
using UniversalFunctions.Functions.Macro.Scripter.Model;

namespace UniversalFunctions.Functions.Macro.Scripter.Control {
    public class DataStore {
        /// <summary>
        /// The dictionary is static and shared by every caller, and its keys are always upper case.
        /// </summary>
        private static readonly Dictionary<string, RootDefinition> Stores = new Dictionary<string, RootDefinition>();

        public static void LoadPredefined() {
            // Seeding happens only while the dictionary is empty. If any store was added earlier,
            // STORE1 to STORE10 are not created by this call.
            if (Stores.Count == 0) {
                Stores.Add("STORE1", new RootDefinition("STORE1", new LiteralExpression(null, string.Empty)));
                Stores.Add("STORE2", new RootDefinition("STORE2", new LiteralExpression(null, string.Empty)));
                Stores.Add("STORE3", new RootDefinition("STORE3", new LiteralExpression(null, string.Empty)));
                Stores.Add("STORE4", new RootDefinition("STORE4", new LiteralExpression(null, string.Empty)));
                Stores.Add("STORE5", new RootDefinition("STORE5", new LiteralExpression(null, string.Empty)));
                Stores.Add("STORE6", new RootDefinition("STORE6", new LiteralExpression(null, string.Empty)));
                Stores.Add("STORE7", new RootDefinition("STORE7", new LiteralExpression(null, string.Empty)));
                Stores.Add("STORE8", new RootDefinition("STORE8", new LiteralExpression(null, string.Empty)));
                Stores.Add("STORE9", new RootDefinition("STORE9", new LiteralExpression(null, string.Empty)));
                Stores.Add("STORE10", new RootDefinition("STORE10", new LiteralExpression(null, string.Empty)));
            }
        }

        public static bool Contains(string store) {
            return Stores.ContainsKey(store.ToUpperInvariant());
        }

        public static void Add(string store, RootDefinition value) {
            if (Stores.ContainsKey(store.ToUpperInvariant())) {
                // Duplicates throw instead of overwriting. TransferDataController checks Contains
                // first and calls Update for names that already exist.
                throw new Exception("Store already exist in dictionary");
            }

            Stores.Add(store.ToUpperInvariant(), value);
        }

        public static void Add(string store, string value) {
            // The RootDefinition's own name is upper-cased as well, matching its key.
            Add(store, new RootDefinition(store.ToUpperInvariant(), new LiteralExpression(null, value)));
        }

        public static void Update(string store, RootDefinition value) {
            if (!Contains(store.ToUpperInvariant())) {
                throw new Exception(string.Format("The store does not contain {0}", store));
            }
            // The whole definition is replaced, not just its expression.
            Stores[store.ToUpperInvariant()] = value;
        }

        public static void Update(string store, string value) {
            if (!Contains(store.ToUpperInvariant())) {
                throw new Exception(string.Format("The store does not contain {0}", store));
            }
            Stores[store.ToUpperInvariant()] = new RootDefinition(store.ToUpperInvariant(), new LiteralExpression(null, value));
        }

        public static string GetValue(string store) {
            if (!Contains(store.ToUpperInvariant())) {
                throw new Exception(string.Format("The store does not contain {0}", store));
            }
            // The expression is evaluated at read time and converted to text with ToString.
            return Stores[store.ToUpperInvariant()].Expression.GetValue().ToString();
        }

        /// <summary>
        /// Builds a new list on each access, in the dictionary's enumeration order.
        /// </summary>
        public static List<RootDefinition> GetDefinitions {
            get {
                return Stores.Select(store => store.Value).ToList();
            }
        }
    }
}
