/*
 * Builds an SAP Business One document, either a normal document or a draft, from a user business
 * object whose properties carry mapping attributes, and can add it to the company database. Add
 * calls GetBusinessObject, which picks a template documents object by generation type and document
 * type. It then fills address codes, plain header fields, address extensions, lines, special lines
 * and additional expenses, in that order. Sub-objects such as lines, expenses and the UDF field
 * collections are fetched lazily into fields on first use and cleared in Add's finally block, so
 * they belong only to the current SapObject. The header property maps are built from the first
 * business object seen and are kept for every later call on the same generator instance.
 */
using System;

using SAPbobsCOM;

using SBO.DI.BusinessObjectGenerators.Common;
using SBO.DI.BusinessObjectGenerators.Documents.PropertyTypes;

namespace SBO.DI.BusinessObjectGenerators.Documents
{
    using Documents = SAPbobsCOM.Documents;

    /// <summary>
    /// Generator for IDocuments; the base class is handed B1DocumentPropertyType as the enum that
    /// header mapping attributes are read against, and BusinessObject, SapObject and
    /// HeaderPropertyMaps are shared state that every step below reads.
    /// </summary>
    public class B1DocumentGenerator : B1BusinessObjectGenerator<IDocuments>
    {

        #region Private globals

        /// <summary>
        /// Chooses which sales or purchase template is used, or which object code a draft is given.
        /// </summary>
        private readonly B1DocumentType _documentType;
        /// <summary>
        /// Normal or Draft; any other value makes GetDocumentsObject throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        private readonly B1DocumentGenerationType _generationType;

        /// <summary>
        /// Address extension of the current SapObject, filled on first use by
        /// GetAdressExtensionObject and reset to null after each Add.
        /// </summary>
        private AddressExtension _adressExtensionObject;
        /// <summary>
        /// UDF Fields collection of the document header, cached on first header UDF write.
        /// </summary>
        private Fields _headerUdfFieldsObject;

        /// <summary>
        /// Lines collection of the current document; all line values and the Add calls that append
        /// lines go through this one cached reference.
        /// </summary>
        private Document_Lines _linesObject;
        /// <summary>
        /// UDF Fields taken from the lines object, cached once per document.
        /// </summary>
        private Fields _lineUdfFieldsObject;

        /// <summary>
        /// Special lines collection of the current document, cached on first use.
        /// </summary>
        private Document_SpecialLines _specialLinesObject;

        /// <summary>
        /// Additional expenses collection of the current document, cached on first use.
        /// </summary>
        private DocumentsAdditionalExpenses _additionalExpensesObject;
        /// <summary>
        /// UDF Fields taken from the additional expenses object, cached once per document.
        /// </summary>
        private Fields _additionalExpensesUdfFieldsObject;

        #endregion

        #region Public methods overriden from B1BusinessObjectGenerator

        /// <summary>
        /// Stores the document kind and generation mode only; no SAP object is created until
        /// GetBusinessObject runs.
        /// </summary>
        public B1DocumentGenerator(B1DocumentType documentType, B1DocumentGenerationType generationType = B1DocumentGenerationType.Normal)
            : base(typeof(B1DocumentPropertyType))
        {
            _documentType = documentType;
            _generationType = generationType;
        }

