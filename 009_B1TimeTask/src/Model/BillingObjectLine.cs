/*
 * Holds one line of a billing object: its task, item, price, quantity, hours, amount, dimensions
 * and source references, plus the registrations it covers. Identity fields can be set only in the
 * constructor. Quantity, date, remarks, amounts, hours, line type, owner and action stay writable.
 * Lines sort by task name.
 */
using System;
using System.Collections.Generic;
using SBO.Businesslogic;
using Elderix.Utilities;
using SBO.UI;
using SBO;
using B1TimeTask.LRF;

namespace B1TimeTask.Model
{
    public class BillingObjectLine : IComparable<BillingObjectLine>
    {
        /// <summary>
        /// Null when no base reference or base line was passed to the constructor.
        /// </summary>
        public Nullable<int> BaseRef { get; private set; }
        public Nullable<int> BaseLine { get; private set; }
        public BillingObjectLineAction Action { get; set; }
        public string ProfitCenter1 { get; private set; }
        public string ProfitCenter2 { get; private set; }
        public string ProfitCenter3 { get; private set; }
        public string ProfitCenter4 { get; private set; }
        public string ProfitCenter5 { get; private set; }
        public string Project { get; private set; }
        /// <summary>
        /// Has no public setter, so callers add registrations to this list instead of replacing it.
        /// </summary>
        public List<Registration> Registrations { get; private set; }
        public double Quantity { get; set; }
        public DateTime Date { get; set; }
        public string Remark { get; set; }
        public int TaskId { get; private set; }
        public string TaskName { get; private set; }
        public B1Price Price { get; private set; }
        public string ItemCode { get; private set; }
        public string ItemDescription { get; private set; }
        public double TotalAmount { get; set; }
        public string TotalAmountCurrency { get; set; }
        public double Hours { get; set; }
        public LineType LineType { get; set; }
        public int TaskOwnerId { get; set; }
        public string InternalRemark { get; set; }

        public BillingObjectLine(DateTime date, string remark, int taskId, string taskName, B1Price price,
            double quantity, double hours, string itemCode, string itemDescription, string project,
            string profitCenter1, string profitCenter2, string profitCenter3, string profitCenter4, string profitCenter5,
            Nullable<int> baseRef, Nullable<int> baseLine, double totalAmount, string totalAmountCurrency, BillingObjectLineAction action, LineType lineType, int taskOwnerId, string internalRemark) // remark = externalRemark
        {
            Date = date;
            Remark = remark;
            ProfitCenter1 = profitCenter1;
            ProfitCenter2 = profitCenter2;
            ProfitCenter3 = profitCenter3;
            ProfitCenter4 = profitCenter4;
            ProfitCenter5 = profitCenter5;
            BaseLine = baseLine;
            BaseRef = baseRef;
            Hours = hours;
            Project = project;
            TaskId = taskId;
            TaskName = taskName;
            Price = price;
            Quantity = quantity;
            ItemCode = itemCode;
            ItemDescription = itemDescription;
            // Registrations is not a constructor parameter; every new line starts with an empty
            // list.
            Registrations = new List<Registration>();
            Action = action;
            LineType = lineType;
            TaskOwnerId = taskOwnerId;
            InternalRemark = internalRemark;

            TotalAmount = totalAmount;
            TotalAmountCurrency = totalAmountCurrency;
        }

        /// <summary>
        /// Compares only task names, using culture-sensitive string comparison, so sorting groups
        /// lines by task name. A null TaskName on this line throws NullReferenceException.
        /// </summary>
        public int CompareTo(BillingObjectLine other)
        {
            return TaskName.CompareTo(other.TaskName);
        }

        public override string ToString()
        {
            // Example: item "A1", description "Hours", task 5 "Install", amount 100 gives "A1 -
            // Hours: Task: 5 - Install Amount: 100".
            return string.Format("{0} - {1}: Task: {2} - {3} Amount: {4}", ItemCode, ItemDescription, TaskId, TaskName, TotalAmount);
        }
    }
}
