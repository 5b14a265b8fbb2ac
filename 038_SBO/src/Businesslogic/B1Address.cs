namespace SBO.Businesslogic
{
    /// <summary>
    /// Represents and address in SAP Business One format
    /// </summary>
    public class B1Address
    {
        /// <summary>
        /// Leaves StreetNo null.
        /// </summary>
        [System.Obsolete("Use other constructor")]
        public B1Address(string street, string city, string zipCode, string county, string stateCode, string countryCode, string block)
        {
            Street = street;
            City = city;
            ZipCode = zipCode;
            County = county;
            StateCode = stateCode;
            CountryCode = countryCode;
            Block = block;
        }

        public B1Address(string street, string streetNo, string city, string zipCode, string county, string stateCode, string countryCode, string block)
        {
            Street = street;
            StreetNo = streetNo;
            City = city;
            ZipCode = zipCode;
            County = county;
            StateCode = stateCode;
            CountryCode = countryCode;
            Block = block;
        }

        /// <value>
        /// Street or pobox of the address to save
        /// </value>
        public string Street { get; private set; }

        /// <value>
        /// Number of the street
        /// </value>
        public string StreetNo { get; private set; }

        /// <value>
        /// City of the address to save
        /// </value>
        public string City { get; private set; }

        /// <value>
        /// Zipcode of the address to save
        /// </value>
        public string ZipCode { get; private set; }

        /// <value>
        /// Valid County Code or null
        /// Tax group must be set up manually in SAP Business One
        /// </value>
        public string County { get; private set; }

        /// <value>
        /// State Code or empty
        /// </value>
        public string StateCode { get; private set; }

        /// <value>
        /// Valid Country Code or null
        /// No testing is done locally
        /// Country Codes are not something addons should be adding/changing
        ///</value>
        public string CountryCode { get; private set; }

        /// <value>
        /// The block of the address
        /// </value>
        public string Block { get; private set; }
    }
}