        /// <summary>
        /// Builds the document from the business object and saves it through the DI API, turning
        /// any failure into a single wrapped exception.
        /// </summary>
        public override void Add(IB1BusinessObject businessObject)
        {
            try
            {
                // Assigning the result keeps SapObject pointing at the same document that
                // GetBusinessObject has just filled.
                SapObject = GetBusinessObject(businessObject);
                // The DI API Add returns 0 on success; any other value is treated as failure and
                // the text from GetLastError becomes the exception message.
                if (SapObject.Add() != 0)
                {
                    throw new Exception(GetLastError.ErrorNumberAndDescription);
                }
            }
            catch (Exception exc)
            {
                // Every exception, whether from mapping, reflection or the failed Add above, is
                // rethrown with this prefix and kept as InnerException, so an SAP error text ends
                // up wrapped inside the outer message.
                throw new Exception(String.Format("Error generating document with BusinessObjectGenerator ({0})", exc.Message), exc);
            }
            finally
            {
                // Runs on success and on failure alike. The lazy getters only fetch a sub-object
                // when their field is null, so without this reset the next document would be
                // written through sub-objects of the previous one.
                SapObject = null;

                // subtargets
                _headerUdfFieldsObject = null;

                _adressExtensionObject = null;

                _linesObject = null;
                _lineUdfFieldsObject = null;

                _specialLinesObject = null;

                _additionalExpensesObject = null;
                _additionalExpensesUdfFieldsObject = null;

                // Runs right after every reference to the document and its sub-objects has been
                // dropped, so those wrappers can be collected before the next call.
                GC.Collect();
            }
        }

        /// <summary>
        /// Prepares a fully populated documents object without saving it. The cached sub-object
        /// fields are reset only in Add's finally block, so when this is called directly the caller
        /// must keep in mind that the caches still point at the last document built.
        /// </summary>
        public override IDocuments GetBusinessObject(IB1BusinessObject businessObject)
        {
            // Stored first because every Set step below reads values from BusinessObject.
            BusinessObject = businessObject;
            // A fresh template must exist before any Set step runs, because those steps write into
            // SapObject and its sub-objects.
            SapObject = GetDocumentsObject();
            // The maps are built once per generator from the runtime type of the first business
            // object, so later calls with a different type still use those first maps.
            if (HeaderPropertyMaps == null)
            {
                Type businessObjectType = businessObject.GetType();
                Type propertyType = typeof(B1DocumentPropertyType);
                // Collects the attribute information for every B1DocumentPropertyType value, which
                // GetPropertyMaps then matches against the properties of the business object's
                // type.
                var propertyInfo = B1BusinessObjectController.GetAllB1BusinessObjectPropertyInformation(propertyType);
                HeaderPropertyMaps = B1BusinessObjectController.GetPropertyMaps(businessObjectType, propertyInfo, propertyType, true);
            }

            // Each header map entry is written by exactly one of these steps. SetBasicHeaderData
            // skips the address codes, address fields and collection entries, which the other
            // steps handle.
            SetAddressCodes();
            SetBasicHeaderData();
            SetAddressExtensions();
            SetLinesData();
            SetSpecialLines();
            SetAdditionalExpensesData();

            return SapObject;
        }

        #endregion

        #region MethodsSpecial

        /// <summary>
        /// Copies a list property of the business object into SpecialLines. It returns early when
        /// no special-lines property is mapped or when its value is null, and an empty list writes
        /// nothing.
        /// </summary>
        private void SetSpecialLines()
        {
            var specialLinesPropertyMap = B1BusinessObjectController.GetPropertyMapEntry(HeaderPropertyMaps, (int)B1DocumentPropertyType.SpecialLines);
            if (specialLinesPropertyMap == null)
            {
                // dont need to write any special lines - property is not defined
                return;
            }

            var specialLineList = B1BusinessObjectController.GetValueAsList(specialLinesPropertyMap, BusinessObject);
            if (specialLineList == null)
            {
                // listobject does not exist => nothing to fill
                return;
            }

            // Element properties are mapped against B1DocumentPropertyTypeSpecialLines, not the
            // header enum.
            var specialLinesPropertyMaps = B1BusinessObjectController.GetPropertyMapFromMapEntry(specialLinesPropertyMap, typeof(B1DocumentPropertyTypeSpecialLines), true);

            var isFirst = true;
            // Each list element is cast to IB1BusinessObject, so an element of another type throws
            // InvalidCastException.
            foreach (IB1BusinessObject specialLineEntry in specialLineList)
            {
                if (isFirst)
                {
                    // special line exist in 1 copy per se
                    isFirst = false;
                }
                else
                {
                    // Only from the second entry onward is a new special line appended before
                    // values are set; three entries therefore lead to two Add calls, and values
                    // always go to the line reached last.
                    GetSpecialLinesObject().Add();
                }
                foreach (B1BusinessObjectPropertyMap propertyMap in specialLinesPropertyMaps)
                {
                    // Special lines have no UDF branch, so every mapped property, whatever its
                    // type value, is written by reflection onto the special lines object.
                    B1BusinessObjectController.SetPropertyViaReflection(specialLineEntry, propertyMap, GetSpecialLinesObject());
                }
            }
        }

