namespace KrakIntegration.Model
{
    /// <summary>
    /// A business partner as the directory knows it: a directory hit, or a partner of the company
    /// put in the directory's terms to search for it.
    /// </summary>
    public class KrakBusinesspartner
    {
        /// <summary>The Krak number the partner already has (0 when none).</summary>
        public int Number { get; set; }

        public string KrakUid { get; set; }
        public string BusinesspartnerName { get; set; }

        /// <summary>The address on one line, as the directory shows it.</summary>
        public string Address { get; set; }

        public string Street { get; set; }
        public string StreetNumber { get; set; }
        public string Place { get; set; }
        public string PostalCode { get; set; }
        public string City { get; set; }
        public string Phone { get; set; }
        public string CellPhone { get; set; }
        public int CvrNumber { get; set; }
        public string Url { get; set; }
        public string Email { get; set; }
    }
}
