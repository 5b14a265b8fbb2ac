using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using B1TimeTask.Model;

namespace B1TimeTask.Control
{
    /// <summary>
    /// Builds billing objects per customer from billable tasks and their registrations, and writes
    /// the billing outcome back to tasks and registrations once target documents exist.
    /// </summary>
    public static class BillingController
    {
        /// <summary>
        /// Get all billing data for tasks connected to a Sales Order or Business partner and can be billed.
        /// </summary>
        /// <param name="startDate">The start of the period for which tasks should be included.</param>
        /// <param name="endDate">The end of the period for which tasks should be included.</param>
        /// <param name="cardCode">The card code of the business partner whose data to retrieve. Value may be null or empty, in which case an aggregated list for all business partners will be returned. </param>
        /// <param name="employeeId">The employee for which to filter the registrations. Value can be null in which case filtering will be bypassed.</param>
        /// <param name="ownerId">The owner for which to filter the registrations. Value can be null in which case filtering will be bypassed.</param>
        /// <returns></returns>
        public static BillingObjectCollection GetBillingObjectData(DateTime startDate, DateTime endDate, string cardCode, int? employeeId, int? ownerId)
        {
            // Registrations are fetched for the period and employee only; the owner filter is
            // applied afterwards on the built billing objects, not on the registrations.
            List<Model.Task> activeTasks = TaskController.GetBillableTasks();
            List<Registration> possibleRegistrations = Control.RegistrationController.GetEntriesForBilling(startDate, endDate, employeeId, cardCode);

            Model.BillingObjectCollection result = new BillingObjectCollection();
            result.AddRange(GetBillingObjectsForSalesOrders(activeTasks, possibleRegistrations));
            // Sales order objects are added first, so both sources can yield an object for the
            // same card code; the collection is filtered, not merged, after this point.
            result.AddRange(GetBillingObjectsForBusinessPartners(activeTasks, possibleRegistrations));                        
            
            // Filtering runs after building because a billing object's total depends on all lines
            // for the customer; a null or empty card code keeps every customer.
            if (!string.IsNullOrEmpty(cardCode))
            {
                result = result.FilterByCardCode(cardCode);
            }
            if (employeeId.HasValue)
            {
                result = result.FilterByEmployee(employeeId);
            }
            if (ownerId.HasValue)
            {
                result = result.FilterByOwner(ownerId);
            }

            //sort object lines
            foreach (var billingObjectCollection in result)
            {
                // Lines are ordered by date, then task, then line type, so time lines and the
                // travel lines of the same task stay together; fixed price lines carry
                // DateTime.MinValue and sort first.
                billingObjectCollection.Lines = billingObjectCollection.Lines.OrderBy(x => x.Date).ThenBy(x => x.TaskId).ThenBy(x => (int)x.LineType).ToList();
            }

            return result;

        }

        /// <summary>
        /// Gets all <see cref="BillingObject"/>s for tasks connected to business partners.
        /// </summary>
        /// <param name="activeTasks">The list of all tasks that are still active.</param>
        /// <param name="possibleRegistrations">All registrations from the extended date interval</param>
        /// <returns></returns>
        private static IEnumerable<BillingObject> GetBillingObjectsForBusinessPartners(IEnumerable<Model.Task> activeTasks, List<Registration> possibleRegistrations)
        {
            Model.BillingObjectCollection result = new BillingObjectCollection();
            // Connected object type "2" selects business partner tasks, as "17" selects sales
            // order tasks below.
            var businessPartnerTasks = activeTasks.Where(x => x.ConnectedObject.ConnectedObjectType
                                                              == "2").ToList();

            // Fixed price runs before hourly rate, so the fixed price object for a card code is
            // already in the result when hourly registrations are added to it.
            GetBillingObjectsForBusinessPartnersFixedPrice(result, businessPartnerTasks, possibleRegistrations);
            GetBillingObjectsForBusinessPartnersHourlyRate(result, businessPartnerTasks, possibleRegistrations);

            return result;
        }