        /// <summary>
        /// Lazily fetches SpecialLines from the current SapObject and keeps it until Add clears it.
        /// </summary>
        private Document_SpecialLines GetSpecialLinesObject()
        {
            return _specialLinesObject ?? (_specialLinesObject = SapObject.SpecialLines);
        }

        /// <summary>
        /// Copies the mapped expenses list into the document's Expenses collection, in the same
        /// first-entry-reuses-the-existing-line pattern as the other line collections, but with UDF
        /// support.
        /// </summary>
        private void SetAdditionalExpensesData()
        {
            // Looks up the header entry typed AdditionExpenses; a missing entry or a null list
            // value returns early, and an empty list writes nothing.
            var additionalExpensesPropertyMap = B1BusinessObjectController.GetPropertyMapEntry(HeaderPropertyMaps, (int)B1DocumentPropertyType.AdditionExpenses);
            if (additionalExpensesPropertyMap == null)
            {
                // dont need to write any additional expenses - property is not defined
                return;
            }

            var additionalExpensesList = B1BusinessObjectController.GetValueAsList(additionalExpensesPropertyMap, BusinessObject);
            if (additionalExpensesList == null)
            {
                // listobject does not exist => nothing to fill
                return;
            }

            // Element properties are mapped against B1DocumentPropertyTypeAdditionalExpenses.
            var lineProperties = B1BusinessObjectController.GetPropertyMapFromMapEntry(additionalExpensesPropertyMap, typeof(B1DocumentPropertyTypeAdditionalExpenses), true);

            var isFirst = true;
            foreach (IB1BusinessObject additionalExpensesEntry in additionalExpensesList)
            {
                if (isFirst)
                {
                    isFirst = false;
                }
                else
                {
                    // add new line so we can add things to it

                    GetDocumentAdditionalExpenses().Add();
                }
                foreach (B1BusinessObjectPropertyMap lineProperty in lineProperties)
                {
                    // The stored integer is cast back to the expenses enum so that UDF entries can
                    // be told apart from plain properties.
                    var linePropertyType = (B1DocumentPropertyTypeAdditionalExpenses)lineProperty.TypeAsInteger;
                    if (linePropertyType == B1DocumentPropertyTypeAdditionalExpenses.UserDefinedField)
                    {
                        // UDF entries are written into the expenses' Fields collection, not set as
                        // properties on the expenses object.
                        B1BusinessObjectController.SetUdfViaReflection(additionalExpensesEntry, lineProperty, UdfAdditionalExpensesUdfFieldsObject());
                    }
                    else
                    {
                        // Every other entry is set by reflection on the expenses object itself.
                        B1BusinessObjectController.SetPropertyViaReflection(additionalExpensesEntry, lineProperty, GetDocumentAdditionalExpenses());
                    }
                }
            }
        }

        /// <summary>
        /// Gets Fields through the IDocumentsAdditionalExpenses interface of the cached expenses
        /// object and keeps it for the rest of the document.
        /// </summary>
        private Fields UdfAdditionalExpensesUdfFieldsObject()
        {
            return _additionalExpensesUdfFieldsObject ?? (_additionalExpensesUdfFieldsObject = ((IDocumentsAdditionalExpenses) GetDocumentAdditionalExpenses()).UserFields.Fields);
        }

