/*
 * Builds a formatting profile for the running add-on, taking date and time formats from a .NET
 * culture chosen by the UI language and number formats from the company's decimal and separator
 * settings. GetCurrentUiCulture is the public entry point: it runs the two private helpers and
 * joins their results in a new SapCultureInfo on every call. The file also holds a client
 * configuration object with a font size and proxy settings, whose internal constructor sets the
 * defaults and whose font factor scales sizes relative to 10.
 */
using System;
using System.Globalization;
using SBO.QuariFen;
using SBO.Businesslogic;

namespace SBO.Enviroment
{
    /// <summary>
    /// Pairs a date/time format with a number format; the constructor is private, so instances come
    /// only from GetCurrentUiCulture.
    /// </summary>
    public class SapCultureInfo
    {
        private readonly DateTimeFormatInfo _dateTimeFormat;
        private readonly NumberFormatInfo _numberFormat;

        private SapCultureInfo(DateTimeFormatInfo dateTimeFormat, NumberFormatInfo numberFormat)
        {
            _dateTimeFormat = dateTimeFormat;
            _numberFormat = numberFormat;
        }

        public DateTimeFormatInfo DateTimeFormat
        {
            get {  return _dateTimeFormat;}
        }

        public NumberFormatInfo NumberFormat
        {
            get { return _numberFormat; }
        }

        /// <summary>
        /// Dates follow the UI language while numbers follow the company, so an English UI with a
        /// company decimal separator of "," gives en-US date patterns but "," as the decimal mark.
        /// </summary>
        public static SapCultureInfo GetCurrentUiCulture()
        {
            CultureInfo dotnetCultureInfo = GetBasicCultureInfo(Addon.CurrentRunningLanguage);
            NumberFormatInfo myNumberFormat = GetNumberFormat();

            return new SapCultureInfo(dotnetCultureInfo.DateTimeFormat, myNumberFormat);
        }

        /// <summary>
        /// A new NumberFormatInfo starts with invariant settings, and only the number decimal and
        /// group separators and the currency and percent digit counts are replaced from the company
        /// data; every other property, such as CurrencyDecimalSeparator, stays at its invariant
        /// value.
        /// </summary>
        private static NumberFormatInfo GetNumberFormat()
        {
            B1CompanyInfo company = B1CompanyInfo.GetCompanyInfo();

            var myNumberFormat = new NumberFormatInfo
                {
                    NumberDecimalSeparator = company.DecimalAndSeparators.DecimalSeperator,
                    NumberGroupSeparator = company.DecimalAndSeparators.ThousandsSeparator,
                    CurrencyDecimalDigits = company.DecimalAndSeparators.PricesAccuracy,
                    PercentDecimalDigits = company.DecimalAndSeparators.PercentAccuracy
                };

            return myNumberFormat;
        }

