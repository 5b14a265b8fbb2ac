/*
 * Returns replace with every case-insensitive Dockey@ swapped for key; the second argument is the
 * text searched.
 */
using System.Text.RegularExpressions;


namespace UniversalFunctions.Functions.FileExporter.Control
{
    class DocKeyReplaceController
    {
         public static string ReplaceDocKeyWithData(string key, string replace)
        {
             var regex = new Regex("Dockey@", RegexOptions.IgnoreCase);
             return regex.Replace(replace, key);
        }
    }
}
