using System;

namespace SBO.Businesslogic.Strings
{
    public class ZipCode
    {
        /// <summary>
        /// Parses the text lines,  formats how the zip code and the city is devided in the string
        /// </summary>
        /// <param name="lines">Text lines which contain zip code and city</param>
        /// <returns>Original text input wit correct separation.</returns>
        public static string[] Split(string[] lines)
        {
            // The array is changed in place and then returned, so the caller's array holds the
            // cleaned lines too. A null entry throws on Trim.
            string currentLine;

            for (int i = 0; i < lines.Length; i++)
            {
                currentLine = lines[i];
                //Get rid of beginning and end whitespace
                currentLine = currentLine.Trim();

                // Spaces become tabs first so the separator patterns below can match a tab on each
                // side, e.g. "2800 - 2830" becomes "2800\t-\t2830" and then "2800-2830".
                currentLine = currentLine.Replace(" ", "\t");
                currentLine = currentLine.Replace("\t-\t", "-");
                currentLine = currentLine.Replace("\t,\t", ", ");
                currentLine = currentLine.Replace("\t/\t", "/");

                // The cut falls after the first remaining tab, which stays as the split between
                // zip code and city. If no tab is left, IndexOf gives -1, so this part is empty
                // and the whole line goes to the city part.
                string FirstFromSplit = currentLine.Substring(0, currentLine.IndexOf("\t") + 1);
                string SecondFromSplit = currentLine.Substring(currentLine.IndexOf("\t") + 1);

                // Only the first tab survives, so a multi-word city keeps its spaces: "2800
                // Kongens Lyngby" becomes "2800\tKongens Lyngby".
                SecondFromSplit = SecondFromSplit.Replace("\t", " ");
                currentLine = FirstFromSplit + SecondFromSplit;

                lines[i] = currentLine;
            }
            return lines;
        }

        /// <summary>
        /// Returns a string array of cities for each zip code in the lines string array.
        /// </summary>
        /// <param name="lines">String array of zip codes.</param>
        /// <param name="keepZipCode">Wether or not the zip code should be returned
        /// in the same line seperated by a tab</param>
        /// <returns>String array of cities.</returns>
        public static string[] GetCity(string[] lines, bool keepZipCode)
        {
            for (int i = 0; i < lines.Length; i++)
            {
                // The trimmed value is both the lookup key and the text kept in front of the tab
                // when keepZipCode is set.
                lines[i] = lines[i].Trim();

                if (keepZipCode)
                    lines[i] = lines[i] + "\t" + ZipCodes.Denmark.GetCityFromZipcode(lines[i]);
                else
                    lines[i] = ZipCodes.Denmark.GetCityFromZipcode(lines[i]);
            }

            return lines;
        }

        /// <summary>
        /// Returns a string array of zip codes for each city in the lines string array.
        /// </summary>
        /// <param name="lines">String array of cities.</param>
        /// <param name="keepCity">Wether or not the city should be returned
        /// in the same line seperated by a tab</param>
        /// <returns>String array of zip codes.</returns>
        public static string[] GetZipCode(string[] lines, bool keepCity,
            bool addLanguageIdentifier)
        {
            for (int i = 0; i < lines.Length; i++)
            {
                // The trimmed city is written back before the lookup, so with keepCity the line
                // reads zip code, tab, trimmed city.
                lines[i] = lines[i].Trim();

                if (keepCity)
                    lines[i] = ZipCodes.Denmark.
                        GetZipCodeFromCity(lines[i], addLanguageIdentifier) + "\t" + lines[i];
                else
                    lines[i] = ZipCodes.Denmark.
                        GetZipCodeFromCity(lines[i], addLanguageIdentifier);
            }

            return lines;
        }


        /// <summary>
        /// Parses the text,  formats how the zip code and the city is devided in the string
        /// </summary>
        /// <param name="str">Text which contain zip code and city</param>
        /// <returns>Original text input wit correct separation.</returns>
        public static string Split(string str)
        {
            string currentLine;

            currentLine = str;
            //Get rid of beginning and end whitespace
            currentLine = currentLine.Trim();

            // This runs the same steps as the array overload, so a change to one should go into
            // the other as well.
            currentLine = currentLine.Replace(" ", "\t");
            currentLine = currentLine.Replace("\t-\t", "-");
            currentLine = currentLine.Replace("\t,\t", ", ");
            currentLine = currentLine.Replace("\t/\t", "/");

            string FirstFromSplit = currentLine.Substring(0, currentLine.IndexOf("\t") + 1);
            string SecondFromSplit = currentLine.Substring(currentLine.IndexOf("\t") + 1);

            SecondFromSplit = SecondFromSplit.Replace("\t", " ");
            currentLine = FirstFromSplit + SecondFromSplit;

            str = currentLine;
            return str;
        }

        /// <summary>
        /// Returns the city for the zip code in the string.
        /// </summary>
        /// <param name="str">Zip code.</param>
        /// <param name="keepZipCode">Wether or not the zip code should be returned
        /// in the same line seperated by a tab</param>
        /// <returns>City.</returns>
        public static string GetCity(string str, bool keepZipCode)
        {
            // A null string throws here, before any lookup is made.
            str = str.Trim();

            if (keepZipCode)
                str = str + "\t" + ZipCodes.Denmark.GetCityFromZipcode(str);
            else
                str = ZipCodes.Denmark.GetCityFromZipcode(str);

            return str;
        }

        /// <summary>
        /// Returns the zip code for the city in the string.
        /// </summary>
        /// <param name="str">City.</param>
        /// <param name="keepCity">Wether or not the city should be returned
        /// in the same line seperated by a tab</param>
        /// <returns>Zip code.</returns>
        public static string GetZipCode(string str, bool keepCity,
            bool addLanguageIdentifier)
        {
            // With keepCity the zip code comes first, so the order is the reverse of GetCity.
            str = str.Trim();

            if (keepCity)
                str = ZipCodes.Denmark.
                    GetZipCodeFromCity(str, addLanguageIdentifier) + "\t" + str;
            else
                str = ZipCodes.Denmark.
                    GetZipCodeFromCity(str, addLanguageIdentifier);

            return str;
        }
    }
}
