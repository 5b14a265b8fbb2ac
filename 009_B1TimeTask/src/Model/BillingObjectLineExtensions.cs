/*
 * Builds billing lines from time registrations by appending to, or merging into, a list the caller
 * owns and passes in. Each public Add method reads the format of the registration's task:
 * Specification gives one dated line per registration, while every other format merges into a
 * single line per task and line type, which GetByTask finds, and adds quantity and amount to it.
 * Time, transport and transport time have separate line types, so one registration passed to all
 * three methods feeds three lines. Every line keeps the registrations it came from in its
 * Registrations list, and GetByEmployeeId selects lines through those registrations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1TimeTask.Control;
using B1TimeTask.LRF;
using Elderix.Utilities;
using SBO.Businesslogic;

namespace B1TimeTask.Model
{
    public static class BillingObjectLineExtensions
    {
        /// <summary>
        /// Matches on the task's DocEntry and on the line type, returning the first hit or null
        /// when none matches; the summarized adders create a new line on null.
        /// </summary>
        public static BillingObjectLine GetByTask(this List<BillingObjectLine> lines, Task task, LineType lineType)
        {
            return lines.FirstOrDefault(x => x.TaskId == task.DocEntry && x.LineType == lineType);
        }

        /// <summary>
        /// Returns a new list of the lines holding at least one registration by employeeId, in list
        /// order, and an empty list when none match.
        /// </summary>
        public static List<BillingObjectLine> GetByEmployeeId(this List<BillingObjectLine> lines, int employeeId)
        {
            var linesForEmployee = new List<BillingObjectLine>();
            foreach (var line in lines)
            {
                var regMatch = line.Registrations.GetByEmployee(employeeId);
                if (regMatch.Count() > 0)
                {
                    var newLine = line;
                    newLine.Registrations.AddRange(regMatch);
                    linesForEmployee.Add(newLine);
                }
            }
            return linesForEmployee;
        }

        public static void AddTime(this List<BillingObjectLine> lines, Registration entry, B1Price price)
        {
            // Only Specification is tested, so Undefined and ConsolidatedPerInternalRemark take
            // the summarized path as well.
            var billingFormat = entry.Task.BillingFormatType;
            if (billingFormat == BillingFormatType.Specification)
            {
                AddTimeSpecification(lines, entry, price);
            }
            else
            {
                AddTimeSummarized(lines, entry, price);
            }
        }

        /// <summary>
        /// Merges into the task's existing Time line or starts one. Example: a line at quantity 3
        /// and total 240, plus 2.5 billable hours at price 80, ends at quantity 5.5 and total 440.
        /// </summary>
        static void AddTimeSummarized(this List<BillingObjectLine> lines, Registration entry, B1Price price)
        {
            var line = GetByTask(lines, entry.Task, LineType.Time);
            if (line != null)
            {
                // Keeps the earlier date; a line this method creates starts at DateTime.MinValue,
                // which no registration date is earlier than, so its date stays MinValue.
                if (line.Date > entry.Date) line.Date = entry.Date;
                line.Quantity += entry.BillableHours;
                line.TotalAmount += entry.BillableHours*price.Price;
                line.Registrations.Add(entry);
                return;
            }

            // A new summarized line carries the task's external and internal remarks rather than
            // the registration's, and takes its currency code from the price passed here.
            line = new BillingObjectLine(
                DateTime.MinValue,
                entry.Task.ExternalRemark,
                entry.Task.DocEntry,
                entry.Task.Name,
                price,
                entry.BillableHours,
                entry.Hours,
                entry.Task.ItemCode,
                entry.Task.ItemDescription,
                entry.Task.Project,
                entry.Task.ProfitCentre1,
                entry.Task.ProfitCentre2,
                entry.Task.ProfitCentre3,
                entry.Task.ProfitCentre4,
                entry.Task.ProfitCentre5,
                null,
                null,
                entry.BillableHours*price.Price,
                price.Currency.CurrencyCode,
                BillingObjectLineAction.Include,
                LineType.Time, entry.Task.Owner.Id, entry.Task.InternalRemark);

            line.Registrations.Add(entry);
            lines.Add(line);
        }

        /// <summary>
        /// Never merges: each registration gets its own line dated on its day. The line text is the
        /// short date in the current culture, a dash and the registration's external remarks, and
        /// the internal remark is the registration's own.
        /// </summary>
        static void AddTimeSpecification(this List<BillingObjectLine> lines, Registration entry, B1Price price)
        {
            var line = new BillingObjectLine(
                entry.Date,
                String.Format("{0} - {1}", entry.Date.ToShortDateString(), entry.ExternalRemarks),
                entry.Task.DocEntry,
                entry.Task.Name,
                price,
                entry.BillableHours,
                entry.Hours,
                entry.Task.ItemCode,
                entry.Task.ItemDescription,
                entry.Task.Project,
                entry.Task.ProfitCentre1,
                entry.Task.ProfitCentre2,
                entry.Task.ProfitCentre3,
                entry.Task.ProfitCentre4,
                entry.Task.ProfitCentre5,
                null,
                null,
                entry.BillableHours*price.Price,
                price.Currency.CurrencyCode,
                BillingObjectLineAction.Include,
                LineType.Time, entry.Task.Owner.Id,
	            entry.InternalRemark);

            line.Registrations.Add(entry);
            lines.Add(line);
        }

        public static void AddTransportation(this List<BillingObjectLine> lines, Registration entry, B1Price transportationPrice)
        {
            // Same dispatch as AddTime, but quantity and amount come from BillableTransportation,
            // and the item is the task's TransportRegistrationItemCode.
            var billingFormat = entry.Task.BillingFormatType;
            if (billingFormat == BillingFormatType.Specification)
            {
                AddTransportationSpecification(lines, entry, transportationPrice);
            }
            else
            {
                AddTransportationSummarized(lines, entry, transportationPrice);
            }
        }

        /// <summary>
        /// Unlike AddTimeSummarized, a merge here leaves the date alone, so the line keeps the
        /// DateTime.MinValue it was created with.
        /// </summary>
        static void AddTransportationSummarized(this List<BillingObjectLine> lines, Registration entry, B1Price transportationPrice)
        {
            var line = GetByTask(lines, entry.Task, LineType.Transport);
            if (line != null)
            {
                line.Quantity += entry.BillableTransportation;
                line.TotalAmount += entry.BillableTransportation * transportationPrice.Price;
                line.Registrations.Add(entry);
                return;
            }

            // The text adds the translated transportation label in parentheses after the task's
            // external remark, the task name goes through ShortenString(100), and the item
            // description is left empty.
            line = new BillingObjectLine(
                DateTime.MinValue,
                String.Format("{0} ({1})", entry.Task.ExternalRemark, Translation.Transportation),
                entry.Task.DocEntry,
                entry.Task.Name.ShortenString(100),
                transportationPrice,
                entry.BillableTransportation,
                entry.Tranportation,
                entry.Task.TransportRegistrationItemCode,
                string.Empty,
                entry.Task.Project,
                entry.Task.ProfitCentre1,
                entry.Task.ProfitCentre2,
                entry.Task.ProfitCentre3,
                entry.Task.ProfitCentre4,
                entry.Task.ProfitCentre5,
                null,
                null,
                entry.BillableTransportation * transportationPrice.Price,
                transportationPrice.Currency.CurrencyCode,
                BillingObjectLineAction.Include,
                LineType.Transport, entry.Task.Owner.Id, entry.InternalRemark);

            line.Registrations.Add(entry);
            lines.Add(line);
        }

        /// <summary>
        /// One line per registration, like AddTimeSpecification, with the transportation label
        /// appended to the text.
        /// </summary>
        static void AddTransportationSpecification(this List<BillingObjectLine> lines, Registration entry, B1Price transportationPrice)
        {
            var line = new BillingObjectLine(
                entry.Date,
                String.Format("{0} - {1} ({2})", entry.Date.ToShortDateString(), entry.ExternalRemarks, Translation.Transportation),
                entry.Task.DocEntry,
                entry.Task.Name.ShortenString(100),
                transportationPrice,
                entry.BillableTransportation,
                entry.Tranportation,
                entry.Task.TransportRegistrationItemCode,
                string.Empty,
                entry.Task.Project,
                entry.Task.ProfitCentre1,
                entry.Task.ProfitCentre2,
                entry.Task.ProfitCentre3,
                entry.Task.ProfitCentre4,
                entry.Task.ProfitCentre5,
                null,
                null,
                entry.BillableTransportation * transportationPrice.Price,
                transportationPrice.Currency.CurrencyCode,
                BillingObjectLineAction.Include,
                LineType.Transport, entry.Task.Owner.Id, entry.InternalRemark);

            line.Registrations.Add(entry);
            lines.Add(line);
        }

        public static void AddTransportationTime(this List<BillingObjectLine> lines, Registration entry, B1Price transportationTimePrice)
        {
            // Dispatch for transport time, priced from BillableTransportationTime with the task's
            // TransportTimeRegistrationItemCode as the item.
            var billingFormat = entry.Task.BillingFormatType;
            if (billingFormat == BillingFormatType.Specification)
            {
                AddTransportationTimeSpecification(lines, entry, transportationTimePrice);
            }
            else
            {
                AddTransportationTimeSummarized(lines, entry, transportationTimePrice);
            }
        }

        static void AddTransportationTimeSummarized(this List<BillingObjectLine> lines, Registration entry, B1Price transportationTimePrice)
        {
            var line = GetByTask(lines, entry.Task, LineType.TransportTime);
            if (line != null)
            {
                line.Quantity += entry.BillableTransportationTime;
                line.TotalAmount += entry.BillableTransportationTime * transportationTimePrice.Price;
                line.Registrations.Add(entry);
                return;
            }

            // Here the internal remark comes from the task, as on the summarized Time line,
            // whereas the summarized transport line takes it from the registration.
            line = new BillingObjectLine(
                DateTime.MinValue,
                String.Format("{0} ({1})", entry.Task.ExternalRemark, Translation.TransportationTime),
                entry.Task.DocEntry,
                entry.Task.Name.ShortenString(100),
                transportationTimePrice,
                entry.BillableTransportationTime,
                entry.TransportationTime,
                entry.Task.TransportTimeRegistrationItemCode,
                string.Empty,
                entry.Task.Project,
                entry.Task.ProfitCentre1,
                entry.Task.ProfitCentre2,
                entry.Task.ProfitCentre3,
                entry.Task.ProfitCentre4,
                entry.Task.ProfitCentre5,
                null,
                null,
                entry.BillableTransportationTime * transportationTimePrice.Price,
                transportationTimePrice.Currency.CurrencyCode,
                BillingObjectLineAction.Include,
                LineType.TransportTime, entry.Task.Owner.Id, entry.Task.InternalRemark);

            line.Registrations.Add(entry);
            lines.Add(line);
        }

        /// <summary>
        /// One line per registration, labelled with the translated transportation time text.
        /// </summary>
        static void AddTransportationTimeSpecification(this List<BillingObjectLine> lines, Registration entry, B1Price transportationTimePrice)
        {
            var line = new BillingObjectLine(
                entry.Date,
                String.Format("{0} - {1} ({2})", entry.Date.ToShortDateString(), entry.ExternalRemarks, Translation.TransportationTime),
                entry.Task.DocEntry,
                entry.Task.Name.ShortenString(100),
                transportationTimePrice,
                entry.BillableTransportationTime,
                entry.TransportationTime,
                entry.Task.TransportTimeRegistrationItemCode,
                string.Empty, 
                entry.Task.Project,
                entry.Task.ProfitCentre1,
                entry.Task.ProfitCentre2,
                entry.Task.ProfitCentre3,
                entry.Task.ProfitCentre4,
                entry.Task.ProfitCentre5,
                null,
                null,
                entry.BillableTransportationTime * transportationTimePrice.Price,
                transportationTimePrice.Currency.CurrencyCode,
                BillingObjectLineAction.Include,
                LineType.TransportTime, entry.Task.Owner.Id, entry.InternalRemark);

            line.Registrations.Add(entry);
            lines.Add(line);
        }
    }
}
