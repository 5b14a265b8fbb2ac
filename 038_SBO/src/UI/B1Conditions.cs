using System.Collections.Generic;
using System.Linq;
using SAPbouiCOM;
using SBO.UI.Collections;

namespace SBO.UI
{
    /// <summary>
    /// Wraps a UI API condition set, as used to query a DB data source or filter a choose-from-list.
    /// Every condition compares one field alias for equality with one value.
    /// </summary>
    public class B1Conditions
    {
        /// <summary>
        /// An empty condition set: a query with it reads every row.
        /// </summary>
        public B1Conditions()
            : this(new ConditionsClass())
        {
        }

        public B1Conditions(Conditions conditions)
        {
            InnerConditions = conditions;
        }

        /// <summary>
        /// The field alias equals the value.
        /// </summary>
        public B1Conditions(string alias, string value)
            : this()
        {
            AddEqual(alias, value);
        }

        /// <summary>
        /// Every alias equals its value (AND) or any does (OR).
        /// </summary>
        public B1Conditions(ConditionPairs conditionPairs, bool useAndRelationship)
            : this()
        {
            var relationship = useAndRelationship ? BoConditionRelationship.cr_AND : BoConditionRelationship.cr_OR;
            AddEqual(conditionPairs, relationship);
        }

        /// <summary>
        /// The field alias equals any of the values.
        /// </summary>
        public B1Conditions(string alias, IEnumerable<string> values)
            : this()
        {
            AddEqual(values.Select(value => new KeyValuePair<string, string>(alias, value)), BoConditionRelationship.cr_OR);
        }

        public B1Conditions(string alias, IEnumerable<int> values)
            : this(alias, values.Select(value => value.ToString()))
        {
        }

        public Conditions InnerConditions { get; private set; }

        private void AddEqual(IEnumerable<KeyValuePair<string, string>> pairs, BoConditionRelationship relationship)
        {
            Condition previous = null;
            foreach (var pair in pairs)
            {
                // The relationship joins a condition to the one after it, so it is set on the
                // previous condition once a next one exists.
                if (previous != null)
                    previous.Relationship = relationship;
                previous = AddEqual(pair.Key, pair.Value);
            }
        }

        private Condition AddEqual(string alias, string value)
        {
            var condition = InnerConditions.Add();
            condition.Alias = alias;
            condition.Operation = BoConditionOperation.co_EQUAL;
            condition.CondVal = value;
            return condition;
        }

        /// <summary>
        /// Conditions for the choose-from-lists of common master data.
        /// </summary>
        public static class CommonConditions
        {
            /// <summary>
            /// G/L accounts that can be posted to (no title accounts).
            /// </summary>
            public static B1Conditions Accounts
            {
                get { return new B1Conditions("Postable", "Y"); }
            }

            public static B1Conditions BpOnlyCustomers
            {
                get { return new B1Conditions("CardType", "C"); }
            }

            public static B1Conditions BpOnlySuppliers
            {
                get { return new B1Conditions("CardType", "S"); }
            }

            public static B1Conditions BpOnlyCustomersAndLeads
            {
                get { return new B1Conditions("CardType", new[] { "C", "L" }); }
            }

            /// <summary>
            /// Items marked as sales items.
            /// </summary>
            public static B1Conditions ItemsSales
            {
                get { return new B1Conditions("SellItem", "Y"); }
            }
        }
    }
}
