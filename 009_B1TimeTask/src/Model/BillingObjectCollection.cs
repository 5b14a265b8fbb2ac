/*
 * Groups billable time registrations into one BillingObject per customer card code, matching codes
 * without regard to case. AddRegistration splits a registration into hours, transportation and
 * transportation-time lines. Each line is priced through the item price lookup for today's date,
 * using the billable amount as quantity. The line is then appended to the customer's existing
 * object, whose lines are re-sorted, or to a new object built from the configured default target
 * type and draft flag. The filter methods return new collections. The employee and owner filters
 * rebuild each object around its matching lines and take the current configuration defaults, not
 * the source object's settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1TimeTask.Control;
using SBO.Businesslogic;

namespace B1TimeTask.Model
{
    public class BillingObjectCollection : List<BillingObject>
    {
        /// <summary>
        /// Returns the first object whose card code matches after ToUpperInvariant on both sides,
        /// or null when none does; a null argument or a null CardCode throws.
        /// </summary>
        public BillingObject GetByCardCode(string cardCode)
        {
            return this.FirstOrDefault(x => x.CardCode.ToUpperInvariant() == cardCode.ToUpperInvariant());
        }

        /// <summary>
        /// AddHours runs without a guard, so the customer's object exists before the two
        /// conditional steps run. Those steps append only when their amount is above zero and the
        /// task's setting is YesAndIncludeInBilling.
        /// </summary>
        public void AddRegistration(Registration registration)
        {
            AddHours(registration);
            AddTransportation(registration);
            AddTransportationTime(registration);
        }

        /// <summary>
        /// The price comes from the task's item code and the registration's BillableHours as
        /// quantity. It is looked up even when the hours are zero.
        /// </summary>
        private void AddHours(Registration registration)
        {
            var priceObject = SBO.Businesslogic.ItemPriceHelper.Control.ItemPriceController.GetItemPrice(registration.Task.ConnectedObject.CardCode, registration.Task.ItemCode, DateTime.Today, registration.BillableHours);
            var price = new B1Price(new B1Currency(priceObject.Currency), priceObject.Price);
            var configuration = ConfigurationController.GetConfiguration();

            BillingObject billingObject = GetByCardCode(registration.Task.ConnectedObject.CardCode);
            if (billingObject != null)
            {
                billingObject.Lines.AddTime(registration, price);
                // Re-sorting after every append keeps the lines in their default order whichever
                // registration arrived first.
                billingObject.Lines.Sort();
            }
            else
            {
                var billingObjectLines = new List<BillingObjectLine>();
                billingObjectLines.AddTime(registration, price);
                Add(new BillingObject(registration.Task.ConnectedObject.CardCode, registration.Task.ConnectedObject.CardName, configuration.DefaultBillingTargetType, configuration.DefaultBillingCreateAsDraft, billingObjectLines));
            }
        }

        /// <summary>
        /// This method hides List.AddRange, so an object whose card code is already present is
        /// merged rather than duplicated. The incoming lines are appended in place to the existing
        /// object's Lines. Unmatched objects are added by reference, not copied.
        /// </summary>
        public void AddRange(IEnumerable<BillingObject> billingObjects)
        {
            foreach (var billinObject in billingObjects)
            {
                BillingObject billingObject = GetByCardCode(billinObject.CardCode);
                if (billingObject != null)
                {
                    billingObject.Lines.AddRange(billinObject.Lines);
                    billingObject.Lines.Sort();
                }
                else
                {
                    Add(billinObject);
                }
            }
        }

        /// <summary>
        /// The result holds the same BillingObject instances as this collection. It goes through
        /// the merging AddRange above, so objects with equal codes end up combined into the first
        /// one.
        /// </summary>
        public BillingObjectCollection FilterByCardCode(string cardCode) {
            var result = new BillingObjectCollection();

            var billingObjects = this.Where(x => x.CardCode.ToUpperInvariant() == cardCode.ToUpperInvariant());
            result.AddRange(billingObjects);

            return result;
        }

        /// <summary>
        /// An object whose lines contain none for the employee is dropped. The others are rebuilt
        /// with only the matching lines and current configuration defaults.
        /// </summary>
        public BillingObjectCollection FilterByEmployee(int? employeeId)
        {
            Configuration configuration = ConfigurationController.GetConfiguration();
            var result = new BillingObjectCollection();
            foreach (BillingObject billingObject in this)
            {
                List<BillingObjectLine> lines = billingObject.Lines.GetByEmployeeId(employeeId.Value);
                if (lines.Count > 0)
                {
                    result.Add(new BillingObject(billingObject.CardCode, billingObject.CardName, configuration.DefaultBillingTargetType, configuration.DefaultBillingCreateAsDraft, lines));
                }
            }
            return result;
        }

        /// <summary>
        /// A null ownerId yields an empty collection. For example, with owner 7 and an object whose
        /// lines have owners 7, 3 and 7, the result holds a new object with those two lines.
        /// </summary>
        public BillingObjectCollection FilterByOwner(int? ownerId)
        {
            Configuration configuration = ConfigurationController.GetConfiguration();
            var result = new BillingObjectCollection();

            if (ownerId.HasValue)
            {
                foreach (BillingObject billingObject in this)
                {
                    IEnumerable<BillingObjectLine> linesFound = billingObject.Lines.Where(x => x.TaskOwnerId == ownerId.Value);
                    var lines = new List<BillingObjectLine>();
                    lines.AddRange(linesFound);
                    if (lines.Count > 0)
                    {
                        result.Add(new BillingObject(billingObject.CardCode, billingObject.CardName, configuration.DefaultBillingTargetType, configuration.DefaultBillingCreateAsDraft, lines));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// For example, BillableTransportation of 0 adds nothing even when the task includes
        /// transport in billing. The quantity priced is the transportation amount, against
        /// TransportRegistrationItemCode.
        /// </summary>
        public void AddTransportation(Registration registration)
        {
            bool notNull = registration.BillableTransportation > 0;
            bool hasSettingForTransport = registration.Task.TransportRegistration == TransportRegistration.YesAndIncludeInBilling;

            if (notNull && hasSettingForTransport)
            {
                var priceObject = SBO.Businesslogic.ItemPriceHelper.Control.ItemPriceController.GetItemPrice(registration.Task.ConnectedObject.CardCode, registration.Task.TransportRegistrationItemCode, DateTime.Today, registration.BillableTransportation);
                var price = new B1Price(new B1Currency(priceObject.Currency), priceObject.Price);
                var configuration = ConfigurationController.GetConfiguration();

                BillingObject billingObject = GetByCardCode(registration.Task.ConnectedObject.CardCode);
                if (billingObject != null)
                {
                    billingObject.Lines.AddTransportation(registration, price);
                    billingObject.Lines.Sort();
                }
                else
                {
                    var billingObjectLines = new List<BillingObjectLine>();
                    billingObjectLines.AddTransportation(registration, price);
                    Add(new BillingObject(registration.Task.ConnectedObject.CardCode, registration.Task.ConnectedObject.CardName, configuration.DefaultBillingTargetType, configuration.DefaultBillingCreateAsDraft, billingObjectLines));
                }
            }
        }

        /// <summary>
        /// Works like AddTransportation, but for travel time, priced against
        /// TransportTimeRegistrationItemCode with BillableTransportationTime as quantity.
        /// </summary>
        public void AddTransportationTime(Registration registration)
        {
            bool notNull = registration.BillableTransportationTime > 0;
            bool hasSettingForTimeTransport = registration.Task.TransportTimeRegistration == TransportTimeRegistration.YesAndIncludeInBilling;

            if (notNull && hasSettingForTimeTransport)
            {
                var priceObject = SBO.Businesslogic.ItemPriceHelper.Control.ItemPriceController.GetItemPrice(registration.Task.ConnectedObject.CardCode, registration.Task.TransportTimeRegistrationItemCode, DateTime.Today, registration.BillableTransportationTime);
                var price = new B1Price(new B1Currency(priceObject.Currency), priceObject.Price);
                var configuration = ConfigurationController.GetConfiguration();

                BillingObject billingObject = GetByCardCode(registration.Task.ConnectedObject.CardCode);
                if (billingObject != null)
                {
                    billingObject.Lines.AddTransportationTime(registration, price);
                    billingObject.Lines.Sort();
                }
                else
                {
                    var billingObjectLines = new List<BillingObjectLine>();
                    billingObjectLines.AddTransportationTime(registration, price);
                    Add(new BillingObject(registration.Task.ConnectedObject.CardCode, registration.Task.ConnectedObject.CardName, configuration.DefaultBillingTargetType, configuration.DefaultBillingCreateAsDraft, billingObjectLines));
                }
            }
        }
    }
}
