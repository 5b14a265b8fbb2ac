using System.Collections.Generic;

namespace BankOut.Control
{
    public static class MakeDataStringController
    {
        /// <summary>
        /// Makes a string of datasources
        /// </summary>
        /// <param name="list">list with datasource names</param>
        /// <returns>list of datasource names as a string</returns>
        public static string MakeDataString(List<string> list)
        {
            // Create a string
            string dataString = string.Empty;

            // The names are joined with ", " between them, e.g. ["A","B","C"] gives "A, B, C". An
            // empty list gives an empty string.
            for (int i = 0; i < list.Count; i++)
            {
                dataString += list[i];
                if (i != list.Count - 1)
                {
                    dataString += ", ";
                }
            }

            return dataString;
        }
    }
}
