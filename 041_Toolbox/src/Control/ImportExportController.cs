/*
 * Copies the add-on's configuration between the @BOY_TOOLBOX_CONFIG database datasource of an SBO
 * UI form and an XML file, in either direction. Both directions go through one private Data holder
 * of sixty string settings. ExportToXml fills the holder from the form with GetFormData and then
 * writes it to a file with SetXmlData. ImportFromXml fills it from a file with GetXmlData and then
 * pushes it into the form with SetFormData. Each reader resets the holder first, so a setting
 * missing from the source ends up empty rather than keeping an earlier value. Every setting is
 * named three times: as a U_BOY_ column, a Data field and an XmlStructure element.
 */
#region References

using System;
using System.Text;
using System.Xml;
using SBO.UI;
using SBO.UI.FormItems;

#endregion

namespace Toolbox.Control
{
    /// <summary>
    /// Keeps a single Data instance for its whole life, and both directions stage their values in
    /// it. Calls on one instance must therefore not overlap, or one call's values would be mixed
    /// into the other's output.
    /// </summary>
    internal class ImportExportController
    {
        #region Private Data Members

        /// <summary>
        /// The staging buffer for every export and import. It is created once and cleared with
        /// Reset on each read, never replaced.
        /// </summary>
        private readonly Data _data;

        #endregion

        #region Constructors and Destructors