        /// <summary>
        /// Gets all <see cref="BillingObject"/>s for tasks connected to business partners with billing type hourly rate.
        /// </summary>
        /// <param name="result"></param>
        /// <param name="businessPartnerTasks"></param>
        /// <param name="possibleRegistrations"></param>
        private static void GetBillingObjectsForBusinessPartnersHourlyRate(BillingObjectCollection result,
                                                                           IEnumerable<Model.Task>
                                                                               businessPartnerTasks,
                                                                           IEnumerable<Registration>
                                                                               possibleRegistrations)
        {
            // get all hourly rates
            var hourlyRates = businessPartnerTasks.Where(x => x.BillingType == BillingType.HourlyRate).ToList();
            // Only registrations of hourly tasks reach AddRegistration, so a registration never
            // appears on both a fixed price line and an hourly line.
            var relevantRegistrations = FilterByTask(hourlyRates, possibleRegistrations);            
            foreach (var registration in relevantRegistrations)
            {
                result.AddRegistration(registration);
            }
        }

        /// <summary>
        /// Gets all <see cref="BillingObject"/>s for tasks connected to business partners with billing type fixed price.
        /// </summary>
        /// <param name="result"></param>
        /// <param name="businessPartnerTasks"></param>
        /// <param name="possibleRegistrations"></param>
        private static void GetBillingObjectsForBusinessPartnersFixedPrice(BillingObjectCollection result,
                                                                           IEnumerable<Model.Task>
                                                                               businessPartnerTasks,
                                                                           IEnumerable<Registration>
                                                                               possibleRegistrations)
        {
            // get all fixed prices
            var fixedPrices = businessPartnerTasks.Where(x => x.BillingType == BillingType.FixedPrice).ToList();
            var relevantRegistrations = FilterByTask(fixedPrices, possibleRegistrations);

            // group by card code to work on one business partner at a time.
            var groupedTasks = fixedPrices.GroupBy(x => x.ConnectedObject.CardCode).Select(y => new { CardCode = y.Key, Tasks = y });
            var configuration = ConfigurationController.GetConfiguration();

            foreach (var tasksGroupedByCardCode in groupedTasks)
            {
                // Result is freshly created per call, so a lookup here only finds an object added
                // for an earlier group of this same loop.
                var billingObjectForCardCode = result.GetByCardCode(tasksGroupedByCardCode.CardCode);

                var billingObjectLines = new List<BillingObjectLine>();
                // When an object is found, the new lines go into the local list only and are not
                // attached to that object.
                if (billingObjectForCardCode == null)
                {
                    //Create it if it does not exist. Generate all BillingObjectLines from the tasks linked to the same CardCode.                                                
                    billingObjectForCardCode = new BillingObject(tasksGroupedByCardCode.CardCode,
                                                                               tasksGroupedByCardCode.Tasks.First().ConnectedObject.CardName,
                                                                               configuration.DefaultBillingTargetType,
                                                                               configuration.DefaultBillingCreateAsDraft,
                                                                               billingObjectLines);
                }                
                // The object holds a reference to this list, so lines added here show up in its
                // Total checked below.
                foreach (var task in tasksGroupedByCardCode.Tasks)
                {
                    var billingObjectLinesForTask = CreateFixedPriceBillingObjectLinesForBusinessPartner(task, relevantRegistrations.Where(x => x.Task.DocEntry == task.DocEntry).ToList());
                    billingObjectLines.AddRange(billingObjectLinesForTask); //little bit ugly, but ok. Ties the result to the local variable in this method.
                }
                // Customers whose fixed price lines total zero or less are dropped, even if
                // registrations exist for them.
                if (billingObjectForCardCode.Total > 0)
                {
                    result.Add(billingObjectForCardCode);                                    
                }
            }

            // Travel entries are added for every registration of these tasks, after the time
            // lines, so they can attach to the objects created above.
            foreach (var registration in relevantRegistrations)
            {
                result.AddTransportation(registration);
                result.AddTransportationTime(registration);
            }
        }

