/*
 * Converts between a postal address held as one string and its separate fields, driven by an
 * address format string in which '$' starts a token: a digit 1 to 7 for a field, T for the street
 * number and N for a line break. The constructor walks the format and cuts the address text into
 * the private fields, and reports failure through ErrorDuringSplit and ErrorDescription instead of
 * throwing. GetAddressAsString goes the other way: it fills a partner's format from a B1Address
 * and expands the case suffixes [P], [U] and [O] and the full-name suffix [D]. The GetFormatBy
 * methods and the name lookups read formats, country names and state names from the company
 * database through B1Recordset, with single quotes in text arguments doubled first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SAPbobsCOM;
using SBO.DI;

namespace SBO.Businesslogic
{
    public class AddressFunctions
    {
        /// <summary>
        /// Token characters that follow '$' in a format. DoSplit matches them against the first
        /// non-blank character of each '$'-separated part, so a suffix such as [P] or D after the
        /// token does not change which field the part fills.
        /// </summary>
        private const string StreetCode = "1";
        private const string CityCode = "2";
        private const string ZipCodeCode = "3";
        private const string CountyCode = "4";
        private const string StateCode = "5";
        private const string CountryCode = "6";
        private const string BlockCode = "7";
        private const string NewlineCode = "N";
        private const string StreetNoCode = "T";
        
        /// <summary>
        /// Parsed parts of the address. Each starts empty and stays empty when its token is absent
        /// from the format or the split fails.
        /// </summary>
        private string _street;
        private string _streetNo;
        private string _city;
        private string _zipCode;
        private string _state;
        private string _county;
        /// <summary>
        /// _countryLong and _countryShort are kept as a pair: whichever one the format or a setter
        /// supplies, the other is looked up through CountryFunctions.
        /// </summary>
        private string _countryLong;
        private string _countryShort;
        private string _block;

        /// <summary>
        /// Parses at once, so the fields are ready to read after construction. altSplitString
        /// separates fields on the same line and becomes a single space when it is null or empty.
        /// </summary>
        public AddressFunctions(string format, string address, string altSplitString)
        {
            _street = string.Empty;
            _streetNo = string.Empty;
            _city =  string.Empty;
            _zipCode =  string.Empty;
            _state =  string.Empty;
            _county =  string.Empty;
            _countryLong =  string.Empty;
            _countryShort = string.Empty;
            _block = string.Empty;

            DoSplit(format, address, altSplitString);

            // A country code that is empty or longer than two characters marks the split as
            // failed, on top of the same length check inside DoSplit; the fields keep whatever
            // DoSplit filled in.
            if (_countryShort.Length > 2 || _countryShort == string.Empty)
            {
                ErrorDuringSplit = true;
            }
        }
      
        /// <summary>
        /// Gets formatted address as string.
        /// </summary>
        /// <param name="bp">The BP.</param>
        /// <param name="address">The address.</param>
        /// <returns></returns>
        public static string GetAddressAsString(BusinessPartners bp, B1Address address)
        {
            if (bp == null)
            {
                throw new ArgumentNullException("bp");
            }

            if (address == null)
            {
                throw new ArgumentNullException("address");
            }

            // The address's own country code wins, and an empty or null one falls back to the
            // partner's Country. That choice drives both the full country name and the state
            // lookup.
            var countryCode = !string.IsNullOrEmpty(address.CountryCode)
                                 ? address.CountryCode
                                 : bp.Country;

            var countryFullName = B1Recordset.GetStringValueFromSQL("SELECT Name FROM OCRY WHERE Code = '" + EscapeSql(countryCode) + "'");
            // The state name is looked up from the state code of the address passed in, paired
            // with the chosen country code.
            var stateFullName = B1Recordset.GetStringValueFromSQL("SELECT Name FROM OCST WHERE Code = '" + EscapeSql(address.StateCode) + "' AND Country = '" + EscapeSql(countryCode) + "'");
            // The format comes from the partner's country through GetFormatByBusinessPartner, not
            // from countryCode, so an address in another country is still laid out in the
            // partner's country format.
            string format = AddressFunctions.GetFormatByBusinessPartner(bp.CardCode);

            //Removes $L groups.
            while (format.Contains("$L["))
            {
                // Each pass deletes one $L[...] group, from its '$L[' up to the first ']' after
                // it, brackets included. A '$L[' with no later ']' makes IndexOf return -1, and
                // Remove then throws.
                int indexStart = format.IndexOf("$L[");
                int indexEnd = format.IndexOf("]", indexStart);
                format = format.Remove(indexStart, indexEnd - indexStart + 1);
            }

            // Within each field the bracketed variants are replaced before the bare token, because
            // replacing '$1' first would leave '[P]' behind in the text. Every variant is computed
            // even when its token is absent, so Street, City, ZipCode, County, Block, StateCode
            // and StreetNo must not be null. Example: '$1[U]$N$3 $2' with street 'main st', zip
            // '1234' and city 'Town' gives 'MAIN ST', a line break, then '1234 Town'.
            format = format.Replace("$1[P]", ToFirstCase(address.Street));
            format = format.Replace("$1[U]", address.Street.ToUpperInvariant());
            format = format.Replace("$1[O]", address.Street.ToLowerInvariant());
            format = format.Replace("$1", address.Street);

            format = format.Replace("$2[P]", ToFirstCase(address.City));
            format = format.Replace("$2[U]", address.City.ToUpperInvariant());
            format = format.Replace("$2[O]", address.City.ToLowerInvariant());
            format = format.Replace("$2", address.City);

            format = format.Replace("$3[P]", ToFirstCase(address.ZipCode));
            format = format.Replace("$3[U]", address.ZipCode.ToUpperInvariant());
            format = format.Replace("$3[O]", address.ZipCode.ToLowerInvariant());
            format = format.Replace("$3", address.ZipCode);

            format = format.Replace("$4[P]", ToFirstCase(address.County));
            format = format.Replace("$4[U]", address.County.ToUpperInvariant());
            format = format.Replace("$4[O]", address.County.ToLowerInvariant());
            format = format.Replace("$4", address.County);

            format = format.Replace("$7[P]", ToFirstCase(address.Block));
            format = format.Replace("$7[U]", address.Block.ToUpperInvariant());
            format = format.Replace("$7[O]", address.Block.ToLowerInvariant());
            format = format.Replace("$7", address.Block);

            // For the state, [P], [U] and [O] work on the code, while the D forms use
            // stateFullName from OCST. '$5[P]' does not match inside '$5[PD]', so the order
            // between those is free, but all of them must come before the bare '$5'.
            format = format.Replace("$5[P]", ToFirstCase(address.StateCode));
            format = format.Replace("$5[U]", address.StateCode.ToUpperInvariant());
            format = format.Replace("$5[O]", address.StateCode.ToLowerInvariant());
            format = format.Replace("$5[PD]", ToFirstCase(stateFullName));
            format = format.Replace("$5[UD]", stateFullName.ToUpperInvariant());
            format = format.Replace("$5[OD]", stateFullName.ToLowerInvariant());
            format = format.Replace("$5[D]", stateFullName);
            format = format.Replace("$5", address.StateCode);

            format = format.Replace("$6[P]", ToFirstCase(countryCode));
            // Only the upper- and lower-case forms are guarded against a null country code. The
            // ToFirstCase call above uses the chosen country code, with the partner's as fallback.
            if (address.CountryCode != null)
            {
                format = format.Replace("$6[U]", address.CountryCode.ToUpperInvariant());
                format = format.Replace("$6[O]", address.CountryCode.ToLowerInvariant());
            }
            format = format.Replace("$6[PD]", ToFirstCase(countryFullName));
            format = format.Replace("$6[UD]", countryFullName.ToUpperInvariant());
            format = format.Replace("$6[OD]", countryFullName.ToLowerInvariant());
            format = format.Replace("$6[D]", countryFullName);
            // The bare '$6' takes the address's own country code, not the partner fallback used
            // for '$6[P]' and the full name.
            format = format.Replace("$6", address.CountryCode);

            format = format.Replace("$T[P]", ToFirstCase(address.StreetNo));
            format = format.Replace("$T[U]", address.StreetNo.ToUpperInvariant());
            format = format.Replace("$T[O]", address.StreetNo.ToLowerInvariant());
            format = format.Replace("$T", address.StreetNo);

            // '$N' becomes Environment.NewLine; DoSplit reads a line break back by looking for
            // '\r'.
            format = format.Replace("$N", Environment.NewLine);

            return format;
        }
      
        /// <summary>
        /// Walks the format's '$'-separated parts left to right while j marks the next unread
        /// character in address. A field that is the last part takes the rest of the text. A field
        /// followed by an 'N' part ends at the next '\r' and leaves j on it. Any other field ends
        /// at the next altSplitString, and j moves past that separator. Text in a part after its
        /// token character is not matched against address; only altSplitString and '\r' separate
        /// fields.
        /// </summary>
        private void DoSplit(string format, string address, string altSplitString)
        {
            if (string.IsNullOrEmpty(altSplitString))
            {
                altSplitString = " ";
            }
            // Cleared here so that only this parse's checks decide the outcome.
            ErrorDuringSplit = false;

            // Any exception inside is caught further down and turns into cleared fields plus the
            // error flag. This includes the ArgumentException below, a null address, and IndexOf
            // returning -1 so that Substring gets a negative length.
            try
            {
                if (string.IsNullOrEmpty(format))
                {
                    throw new ArgumentException("AddressFormat String was empty");
                }

                string[] parts = format.Split(new[] { "$" }, StringSplitOptions.RemoveEmptyEntries);

                // Example with altSplitString ' ': the format '$1 $T$N$3 $2$N$6' gives the parts
                // '1 ', 'T', 'N', '3 ', '2', 'N', '6'. For the address 'Main 5\r1234 Town\rDK'
                // this yields street 'Main' (j becomes 5), street number '5' (j stops on the '\r'
                // at 6), then N moves j to 7. Next come zip '1234' (j 12) and city 'Town' (j 16),
                // N moves j to 17, and country 'DK' comes last as the final part.
                int j = 0;
                for (int i = 0; i < parts.Length; i++)
                {
                    // Only the first character after trimming picks the field. A part that is
                    // blank after trimming makes Substring throw and fails the whole split, and an
                    // unknown character such as 'L' is skipped without moving j.
                    switch (parts[i].Trim().Substring(0, 1))
                    {
                        case StreetCode:
                            if (i == parts.Length - 1)
                            {
                                _street = address.Substring(j);
                            }
                            else
                            {
                                // The look-ahead compares the next part untrimmed, so only a part
                                // that is exactly 'N' counts as a line break here.
                                if (parts[i + 1] == NewlineCode)
                                {
                                    // j is left on the '\r' itself; the following 'N' case steps
                                    // over it.
                                    int tempj = address.IndexOf("\r", j);
                                    _street = address.Substring(j, tempj - j);
                                    j = tempj;
                                }
                                else
                                {
                                    int tempj = address.IndexOf(altSplitString, j);
                                    _street = address.Substring(j, tempj - j);
                                    // j moves past the whole separator, so a multi-character
                                    // altSplitString is consumed in one step.
                                    j = tempj + altSplitString.Length;
                                }
                            }
                            break;
                        // The remaining field cases repeat the same three-way cut as the street
                        // case and differ only in the field they fill.
                        case StreetNoCode:
                            if (i == parts.Length - 1)
                            {
                                _streetNo = address.Substring(j);
                            }
                            else
                            {
                                if (parts[i + 1] == NewlineCode)
                                {
                                    int tempj = address.IndexOf("\r", j);
                                    _streetNo = address.Substring(j, tempj - j);
                                    j = tempj;
                                }
                                else
                                {
                                    int tempj = address.IndexOf(altSplitString, j);
                                    _streetNo = address.Substring(j, tempj - j);
                                    j = tempj + altSplitString.Length;
                                }
                            }
                            break;
                        case CityCode:
                            if (i == parts.Length - 1)
                            {
                                _city = address.Substring(j);
                            }
                            else
                            {
                                if (parts[i + 1] == NewlineCode)
                                {
                                    int tempj = address.IndexOf("\r", j);
                                    _city = address.Substring(j, tempj - j);
                                    j = tempj;
                                }
                                else
                                {
                                    int tempj = address.IndexOf(altSplitString, j);
                                    _city = address.Substring(j, tempj - j);
                                    j = tempj + altSplitString.Length;
                                }
                            }
                            break;
                        case ZipCodeCode:
                            if (i == parts.Length - 1)
                            {
                                _zipCode = address.Substring(j);
                            }
                            else
                            {
                                if (parts[i + 1] == NewlineCode)
                                {
                                    int tempj = address.IndexOf("\r", j);
                                    _zipCode = address.Substring(j, tempj - j);
                                    j = tempj;
                                }
                                else
                                {
                                    int tempj = address.IndexOf(altSplitString, j);
                                    _zipCode = address.Substring(j, tempj - j);
                                    j = tempj + altSplitString.Length;
                                }
                            }
                            break;
                        case StateCode:
                            if (i == parts.Length - 1)
                            {
                                _state = address.Substring(j);
                            }
                            else
                            {
                                if (parts[i + 1] == NewlineCode)
                                {
                                    int tempj = address.IndexOf("\r", j);
                                    _state = address.Substring(j, tempj - j);
                                    j = tempj;
                                }
                                else
                                {
                                    int tempj = address.IndexOf(altSplitString, j);
                                    _state = address.Substring(j, tempj - j);
                                    j = tempj + altSplitString.Length;
                                }
                            }
                            break;
                        case CountyCode:
                            if (i == parts.Length - 1)
                            {
                                _county = address.Substring(j);
                            }
                            else
                            {
                                if (parts[i + 1] == NewlineCode)
                                {
                                    int tempj = address.IndexOf("\r", j);
                                    _county = address.Substring(j, tempj - j);
                                    j = tempj;
                                }
                                else
                                {
                                    int tempj = address.IndexOf(altSplitString, j);
                                    _county = address.Substring(j, tempj - j);
                                    j = tempj + altSplitString.Length;
                                }
                            }
                            break;
                        case CountryCode:
                            string country;
                            if (i == parts.Length - 1)
                            {
                                country = address.Substring(j);
                            }
                            else
                            {
                                if (parts[i + 1] == NewlineCode)
                                {
                                    int tempj = address.IndexOf("\r", j);
                                    country = address.Substring(j, tempj - j);
                                    j = tempj;
                                }
                                else
                                {
                                    int tempj = address.IndexOf(altSplitString, j);
                                    country = address.Substring(j, tempj - j);
                                    j = tempj + altSplitString.Length;
                                }
                            }
                            // Any 'D' in the part, as in '6[D]', means the text is a country name
                            // and the code is looked up from it. Otherwise the text is taken as
                            // the code, and the name is looked up with the "UK" argument.
                            if (parts[i].Contains("D"))
                            {
                                _countryLong = country;
                                _countryShort = CountryFunctions.GetCodeFromName(country);
                            }
                            else
                            {
                                _countryLong = CountryFunctions.GetNameFromCode(country, "UK");
                                _countryShort = country;
                            }
                            break;
                        case BlockCode:
                            if (i == parts.Length - 1)
                            {
                                _block = address.Substring(j);
                            }
                            else
                            {
                                if (parts[i + 1] == NewlineCode)
                                {
                                    int tempj = address.IndexOf("\r", j);
                                    _block = address.Substring(j, tempj - j);
                                    j = tempj;
                                }
                                else
                                {
                                    int tempj = address.IndexOf(altSplitString, j);
                                    _block = address.Substring(j, tempj - j);
                                    j = tempj + altSplitString.Length;
                                }
                            }
                            break;
                        case NewlineCode:
                            // Steps over exactly one character, the '\r' left by the preceding
                            // field; with a '\r\n' break, the '\n' stays at the start of the next
                            // field.
                            j++;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed split leaves no partial result: every field is reset, and
                // ErrorDescription takes the exception message.
                _block = string.Empty;
                _city = string.Empty;
                _countryLong = string.Empty;
                _countryShort = string.Empty;
                _county = string.Empty;
                _state = string.Empty;
                _street = string.Empty;
                _streetNo = string.Empty;
                _zipCode = string.Empty;

                ErrorDuringSplit = true;
                ErrorDescription = ex.Message;
            }
           
            // An empty country code, including one left by a failed split, becomes "DK". A code
            // longer than two characters, such as 'DNK' read in code mode, sets the error flag.
            if (_countryShort == string.Empty)
            {
                _countryShort = "DK";
            }

            if (_countryShort.Length > 2)
            {
                ErrorDuringSplit = true;
            }
        }
       
        public string Street
        {
            get
            {
                return _street;
            }
            set
            {
                _street = value;
            }
        }

        public string StreetNo
        {
            get
            {
                return _streetNo;
            }
            set
            {
                _streetNo = value;
            }
        }

        public string City
        {
            get
            {
                return _city;
            }
            set
            {
                _city = value;
            }
        }

        public string ZipCode
        {
            get
            {
                return _zipCode;
            }
            set
            {
                _zipCode = value;
            }
        }

        public string Block
        {
            get
            {
                return _block;
            }
            set
            {
                _block = value;
            }
        }
      
        /// <summary>
        /// Setting the code also replaces the long name through CountryFunctions, so the two stay
        /// paired; neither country setter touches ErrorDuringSplit.
        /// </summary>
        public string CountryShort
        {
            get
            {
                return _countryShort;
            }
            set
            {
                _countryShort = value;
                _countryLong = CountryFunctions.GetNameFromCode(value, "UK");
            }
        }

        /// <summary>
        /// Setting the name also replaces the code through CountryFunctions.GetCodeFromName.
        /// </summary>
        public string CountryLong
        {
            get
            {
                return _countryLong;
            }
            set
            {
                _countryLong = value;
                _countryShort = CountryFunctions.GetCodeFromName(value);
            }
        }

        public string County
        {
            get
            {
                return _county;
            }
            set
            {
                _county = value;
            }
        }

        public string State
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value;
            }
        }

        /// <summary>
        /// True when the split threw or left a country code longer than two characters, or when the
        /// constructor finds the code empty; only the constructor and DoSplit set it.
        /// </summary>
        public bool ErrorDuringSplit { get; private set; }

        /// <summary>
        /// Holds the message of the exception caught during the split. It stays null when nothing
        /// was thrown, even if ErrorDuringSplit is true because of the country check.
        /// </summary>
        public string ErrorDescription { get; private set; }
        
        /// <summary>
        /// Gets the format using SQL by country, using first value found.
        /// </summary>
        /// <param name="countryCode">The country code.</param>
        /// <returns></returns>
        public static string GetFormatByCountry(string countryCode)
        {
            // Reaches the format through the country's AddrFormat link in OCRY.
            string sql = @"SELECT T0.Format FROM OADF T0 JOIN OCRY T1 ON T1.AddrFormat = T0.Code WHERE T1.Code = '" + EscapeSql(countryCode) + @"'";
            string data = B1Recordset.GetStringValueFromSQL(sql);
            return data;
        }
      
        /// <summary>
        /// Gets the format using SQL by business partner card code.
        /// </summary>
        /// <param name="cardCode">The card code.</param>
        /// <returns></returns>
        public static string GetFormatByBusinessPartner(string cardCode)
        {
            // Goes from the partner's Country in OCRD to its format. The N prefix makes the card
            // code a Unicode literal, and a null cardCode throws on Replace.
            string sql = @"SELECT T0.Format FROM OADF T0 JOIN OCRY T1 ON T1.AddrFormat = T0.Code JOIN OCRD T2 ON T1.Code=T2.Country WHERE T2.CardCode = N'" + cardCode.Replace("'", "''") + @"'";
            string data = B1Recordset.GetStringValueFromSQL(sql);
            return data;
        }
      
        /// <summary>
        /// Gets the format using SQL by document entry.
        /// </summary>
        /// <param name="docEntry">The doc entry.</param>
        /// <param name="docType">Type of the doc.</param>
        /// <returns></returns>
        public static string GetFormatByDocument(int docEntry, BoObjectTypes docType)
        {
            // The document table comes from the object type, and the partner on that document
            // decides the format. docEntry is an int, so only digits reach the quoted literal.
            string docTableName = SBO.DI.B1BusinessObjects.Documents.GetTableNameFromDocumentType(docType);
            string sql = @"SELECT T0.Format FROM OADF T0 JOIN OCRY T1 ON T1.AddrFormat = T0.Code JOIN OCRD T2 ON T1.Code=T2.Country JOIN " + docTableName + @" T3 ON T3.CardCode = T2.CardCode WHERE T3.DocEntry = '" + docEntry + @"'";
            string data = B1Recordset.GetStringValueFromSQL(sql);
            return data;
        }
      
        /// <summary>
        /// Lower-cases the text, then capitalises the first letter of each space-separated word.
        /// Empty words are dropped, so runs of spaces collapse to one and leading or trailing
        /// spaces vanish. Example: '  nEW   york ' gives 'New York'. Only the ' ' character
        /// separates words, and null input throws.
        /// </summary>
        private static string ToFirstCase(string stringValue)
        {
            stringValue = stringValue.ToLowerInvariant();
            string[] stringWords = stringValue.Split(new[] { ' ' });
            stringValue = string.Empty;
            bool firstValue = true;

            foreach (string stringPart in stringWords.Where(stringPart => stringPart.Length > 0))
            {
                if (firstValue)
                {
                    stringValue = stringValue + stringPart.Substring(0, 1).ToUpperInvariant() + stringPart.Substring(1);
                    firstValue = false;
                }
                else
                {
                    stringValue = stringValue + " " + stringPart.Substring(0, 1).ToUpperInvariant() + stringPart.Substring(1);
                }
            }
            return stringValue;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal, so it's
        /// becomes it''s; null passes through unchanged.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