        /// <summary>
        /// Maps the SAP UI language to a specific culture name. Several languages share one
        /// culture: ln_English_Sg, ln_English_Gb and ln_English_Cy give en-GB, ln_Spanish and
        /// ln_Spanish_La give es-ES, and ln_Chinese and ln_TrdtnlChinese_Hk give zh-CN. Any
        /// language that is not listed falls to the default branch and gets en-US.
        /// </summary>
        private static CultureInfo GetBasicCultureInfo(SAPbouiCOM.BoLanguages language)
        {
            CultureInfo retVal;
            switch (language)
            {
                case SAPbouiCOM.BoLanguages.ln_Hebrew:
                    retVal = new CultureInfo("he-IL");
                    break;

                case SAPbouiCOM.BoLanguages.ln_Spanish_Ar:
                    retVal = new CultureInfo("es-AR");
                    break;

                case SAPbouiCOM.BoLanguages.ln_English:
                    retVal = new CultureInfo("en-US");
                    break;

                case SAPbouiCOM.BoLanguages.ln_Polish:
                    retVal = new CultureInfo("pl-PL");
                    break;

                case SAPbouiCOM.BoLanguages.ln_English_Sg:
                    retVal = new CultureInfo("en-GB");
                    break;

                case SAPbouiCOM.BoLanguages.ln_Spanish_Pa:
                    retVal = new CultureInfo("es-PA");
                    break;

                case SAPbouiCOM.BoLanguages.ln_English_Gb:
                    retVal = new CultureInfo("en-GB");
                    break;

                case SAPbouiCOM.BoLanguages.ln_German:
                    retVal = new CultureInfo("de-DE");
                    break;

                case SAPbouiCOM.BoLanguages.ln_Serbian:
                    retVal = new CultureInfo("sr-SP-Latn");
                    break;

                case SAPbouiCOM.BoLanguages.ln_Danish:
                    retVal = new CultureInfo("da-DK");
                    break;

                case SAPbouiCOM.BoLanguages.ln_Norwegian:
                    retVal = new CultureInfo("nb-NO");
                    break;

                case SAPbouiCOM.BoLanguages.ln_Italian:
                    retVal = new CultureInfo("it-IT");
                    break;

                case SAPbouiCOM.BoLanguages.ln_Hungarian:
                    retVal = new CultureInfo("hu-HU");
                    break;

                case SAPbouiCOM.BoLanguages.ln_Dutch:
                    retVal = new CultureInfo("nl-NL");
                    break;

                case SAPbouiCOM.BoLanguages.ln_Finnish:
                    retVal = new CultureInfo("fi-FI");
                    break;

                case SAPbouiCOM.BoLanguages.ln_Greek:
                    retVal = new CultureInfo("el-GR");
                    break;

                case SAPbouiCOM.BoLanguages.ln_Portuguese:
                    retVal = new CultureInfo("pt-PT");
                    break;

                case SAPbouiCOM.BoLanguages.ln_Swedish:
                    retVal = new CultureInfo("sv-SE");
                    break;

                case SAPbouiCOM.BoLanguages.ln_English_Cy:
                    retVal = new CultureInfo("en-GB");
                    break;

                case SAPbouiCOM.BoLanguages.ln_French:
                    retVal = new CultureInfo("fr-FR");
                    break;

                case SAPbouiCOM.BoLanguages.ln_Spanish:
                case SAPbouiCOM.BoLanguages.ln_Spanish_La:
                    retVal = new CultureInfo("es-ES");
                    break;

                case SAPbouiCOM.BoLanguages.ln_Russian:
                    retVal = new CultureInfo("ru-RU");
                    break;

                case SAPbouiCOM.BoLanguages.ln_Czech_Cz:
                    retVal = new CultureInfo("cs-CZ");
                    break;

                case SAPbouiCOM.BoLanguages.ln_Slovak_Sk:
                    retVal = new CultureInfo("sk-SK");
                    break;

                case SAPbouiCOM.BoLanguages.ln_Korean_Kr:
                    retVal = new CultureInfo("ko-KR");
                    break;

                case SAPbouiCOM.BoLanguages.ln_Portuguese_Br:
                    retVal = new CultureInfo("pt-BR");
                    break;

                case SAPbouiCOM.BoLanguages.ln_Japanese_Jp:
                    retVal = new CultureInfo("ja-JP");
                    break;

                case SAPbouiCOM.BoLanguages.ln_Turkish_Tr:
                    retVal = new CultureInfo("tr-TR");
                    break;

                case SAPbouiCOM.BoLanguages.ln_Chinese:
                case SAPbouiCOM.BoLanguages.ln_TrdtnlChinese_Hk:
                    retVal = new CultureInfo("zh-CN");
                    break;

                default:
                    retVal = new CultureInfo("en-US");
                    break;
            }

            return retVal;
        }
    }

    /// <summary>
    /// Holds the client's font size and proxy settings; the constructor is internal, so only this
    /// assembly can create instances.
    /// </summary>
    public class ClientConfigurationObject
    {
        public string ProxyAddress { get; set; }

        public bool UseProxy { get; set; }

        public int ProxyPort { get; set; }

        public int FontSize { get; set; }

        /// <summary>
        /// The font-size that is normal: 10
        /// </summary>
        public double FontSizeFactorFromFontSizeDefault
        {
            // Scales the font size against the normal size of 10, so a FontSize of 12 gives 1.2, 8
            // gives 0.8 and 0 gives 0.
            get { return (Convert.ToDouble(FontSize) / Convert.ToDouble(10)); }
        }

        /// <summary>
        /// Starts at the normal font size, so the factor is 1.0, with the proxy turned off, an
        /// empty address and port 0.
        /// </summary>
        internal ClientConfigurationObject()
        {
            FontSize = 10;
            UseProxy = DefaultUseProxy;
            ProxyAddress = DefaultProxyAddress;
            ProxyPort = DefaultProxyPort;
        }

        /// <summary>
        /// Produces one line for logging, for example "FontSize: 10 - Use proxy: False - Proxy
        /// address:  - Proxy port: 0"; the bool prints as "False" and the empty address leaves two
        /// spaces.
        /// </summary>
        public override string ToString()
        {
            return "FontSize: " + FontSize +
                   " - Use proxy: " + UseProxy +
                   " - Proxy address: " + ProxyAddress +
                   " - Proxy port: " + ProxyPort;
        }

        /// <summary>
        /// Defaults read only by the constructor; the setters can change each value afterward.
        /// </summary>
        private const bool DefaultUseProxy = false;
        private const string DefaultProxyAddress = "";
        private const int DefaultProxyPort = 0;

    }
}