        /// <summary>
        /// Filters the provided registrations to only contain registrations connected with one of the tasks provided.
        /// </summary>
        /// <param name="possibleTasks"></param>
        /// <param name="registrations"></param>
        /// <returns></returns>
        private static List<Registration> FilterByTask(List<Model.Task> possibleTasks, IEnumerable<Registration> registrations)
        {
            var result = new List<Registration>();
            foreach (var registration in registrations)
            {
                // Registrations are matched to tasks by DocEntry; a registration whose task is not
                // in the list is dropped, and duplicates in the input stay duplicates.
                if (possibleTasks.Any(y => y.DocEntry == registration.Task.DocEntry))
                {
                    result.Add(registration);
                }
            }
            return result;
        }

        /// <summary>
        /// Creates a list of <see cref="BillingObjectLine"/>s from a task, its connected registrations and business partner fixed price
        /// </summary>
        /// <param name="task"></param>
        /// <param name="registrations"></param>
        /// <returns></returns>
        private static IEnumerable<BillingObjectLine> CreateFixedPriceBillingObjectLinesForBusinessPartner(Model.Task task, List<Registration> registrations)
        {
            string remark;
            switch (task.BillingFormatType)
            {
                case BillingFormatType.Specification:
                    // Specification format concatenates the registrations' external remarks with
                    // no separator; an empty registration list gives an empty remark.
                    remark = registrations.Aggregate(string.Empty, (current, x) => current + x.ExternalRemarks);
                    break;
                default:
                    remark = task.ExternalRemark;
                    break;
            }

            // One line per task at quantity 1 and the task's fixed price, whatever the hours;
            // hours carry the sum of billable hours for information, e.g. 3.5 and 2 give 5.5.
            var result = new BillingObjectLine(DateTime.MinValue, remark, task.DocEntry, task.Name,
                task.FixedPrice, 1, registrations.Sum(r => r.BillableHours), task.ItemCode, task.ItemDescription,
                 task.Project, task.ProfitCentre1, task.ProfitCentre2, task.ProfitCentre3,
                task.ProfitCentre4, task.ProfitCentre5, null, null, task.FixedPrice.Price, task.FixedPrice.Currency.CurrencyCode,
                BillingObjectLineAction.Include, LineType.Time, task.Owner.Id, task.InternalRemark);

            result.Registrations.AddRange(registrations);
            return new List<BillingObjectLine>() { result };
        }


