/*
 * Reads and writes one settings row, keyed by Code "Setup", in the BOY_ACCT_CONFIG user table, and
 * maps its columns to and from a Config object. GetConfig serves a static cached copy and reads
 * the table only while the cache is empty. GetFromDatabase creates the row when it is missing, so
 * a first read on an empty table still succeeds. UpdateConfig writes the editable fields back and,
 * only after a successful Update, reloads the cache so later GetConfig calls see the saved values.
 * Update outcomes are shown as status bar messages rather than returned; only a failed read
 * throws.
 */
using System;
using AccountBalance.Model;
using SBO;
using SBO.DI;
using SBO.UI;

namespace AccountBalance.Control
{
    public static class ConfigurationController
    {
        #region Constants
        /// <summary>
        /// Both the read and the update look up the row by this code, so changing it hides the
        /// existing row and makes the next read insert a fresh default row.
        /// </summary>
        private const string ConfigCode = "Setup";
        #endregion

        #region Cache
        //We cache this because multiple windows can use it, and it is fairly static.
        //notice, the cached version is only updated if the code on this same instance of the DI executes the update.
        private static Config _cachedConfig;
        
        #endregion

        #region Public methods
        /// <summary>
        /// The first call reads the database and every later call returns the same instance, so
        /// changes made to the row elsewhere are not seen until UpdateConfig runs here.
        /// </summary>
        public static Config GetConfig()
        {
            return _cachedConfig ?? (_cachedConfig = GetFromDatabase());
        }
     
