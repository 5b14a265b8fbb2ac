using System;
using System.Collections.Generic;
using SBO.Businesslogic;

namespace B1TimeTask.Model
{
    /// <summary>
    /// Task object containing all task properties
    /// </summary>
    public class Task : IComparable<Task>
    {
        public const string TableName = Tables.Task.Uid;
        public const string FieldName_Customer = Tables.Task.Fields.CardCode;
        public const string FieldName_Owner = Tables.Task.Fields.Owner;

        /// <summary>
        /// Task constructor
        /// </summary>
        public Task(int docEntry, string name, string description, DateTime startDate, DateTime endDate, double budgetHours, 
            IConnectedObject connectedObject, string itemCode, string itemDescription, string profitCentre1, string profitCentre2, 
            string profitCentre3, string profitCentre4, string profitCentre5, string project, TaskType type, string internalRemark, 
            string externalRemark, BillingType billingType, BillingFormatType invoiceFormatType, B1Price fixedPrice, B1Price invoicedAmount, TaskStatus status, List<AllocatedEmployee> allocatedEmployees,
            TransportRegistration transportRegistration, string transportRegistrationItemCode, TransportTimeRegistration transportTimeRegistration, string transportTimeRegistrationItemCode, TaskOwner owner)
        {
            // Constructor only copies the arguments; nothing is checked, so null lists, objects or
            // strings are stored as given.
            Status = status;
            BillingType = billingType;
            InvoicedAmount = invoicedAmount;
            BudgetHours = budgetHours;
            ConnectedObject = connectedObject;
            Description = description;
            DocEntry = docEntry;
            // The endDate argument becomes ExpectedBillingDate; there is no separate end date
            // property.
            ExpectedBillingDate = endDate;
            ExternalRemark = externalRemark;
            FixedPrice = fixedPrice;
            InternalRemark = internalRemark;
            // The parameter is named invoiceFormatType but fills BillingFormatType.
            BillingFormatType = invoiceFormatType;
            ItemCode = itemCode;
            ItemDescription = itemDescription;
            Name = name;
            ProfitCentre1 = profitCentre1;
            ProfitCentre2 = profitCentre2;
            ProfitCentre3 = profitCentre3;
            ProfitCentre4 = profitCentre4;
            ProfitCentre5 = profitCentre5;
            Project = project;
            StartDate = startDate;
            Type = type;
            // The list is stored by reference, so later changes by the caller are visible through
            // AllocatedEmployees.
            AllocatedEmployees = allocatedEmployees;
            TransportRegistration = transportRegistration;
            TransportRegistrationItemCode = transportRegistrationItemCode;
            TransportTimeRegistration = transportTimeRegistration;
            TransportTimeRegistrationItemCode = transportTimeRegistrationItemCode;
            // Owner is the only property with a public setter; all others are fixed once
            // constructed.
            Owner = owner;
        }

        /// <summary>
        /// Gets the invoiced amount
        /// </summary>
        /// <value>Invoiced amount</value>
        public B1Price InvoicedAmount { get; private set; }

        /// <summary>
        /// Gets the Task status
        /// </summary>
        /// <value>Task status</value>
        public TaskStatus Status { get; private set; }

        /// <summary>
        /// Gets the fixed price
        /// </summary>
        /// <value>Fixed price</value>
        public B1Price FixedPrice { get; private set; }

        /// <summary>
        /// Gets the billing type
        /// </summary>
        /// <value>Billing type</value>
        public BillingType BillingType { get; private set; }

        /// <summary>
        /// Gets the billing format type
        /// </summary>
        /// <value>Billing format type</value>
        public BillingFormatType BillingFormatType { get; private set; }

        /// <summary>
        /// Gets the internal remark
        /// </summary>
        /// <value>Internal remark</value>
        public string InternalRemark { get; private set; }

        /// <summary>
        /// Gets the external remark
        /// </summary>
        /// <value>External remark</value>
        public string ExternalRemark { get; private set; }

        /// <summary>
        /// Gets the allocated employees to the Task
        /// </summary>
        /// <value>Allocated emoployees</value>
        public List<AllocatedEmployee> AllocatedEmployees { get; private set; }

        /// <summary>
        /// Gets the transport registration
        /// </summary>
        /// <value>Transport registration</value>
        public TransportRegistration TransportRegistration { get; private set; }

        /// <summary>
        /// Gets the transport registration itemcode
        /// </summary>
        /// <value>Transport registration itemcode</value>
        public string TransportRegistrationItemCode { get; private set; }

        /// <summary>
        /// Gets the transport time registration
        /// </summary>
        /// <value>Transport time registration</value>
        public TransportTimeRegistration TransportTimeRegistration { get; private set; }

        /// <summary>
        /// Gets the transport time registration itemcode
        /// </summary>
        /// <value>Transport time registration itemcode</value>
        public string TransportTimeRegistrationItemCode { get; private set; }