        /// <summary>
        /// Lazily fetches Expenses from the current SapObject.
        /// </summary>
        private DocumentsAdditionalExpenses GetDocumentAdditionalExpenses()
        {
            return _additionalExpensesObject ?? (_additionalExpensesObject = SapObject.Expenses);
        }

        /// <summary>
        /// Copies the mapped document lines list into Lines. For example, two line objects with
        /// three mapped properties each produce one extra Add call and six property writes.
        /// </summary>
        private void SetLinesData()
        {
            // No Lines entry in the header maps, or a null list value, means nothing is written;
            // an empty list writes nothing either.
            var documentLinesMap = B1BusinessObjectController.GetPropertyMapEntry(HeaderPropertyMaps, (int)B1DocumentPropertyType.Lines);
            if (documentLinesMap == null)
            {
                // dont need to write any lines - property is not defined
                return;
            }

            var documentLines = B1BusinessObjectController.GetValueAsList(documentLinesMap, BusinessObject);
            if (documentLines == null)
            {
                // listobject does not exist => nothing to fill
                return;
            }

            // Line properties are mapped against B1DocumentPropertyTypeLines.
            var lineProperties = B1BusinessObjectController.GetPropertyMapFromMapEntry(documentLinesMap, typeof(B1DocumentPropertyTypeLines), true);

            var isFirst = true;
            // The first element fills the line the lines object starts with; later elements first
            // append a new line through Add.
            foreach (IB1BusinessObject documentLine in documentLines)
            {
                if (isFirst)
                {
                    isFirst = false;
                }
                else
                {
                    // add new line so we can add things to it

                    GetDocumentLinesObject().Add();
                }
                foreach (B1BusinessObjectPropertyMap lineProperty in lineProperties)
                {
                    // Casting TypeAsInteger back to the lines enum separates UDF entries from
                    // plain line properties.
                    var linePropertyType = (B1DocumentPropertyTypeLines)lineProperty.TypeAsInteger;
                    if (linePropertyType == B1DocumentPropertyTypeLines.UserDefinedField)
                    {
                        // UDF values go into the cached line Fields collection.
                        B1BusinessObjectController.SetUdfViaReflection(documentLine, lineProperty, GetLineUdfFieldsObject());
                    }
                    else
                    {
                        // All other line values are set by reflection on the cached lines object.
                        B1BusinessObjectController.SetPropertyViaReflection(documentLine, lineProperty, GetDocumentLinesObject());
                    }
                }
            }
        }

        /// <summary>
        /// Gets Fields through the IDocument_Lines interface of the cached lines object.
        /// </summary>
        private Fields GetLineUdfFieldsObject()
        {
            return _lineUdfFieldsObject ?? (_lineUdfFieldsObject = ((IDocument_Lines) GetDocumentLinesObject()).UserFields.Fields);
        }

        /// <summary>
        /// Lazily fetches Lines from the current SapObject.
        /// </summary>
        private Document_Lines GetDocumentLinesObject()
        {
            return _linesObject ?? (_linesObject = SapObject.Lines);
        }

