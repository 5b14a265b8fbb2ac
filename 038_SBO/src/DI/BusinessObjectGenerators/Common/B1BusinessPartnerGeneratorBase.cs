using System;
using System.Collections.Generic;

using SBO.DI.BusinessObjectGenerators.BusinessPartner.PropertyTypes;
using SBO.DI.BusinessObjectGenerators.Common;

using SAPbobsCOM;

namespace SBO.DI.BusinessObjectGenerators.Common
{
    /// <summary>
    /// The validator checks values against lengths and linked tables before records are added.
    /// </summary>
    public interface IB1BusinessObjectValidator
    {
        event Action<ValidationCompletedEventArgs> RunAsyncCompleted;
        event Action<ProgressEventArgs> NotifyProgress;

        /// <summary>
        /// Call this after the database changes, so that existence checks do not use stale lookup
        /// values.
        /// </summary>
        void RefreshCache();

        /// <summary>
        /// An empty result means no errors were found.
        /// </summary>
        IEnumerable<BusinessObjectValidationError> Validate(IEnumerable<IB1BusinessObject> businessObjects);

        IEnumerable<BusinessObjectValidationError> Validate(IB1BusinessObject businessObject);

        /// <summary>
        /// Results arrive through RunAsyncCompleted, not as a return value.
        /// </summary>
        void ValidateAsync(IEnumerable<IB1BusinessObject> businessObjects);
    }

    /// <summary>
    /// CardCode filter options
    /// </summary>
    internal enum CardCodeFilter
    {
        /// <summary>
        /// No filtering is allowed
        /// </summary>
        None = 0,

        /// <summary>
        /// Only leads are allowed
        /// </summary>
        Lead,

        /// <summary>
        /// Only Customers are allowed
        /// </summary>
        Customer,

        /// <summary>
        /// Only Suppliers are allowed
        /// </summary>
        Supplier,

        /// <summary>
        /// Only Leads and Customers are allowed
        /// </summary>
        LeadOrCustomer,

        /// <summary>
        /// Only Customers and Suppliers are allowed
        /// </summary>
        CustomerOrSupplier,

        /// <summary>
        /// Only Leads and Suppliers are allowed
        /// </summary>
        LeadOrSupplier
    }

    /// <summary>
    /// ItemCode filter options
    /// </summary>
    internal enum ItemCodeFilter
    {
        /// <summary>
        /// No filtering is allowed
        /// </summary>
        None,

        /// <summary>
        /// Only inventory items
        /// </summary>
        Inventory,

        /// <summary>
        /// Only sales items
        /// </summary>
        Sales,

        /// <summary>
        /// Only purchase items
        /// </summary>
        Purchase
    }

    /// <summary>
    /// These are the kinds of failure a validator reports for a value.
    /// </summary>
    public enum ValidationErrorType
    {
        /// <summary>
        /// This is checked against the maximum length in the property attribute.
        /// </summary>
        PropertyValueTooLong,
        CardCodeDoesNotExist,
        ItemCodeDoesNotExist,
        /// <summary>
        /// This is raised when a value is absent from the LinkedTable and LinkedField column named
        /// in its attribute.
        /// </summary>
        ValueDoesNotExistInDatabase
    }
}