        /// <summary>
        /// Returns a collection of Billing objects generated for all Sales Orders connected to tasks
        /// </summary>
        /// <param name="activeTasks">The list of all tasks that are still active and connected to sales order lines.</param>
        /// <param name="possibleRegistrations">All registrations from the extended date interval</param>
        /// <returns></returns>
        private static IEnumerable<BillingObject> GetBillingObjectsForSalesOrders(IEnumerable<Model.Task> activeTasks, IEnumerable<Registration> possibleRegistrations)
        {
            Model.BillingObjectCollection result = new BillingObjectCollection();

            //Only get the tasks connected to Sales Orders.                 
            var tasksConnectedToSalesOrders = activeTasks.Where(x => x.ConnectedObject.ConnectedObjectType 
                                                                     == "17").ToList();            
            // Sales order lines are fetched once for all tasks and then split per task below,
            // instead of a query per task.
            var allRegistrationsForTasks = FilterByTask(tasksConnectedToSalesOrders, possibleRegistrations);
            
            
            //Group the tasks into the card code the sales orders they are connected to belong
            var groupedByCardCode =
                tasksConnectedToSalesOrders.GroupBy(task => task.ConnectedObject.CardCode).Select(
                    x => new { CardCode = x.Key, Tasks = x });



            List<SalesOrderLine> allSalesOrderLinesForTasks = SalesOrderController.GetSalesOrderLinesForTaskIds(groupedByCardCode.SelectMany(x => x.Tasks.Select(y => y.DocEntry)));

            var configuration = ConfigurationController.GetConfiguration();

            foreach (var tasksGroupedByCardCode in groupedByCardCode)
            {
                var billingObjectForCardCode = result.GetByCardCode(tasksGroupedByCardCode.CardCode);

                var billingObjectLines = new List<BillingObjectLine>();
                if (billingObjectForCardCode == null)
                {
                    //Create it if it does not exist. Generate all BillingObjectLines from the tasks linked to the same CardCode.                                
                    billingObjectForCardCode = new BillingObject(tasksGroupedByCardCode.CardCode,
                                                                               tasksGroupedByCardCode.Tasks.First().ConnectedObject.CardName,
                                                                               configuration.DefaultBillingTargetType,
                                                                               configuration.DefaultBillingCreateAsDraft,
                                                                               billingObjectLines);
                }
                foreach (var task in tasksGroupedByCardCode.Tasks)
                {
                    // A task can be linked to several sales order lines; each one becomes its own
                    // billing line.
                    var relevantSalesOrderLinesForTask = allSalesOrderLinesForTasks.Where(x => x.TaskDocEntry == task.DocEntry).ToList(); //the sales order line connected to the one task we are currently evaluating
                    var billingObjectLinesForTask = CreateBillingObjectLinesFromSalesOrderLines(task, relevantSalesOrderLinesForTask,
                                                                                   allRegistrationsForTasks
                                                                                       .Where(
                                                                                           x =>
                                                                                           x.Task.DocEntry ==
                                                                                           task.DocEntry).ToList());
                    billingObjectLines.AddRange(billingObjectLinesForTask);
                }
                if (billingObjectForCardCode.Total > 0)
                {
                    result.Add(billingObjectForCardCode);
                }
            }

            foreach (var registration in allRegistrationsForTasks)
            {
                result.AddTransportation(registration);
                result.AddTransportationTime(registration);
            }

            return result;
        }

        private static IEnumerable<BillingObjectLine> CreateBillingObjectLinesFromSalesOrderLines(Model.Task task, IEnumerable<SalesOrderLine> relevantSalesOrderLinesForTask, List<Registration> registrations)
        {
            var result = new List<BillingObjectLine>();
            foreach (var salesOrderLine in relevantSalesOrderLinesForTask)
            {
                var docEntry = new int?(salesOrderLine.DocEntry);
                var lineNum = new int?(salesOrderLine.LineNum);

                // A closed sales order line keeps its price and item but loses its base document
                // reference, so it is billed as a standalone line.
                if (!salesOrderLine.LineIsOpen)
                {
                    //if you are closed, you cannot be billed together with any sales order
                    docEntry = null;
                    lineNum = null;
                }

                if (string.IsNullOrEmpty(salesOrderLine.Remark))
                {
                    // This writes the task remark back onto the shared sales order line object,
                    // and the remark used later is this updated value.
                    salesOrderLine.Remark = task.ExternalRemark;
                }

                var billingObjectLine = new BillingObjectLine(DateTime.MinValue, salesOrderLine.Remark, task.DocEntry, task.Name,
                                                              salesOrderLine.Price, 0, 0, salesOrderLine.ItemCode,
                                                              salesOrderLine.ItemDescription, salesOrderLine.Project,
                                                              salesOrderLine.ProfitCenter1, salesOrderLine.ProfitCenter2,
                                                              salesOrderLine.ProfitCenter3, salesOrderLine.ProfitCenter4,
                                                              salesOrderLine.ProfitCenter5, docEntry, lineNum, 0, string.Empty,
                                                              BillingObjectLineAction.Include, LineType.Time,
                                                              task.Owner.Id,
                                                              task.InternalRemark);


                //calculate and add registrations
                switch (task.BillingType)
                {
                    case BillingType.FixedPrice:                        
                        billingObjectLine.Registrations.AddRange(registrations);
                        // Fixed price bills the open quantity of the order line, not the
                        // registered hours; e.g. open quantity 2 at price 500 gives a total of
                        // 1000.
                        billingObjectLine.Quantity = salesOrderLine.OpenQuantity;
                        // Hours here sum all registered hours, whereas the hourly branch uses
                        // billable hours.
                        billingObjectLine.Hours = billingObjectLine.Registrations.Sum(r => r.Hours);

                        billingObjectLine.TotalAmount = salesOrderLine.OpenQuantity * salesOrderLine.Price.Price;
                        billingObjectLine.TotalAmountCurrency = salesOrderLine.HeaderCurrency;
                        break;
                    case BillingType.HourlyRate:
                        // Hourly rate bills billable hours at the order line price; e.g. 4.5 hours
                        // at 80 gives a total of 360.
                        var billedQuantity = registrations.Sum(x => x.BillableHours);                        

                        if (billedQuantity > 0)
                        {
                            billingObjectLine.Quantity = billedQuantity;
                            billingObjectLine.Hours = billedQuantity;

                            billingObjectLine.Registrations.AddRange(registrations);
                            billingObjectLine.TotalAmount = billedQuantity * salesOrderLine.Price.Price;
                            billingObjectLine.TotalAmountCurrency = salesOrderLine.Price.Currency.CurrencyCode;
                        }
                        else
                        {
                            // Without billable hours no line is produced, so an unused hourly
                            // order line is skipped rather than billed at zero.
                            billingObjectLine = null;
                        }
                        break;

                }

                // A fixed price line with no open quantity left is also skipped, even when
                // registrations exist for it.
                if (billingObjectLine != null && billingObjectLine.Quantity > 0)
                {                    
                    if (task.BillingFormatType == BillingFormatType.Specification)
                    {
                        foreach (var registration in billingObjectLine.Registrations)
                        {
                            // The remark is appended to, so specification lines start with the
                            // order line or task remark and add one registration remark per line.
                            billingObjectLine.Remark += registration.ExternalRemarks + Environment.NewLine;
                        }
                    }
                    else
                    {
                        billingObjectLine.Remark = salesOrderLine.Remark;
                    }

                    result.Add(billingObjectLine);
                }

            }
            return result;
        }

