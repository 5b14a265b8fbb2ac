namespace B1TimeTask.Model
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Ordering is by CardCode only, so objects for the same customer sort as equal.
    /// </summary>
    public class BillingObject : IComparable<BillingObject>
    {
        public BillingObject(string cardCode, string cardName, string targetObjectType, bool createAsDraft, List<BillingObjectLine> lines)
        {
            CardCode = cardCode;
            CardName = cardName;
            TargetObjectType = targetObjectType;
            CreateAsDraft = createAsDraft;
            Lines = lines;
            Include = true;
        }

        /// <summary>
        /// Gets or sets the target sap objects created for this billing object. Will be 0 until the billing object is created in SAP.
        /// </summary>
        public int TargetDocEntry { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="BillingObject"/> should be included when creating billing documents or not.
        /// </summary>
        public bool Include { get; set; }

        /// <summary>
        /// Gets the total amount of all this object's lines.
        /// </summary>
        public double Total
        {
            // Recomputed on each read from the current Lines, so it changes when the lines do; an
            // empty list gives 0.
            get
            {
                return GetTotalAmount();
            }
        }

        public string CardCode { get; private set; }

        public string CardName { get; private set; }

        public List<BillingObjectLine> Lines { get; internal set; }

        public int CompareTo(BillingObject other)
        {
            // Throws when CardCode is null or other is null.
            return CardCode.CompareTo(other.CardCode);
        }

        private double GetTotalAmount()
        {
            var totalAmount =
                from task in Lines
                select task.TotalAmount;
            return totalAmount.Sum();
        }

        public string TargetObjectType { get; set; }

        public bool CreateAsDraft { get; set; }

        public override string ToString()
        {
            return string.Format("{0} - {1}: Lines: {2} (To BeInvoiced: {3})", CardCode, CardName, Lines.Count, Include);
        }
    }
}
