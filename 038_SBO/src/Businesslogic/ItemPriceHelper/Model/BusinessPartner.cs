/*
 * Holds a business partner's card code, price list number, discount group object and discount
 * group relation code, all fixed at construction and exposed through read-only properties. The
 * four constants give the codes that the relation string can be compared against.
 */
namespace SBO.Businesslogic.ItemPriceHelper.Model
{
    public class BusinessPartner
    {
        #region  Constructors and Destructors

        /// <summary>
        /// Stores each argument as given; nothing checks the relation string against the four
        /// constants or rejects null values.
        /// </summary>
        public BusinessPartner(string cardCode, int priceList, DiscountGroupObject discountGroupObject, string discountGroupRelation)
        {
            _bpCardCode = cardCode;
            _priceList = priceList;
            _discountGroupObject = discountGroupObject;
            _discountGroupRelation = discountGroupRelation;
        }

        #endregion  Constructors and Destructors

        #region Fields

        private readonly string _bpCardCode;
        private readonly DiscountGroupObject _discountGroupObject;
        private readonly string _discountGroupRelation;
        private readonly int _priceList;

        #endregion Fields

        #region Public Constants

        public const string DiscountGroupRelationAvarage = "A";
        public const string DiscountGroupRelationHighest = "H";
        public const string DiscountGroupRelationLowest = "L";
        public const string DiscountGroupRelationTotal = "S";

        #endregion Public Constants

        #region Properties

        public string BpCardCode => _bpCardCode;

        public int PriceList => _priceList;

        public DiscountGroupObject DiscountGroupObject => _discountGroupObject;

        public string DiscountGroupRelation => _discountGroupRelation;

        #endregion Public Properties
    }
}
