/*
 * Immutable invoice line whose values are all fixed by the internal constructor and exposed
 * through private-set properties. Invoice carries a list of these as its Lines.
 */
namespace RecurringInvoices.Model
{
    /// <summary>
    /// Model representing the invoice line
    /// </summary>
    internal class InvoiceLine
    {
        /// <summary>
        /// Parameter order (artikel first, costing codes last) differs from InvoiceTemplateLine,
        /// whose constructor starts with the discount. Mapping one to the other needs care, since
        /// most arguments are strings and a swap would compile.
        /// </summary>
        internal InvoiceLine(string artikel, string beskrivelse, double mængde, double pris, string momskode, string valuta, string lager, string profitCenter, string projekt, int salgsmedarbejder, double discountPercentage, string costingCode2, string costingCode3, string costingCode4, string costingCode5)
        {
            Artikel = artikel;
            Beskrivelse = beskrivelse;
            Mængde = mængde;
            // The pris argument is stored as UnitPrice, so it is a price per unit, not a line
            // total.
            UnitPrice = pris;
            Momskode = momskode;
            Valuta = valuta;
            Lager = lager;
            ProfitCenter = profitCenter;
            Projekt = projekt;
            Salgsmedarbejder = salgsmedarbejder;
            DiscountPercentage = discountPercentage;
            CostingCode2 = costingCode2;
            CostingCode3 = costingCode3;
            CostingCode4 = costingCode4;
            CostingCode5 = costingCode5;
        }
        /// <summary>
        /// A line-level discount, stored as given and separate from any header-level discount on
        /// Invoice.
        /// </summary>
        internal double DiscountPercentage{ get; private set;}


        internal string Artikel
        {
            get; private set;
        }

        internal string Beskrivelse
        {
            get; private set;
        }

        internal double Mængde
        {
            get; private set;
        }

        internal double UnitPrice
        {
            get; private set;
        }

        internal string Momskode
        {
            get; private set;
        }

        internal string Valuta
        {
            get; private set;
        }

        internal string Lager
        {
            get; private set;
        }

        internal string ProfitCenter
        {
            get; private set;
        }

        internal string Projekt
        {
            get; private set;
        }

        internal int Salgsmedarbejder
        {
            get; private set;
        }
        /// <summary>
        /// Declared public, but the class is internal, so these are reachable only inside the
        /// assembly.
        /// </summary>
        public string CostingCode2 {get; private set;}
        public string CostingCode3 {get; private set;}
        public string CostingCode4 {get; private set;}
        public string CostingCode5 {get; private set;}
    }
}
