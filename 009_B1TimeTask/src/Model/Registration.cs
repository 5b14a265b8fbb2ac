/*
 * Describes one time registration: its task and employee, worked and billable hours, transport
 * units and transport time with their billable parts, remarks, date, and billed and approved
 * flags. Constants map these to the columns of the registrations user table and give the stored
 * flag codes. Only the two billable transport values can change after construction.
 */
using Elderix.Utilities;
using SBO.UI;
using SBO;
using System;
using B1TimeTask.Control;
using B1TimeTask.LRF;


namespace B1TimeTask.Model
{
    public class Registration
    {
        /// <summary>
        /// Each constant equals the matching entry in Tables.Registrations, so the table definition
        /// and these names cannot drift apart.
        /// </summary>
        public const string TableName = Tables.Registrations.Uid;
        public const string FieldName_TaskDocEntry = Tables.Registrations.Fields.TaskId;
        public const string FieldName_EmployeeId = Tables.Registrations.Fields.EmployeeId;
        public const string FieldName_Hours = Tables.Registrations.Fields.Hours;
        public const string FieldName_BillableHours = Tables.Registrations.Fields.BillableHours;
        public const string FieldName_Transportation = Tables.Registrations.Fields.TransportationUnit;
        public const string FieldName_BillableTransportation = Tables.Registrations.Fields.BillableTransportationUnit;
        public const string FieldName_TransportationTime = Tables.Registrations.Fields.TransportationTime;
        public const string FieldName_BillableTransportationTime = Tables.Registrations.Fields.BillableTransportationTime;
        public const string FieldName_InternalRemark = Tables.Registrations.Fields.InternalRemarks;
        public const string FieldName_ExternalRemarks = Tables.Registrations.Fields.ExternalRemarks;
        public const string FieldName_Date = Tables.Registrations.Fields.Date;
        public const string FieldName_Billed = Tables.Registrations.Fields.Billed;
        public const string FieldName_IsApproved = Tables.Registrations.Fields.IsApproved;
        public const string TargetFieldName_TargetDocEntry = Tables.Registrations.Fields.TargetDocEntry;
        public const string TargetFieldName_TargetDocumentType = Tables.Registrations.Fields.TargetDocType;
        // The billed flag: Y billed, N open for billing, R removed from billing for good.
        public const string BilledValue_Billed = "Y";
        public const string BilledValue_NotBilled = "N";
        public const string BilledValue_PermanentlyExcludeFromTBilling = "R";
        /// <summary>
        /// Approval uses the same Y and N codes as the billed flag, but has no third value.
        /// </summary>
        public const string IsApprovedValue_Yes = "Y";
        public const string IsApprovedValue_No = "N";

        /// <summary>
        /// Billed and approval arrive as bools, not as the flag codes above, so a bool Billed
        /// cannot express the R code. The tranportation parameter is stored in Tranportation.
        /// </summary>
        public Registration(int docEntry, Task task, Employee employee, double hours, double billableHours,
            double tranportation, double billableTransportation, double transportationTime,
            double billableTransportationTime, string internalRemarks, string externalRemarks, DateTime date,
            bool billed, bool isApproved)
        {
            DocEntry = docEntry;
            Task = task;
            BillableHours = billableHours;
            Tranportation = tranportation;
            BillableTransportation = billableTransportation;
            TransportationTime = transportationTime;
            BillableTransportationTime = billableTransportationTime;
            IsApproved = isApproved;
            Billed = billed;

            Employee = employee;
            Hours = hours;
            InternalRemark = internalRemarks;
            ExternalRemarks = externalRemarks;
            Date = date;
        }

        public int DocEntry { get; private set; }
        public double Hours { get; private set; }
        public double BillableHours { get; private set; }
        public double Tranportation { get; private set; }
        /// <summary>
        /// Unlike the other quantities, this and BillableTransportationTime have public setters, so
        /// they can be changed after the registration is built.
        /// </summary>
        public double BillableTransportation { get; set; }
        public double TransportationTime { get; private set; }
        public double BillableTransportationTime { get; set; }
        public bool Billed { get; private set; }
        public bool IsApproved { get; private set; }
        public Task Task { get; private set; }
        public string InternalRemark { get; private set; }
        public string ExternalRemarks { get; private set; }
        public Employee Employee { get; private set; }
        public DateTime Date { get; private set; }

        public override string ToString()
        {
            // Example: registration 7 on task 3 with 1.5 billable hours gives "7 - Task: 3 -
            // Invoice Qty: 1.5". This throws if Task is null.
            return string.Format("{0} - Task: {1} - Invoice Qty: {2}", DocEntry, Task.DocEntry, BillableHours);
        }
    }
}
