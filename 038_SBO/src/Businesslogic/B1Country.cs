namespace SBO.Businesslogic
{
    /// <summary>
    /// One row of the country table; all values are fixed at construction.
    /// </summary>
    public class B1Country
    {
        public B1Country(string code, string name, bool isEu, int addressFormat, int numberOfDigitsForTaxId)
        {
            Code = code;
            Name = name;
            IsEu = isEu;
            AddressFormat = addressFormat;
            NumberOfDigitsForTaxId = numberOfDigitsForTaxId;
        }

        public string Code { get; private set; }

        public string Name { get; private set; }

        public bool IsEu { get; private set; }

        public int AddressFormat { get; private set; }

        public int NumberOfDigitsForTaxId { get; private set; }
    }
}
