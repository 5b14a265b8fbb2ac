/*
 * Immutable invoice header with its lines, set once through the internal constructor. NewEmpty
 * supplies a placeholder instance.
 */
using System.Collections.Generic;

namespace RecurringInvoices.Model
{
    public class Invoice
    {
        /// <summary>
        /// Parameter order differs from property order. Many arguments share a type, so a mix-up
        /// compiles unnoticed.
        /// </summary>
        internal Invoice(string cardCode, string cardName, int documentSeriesCode, int contactPerson, string customerRefNumber, int salesEmployee, string project, int paymentTerms, string comments, double discountPercentage, int shippingTypeCode, string indicator, List<InvoiceLine> lines)
        {
            CustomerNumber = cardCode;
            DocumentSeriesCode = documentSeriesCode;
            CustomerName = cardName;
            ContactPerson = contactPerson;
            CustomerRefNumber = customerRefNumber;
            Lines = lines;
            SalesEmployee = salesEmployee;
            Project = project;
            PaymentTerms = paymentTerms;
            Comments = comments;
            DiscountPercentage = discountPercentage;
            ShippingTypeCode = shippingTypeCode;
            Indicator = indicator;
        }

        /// <summary>
        /// Only Indicator is public; the other members are internal to the assembly.
        /// </summary>
        public string Indicator { get; private set; }
        internal int ShippingTypeCode { get; private set; }
        internal double DiscountPercentage { get; private set; }
        internal string CustomerNumber { get; private set; }

        internal string CustomerName { get; private set; }
        internal int DocumentSeriesCode { get; private set; }

        internal int ContactPerson { get; private set; }

        internal string CustomerRefNumber { get; private set; }

        internal int SalesEmployee { get; private set; }
        internal string Project { get; private set; }
        internal int PaymentTerms { get; private set; }
        internal string Comments { get; private set; }
        internal List<InvoiceLine> Lines { get; private set; }


        /// <summary>
        /// The placeholder uses -1 for sales employee, payment terms and shipping type, 0 for
        /// series, contact and discount, and a null Lines, so code that enumerates Lines must not
        /// receive this instance.
        /// </summary>
        internal static Invoice NewEmpty()
        {
            return new Invoice(string.Empty, string.Empty, 0, 0, string.Empty, -1, string.Empty, -1, string.Empty, 0, -1, string.Empty, null);
        }
    }
}
