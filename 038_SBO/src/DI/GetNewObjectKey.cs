/*
 * Reads the key the company connection reports for the newly added object, as text or as a number,
 * through instance or static getters. Each getter queries Connection.SboCompany afresh, so nothing
 * is cached between reads.
 */
using System;
using System.Globalization;

namespace SBO.DI
{
    public class GetNewObjectKey
    {
        public string AsString
        {
            get { return Connection.SboCompany.GetNewObjectKey(); }
        }

        public int? AsInteger
        {
            get
            {
                var strInt = this.AsString;
                int intValue;
                // A key that does not parse as a whole number, including null, makes AsInteger
                // return null, whereas KeyAsInteger throws on non-numeric text.
                var result = Int32.TryParse(strInt, out intValue);
                if (!result)
                {
                    return null;
                }
                return intValue;
            }
        }

        public static string KeyAsString
        {
            get { return Connection.SboCompany.GetNewObjectKey(); }
        }

        public static int KeyAsInteger
        {
            get { return Convert.ToInt32(Connection.SboCompany.GetNewObjectKey(), CultureInfo.InvariantCulture); }
        }
    }
}