        public ImportExportController()
        {
            // Data's constructor already clears every field, so the holder starts with sixty empty
            // strings rather than nulls. The controller can then run any number of exports and
            // imports, and each one starts from a reset.
            _data = new Data();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reads the config datasource into the holder, one U_BOY_ column per setting. The column
        /// names must match those in SetFormData exactly, or an export followed by an import would
        /// move a value into a different column.
        /// </summary>
        private void GetFormData(B1Form eventForm)
        {
            // Clears values left by an earlier ImportFromXml on this instance before the columns
            // are read.
            _data.Reset();

            // The datasource is looked up by table name. The form passed in must have
            // @BOY_TOOLBOX_CONFIG bound, because every column below is read through this one
            // object, and a failed lookup is not caught here.
            B1DBDatasource dbds = eventForm.DBDatasources["@BOY_TOOLBOX_CONFIG"];

            // Each line pairs a holder field with its column, and SetFormData holds the mirrored
            // pair. For example, BankPaymentMeansIn is read from U_BOY_BETM here and written back
            // to U_BOY_BETM there.
            _data.BankPaymentMeansIn = dbds.GetValueAsString("U_BOY_BETM");
            _data.BankPaymentMeansInTransferSum = dbds.GetValueAsString("U_BOY_ATSI");
            _data.BankPaymentMeansInType = dbds.GetValueAsString("U_BOY_BTAB");
            _data.BankPaymentMeansOut = dbds.GetValueAsString("U_BOY_UBET");
            _data.BankPaymentMeansOutTransferSum = dbds.GetValueAsString("U_BOY_ATSO");
            _data.BankPaymentMeansOutType = dbds.GetValueAsString("U_BOY_UTAB");
            _data.BankStartInName = dbds.GetValueAsString("U_BOY_SINK");
            _data.BpAddressCopySystem = dbds.GetValueAsString("U_BOY_AD");
            _data.BpAutomaticNumbers = dbds.GetValueAsString("U_BOY_AFP");
            _data.BpAutoZipCodes = dbds.GetValueAsString("U_BOY_ZIP");
            _data.BpEmailButton = dbds.GetValueAsString("U_BOY_EMB");
            _data.BpFederalTaxIdCheck = dbds.GetValueAsString("U_BOY_VFC");
            _data.BpFlags = dbds.GetValueAsString("U_BOY_BPFL");
            _data.BpGoToNew = dbds.GetValueAsString("U_BOY_GTF");
            _data.BpGoToNewCtrl = dbds.GetValueAsString("U_BOY_GTFC");
            _data.BpHideFromList = dbds.GetValueAsString("U_BOY_HIDB");
            _data.ShowOnlyCurrentUserBPs = dbds.GetValueAsString("U_BOY_SOBP");
            _data.BpPassword = dbds.GetValueAsString("U_BOY_PW");
            _data.BpPasswordButton = dbds.GetValueAsString("U_BOY_PWB");
            _data.BpPasswordLenght = dbds.GetValueAsString("U_BOY_PWL");
            _data.BpStartInName = dbds.GetValueAsString("U_BOY_SINB");
            _data.BpUpdatePaymentTerms = dbds.GetValueAsString("U_BOY_UPT");
            _data.BpWebsite = dbds.GetValueAsString("U_BOY_WEB");
            _data.BpWebsiteButton = dbds.GetValueAsString("U_BOY_WEBB");
            _data.DocsEnterLastLine = dbds.GetValueAsString("U_BOY_ENT");
            _data.DocsFlags = dbds.GetValueAsString("U_BOY_DOFL");
            _data.DocsGoToNewSales = dbds.GetValueAsString("U_BOY_GTNS");
            _data.DocsGoToNewPurchase = dbds.GetValueAsString("U_BOY_GTNP");
            _data.DocsJournalRemark = dbds.GetValueAsString("U_BOY_JR");
            _data.DocsJournalRemarkTemplate = dbds.GetValueAsString("U_BOY_JRS");
            _data.DocsLineSearch = dbds.GetValueAsString("U_BOY_LINE");
            _data.DocsOpenItemsUpdate = dbds.GetValueAsString("U_BOY_OPEN");
            _data.DocsStartInName = dbds.GetValueAsString("U_BOY_SIND");
            // AdvancedEditor sits among the finance settings here but is written last in the XML
            // file. Order does not matter on either side, because the file is read by element
            // name.
            _data.AdvancedEditor = dbds.GetValueAsString("U_BOY_UAE");
            _data.FinanceChartOfAccountPrint = dbds.GetValueAsString("U_BOY_COAP");
            _data.FinanceEnterLastLine = dbds.GetValueAsString("U_BOY_ENTJ");
            _data.HrGoToNew = dbds.GetValueAsString("U_BOY_GTE");
            _data.HrGoToNewCtrl = dbds.GetValueAsString("U_BOY_GTEC");
            _data.HrHideFromList = dbds.GetValueAsString("U_BOY_HIDE");
            _data.ItemAutomaticNumbers = dbds.GetValueAsString("U_BOY_AART");
            _data.ItemGoToNew = dbds.GetValueAsString("U_BOY_GTA");
            _data.ItemGoToNewCtrl = dbds.GetValueAsString("U_BOY_GTAC");
            _data.ItemHideFromList = dbds.GetValueAsString("U_BOY_HIDI");
            _data.ItemStartInDescription = dbds.GetValueAsString("U_BOY_SIDI");
            _data.ItemTransferItemDimensions = dbds.GetValueAsString("U_BOY_STP");
            _data.UsabilityFormSettings = dbds.GetValueAsString("U_BOY_DFF");
            _data.UsabilityMainMenu = dbds.GetValueAsString("U_BOY_DMF");
            // U_BOY_GTNSS and U_BOY_GTNS differ only by a trailing letter and feed different
            // fields. The same holds for U_BOY_GTNPS and U_BOY_GTNP, so edit these pairs with
            // care.
            _data.GotoNewSalesFormTypes = dbds.GetValueAsString("U_BOY_GTNSS");
            _data.GotoNewPurchaseFormTypes = dbds.GetValueAsString("U_BOY_GTNPS");
            _data.MandatoryContactPerson = dbds.GetValueAsString("U_BOY_UMCP");
            _data.MandatoryContactPersonType = dbds.GetValueAsString("U_BOY_MCPT");
            _data.MandatoryBillTo = dbds.GetValueAsString("U_BOY_UMBT");
            _data.MandatoryBillToType = dbds.GetValueAsString("U_BOY_MBTT");
            _data.MandatoryShipTo = dbds.GetValueAsString("U_BOY_UMST");
            _data.MandatoryShipToType = dbds.GetValueAsString("U_BOY_MBST");
            _data.UseOpenCloseRemarks = dbds.GetValueAsString("U_BOY_UOCR");
            // The four SQL settings are copied as opaque text. Nothing in this controller checks
            // or runs them.
            _data.CustomerSql = dbds.GetValueAsString("U_BOY_SBPC");
            _data.LeadSql = dbds.GetValueAsString("U_BOY_SBPL");
            _data.SupplierSql = dbds.GetValueAsString("U_BOY_SBPS");
            _data.ItemSql = dbds.GetValueAsString("U_BOY_SIM");
        }

        /// <summary>
        /// Writes every holder value into the config datasource and then calls Update on the form.
        /// It does not reset the holder and relies on a preceding GetXmlData to fill it. A setting
        /// with no element in the imported file is therefore written as an empty string and blanks
        /// that column.
        /// </summary>
        private void SetFormData(B1Form eventForm)
        {
            // Any failure in the lookup, in a SetValue call or in Update is caught below and
            // rethrown as a plain Exception. Only the inner message is carried over.
            try
            {
                // Looked up inside the try, so a missing datasource is reported through the same
                // wrapped message as a failed write.
                B1DBDatasource dbds = eventForm.DBDatasources["@BOY_TOOLBOX_CONFIG"];

                // Column names here must match GetFormData one for one, so that an exported value
                // lands back in the column it came from.
                dbds.SetValue("U_BOY_BETM", _data.BankPaymentMeansIn);
                dbds.SetValue("U_BOY_ATSI", _data.BankPaymentMeansInTransferSum);
                dbds.SetValue("U_BOY_BTAB", _data.BankPaymentMeansInType);
                dbds.SetValue("U_BOY_UBET", _data.BankPaymentMeansOut);
                dbds.SetValue("U_BOY_ATSO", _data.BankPaymentMeansOutTransferSum);
                dbds.SetValue("U_BOY_UTAB", _data.BankPaymentMeansOutType);
                dbds.SetValue("U_BOY_SINK", _data.BankStartInName);
                dbds.SetValue("U_BOY_AD", _data.BpAddressCopySystem);
                dbds.SetValue("U_BOY_AFP", _data.BpAutomaticNumbers);
                dbds.SetValue("U_BOY_ZIP", _data.BpAutoZipCodes);
                dbds.SetValue("U_BOY_EMB", _data.BpEmailButton);
                dbds.SetValue("U_BOY_VFC", _data.BpFederalTaxIdCheck);
                dbds.SetValue("U_BOY_BPFL", _data.BpFlags);
                dbds.SetValue("U_BOY_GTF", _data.BpGoToNew);
                dbds.SetValue("U_BOY_GTFC", _data.BpGoToNewCtrl);
                dbds.SetValue("U_BOY_HIDB", _data.BpHideFromList);
                dbds.SetValue("U_BOY_SOBP", _data.ShowOnlyCurrentUserBPs);
                dbds.SetValue("U_BOY_PW", _data.BpPassword);
                dbds.SetValue("U_BOY_PWB", _data.BpPasswordButton);
                dbds.SetValue("U_BOY_PWL", _data.BpPasswordLenght);
                dbds.SetValue("U_BOY_SINB", _data.BpStartInName);
                dbds.SetValue("U_BOY_UPT", _data.BpUpdatePaymentTerms);
                dbds.SetValue("U_BOY_WEB", _data.BpWebsite);
                dbds.SetValue("U_BOY_WEBB", _data.BpWebsiteButton);
                dbds.SetValue("U_BOY_ENT", _data.DocsEnterLastLine);
                dbds.SetValue("U_BOY_DOFL", _data.DocsFlags);
                dbds.SetValue("U_BOY_GTNS", _data.DocsGoToNewSales);
                dbds.SetValue("U_BOY_GTNP", _data.DocsGoToNewPurchase);
                dbds.SetValue("U_BOY_JR", _data.DocsJournalRemark);
                dbds.SetValue("U_BOY_JRS", _data.DocsJournalRemarkTemplate);
                dbds.SetValue("U_BOY_LINE", _data.DocsLineSearch);
                dbds.SetValue("U_BOY_OPEN", _data.DocsOpenItemsUpdate);
                dbds.SetValue("U_BOY_SIND", _data.DocsStartInName);
                dbds.SetValue("U_BOY_COAP", _data.FinanceChartOfAccountPrint);
                dbds.SetValue("U_BOY_ENTJ", _data.FinanceEnterLastLine);
                dbds.SetValue("U_BOY_UAE", _data.AdvancedEditor);
                dbds.SetValue("U_BOY_GTE", _data.HrGoToNew);
                dbds.SetValue("U_BOY_GTEC", _data.HrGoToNewCtrl);
                dbds.SetValue("U_BOY_HIDE", _data.HrHideFromList);
                dbds.SetValue("U_BOY_AART", _data.ItemAutomaticNumbers);
                dbds.SetValue("U_BOY_GTA", _data.ItemGoToNew);
                dbds.SetValue("U_BOY_GTAC", _data.ItemGoToNewCtrl);
                dbds.SetValue("U_BOY_HIDI", _data.ItemHideFromList);
                dbds.SetValue("U_BOY_SIDI", _data.ItemStartInDescription);
                dbds.SetValue("U_BOY_STP", _data.ItemTransferItemDimensions);
                dbds.SetValue("U_BOY_DFF", _data.UsabilityFormSettings);
                dbds.SetValue("U_BOY_DMF", _data.UsabilityMainMenu);
                dbds.SetValue("U_BOY_GTNSS", _data.GotoNewSalesFormTypes);
                dbds.SetValue("U_BOY_GTNPS", _data.GotoNewPurchaseFormTypes);
                dbds.SetValue("U_BOY_UMCP", _data.MandatoryContactPerson);
                dbds.SetValue("U_BOY_MCPT", _data.MandatoryContactPersonType);
                dbds.SetValue("U_BOY_UMBT", _data.MandatoryBillTo);
                dbds.SetValue("U_BOY_MBTT", _data.MandatoryBillToType);
                dbds.SetValue("U_BOY_UMST", _data.MandatoryShipTo);
                dbds.SetValue("U_BOY_MBST", _data.MandatoryShipToType);
                dbds.SetValue("U_BOY_UOCR", _data.UseOpenCloseRemarks);
                // LeadSql is set before CustomerSql here, the reverse of GetFormData. Each column
                // is still paired with its own field.
                dbds.SetValue("U_BOY_SBPL", _data.LeadSql);
                dbds.SetValue("U_BOY_SBPC", _data.CustomerSql);
                dbds.SetValue("U_BOY_SBPS", _data.SupplierSql);
                dbds.SetValue("U_BOY_SIM", _data.ItemSql);

                // Runs once, and only after all sixty SetValue calls have succeeded. If any of
                // them throws, Update is skipped.
                eventForm.Update();
            }
            catch (Exception ex)
            {
                // An inner message "X" becomes "Error setting data (X)".
                throw new Exception("Error setting data (" + ex.Message + ")");
            }
        }

        /// <summary>
        /// Loads the file at path and copies the text of each recognised child of the root element
        /// into the holder. Children are matched by exact, case-sensitive element name. Unknown
        /// elements are skipped, and a setting without an element keeps the empty value from Reset.
        /// If an element occurs twice, the later one wins, because the loop assigns in document
        /// order.
        /// </summary>
        private void GetXmlData(String path)
        {
            // Clearing before parsing makes a partial file leave its missing settings empty,
            // instead of holding values from an earlier export on this instance.
            _data.Reset();

            try
            {
                // XmlDataDocument derives from XmlDocument, so Load, GetElementsByTagName and the
                // node API below work as on a plain DOM.
                var doc = new XmlDataDocument();
                // With no resolver set, external references in the file, such as a DTD, are not
                // fetched while loading.
                doc.XmlResolver = null;
                // Malformed XML or an unreadable path throws here, and the catch below wraps the
                // exception.
                doc.Load(path);

                // GetElementsByTagName searches the whole document at any depth, so the root tag
                // need not be the document element. A file that lacks the tag entirely is
                // rejected.
                if (doc.GetElementsByTagName(XmlStructure.Root).Count != 0)
                {
                    // Only the first BOY_B1_TOOLBOX element in document order is read. Any further
                    // ones are ignored.
                    XmlNode rootNode = doc.GetElementsByTagName(XmlStructure.Root)[0];

                    // Only direct children are examined, so settings nested one level deeper are
                    // not found. Comment and text nodes are children too, but their names
                    // (#comment, #text) match no case, so they are skipped.
                    for (var i = 0; i < rootNode.ChildNodes.Count; i++)
                    {
                        // A switch needs compile-time constants, which is why the element names
                        // are const fields of XmlStructure. InnerText joins all text beneath an
                        // element, so an element that contains markup yields its concatenated
                        // text.
                        switch (rootNode.ChildNodes[i].Name)
                        {
                            case XmlStructure.BankPaymentMeansIn:
                                // Each case copies the element's InnerText unchanged. An empty
                                // element such as <BpFlags /> yields an empty string, the same
                                // value Reset gives.
                                _data.BankPaymentMeansIn = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.BankPaymentMeansInTransferSum:
                                _data.BankPaymentMeansInTransferSum = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.BankPaymentMeansInType:
                                _data.BankPaymentMeansInType = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.BankPaymentMeansOut:
                                _data.BankPaymentMeansOut = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.BankPaymentMeansOutTransferSum:
                                _data.BankPaymentMeansOutTransferSum = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.BankPaymentMeansOutType:
                                _data.BankPaymentMeansOutType = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.BankStartInName:
                                _data.BankStartInName = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.BpAddressCopySystem:
                                _data.BpAddressCopySystem = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.BpAutomaticNumbers:
                                _data.BpAutomaticNumbers = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.BpAutoZipCodes:
                                _data.BpAutoZipCodes = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.BpEmailButton:
                                _data.BpEmailButton = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.BpFederalTaxIdCheck:
                                _data.BpFederalTaxIdCheck = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.BpFlags:
                                _data.BpFlags = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.BpGoToNew:
                                _data.BpGoToNew = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.BpGoToNewCtrl:
                                _data.BpGoToNewCtrl = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.BpHideFromList:
                                _data.BpHideFromList = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.ShowOnlyCurrentUserBPs:
                                _data.ShowOnlyCurrentUserBPs = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.BpPassword:
                                _data.BpPassword = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.BpPasswordButton:
                                _data.BpPasswordButton = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.BpPasswordLenght:
                                _data.BpPasswordLenght = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.BpStartInName:
                                _data.BpStartInName = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.BpUpdatePaymentTerms:
                                _data.BpUpdatePaymentTerms = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.BpWebsite:
                                _data.BpWebsite = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.BpWebsiteButton:
                                _data.BpWebsiteButton = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.DocsEnterLastLine:
                                _data.DocsEnterLastLine = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.DocsFlags:
                                _data.DocsFlags = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.DocsGoToNewSales:
                                _data.DocsGoToNewSales = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.DocsGoToNewPurchase:
                                _data.DocsGoToNewPurchase = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.DocsJournalRemark:
                                _data.DocsJournalRemark = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.DocsJournalRemarkTemplate:
                                _data.DocsJournalRemarkTemplate = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.DocsLineSearch:
                                _data.DocsLineSearch = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.DocsOpenItemsUpdate:
                                _data.DocsOpenItemsUpdate = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.DocsStartInName:
                                _data.DocsStartInName = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.FinanceChartOfAccountPrint:
                                _data.FinanceChartOfAccountPrint = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.FinanceEnterLastLine:
                                _data.FinanceEnterLastLine = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.HrGoToNew:
                                _data.HrGoToNew = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.HrGoToNewCtrl:
                                _data.HrGoToNewCtrl = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.HrHideFromList:
                                _data.HrHideFromList = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.ItemAutomaticNumbers:
                                _data.ItemAutomaticNumbers = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.ItemGoToNew:
                                _data.ItemGoToNew = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.ItemGoToNewCtrl:
                                _data.ItemGoToNewCtrl = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.ItemHideFromList:
                                _data.ItemHideFromList = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.ItemStartInDescription:
                                _data.ItemStartInDescription = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.ItemTransferItemDimensions:
                                _data.ItemTransferItemDimensions = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.UsabilityFormSettings:
                                _data.UsabilityFormSettings = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.UsabilityMainMenu:
                                _data.UsabilityMainMenu = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.GotoNewSalesFormtypes:
                                _data.GotoNewSalesFormTypes = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.GotoNewPurchaseFormtypes:
                                _data.GotoNewPurchaseFormTypes = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.MandatoryContactPerson:
                                _data.MandatoryContactPerson = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.MandatoryContactPersonType:
                                _data.MandatoryContactPersonType = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.MandatoryShipTo:
                                _data.MandatoryShipTo = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.MandatoryShipToType:
                                _data.MandatoryShipToType = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.MandatoryBillTo:
                                _data.MandatoryBillTo = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.MandatoryBillToType:
                                _data.MandatoryBillToType = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.UseOpenCloseRemarks:
                                _data.UseOpenCloseRemarks = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.LeadSql:
                                _data.LeadSql = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.CustomerSql:
                                _data.CustomerSql = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.SupplierSql:
                                _data.SupplierSql = rootNode.ChildNodes[i].InnerText;
                                break;

                            case XmlStructure.ItemSql:
                                _data.ItemSql = rootNode.ChildNodes[i].InnerText;
                                break;

                            // Where a case sits in the switch has no effect. Each element name
                            // selects exactly one case.
                            case XmlStructure.AdvancedEditor:
                                _data.AdvancedEditor = rootNode.ChildNodes[i].InnerText;
                                break;

                        }
                    }
                }
                else
                {
                    // This message never reaches the caller alone, because the catch below wraps
                    // it. The caller sees "Error parsing XML File (XML File does not appear to be
                    // a valid B1 Validation Configuration)".
                    throw new Exception("XML File does not appear to be a valid B1 Validation Configuration");
                }
            }
            catch (Exception ex)
            {
                // When this throws, the holder may be partly filled. ImportFromXml never calls
                // SetFormData in that case, because the exception leaves it first, so the form is
                // not changed.
                throw new Exception("Error parsing XML File (" + ex.Message + ")");
            }
        }

        /// <summary>
        /// Writes the holder as an indented XML document with a declaration, one BOY_B1_TOOLBOX
        /// element, and one child per setting in a fixed order. The file at path is created, or
        /// overwritten if it exists. Element names come from XmlStructure, so they are the same
        /// names GetXmlData switches on.
        /// </summary>
        private void SetXmlData(String path)
        {
            // The encoding passed here is named in the XML declaration, so the reader picks the
            // same encoding when it loads the file back.
            var writer = new XmlTextWriter(path, Encoding.Default) {Formatting = Formatting.Indented};

            // Writes the <?xml ...?> declaration, which must come before any element.
            writer.WriteStartDocument();

            // Opens the root element that GetXmlData searches for. Every setting written below
            // becomes its direct child, the only level the reader examines.
            writer.WriteStartElement(XmlStructure.Root);

            // WriteElementString escapes markup characters. SQL text such as "a < b" is stored as
            // "a &lt; b" and comes back unchanged through InnerText. An empty setting is still
            // written as an element and reads back as an empty string.
            writer.WriteElementString(XmlStructure.BankPaymentMeansIn, _data.BankPaymentMeansIn);
            // The order of these lines is the order of elements in the file. The reader does not
            // depend on that order.
            writer.WriteElementString(XmlStructure.BankPaymentMeansInTransferSum, _data.BankPaymentMeansInTransferSum);
            writer.WriteElementString(XmlStructure.BankPaymentMeansInType, _data.BankPaymentMeansInType);
            writer.WriteElementString(XmlStructure.BankPaymentMeansOut, _data.BankPaymentMeansOut);
            writer.WriteElementString(XmlStructure.BankPaymentMeansOutTransferSum, _data.BankPaymentMeansOutTransferSum);
            writer.WriteElementString(XmlStructure.BankPaymentMeansOutType, _data.BankPaymentMeansOutType);
            writer.WriteElementString(XmlStructure.BankStartInName, _data.BankStartInName);
            writer.WriteElementString(XmlStructure.BpAddressCopySystem, _data.BpAddressCopySystem);
            writer.WriteElementString(XmlStructure.BpAutomaticNumbers, _data.BpAutomaticNumbers);
            writer.WriteElementString(XmlStructure.BpAutoZipCodes, _data.BpAutoZipCodes);
            writer.WriteElementString(XmlStructure.BpEmailButton, _data.BpEmailButton);
            writer.WriteElementString(XmlStructure.BpFederalTaxIdCheck, _data.BpFederalTaxIdCheck);
            writer.WriteElementString(XmlStructure.BpFlags, _data.BpFlags);
            writer.WriteElementString(XmlStructure.BpGoToNew, _data.BpGoToNew);
            writer.WriteElementString(XmlStructure.BpGoToNewCtrl, _data.BpGoToNewCtrl);
            writer.WriteElementString(XmlStructure.BpHideFromList, _data.BpHideFromList);
            writer.WriteElementString(XmlStructure.ShowOnlyCurrentUserBPs, _data.ShowOnlyCurrentUserBPs);
            writer.WriteElementString(XmlStructure.BpPassword, _data.BpPassword);
            writer.WriteElementString(XmlStructure.BpPasswordButton, _data.BpPasswordButton);
            writer.WriteElementString(XmlStructure.BpPasswordLenght, _data.BpPasswordLenght);
            writer.WriteElementString(XmlStructure.BpStartInName, _data.BpStartInName);
            writer.WriteElementString(XmlStructure.BpUpdatePaymentTerms, _data.BpUpdatePaymentTerms);
            writer.WriteElementString(XmlStructure.BpWebsite, _data.BpWebsite);
            writer.WriteElementString(XmlStructure.BpWebsiteButton, _data.BpWebsiteButton);
            writer.WriteElementString(XmlStructure.DocsEnterLastLine, _data.DocsEnterLastLine);
            writer.WriteElementString(XmlStructure.DocsFlags, _data.DocsFlags);
            writer.WriteElementString(XmlStructure.DocsGoToNewSales, _data.DocsGoToNewSales);
            writer.WriteElementString(XmlStructure.DocsGoToNewPurchase, _data.DocsGoToNewPurchase);
            writer.WriteElementString(XmlStructure.DocsJournalRemark, _data.DocsJournalRemark);
            writer.WriteElementString(XmlStructure.DocsJournalRemarkTemplate, _data.DocsJournalRemarkTemplate);
            writer.WriteElementString(XmlStructure.DocsLineSearch, _data.DocsLineSearch);
            writer.WriteElementString(XmlStructure.DocsOpenItemsUpdate, _data.DocsOpenItemsUpdate);
            writer.WriteElementString(XmlStructure.DocsStartInName, _data.DocsStartInName);
            writer.WriteElementString(XmlStructure.FinanceChartOfAccountPrint, _data.FinanceChartOfAccountPrint);
            writer.WriteElementString(XmlStructure.FinanceEnterLastLine, _data.FinanceEnterLastLine);
            writer.WriteElementString(XmlStructure.HrGoToNew, _data.HrGoToNew);
            writer.WriteElementString(XmlStructure.HrGoToNewCtrl, _data.HrGoToNewCtrl);
            writer.WriteElementString(XmlStructure.HrHideFromList, _data.HrHideFromList);
            writer.WriteElementString(XmlStructure.ItemAutomaticNumbers, _data.ItemAutomaticNumbers);
            writer.WriteElementString(XmlStructure.ItemGoToNew, _data.ItemGoToNew);
            writer.WriteElementString(XmlStructure.ItemGoToNewCtrl, _data.ItemGoToNewCtrl);
            writer.WriteElementString(XmlStructure.ItemHideFromList, _data.ItemHideFromList);
            writer.WriteElementString(XmlStructure.ItemStartInDescription, _data.ItemStartInDescription);
            writer.WriteElementString(XmlStructure.ItemTransferItemDimensions, _data.ItemTransferItemDimensions);
            writer.WriteElementString(XmlStructure.UsabilityFormSettings, _data.UsabilityFormSettings);
            writer.WriteElementString(XmlStructure.UsabilityMainMenu, _data.UsabilityMainMenu);
            // These use the same constants the reader matches, so a round trip keeps both
            // form-type lists.
            writer.WriteElementString(XmlStructure.GotoNewSalesFormtypes, _data.GotoNewSalesFormTypes);
            writer.WriteElementString(XmlStructure.GotoNewPurchaseFormtypes, _data.GotoNewPurchaseFormTypes);
            writer.WriteElementString(XmlStructure.MandatoryContactPerson, _data.MandatoryContactPerson);
            writer.WriteElementString(XmlStructure.MandatoryContactPersonType, _data.MandatoryContactPersonType);
            writer.WriteElementString(XmlStructure.MandatoryBillTo, _data.MandatoryBillTo);
            writer.WriteElementString(XmlStructure.MandatoryBillToType, _data.MandatoryBillToType);
            writer.WriteElementString(XmlStructure.MandatoryShipTo, _data.MandatoryShipTo);
            writer.WriteElementString(XmlStructure.MandatoryShipToType, _data.MandatoryShipToType);
            writer.WriteElementString(XmlStructure.UseOpenCloseRemarks, _data.UseOpenCloseRemarks);
            writer.WriteElementString(XmlStructure.LeadSql, _data.LeadSql);
            writer.WriteElementString(XmlStructure.CustomerSql, _data.CustomerSql);
            writer.WriteElementString(XmlStructure.SupplierSql, _data.SupplierSql);
            writer.WriteElementString(XmlStructure.ItemSql, _data.ItemSql);
            // AdvancedEditor is written last, after the SQL settings, unlike its position in
            // GetFormData.
            writer.WriteElementString(XmlStructure.AdvancedEditor, _data.AdvancedEditor);

            // WriteEndDocument closes the root element, which is still open, so no explicit
            // WriteEndElement is needed.
            writer.WriteEndDocument();

            // Flush pushes buffered output to the file, and Close releases the file. The file
            // stays open to this writer until Close runs.
            writer.Flush();
            writer.Close();
        }

        /// <summary>
        /// Export path: form datasource to holder to file. The read must come first, because
        /// SetXmlData writes whatever the holder holds. If SetXmlData throws, the holder keeps the
        /// form's values.
        /// </summary>
        public void ExportToXml(B1Form eventForm, String path)
        {
            GetFormData(eventForm);
            SetXmlData(path);
        }

        /// <summary>
        /// Import path: file to holder to form. The path comes first here, reversed relative to
        /// ExportToXml. If GetXmlData throws, SetFormData is never reached and the form is not
        /// touched.
        /// </summary>
        public void ImportFromXml(String path, B1Form eventForm)
        {
            GetXmlData(path);
            SetFormData(eventForm);
        }

        #endregion

        /// <summary>
        /// Plain container of sixty string settings, one per config column and XML element. The
        /// fields are public so the controller can assign them directly. Reset sets each one to
        /// String.Empty, so no field is null when it reaches SetValue or WriteElementString.
        /// </summary>
        private class Data
        {
            #region Public and Internal Properties

            /// <summary>
            /// Each setting is kept as the raw string from the datasource or the XML text. Nothing
            /// in this controller parses or converts it into numbers or flags.
            /// </summary>
            public String BpAutomaticNumbers;
            public String BpAutoZipCodes;
            public String BpAddressCopySystem;
            public String BpEmailButton;
            public String BpUpdatePaymentTerms;
            public String BpFederalTaxIdCheck;
            public String BpStartInName;
            public String BpHideFromList;
            public String ShowOnlyCurrentUserBPs;
            public String BpFlags;
            public String BpGoToNew;
            public String BpGoToNewCtrl;
            public String BpWebsite;
            public String BpWebsiteButton;
            public String BpPassword;
            public String BpPasswordButton;
            public String BpPasswordLenght;
            public String ItemAutomaticNumbers;
            public String ItemStartInDescription;
            public String ItemHideFromList;
            public String ItemTransferItemDimensions;
            public String ItemGoToNew;
            public String ItemGoToNewCtrl;
            public String FinanceEnterLastLine;
            public String FinanceChartOfAccountPrint;
            public String HrHideFromList;
            public String HrGoToNew;
            public String HrGoToNewCtrl;
            public String DocsLineSearch;
            public String DocsEnterLastLine;
            public String DocsOpenItemsUpdate;
            public String DocsStartInName;
            public String DocsFlags;
            public String DocsGoToNewSales;
            public String DocsGoToNewPurchase;
            public String DocsJournalRemark;
            public String DocsJournalRemarkTemplate;
            public String AdvancedEditor;
            public String BankPaymentMeansIn;
            public String BankPaymentMeansInType;
            public String BankPaymentMeansInTransferSum;
            public String BankPaymentMeansOut;
            public String BankPaymentMeansOutType;
            public String BankPaymentMeansOutTransferSum;
            public String BankStartInName;
            public String UsabilityMainMenu;
            public String UsabilityFormSettings;
            public String GotoNewSalesFormTypes;
            public String GotoNewPurchaseFormTypes;
            public String MandatoryContactPerson;
            public String MandatoryContactPersonType;
            public String MandatoryBillTo;
            public String MandatoryBillToType;
            public String MandatoryShipTo;
            public String MandatoryShipToType;
            public String UseOpenCloseRemarks;
            /// <summary>
            /// The four SQL fields are stored and passed on unchanged by this class.
            /// </summary>
            public String LeadSql;
            public String CustomerSql;
            public String SupplierSql;
            public String ItemSql;

            #endregion

            #region Ctor

            /// <summary>
            /// Calling Reset here gives a new holder the same empty state that each read starts
            /// from.
            /// </summary>
            public Data()
            {
                Reset();
            }

            #endregion

            #region Methods


            /// <summary>
            /// Sets all sixty fields to String.Empty. A new field must be added here too, or it
            /// would keep its previous value across later calls to GetFormData and GetXmlData.
            /// </summary>
            internal void Reset()
            {
                BpAutomaticNumbers = String.Empty;
                BpAutoZipCodes = String.Empty;
                BpAddressCopySystem = String.Empty;
                BpEmailButton = String.Empty;
                BpUpdatePaymentTerms = String.Empty;
                BpFederalTaxIdCheck = String.Empty;
                BpStartInName = String.Empty;
                BpHideFromList = String.Empty;
                ShowOnlyCurrentUserBPs = String.Empty;
                BpFlags = String.Empty;
                BpGoToNew = String.Empty;
                BpGoToNewCtrl = String.Empty;
                BpWebsite = String.Empty;
                BpWebsiteButton = String.Empty;
                BpPassword = String.Empty;
                BpPasswordButton = String.Empty;
                BpPasswordLenght = String.Empty;
                ItemAutomaticNumbers = String.Empty;
                ItemStartInDescription = String.Empty;
                ItemHideFromList = String.Empty;
                ItemTransferItemDimensions = String.Empty;
                ItemGoToNew = String.Empty;
                ItemGoToNewCtrl = String.Empty;
                FinanceEnterLastLine = String.Empty;
                FinanceChartOfAccountPrint = String.Empty;
                HrHideFromList = String.Empty;
                HrGoToNew = String.Empty;
                HrGoToNewCtrl = String.Empty;
                DocsLineSearch = String.Empty;
                DocsEnterLastLine = String.Empty;
                DocsOpenItemsUpdate = String.Empty;
                DocsStartInName = String.Empty;
                DocsFlags = String.Empty;
                DocsGoToNewSales = String.Empty;
                DocsGoToNewPurchase = String.Empty;
                DocsJournalRemark = String.Empty;
                DocsJournalRemarkTemplate = String.Empty;
                AdvancedEditor = String.Empty;
                BankPaymentMeansIn = String.Empty;
                BankPaymentMeansInType = String.Empty;
                BankPaymentMeansInTransferSum = String.Empty;
                BankPaymentMeansOut = String.Empty;
                BankPaymentMeansOutType = String.Empty;
                BankPaymentMeansOutTransferSum = String.Empty;
                BankStartInName = String.Empty;
                UsabilityMainMenu = String.Empty;
                UsabilityFormSettings = String.Empty;
                // Order here does not matter, because each field is assigned exactly once.
                GotoNewPurchaseFormTypes = String.Empty;
                GotoNewSalesFormTypes = String.Empty;
                MandatoryContactPerson = String.Empty;
                MandatoryContactPersonType = String.Empty;
                MandatoryBillTo = String.Empty;
                MandatoryBillToType = String.Empty;
                MandatoryShipTo = String.Empty;
                MandatoryShipToType = String.Empty;
                UseOpenCloseRemarks = String.Empty;
                LeadSql = String.Empty;
                CustomerSql = String.Empty;
                SupplierSql = String.Empty;
                ItemSql = String.Empty;

            }

            #endregion
        }

        /// <summary>
        /// Element names for the file format. They are const so they can serve as case labels in
        /// GetXmlData. Changing a value changes the file format, and files written with the old
        /// name would no longer load that setting.
        /// </summary>
        private struct XmlStructure
        {
            /// <summary>
            /// GetXmlData rejects a file that has no element with this name at any depth.
            /// </summary>
            public const String Root = "BOY_B1_TOOLBOX";

            public const String BpAutomaticNumbers = "BpAutomaticNumbers";
            public const String BpAutoZipCodes = "BpAutoZipCodes";
            public const String BpAddressCopySystem = "BpAddressCopySystem";
            public const String BpEmailButton = "BpEmailButton";
            public const String BpUpdatePaymentTerms = "BpUpdatePaymentTerms";
            public const String BpFederalTaxIdCheck = "BpFederalTaxIdCheck";
            public const String BpStartInName = "BpStartInName";
            public const String BpHideFromList = "BpHideFromList";
            public const String ShowOnlyCurrentUserBPs = "ShowOnlyCurrentUserBPs";
            public const String BpFlags = "BpFlags";
            public const String BpGoToNew = "BpGoToNew";
            public const String BpGoToNewCtrl = "BpGoToNewCtrl";
            public const String BpWebsite = "BpWebsite";
            public const String BpWebsiteButton = "BpWebsiteButton";
            public const String BpPassword = "BpPassword";
            public const String BpPasswordButton = "BpPasswordButton";
            public const String BpPasswordLenght = "BpPasswordLenght";
            public const String ItemAutomaticNumbers = "ItemAutomaticNumbers";
            public const String ItemStartInDescription = "ItemStartInDescription";
            public const String ItemHideFromList = "ItemHideFromList";
            public const String ItemTransferItemDimensions = "ItemTransferItemDimensions";
            public const String ItemGoToNew = "ItemGoToNew";
            public const String ItemGoToNewCtrl = "ItemGoToNewCtrl";
            public const String FinanceEnterLastLine = "FinanceEnterLastLine";
            public const String FinanceChartOfAccountPrint = "FinanceChartOfAccountPrint";
            public const String HrHideFromList = "HrHideFromList";
            public const String HrGoToNew = "HrGoToNew";
            public const String HrGoToNewCtrl = "HrGoToNewCtrl";
            public const String DocsLineSearch = "DocsLineSearch";
            public const String DocsEnterLastLine = "DocsEnterLastLine";
            public const String DocsOpenItemsUpdate = "DocsOpenItemsUpdate";
            public const String DocsStartInName = "DocsStartInName";
            public const String DocsFlags = "DocsFlags";
            public const String DocsGoToNewSales = "DocsGoToNewSales";
            public const String DocsGoToNewPurchase = "DocsGoToNewPurchase";
            public const String DocsJournalRemark = "DocsJournalRemark";
            public const String DocsJournalRemarkTemplate = "DocsJournalRemarkTemplate";
            public const String AdvancedEditor = "AdvancedEditor";
            public const String BankPaymentMeansIn = "BankPaymentMeansIn";
            public const String BankPaymentMeansInType = "BankPaymentMeansInType";
            public const String BankPaymentMeansInTransferSum = "BankPaymentMeansInTransferSum";
            public const String BankPaymentMeansOut = "BankPaymentMeansOut";
            public const String BankPaymentMeansOutType = "BankPaymentMeansOutType";
            public const String BankPaymentMeansOutTransferSum = "BankPaymentMeansOutTransferSum";
            public const String BankStartInName = "BankStartInName";
            public const String UsabilityMainMenu = "UsabilityMainMenu";
            public const String UsabilityFormSettings = "UsabilityFormSettings";
            /// <summary>
            /// These two values end in a lower-case "types", unlike the Data fields
            /// GotoNewSalesFormTypes and GotoNewPurchaseFormTypes. XML names are case-sensitive, so
            /// a file must use this exact spelling for the reader to match it.
            /// </summary>
            public const String GotoNewSalesFormtypes = "GotoNewSalesFormtypes";
            public const String GotoNewPurchaseFormtypes = "GotoNewPurchaseFormtypes";
            public const String MandatoryContactPerson = "MandatoryContactPerson";
            public const String MandatoryContactPersonType = "MandatoryContactPersonType";
            public const String MandatoryBillTo = "MandatoryBillTo";
            public const String MandatoryBillToType = "MandatoryBillToType";
            public const String MandatoryShipTo = "MandatoryShipTo";
            public const String MandatoryShipToType = "MandatoryShipToType";
            public const String UseOpenCloseRemarks = "UseOpenCloseRemarks";

            /// <summary>
            /// The SQL element names are grouped apart but are written and read exactly like the
            /// others.
            /// </summary>
            public const String LeadSql = "LeadSql";
            public const String CustomerSql = "CustomerSql";
            public const String SupplierSql = "SupplierSql";
            public const String ItemSql = "ItemSql";
        }
    }
}
