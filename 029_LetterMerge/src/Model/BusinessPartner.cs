/*
 * Immutable holder for a business partner's code, name and type. Its type letters C, L and S are
 * the same ones that MergeController.GetBusinessPartnerType translates.
 */
namespace LetterMerge.Model
{
    public class BusinessPartner
    {
        public BusinessPartner(string cardCode, string cardName, string cardType)
        {
            CardCode = cardCode;
            CardName = cardName;
            CardType = cardType;
        }

        public string CardName { get; private set; }

        public string CardCode { get; private set; }

        public string CardType { get; private set; }

        public const string TypeCustomer = "C";
        public const string TypeLead = "L";
        public const string TypeSupplier = "S";
    }
}
