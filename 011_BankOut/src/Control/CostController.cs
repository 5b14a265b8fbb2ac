/*
 * Builds the valid-values list for the cost choice: a "-" placeholder, then the three Costs texts,
 * each with an empty description.
 */
using System.Collections.Generic;

namespace BankOut.Control
{
    public static class CostController
    {
        public static Dictionary<string, string> GetCostsAsValidValues()
        {
            Dictionary<string, string> result = new Dictionary<string, string> { { "-", string.Empty } };
            result.Add(Costs.Deles, string.Empty);
            result.Add(Costs.ModtagerBetaler, string.Empty);
            result.Add(Costs.AfsenderBetaler, string.Empty);
            return result;
        }


        /// <summary>
        /// The Nordea writer compares the stored cost text with these exact strings, mapping Deles
        /// to N, Afsender betaler to A and Modtager betaler to M.
        /// </summary>
        public struct Costs
        {
            public const string Deles = "Deles";
            public const string ModtagerBetaler = "Modtager betaler";
            public const string AfsenderBetaler = "Afsender betaler";
        }
    }
}
