/*
 * Writes one delivery log record when a report is printed from an open form. The object id, the
 * document key and the number shown to users are read from the form, through the report keywords
 * and the form's data sources. The business partner is taken from the form and the event
 * parameters. Custom report configurations and configuration code 00000035 write no record.
 */
using System.Linq;
using B1Print.LRF;
using B1Print.Model;
using SBO.Businesslogic;
using SBO.DI;
using SBO.Enviroment;
using SBO.ID;
using SBO.Logging;
using SBO.UI;

namespace B1Print.Control.UI
{
    public static class UiDeliveryLogController
    {
        /// <summary>
        /// In default _report events_ a delivery log entry is created.
        /// When adding a printing with an external service this is printing is also a 'default' printing.
        /// A new entry will be added with this function
        /// </summary>
        public static void AddDeliveryLogEntry(ReportActionType reportActionType, string notes, B1Form eventForm, EventParameters eventParameters)
        {
            // 00000035 is the configuration type that the mass-delivery mapping uses for internal
            // printing.
            if (eventParameters.ReportConfiguration.Type.IsCustom || eventParameters.ReportConfiguration.Type.Code == "00000035")
            {
                return; // Skip when printing a Custom or Internal Report
            }

            var objectId = GetObjectIdFromFormAndTable(eventForm);
            var entry = GetEntryFromFormAndExternalPrintdata(eventForm);
            var id = GetIdFromFormAndExternalPrintdata(eventForm);

            var bp = UiBusinessPartnerMapper.GetBpModel(eventForm, eventParameters);
            
            // The record is stamped with today's date, the current time and the internal key of
            // the signed-in user. It stores the object id, the document key, the number, the notes
            // and the partner code.
            var overwriteDeliveryLogEntry = new DeliveryLogEntry(null, null, System.DateTime.Today, new B1Time(System.DateTime.Now), UserInformation.CurrentUser.InternalKey, reportActionType, objectId, entry, id, notes, bp.BpCode);
            B1UserTable.AddRecord(overwriteDeliveryLogEntry, true, true);
        }

        private static string GetEntryFromFormAndExternalPrintdata(B1Form eventForm)
        {
            // The document key comes from the report keywords resolved for this form.
            return B1CrystalReportKeywords.GetCrystalReportDocKey(eventForm).ToString();
        }

        private static string GetIdFromFormAndExternalPrintdata(B1Form eventForm)
        {
            return GetDocNumFromEventForm(eventForm).ToString();
        }

        /// <summary>
        /// Reads the number from the form's header data source. Depending on the form this is an
        /// integer or a string, so the result is typed as object and turned into text by the
        /// caller. Form types that are not listed return null.
        /// </summary>
        private static object GetDocNumFromEventForm(B1Form eventForm)
        {
            var formType = eventForm.TypeEx;

            if (FormType.IsSalesOrPurchaseDocument(formType))
            {
                var table = Table.GetFromFormType(formType);

                if (table == null)
                {
                    throw new System.Exception("Error getting tablename from method GetTableNameFromFormType (Formtype " + formType + " is not yet implemented)");
                }

                // Sales and purchase documents all keep the number in DocNum, so only the table
                // name differs.
                return eventForm.DBDatasources[table].GetValueAsInteger("DocNum"); ;
            }

            switch (formType)
            {
                // Incomming / Kvittering
                case "170":
                    return eventForm.DBDatasources["ORCT"].GetValueAsInteger("DocNum");
                // Outgoing / Udbetaling
                case "426":
                    return eventForm.DBDatasources["OVPM"].GetValueAsInteger("DocNum");
                // Kladde
                case "392":
                case "390":
                    return eventForm.DBDatasources["OJDT"].GetValueAsInteger("DocNum");
                // Mitarbeiter
                case "60100":
                    return eventForm.DBDatasources["OHEM"].GetValueAsInteger("empID");
                // Artikel
                case "150":
                    return eventForm.DBDatasources["OITM"].GetValueAsString("ItemCode");
                // Lagerversand
                case "940":
                    return eventForm.DBDatasources["OWTR"].GetValueAsInteger("DocNum");
                // Listen
                case "85":
                // Both form types read AbsEntry from the same OPKL data source.
                case "60020":
                    return eventForm.DBDatasources["OPKL"].GetValueAsInteger("AbsEntry");
                // Indforsel
                case "65201":
                    return eventForm.DBDatasources["OFCT"].GetValueAsInteger("Code");
                // OITT
                case "672":
                    return eventForm.DBDatasources["OITT"].GetValueAsString("Code");
                // Goods issue
                case "65213":
                case "720":
                    return eventForm.DBDatasources["OIGE"].GetValueAsInteger("DocNum");
                // Production order
                case "65211":
                    return eventForm.DBDatasources["OWOR"].GetValueAsInteger("DocNum");
                // Goods receipt
                case "721":
                case "65214":
                    return eventForm.DBDatasources["OIGN"].GetValueAsInteger("DocNum");
                // Production posting
                case "992":
                    return eventForm.DBDatasources["OIPF"].GetValueAsInteger("DocNum");
                // OOPR
                case "320":
                    return eventForm.DBDatasources["OOPR"].GetValueAsInteger("OpprId");
                // OINS
                case "60150":
                    return eventForm.DBDatasources["OINS"].GetValueAsInteger("insID");
                // OSCL
                case "60110":
                    return eventForm.DBDatasources["OSCL"].GetValueAsInteger("callID");
                // OCTR
                case "60126":
                    return eventForm.DBDatasources["OCTR"].GetValueAsInteger("ContractID");
                // OSLT Service equipment
                case "60120":
                    return eventForm.DBDatasources["OSLT"].GetValueAsInteger("SltCode");
                // OCRD
                case "134":
                    return eventForm.DBDatasources["OCRD"].GetValueAsString("CardCode");
                // Activites
                case "651":
                    return eventForm.DBDatasources["OCLG"].GetValueAsInteger("ClgCode");
                default:
                    return null;
            }
        }

        private static string GetObjectIdFromFormAndTable(B1Form eventForm)
        {
            // Throws rather than writing a log record that has no object id.
            var objId = B1CrystalReportKeywords.GetCrystalReportObjectId(eventForm.TypeEx);

            if (objId == null)
            {
                throw new System.Exception(string.Format("Could not get ObjectId from {0} (GetObjectIdFromFormAndTable)", eventForm));
            }

            return objId.ToString();
        }
    }
}