        /// <summary>
        /// Writes every header map entry that needs no special handling: UDFs go to the header
        /// Fields and the default branch sets the property by reflection on SapObject. A new enum
        /// value that needs its own handling must be given a case here, or it falls through to the
        /// reflection write.
        /// </summary>
        private void SetBasicHeaderData()
        {
            foreach (B1BusinessObjectPropertyMap propertyMap in HeaderPropertyMaps)
            {
                switch ((B1DocumentPropertyType)propertyMap.TypeAsInteger)
                {
                    // explicit user defined fields
                    case B1DocumentPropertyType.UserDefinedField:
                        B1BusinessObjectController.SetUdfViaReflection(BusinessObject, propertyMap, GetHeaderUdfFieldsObject());
                        break;

                    // address extensions - we dont do this here
                    case B1DocumentPropertyType.BillToAddressType:
                    // These address values are written by SetAddressExtensions, so skipping them
                    // here stops a second, reflection-based write.
                    case B1DocumentPropertyType.BillToBlock:
                    case B1DocumentPropertyType.BillToBuilding:
                    case B1DocumentPropertyType.BillToCity:
                    case B1DocumentPropertyType.BillToCountry:
                    case B1DocumentPropertyType.BillToCounty:
                    case B1DocumentPropertyType.BillToState:
                    case B1DocumentPropertyType.BillToStreet:
                    case B1DocumentPropertyType.BillToStreetNo:
                    case B1DocumentPropertyType.BillToZipCode:
                    case B1DocumentPropertyType.ShipToAddressType:
                    case B1DocumentPropertyType.ShipToBlock:
                    case B1DocumentPropertyType.ShipToBuilding:
                    case B1DocumentPropertyType.ShipToCity:
                    case B1DocumentPropertyType.ShipToCountry:
                    case B1DocumentPropertyType.ShipToCounty:
                    case B1DocumentPropertyType.ShipToState:
                    case B1DocumentPropertyType.ShipToStreet:
                    case B1DocumentPropertyType.ShipToStreetNo:
                    case B1DocumentPropertyType.ShipToZipCode:
                        break;
                    
                    // special cases id's determined by SAP
                    case B1DocumentPropertyType.BillToCode:
                    // These two are written by SetAddressCodes before this method runs.
                    case B1DocumentPropertyType.ShipToCode:
                        break;

                    // lines - special - we dont do this here
                    case B1DocumentPropertyType.Lines:
                        // The collection entries are skipped because their values are lists that
                        // the dedicated line methods expand item by item.
                        break;

                    // additionalexpenses - speical - we dont do this here
                    case B1DocumentPropertyType.AdditionExpenses:
                        break;

                    // special lines - special - we dont do this here
                    case B1DocumentPropertyType.SpecialLines:
                        break;

                    // everything else is plain reflection
                    default:
                        // Reflection copies the mapped business object property onto the matching
                        // member of the documents object.
                        B1BusinessObjectController.SetPropertyViaReflection(BusinessObject, propertyMap, SapObject);
                        break;
                }
            }
        }

        /// <summary>
        /// Gets Fields through IUserFields of the current document and caches it, so repeated
        /// header UDF writes reuse one collection.
        /// </summary>
        private Fields GetHeaderUdfFieldsObject()
        {
            // get fields object from UserFields.Fields - remember this
            return _headerUdfFieldsObject ?? (_headerUdfFieldsObject = ((IUserFields) SapObject.UserFields).Fields);
        }