        /// <summary>
        /// Gets or sets the owner
        /// </summary>
        /// <value>Owner</value>
        public TaskOwner Owner { get; set; }

        /// <summary>
        /// Gets the unique id
        /// </summary>
        /// <value>Unique id</value>
        public int DocEntry { get; private set; }
        
        /// <summary>
        /// Gets the description
        /// </summary>
        /// <value>Description</value>
        public string Description { get; private set; }
        
        /// <summary>
        /// Gets the budget hours
        /// </summary>
        /// <value>Budget hours</value>
        public double BudgetHours { get; private set; }

        /// <summary>
        /// Gets the expected billing date
        /// </summary>
        /// <value>Expected billing date</value>
        public DateTime ExpectedBillingDate { get; private set; }
        
        /// <summary>
        /// Gets the item code
        /// </summary>
        /// <value>Item code</value>
        public string ItemCode { get; private set; }
        
        /// <summary>
        /// Gets the item description 
        /// </summary>
        /// <value>Item description</value>
        public string ItemDescription { get; private set; }
        
        /// <summary>
        /// Gets the profit centre 1 on the Task
        /// </summary>
        /// <value>Profit centre 1</value>
        public string ProfitCentre1 { get; private set; }

        /// <summary>
        /// Gets the profit centre 2 on the Task
        /// </summary>
        /// <value>Profit centre 2</value>
        public string ProfitCentre2 { get; private set; }

        /// <summary>
        /// Gets the profit centre 3 on the Task
        /// </summary>
        /// <value>Profit centre 3</value>
        public string ProfitCentre3 { get; private set; }

        /// <summary>
        /// Gets the profit centre 4 on the Task
        /// </summary>
        /// <value>Profit centre 4</value>
        public string ProfitCentre4 { get; private set; }

        /// <summary>
        /// Gets the profit centre 5 on the Task
        /// </summary>
        /// <value>Profit centre 5</value>
        public string ProfitCentre5 { get; private set; }
        
        /// <summary>
        /// Gets the project on the Task
        /// </summary>
        /// <value>Project</value>
        public string Project { get; private set; }

        /// <summary>
        /// Gets the Task type
        /// </summary>
        /// <value>Task type</value>
        public TaskType Type { get; private set; }

        /// <summary>
        /// Gets the name of the Task
        /// </summary>
        /// <value>Name</value>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the start date
        /// </summary>
        /// <value>Start date</value>
        public DateTime StartDate { get; private set; }

        /// <summary>
        /// Gets the connected object
        /// </summary>
        /// <value>Connected object</value>
        public IConnectedObject ConnectedObject { get; private set; }

        /// <summary>
        /// Gets the string reprensentation of the object
        /// </summary>
        public override string ToString()
        {
            // Throws NullReferenceException when ConnectedObject is null, since its type and card
            // code are read without a check.
            return string.Format("{0} - {1} ({2} - {3})", DocEntry, Name, ConnectedObject.ConnectedObjectType, ConnectedObject.CardCode);
        }

        /// <summary>
        /// Compare the object to another Task
        /// </summary>
        /// <param name="other">Object to compare against</param>
        private bool Equals(Task other)
        {
            // Identity is DocEntry alone; name, status, dates and the other fields play no part in
            // equality.
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Two tasks built from the same DocEntry with different contents are treated as equal.
            return other.DocEntry == DocEntry;
        }

        #region IComparable<Task> Members

        /// <summary>
        /// Compares the current instance with another object of the same type.
        /// </summary>
        /// <returns>A value that indicates the relative order of the objects being compared. The return value has these meanings:
        /// <para>Less than zero - This instance precedes <paramref name="other"/> in the sort order.</para>
        /// <para>Zero - This instance occurs in the same position in the sort order as <paramref name="other"/>.</para>
        /// <para>Greater than zero - This instance follows <paramref name="other"/> in the sort order.</para></returns>
        /// <param name="other">The object to compare to this instance.</param>
        public int CompareTo(Task other)
        {
            // Orders by DocEntry ascending, matching Equals, so equal tasks compare as zero. A
            // null other throws NullReferenceException rather than sorting first.
            return DocEntry.CompareTo(other.DocEntry);
        }

        #endregion

        #region Equality Members

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>true if the current object is equal to the <paramref name="obj"/> parameter; otherwise, false.</returns>
        /// <param name="obj">An object to compare with this object.</param>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Exact type check, so an instance of a class derived from Task never equals a Task
            // even with the same DocEntry.
            if (obj.GetType() != typeof (Task))
            {
                return false;
            }
            return Equals((Task) obj);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. <see cref="M:System.Object.GetHashCode"/> is suitable for use in hashing algorithms and data structures like a hash table.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // DocEntry is used directly as the hash, which agrees with Equals; keep both in step
            // if identity ever changes.
            return DocEntry;
        }

        #endregion
    }
}
