/*
 * Holds one wizard line keyed by a sales order's DocEntry and line number, with a business partner
 * code, an Include flag and task settings: name, description, budget hours, billing type,
 * transport options and their items, dates, owner, type, remarks and status. The constructor
 * copies its nineteen arguments into properties of the same names and checks none of them, so null
 * strings or default dates pass through unchanged. Every property has a public setter, so a line
 * can be changed after it is built, and nothing checks the new values.
 */
using System;
using B1TimeTask.Control;

namespace B1TimeTask.Model
{
    public class SalesOrderTaskWizardLine
    {
        /// <summary>
        /// Mind the argument order: several neighbouring parameters share a type (the strings for
        /// name, description, items and remarks, and the two dates), so a swap compiles without
        /// error.
        /// </summary>
        public SalesOrderTaskWizardLine(int salesOrderDocEntry, int lineNum, string cardCode, bool include, string name, string description,
            double budgetHours, BillingType billingType, TransportRegistration transportRegistration, string transportRegistrationItem,
            TransportTimeRegistration transportTimeRegistration, string transportTimeRegistrationItem, DateTime startDate, DateTime expectedEndDate,
            int ownerId, TaskType taskType, string internalRemark, string externalRemark, TaskStatus taskStatus)
        {
            SalesOrderDocEntry = salesOrderDocEntry;
            LineNum = lineNum;
            CardCode = cardCode;
            Include = include;
            Name = name;
            Description = description;
            BudgetHours = budgetHours;
            BillingType = billingType;
            TransportRegistration = transportRegistration;
            TransportRegistrationItem = transportRegistrationItem;
            TransportTimeRegistration = transportTimeRegistration;
            TransportTimeRegistrationItem = transportTimeRegistrationItem;
            StartDate = startDate;
            ExpectedEndDate = expectedEndDate;
            OwnerId = ownerId;
            TaskType = taskType;
            InternalRemark = internalRemark;
            ExternalRemark = externalRemark;
            TaskStatus = taskStatus;
        }

        public int SalesOrderDocEntry { get; set; }
        public int LineNum { get; set; }
        public string CardCode { get; set; }
        public bool Include { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public double BudgetHours { get; set; }
        public BillingType BillingType { get; set; }
        public TransportRegistration TransportRegistration { get; set; }
        public string TransportRegistrationItem { get; set; }
        public TransportTimeRegistration TransportTimeRegistration { get; set; }
        public string TransportTimeRegistrationItem { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime ExpectedEndDate { get; set; }
        public int OwnerId { get; set; }
        public TaskType TaskType { get; set; }
        public string InternalRemark { get; set; }
        public string ExternalRemark { get; set; }
        public TaskStatus TaskStatus { get; set; }
    }
}