        public static void UpdateRegistrationsWithTargetAndBilledAmount(IEnumerable<BillingObject> billingObjects)
        {
            foreach (var billingObject in billingObjects)
            {
                // Objects without a target document were not created and are left untouched, so
                // their registrations stay unbilled.
                if (billingObject.TargetDocEntry != default(int))
                {
                    // Only time lines update tasks and registrations; travel lines are skipped
                    // here.
                    var linesToUpdate = billingObject.Lines.Where(x => x.LineType == LineType.Time);                                   

                    foreach (var billingObjectLine in linesToUpdate)
                    {
                        //Update Task with Billed amount if this line is included for billing
                        if (billingObjectLine.Action == BillingObjectLineAction.Include)
                        {
                            // Included lines add their total to the task's billed amount; running
                            // this twice for the same object counts it twice.
                            TaskController.UpdateBilledAmount(billingObjectLine.TaskId, billingObjectLine.TotalAmount);
                        }
                        else if (billingObjectLine.Action == BillingObjectLineAction.RemovePermanently)
                        {
                            //Close task if the line is removed permanently
                            int taskId = billingObjectLine.TaskId;
                            // A permanently removed line closes its task, while its registrations
                            // are still passed on with that action below.
                            TaskController.CloseTask(taskId);
                        }

                        //Update the registrations which should be included for billing.
                        foreach (var registration in billingObjectLine.Registrations)
                        {
                            var billingObjectLineAction = billingObjectLine.Action;
                            // Every registration is passed on with the line's action, so excluded
                            // lines are also written with the target document.
                            RegistrationController.UpdateWithTargetAndMarkAsBilled(registration.DocEntry,
                                                                                   billingObjectLineAction,
                                                                                   billingObject.TargetObjectType,
                                                                                   billingObject.TargetDocEntry);
                        }

                        // Runs once per line, so large billings pay a full collection for every
                        // time line.
                        GC.Collect(); //forces the garbage collector to clean up the unmanaged SAP objects.
                    }                        
                }
            }
        }
    }

}
