/*
 * Fills the user field U_BOY_EXCODE on currency records that have neither that field nor an ISO
 * code, deriving the value from each currency's own code. Matching codes are read through
 * DataLayer, and a few symbols and legacy codes are mapped according to the company's
 * localization. Each currency is then loaded by its original code and updated. The reader is
 * closed in finally even if a lookup or update throws.
 */
namespace ExchangeRates.Control {
    using Elderix.ExchangeRates;
    using SBO;
    using SBO.DataAccess;
    using SBO.Enviroment;
    using SBO.UI;
    using System;
    using System.Collections.Generic;
    using SAPbobsCOM;
    using SBO.DI;

    public static class CurrencyExtensionController {
        public static void CopyCurrencyCodeToB1UpExCode() {
            // Only rows where both U_BOY_EXCODE and ISOCurrCod are NULL or empty are selected, so
            // rows that were already filled are skipped on a rerun.
            var query = string.Format("SELECT CurrCode FROM {0} WHERE ISNULL(U_{1},'') = '' AND ISNULL(ISOCurrCod,'') = ''", "OCRN", "BOY_EXCODE");
            IEnumerable<IDataLayerReaderRow> records;
            var manager = DataLayer.GetRecords(query);
            try {
                records = manager.Rows;
                foreach (var record in records) {
                    var b1Bob = new B1BOB();

                    var permission = b1Bob.GetSystemPermission(UserInformation.CurrentUser.Username, "25");
                    // Without full permission the loop stops at the first row, and every remaining
                    // currency is left unchanged.
                    if (permission != BoPermission.boper_Full) break;
                    
                    var code = record.GetValueAsString("CurrCode");
                    // The original code is kept because the record must be fetched by its stored
                    // key, not by the mapped value.
                    var initalValue = code;
                    // The same symbol can map differently by localization; for example, "$"
                    // becomes USD under US, IL and RU but CAD under CA, and stays "$" elsewhere.
                    switch (SBO.UI.Connection.SboApplication.Company.Localization) {
                        case "US":
                            if (code == "$") {
                                code = "USD";
                            }
                            break;
                        case "CA":
                            if (code == "$") {
                                code = "CAD";
                            }
                            break;
                        case "IL":
                            if (code == "$") {
                                code = "USD";
                            }
                            if (code == "₪") {
                                code = "NIS";
                            }
                            break;
                        case "MX":
                            if (code == "MXP") {
                                code = "MXN";
                            }
                            break;
                        case "RU":
                            if (code == "руб") {
                                code = "RUB";
                                // Each break leaves the switch once one RU symbol matches, so the
                                // later checks in this case are skipped.
                                break;
                            }                    
                            if (code == "Ft") {
                                code = "HUF";
                                break;
                            }

                            if (code == "$") {
                                code = "USD";
                            }
                            break;
                    }

                    // These two mappings run after the switch, so they apply under every
                    // localization.
                    if (code == "CAN") code = "CAD";
                    if (code == "€") code = "EUR";

                    // Unmapped codes are stored as they are.
                    var currency = B1BusinessObjects.Currencies.GetByKey(initalValue);
                    // If no currency object comes back, the row is skipped without an update.
                    if (currency != null) {
                        currency.UserFields.Fields.Item("U_BOY_EXCODE").Value = code;
                        currency.Update();
                    }
                }
            } finally {
                manager.Close();
            }
        }
    }
}