        /// <summary>
        /// Writes each mapped bill-to and ship-to value, read as a string, onto the matching
        /// AddressExtension property. The address extension object is only fetched when at least
        /// one such entry exists, and other entry types fall through to the default branch.
        /// </summary>
        private void SetAddressExtensions()
        {
            foreach (B1BusinessObjectPropertyMap propertyMap in HeaderPropertyMaps)
            {
                switch ((B1DocumentPropertyType)propertyMap.TypeAsInteger)
                {
                    case B1DocumentPropertyType.BillToAddressType:
                        ((IAddressExtension)GetAdressExtensionObject()).BillToAddressType = B1BusinessObjectController.GetValueAsString(propertyMap, BusinessObject);
                        break;
                    case B1DocumentPropertyType.BillToBlock:
                        ((IAddressExtension)GetAdressExtensionObject()).BillToBlock = B1BusinessObjectController.GetValueAsString(propertyMap, BusinessObject);
                        break;
                    case B1DocumentPropertyType.BillToBuilding:
                        ((IAddressExtension)GetAdressExtensionObject()).BillToBuilding = B1BusinessObjectController.GetValueAsString(propertyMap, BusinessObject);
                        break;
                    case B1DocumentPropertyType.BillToCity:
                        ((IAddressExtension)GetAdressExtensionObject()).BillToCity = B1BusinessObjectController.GetValueAsString(propertyMap, BusinessObject);
                        break;
                    case B1DocumentPropertyType.BillToCountry:
                        ((IAddressExtension)GetAdressExtensionObject()).BillToCountry = B1BusinessObjectController.GetValueAsString(propertyMap, BusinessObject);
                        break;
                    case B1DocumentPropertyType.BillToCounty:
                        ((IAddressExtension)GetAdressExtensionObject()).BillToCounty = B1BusinessObjectController.GetValueAsString(propertyMap, BusinessObject);
                        break;
                    case B1DocumentPropertyType.BillToState:
                        ((IAddressExtension)GetAdressExtensionObject()).BillToState = B1BusinessObjectController.GetValueAsString(propertyMap, BusinessObject);
                        break;
                    case B1DocumentPropertyType.BillToStreet:
                        ((IAddressExtension)GetAdressExtensionObject()).BillToStreet = B1BusinessObjectController.GetValueAsString(propertyMap, BusinessObject);
                        break;
                    case B1DocumentPropertyType.BillToStreetNo:
                        ((IAddressExtension)GetAdressExtensionObject()).BillToStreetNo = B1BusinessObjectController.GetValueAsString(propertyMap, BusinessObject);
                        break;
                    case B1DocumentPropertyType.BillToZipCode:
                        ((IAddressExtension)GetAdressExtensionObject()).BillToZipCode = B1BusinessObjectController.GetValueAsString(propertyMap, BusinessObject);
                        break;
                    case B1DocumentPropertyType.ShipToAddressType:
                        ((IAddressExtension)GetAdressExtensionObject()).ShipToAddressType = B1BusinessObjectController.GetValueAsString(propertyMap, BusinessObject);
                        break;
                    case B1DocumentPropertyType.ShipToBlock:
                        ((IAddressExtension)GetAdressExtensionObject()).ShipToBlock = B1BusinessObjectController.GetValueAsString(propertyMap, BusinessObject);
                        break;
                    case B1DocumentPropertyType.ShipToBuilding:
                        ((IAddressExtension)GetAdressExtensionObject()).ShipToBuilding = B1BusinessObjectController.GetValueAsString(propertyMap, BusinessObject);
                        break;
                    case B1DocumentPropertyType.ShipToCity:
                        ((IAddressExtension)GetAdressExtensionObject()).ShipToCity = B1BusinessObjectController.GetValueAsString(propertyMap, BusinessObject);
                        break;
                    case B1DocumentPropertyType.ShipToCountry:
                        ((IAddressExtension)GetAdressExtensionObject()).ShipToCountry = B1BusinessObjectController.GetValueAsString(propertyMap, BusinessObject);
                        break;
                    case B1DocumentPropertyType.ShipToCounty:
                        ((IAddressExtension)GetAdressExtensionObject()).ShipToCounty = B1BusinessObjectController.GetValueAsString(propertyMap, BusinessObject);
                        break;
                    case B1DocumentPropertyType.ShipToState:
                        ((IAddressExtension)GetAdressExtensionObject()).ShipToState = B1BusinessObjectController.GetValueAsString(propertyMap, BusinessObject);
                        break;
                    case B1DocumentPropertyType.ShipToStreet:
                        ((IAddressExtension)GetAdressExtensionObject()).ShipToStreet = B1BusinessObjectController.GetValueAsString(propertyMap, BusinessObject);
                        break;
                    case B1DocumentPropertyType.ShipToStreetNo:
                        ((IAddressExtension)GetAdressExtensionObject()).ShipToStreetNo = B1BusinessObjectController.GetValueAsString(propertyMap, BusinessObject);
                        break;
                    case B1DocumentPropertyType.ShipToZipCode:
                        ((IAddressExtension)GetAdressExtensionObject()).ShipToZipCode = B1BusinessObjectController.GetValueAsString(propertyMap, BusinessObject);
                        break;

                    // Entries that are not address fields are handled by the other Set steps.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Lazily fetches AddressExtension from the current SapObject.
        /// </summary>
        private AddressExtension GetAdressExtensionObject()
        {
            return _adressExtensionObject ?? (_adressExtensionObject = SapObject.AddressExtension);
        }

        /// <summary>
        /// Sets the two address code properties. The BillToCode entry is written to PayToCode,
        /// since the documents object names the bill-to code that way.
        /// </summary>
        private void SetAddressCodes()
        {
            foreach (B1BusinessObjectPropertyMap propertyMap in HeaderPropertyMaps)
            {
                switch ((B1DocumentPropertyType)propertyMap.TypeAsInteger)
                {
                    case B1DocumentPropertyType.BillToCode:
                        // The value is read as a string regardless of the business object
                        // property's type.
                        SapObject.PayToCode = B1BusinessObjectController.GetValueAsString(propertyMap, BusinessObject);
                        break;
                    case B1DocumentPropertyType.ShipToCode:
                        SapObject.ShipToCode = B1BusinessObjectController.GetValueAsString(propertyMap, BusinessObject);
                        break;

                    default:
                        break;
                }
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Selects the template by generation mode; the normal and draft paths differ in how the
        /// document type is expressed.
        /// </summary>
        private IDocuments GetDocumentsObject()
        {
            IDocuments documentsObject;
            switch (_generationType)
            {
                case B1DocumentGenerationType.Normal:
                    documentsObject = GetNormalDocument();
                    break;
                case B1DocumentGenerationType.Draft:
                    documentsObject = GetDraftDocument();
                    break;
                default:
                    // Any generation type other than Normal or Draft is rejected before any
                    // template is touched.
                    throw new ArgumentOutOfRangeException();
            }
            return documentsObject;
        }

        /// <summary>
        /// Maps each document type to the template object of its own business object collection.
        /// </summary>
        private Documents GetNormalDocument()
        {
            Documents templateObject;
            switch (_documentType)
            {
                case B1DocumentType.SalesQuotation:
                    templateObject = B1BusinessObjects.Documents.Sales.Quotations.TemplateObject;
                    break;
                case B1DocumentType.SalesOrder:
                    templateObject = B1BusinessObjects.Documents.Sales.Orders.TemplateObject;
                    break;
                case B1DocumentType.SalesDelivery:
                    templateObject = B1BusinessObjects.Documents.Sales.DeliveryNotes.TemplateObject;
                    break;
                case B1DocumentType.SalesReturn:
                    templateObject = B1BusinessObjects.Documents.Sales.Returns.TemplateObject;
                    break;
                case B1DocumentType.SalesDownpayment:
                    templateObject = B1BusinessObjects.Documents.Sales.DownPayment.TemplateObject;
                    break;
                case B1DocumentType.SalesInvoice:
                    templateObject = B1BusinessObjects.Documents.Sales.Invoices.TemplateObject;
                    break;
                case B1DocumentType.SalesCreditMemo:
                    templateObject = B1BusinessObjects.Documents.Sales.CreditNotes.TemplateObject;
                    break;
                case B1DocumentType.PurchaseQuotation:
                    // A purchase quotation is never created as a normal document; the Draft mode
                    // supports it through an object code.
                    throw new NotImplementedException("20111119 - Will not be implemented untill we are 8.81 or higher specific");
                case B1DocumentType.PurchaseOrder:
                    templateObject = B1BusinessObjects.Documents.Purchase.Orders.TemplateObject;
                    break;
                case B1DocumentType.PurchaseDelivery:
                    templateObject = B1BusinessObjects.Documents.Purchase.DeliveryNotes.TemplateObject;
                    break;
                case B1DocumentType.PurchaseReturn:
                    templateObject = B1BusinessObjects.Documents.Purchase.Returns.TemplateObject;
                    break;
                case B1DocumentType.PurchaseDownpayment:
                    templateObject = B1BusinessObjects.Documents.Purchase.DownPayment.TemplateObject;
                    break;
                case B1DocumentType.PurchaseInvoice:
                    templateObject = B1BusinessObjects.Documents.Purchase.Invoices.TemplateObject;
                    break;
                case B1DocumentType.PurchaseCreditMemo:
                    templateObject = B1BusinessObjects.Documents.Purchase.CreditNotes.TemplateObject;
                    break;
                default:
                    // An unlisted document type throws instead of returning a null template.
                    throw new ArgumentOutOfRangeException();
            }
            return templateObject;
        }

        /// <summary>
        /// Every draft uses the one Drafts template, and the document type is expressed only by
        /// DocObjectCodeEx, the target object code written as a decimal string. For example,
        /// SalesOrder takes the integer value of BoObjectTypes.oOrders, 17, and stores "17".
        /// </summary>
        private Documents GetDraftDocument()
        {
            // DocObjectCodeEx is set before any mapped header values are applied, since
            // GetBusinessObject runs the Set steps only after this method returns.
            var templateObject = B1BusinessObjects.Documents.Drafts.TemplateObject;
            switch (_documentType)
            {
                case B1DocumentType.SalesQuotation:
                    templateObject.DocObjectCodeEx = ((int)BoObjectTypes.oQuotations).ToString();
                    break;
                case B1DocumentType.SalesOrder:
                    templateObject.DocObjectCodeEx = ((int)BoObjectTypes.oOrders).ToString();
                    break;
                case B1DocumentType.SalesDelivery:
                    templateObject.DocObjectCodeEx = ((int)BoObjectTypes.oDeliveryNotes).ToString();
                    break;
                case B1DocumentType.SalesReturn:
                    templateObject.DocObjectCodeEx = ((int)BoObjectTypes.oReturns).ToString();
                    break;
                case B1DocumentType.SalesDownpayment:
                    templateObject.DocObjectCodeEx = ((int)BoObjectTypes.oDownPayments).ToString();
                    break;
                case B1DocumentType.SalesInvoice:
                    templateObject.DocObjectCodeEx = ((int)BoObjectTypes.oInvoices).ToString();
                    break;
                case B1DocumentType.SalesCreditMemo:
                    templateObject.DocObjectCodeEx = ((int)BoObjectTypes.oCreditNotes).ToString();
                    break;
                case B1DocumentType.PurchaseQuotation:
                    // Unlike the other cases, this code is written as a literal string and is not
                    // taken from a BoObjectTypes member.
                    templateObject.DocObjectCodeEx = "540000006";
                    break;
                case B1DocumentType.PurchaseOrder:
                    templateObject.DocObjectCodeEx = ((int)BoObjectTypes.oPurchaseOrders).ToString();
                    break;
                case B1DocumentType.PurchaseDelivery:
                    templateObject.DocObjectCodeEx = ((int)BoObjectTypes.oPurchaseDeliveryNotes).ToString();
                    break;
                case B1DocumentType.PurchaseReturn:
                    templateObject.DocObjectCodeEx = ((int)BoObjectTypes.oPurchaseReturns).ToString();
                    break;
                case B1DocumentType.PurchaseDownpayment:
                    templateObject.DocObjectCodeEx = ((int)BoObjectTypes.oPurchaseDownPayments).ToString();
                    break;
                case B1DocumentType.PurchaseInvoice:
                    templateObject.DocObjectCodeEx = ((int)BoObjectTypes.oPurchaseInvoices).ToString();
                    break;
                case B1DocumentType.PurchaseCreditMemo:
                    templateObject.DocObjectCodeEx = ((int)BoObjectTypes.oPurchaseCreditNotes).ToString();
                    break;
                default:
                    // Unknown document types throw here as well, leaving the draft template's
                    // object code unchanged.
                    throw new ArgumentOutOfRangeException();
            }
            return templateObject;
        }

        #endregion

    }
}
