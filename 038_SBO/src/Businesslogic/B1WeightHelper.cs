/*
 * Converts a weight between units using a per-unit milligram factor read from the OWGT table and
 * kept in a static list. GetWeightInSpecificUnit first calls GetWeightData, which queries the
 * database only while the list is still null. It then looks up the input and output unit codes,
 * scales the value to milligrams and divides by the output unit's factor. B1Weight holds one row
 * of that table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SBO.DI;

namespace SBO.Businesslogic
{
    public static class B1WeightHelper
    {
        /// <summary>
        /// Null until the first GetWeightData call; after that it is only read, so later changes to
        /// OWGT are not seen by this process.
        /// </summary>
        private static List<B1Weight> _cachedData;

        public static double GetWeightInSpecificUnit(int unit, double weight, int outputUnit)
        {
            GetWeightData();

            B1Weight inData = _cachedData.FirstOrDefault(x => x.UnitCode == unit);
            if (inData == null)
            {
                throw new Exception(string.Format("Could not find weight with unitCode [{0}]", unit));
            }

            B1Weight outData = _cachedData.FirstOrDefault(x => x.UnitCode == outputUnit);
            if (outData == null)
            {
                throw new Exception(string.Format("Could not find weight with unitCode [{0}]", outputUnit));
            }

            // Example: with 1000000 mg per input unit and 1000 mg per output unit, a weight of 2.5
            // becomes 2500000 mg and then 2500 output units.
            double temp = inData.WeightInMilligram * weight;
            return temp / outData.WeightInMilligram;
        }

        public static List<B1Weight> GetWeightData()
        {
            return _cachedData ?? (_cachedData = GetFromDatabase());
        }

        private static List<B1Weight> GetFromDatabase()
        {
            B1Recordset rsWeight = new B1Recordset("SELECT UnitCode, UnitDisply, UnitName, WightInMG FROM OWGT");

            var result = rsWeight.Rows.Select(row => new B1Weight(
                row.GetValueAsInteger("UnitCode"),
                row.GetValueAsString("UnitDisply"),
                row.GetValueAsString("UnitName"),
                row.GetValueAsDouble("WightInMG"))).ToList();

            GC.Collect();

            return result;
        }
    }

    public class B1Weight
    {
        public B1Weight(int unitCode, string unitDisplay, string unitName, double weightInMilligram)
        {
            UnitCode = unitCode;
            UnitDisplay = unitDisplay;
            UnitName = unitName;
            WeightInMilligram = weightInMilligram;
        }

        public int UnitCode { get; private set; }
        public string UnitDisplay { get; private set; }
        public string UnitName { get; private set; }
        public double WeightInMilligram { get; private set; }
    }
}