        /// <summary>
        /// Called only by UpdateConfig after a successful Update. It reads the row back instead of
        /// storing the caller's object, so the cache and the caller's instance are separate objects
        /// afterwards.
        /// </summary>
        private static void RefreshCache()
        {
            _cachedConfig = GetFromDatabase();
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Returns a new Config built from the "Setup" row. If the first lookup fails, it inserts
        /// an empty row and looks it up again; only when that second lookup also fails does it
        /// throw, which covers a failed insert whose result CreateDefaultConfig never checks.
        /// </summary>
        private static Config GetFromDatabase()
        {
            var ut = new B1UserTable("BOY_ACCT_CONFIG");
            if (!ut.GetByKey(ConfigCode))
            {
                //create the empty row first
                CreateDefaultConfig(ut);
                if (!ut.GetByKey(ConfigCode))
                {
                    throw new ApplicationException("Error reading account balance config. Make sure a record with Code='Setup is present'");
                }
            }
            // The Config constructor takes the values by position: 32 bools, then 11 strings, 13
            // integers, 4 strings and 2 dates, 62 columns in all. Swapping two arguments of the
            // same type still compiles but silently mixes up settings, so this order must follow
            // the constructor's parameter order exactly.
            var config =  new Config(ut["U_BOY_TTFT"].ValueAsBool,ut["U_BOY_ADRB"].ValueAsBool,ut["U_BOY_ADRI"].ValueAsBool,ut["U_BOY_FFBB"].ValueAsBool,ut["U_BOY_FFBI"].ValueAsBool,ut["U_BOY_GAB"].ValueAsBool,ut["U_BOY_GAI"].ValueAsBool,ut["U_BOY_GBB"].ValueAsBool,ut["U_BOY_GBI"].ValueAsBool,ut["U_BOY_GFNB"].ValueAsBool,ut["U_BOY_GFNI"].ValueAsBool,ut["U_BOY_GKNB"].ValueAsBool,ut["U_BOY_GKNI"].ValueAsBool,ut["U_BOY_HIB"].ValueAsBool,ut["U_BOY_HII"].ValueAsBool,ut["U_BOY_PAYI"].ValueAsBool,ut["U_BOY_LHB"].ValueAsBool,ut["U_BOY_LHI"].ValueAsBool,ut["U_BOY_LINB"].ValueAsBool,ut["U_BOY_LINI"].ValueAsBool,ut["U_BOY_OFIK"].ValueAsBool,ut["U_BOY_OVSB"].ValueAsBool,ut["U_BOY_OVSI"].ValueAsBool,ut["U_BOY_TXB"].ValueAsBool,ut["U_BOY_TXI"].ValueAsBool,ut["U_BOY_BAOP"].ValueAsBool,ut["U_BOY_VBOF"].ValueAsBool,ut["U_BOY_FADR"].ValueAsBool,ut["U_BOY_FIRS"].ValueAsBool,ut["U_BOY_VIFB"].ValueAsBool,ut["U_BOY_VKAT"].ValueAsBool,ut["U_BOY_OVES"].ValueAsBool,ut["U_BOY_ADRT"].ValueAsString,ut["U_BOY_FFBT"].ValueAsString,ut["U_BOY_GAT"].ValueAsString,ut["U_BOY_GBT"].ValueAsString,ut["U_BOY_GFNT"].ValueAsString,ut["U_BOY_GKNT"].ValueAsString,ut["U_BOY_HIT"].ValueAsString,ut["U_BOY_LINT"].ValueAsString,ut["U_BOY_LHT"].ValueAsString,ut["U_BOY_OVST"].ValueAsString,ut["U_BOY_TXT"].ValueAsString,ut["U_BOY_ADRS"].ValueAsInteger,ut["U_BOY_ALFT"].ValueAsInteger,ut["U_BOY_ANTA"].ValueAsInteger,ut["U_BOY_FFBS"].ValueAsInteger,ut["U_BOY_GAS"].ValueAsInteger,ut["U_BOY_GBS"].ValueAsInteger,ut["U_BOY_GFNS"].ValueAsInteger,ut["U_BOY_GKNS"].ValueAsInteger,ut["U_BOY_HIS"].ValueAsInteger,ut["U_BOY_LHS"].ValueAsInteger,ut["U_BOY_LINS"].ValueAsInteger,ut["U_BOY_OVSS"].ValueAsInteger,ut["U_BOY_TXST"].ValueAsInteger,ut["U_BOY_FP"].ValueAsString,ut["U_BOY_FDA1"].ValueAsString,ut["U_BOY_FDA2"].ValueAsString,ut["U_BOY_TEKS"].ValueAsString,ut["U_BOY_DAT1"].ValueAsDateTime,ut["U_BOY_DAT2"].ValueAsDateTime);
            // Forces a full garbage collection before returning. CreateDefaultConfig makes the
            // same call after its Add.
            GC.Collect();
            return config;
        }

        /// <summary>
        /// Sets only Code and Name before adding, so every U_ column of the new row keeps whatever
        /// value a newly added row gets.
        /// </summary>
        private static void CreateDefaultConfig(B1UserTable ut)
        {
            ut.Code = ConfigCode;
            ut.Name = "Account Config";
            ut.Add();
            GC.Collect();
        }
        /// <summary>
        /// Copies the same 62 columns that GetFromDatabase reads from config into the existing row.
        /// It never creates the row: if the row is absent, it only reports an error and leaves the
        /// cache untouched.
        /// </summary>
        public static void UpdateConfig(Config config)
        {
            var ut = new B1UserTable("BOY_ACCT_CONFIG");
            // The row normally exists because an earlier GetConfig call created it. Without that
            // call, a first save on an empty table ends in the error branch.
            if (ut.GetByKey(ConfigCode))
            {
                ut["U_BOY_FP"].ValueAsString = config.KundeLeverandør;
                ut["U_BOY_FDA1"].ValueAsString = config.RdoDatoFra;
                ut["U_BOY_FDA2"].ValueAsString = config.RdoDatoTil;
                ut["U_BOY_DAT1"].ValueAsDateTime = config.EdiFastDatoFra;
                ut["U_BOY_DAT2"].ValueAsDateTime = config.EdiFastDatoTil;
                ut["U_BOY_ANTA"].ValueAsInteger = config.EdiAntalLinierPrSide;
                ut["U_BOY_ALFT"].ValueAsInteger = config.EdiAntalLinierFraTop;
                ut["U_BOY_TTFT"].ValueAsBool = config.ChkAddToInvoiceTable;
                ut["U_BOY_OFIK"].ValueAsBool = config.ChkOnlyFikNumber;
                ut["U_BOY_VKAT"].ValueAsBool = config.ChkVisKunÅbneTransaktioner;
                ut["U_BOY_PAYI"].ValueAsBool = config.ChkIndbetalingskort;
                ut["U_BOY_VBOF"].ValueAsBool = config.ChkVisBeløbOgForfaldsdato;
                ut["U_BOY_ADRS"].ValueAsInteger = config.EdiAdresseStr;
                ut["U_BOY_OVSS"].ValueAsInteger = config.EdiOverskriftStr;
                ut["U_BOY_HIS"].ValueAsInteger = config.EdiHeaderInfoStr;
                ut["U_BOY_LHS"].ValueAsInteger = config.EdiLinieHeaderStr;
                ut["U_BOY_LINS"].ValueAsInteger = config.EdiLinierStr;
                ut["U_BOY_FFBS"].ValueAsInteger = config.EdiForfaldsbeløbStr;
                ut["U_BOY_GKNS"].ValueAsInteger = config.EdiGiroKreditoNrStr;
                ut["U_BOY_GAS"].ValueAsInteger = config.EdiGiroAdresserStr;
                ut["U_BOY_GBS"].ValueAsInteger = config.EdiGiroBeløbStr;
                ut["U_BOY_GFNS"].ValueAsInteger = config.EdiGiroFikNrStr;
                ut["U_BOY_TXST"].ValueAsInteger = config.EdiTekstStr;
                ut["U_BOY_TEKS"].ValueAsString = config.Tekst;
                ut["U_BOY_ADRT"].ValueAsString = config.CmbAdresse;
                ut["U_BOY_OVST"].ValueAsString = config.CmbOverskrift;
                ut["U_BOY_HIT"].ValueAsString = config.CmbHeaderInfo;
                ut["U_BOY_LHT"].ValueAsString = config.CmbLinieHeader;
                ut["U_BOY_LINT"].ValueAsString = config.CmbLiner;
                ut["U_BOY_FFBT"].ValueAsString = config.CmbForfaldsbeløb;
                ut["U_BOY_GKNT"].ValueAsString = config.CmbGiroKreditoNr;
                ut["U_BOY_GAT"].ValueAsString = config.CmbGiroAdresser;
                ut["U_BOY_GBT"].ValueAsString = config.CmbGiroBeløb;
                ut["U_BOY_GFNT"].ValueAsString = config.CmbGiroFikNr;
                ut["U_BOY_TXT"].ValueAsString = config.CmbTekst;
                ut["U_BOY_ADRB"].ValueAsBool = config.ChkAdresseFed;
                ut["U_BOY_OVSB"].ValueAsBool = config.ChkOverskriftFed;
                ut["U_BOY_HIB"].ValueAsBool = config.ChkHeaderInfoFed;
                ut["U_BOY_LHB"].ValueAsBool = config.ChkLinieHeaderFed;
                ut["U_BOY_LINB"].ValueAsBool = config.ChkLinierFed;
                ut["U_BOY_FFBB"].ValueAsBool = config.ChkForfaldsbeløbFed;
                ut["U_BOY_GKNB"].ValueAsBool = config.ChkGiroKreditorNrFed;
                ut["U_BOY_GAB"].ValueAsBool = config.ChkGiroAdresserFed;
                ut["U_BOY_GBB"].ValueAsBool = config.ChkGiroBeløbFed;
                ut["U_BOY_GFNB"].ValueAsBool = config.ChkGiroFikNrFed;
                ut["U_BOY_TXB"].ValueAsBool = config.ChkTekstFed;
                ut["U_BOY_ADRI"].ValueAsBool = config.ChkAdresseKursiv;
                ut["U_BOY_OVSI"].ValueAsBool = config.ChkOverskriftKursiv;
                ut["U_BOY_HII"].ValueAsBool = config.ChkHeaderInfoKursiv;
                ut["U_BOY_LHI"].ValueAsBool = config.ChkLinieHeaderKursiv;
                ut["U_BOY_LINI"].ValueAsBool = config.ChkLinierKursiv;
                ut["U_BOY_FFBI"].ValueAsBool = config.ChkForfaldsbeløbKursiv;
                ut["U_BOY_GKNI"].ValueAsBool = config.ChkGiroKreditorNrKursiv;
                ut["U_BOY_GAI"].ValueAsBool = config.ChkGiroAdresserKursiv;
                ut["U_BOY_GBI"].ValueAsBool = config.ChkGiroBeløbKursiv;
                ut["U_BOY_GFNI"].ValueAsBool = config.ChkGiroFikNrKursiv;
                ut["U_BOY_TXI"].ValueAsBool = config.ChkTekstKursiv;
                ut["U_BOY_OVES"].ValueAsBool = config.ChkVisOverskrift;
                ut["U_BOY_VIFB"].ValueAsBool = config.ChkVisIkkeForfalsbeløb;
                ut["U_BOY_FIRS"].ValueAsBool = config.ChkVisGiroAdresser;
                ut["U_BOY_BAOP"].ValueAsBool = config.ChkVisBankOplysninger;
                ut["U_BOY_FADR"].ValueAsBool = config.ChkVisFirmaAdresse;

                // On failure the cache keeps the previously loaded values, while the caller's
                // config object still holds the unsaved edits, so the two can differ until a later
                // update succeeds.
                if (ut.Update())
                {
                    RefreshCache();
                    Notification.StatusbarSuccess("Update complete");
                }
                else
                {
                    Notification.StatusbarError("Error updating table");
                }
            }
            else
            {
                Notification.StatusbarError("Error updating table");
            }
        }
        #endregion
    }
}
