/*
 * Strips every non-digit character from the string and parses what remains as an int, returning 0
 * when no digits remain or the digits overflow an int.
 */
namespace KrakIntegration.Control
{
    public static class CvrController
    {
        public static int GetCvrDigitsFromString(string cvrNr)
        {
            var final = string.Empty;

            foreach (var c in cvrNr)
            {
                if (char.IsDigit(c))
                    final = final.Insert(final.Length, c.ToString());
            }

            int cvr;

            if (!int.TryParse(final, out cvr))
                cvr = 0;

            return cvr;
        }        
    }
}
