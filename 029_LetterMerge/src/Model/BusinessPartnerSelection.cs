/*
 * Plain holder for one saved selection template, with one string per column of the
 * BusinessPartnerSelection user table. BusinessPartnerSelectionController fills it from query rows
 * and copies it back on add or update. On insert it overwrites Code with the generated key.
 */
namespace LetterMerge.Model
{
    public class BusinessPartnerSelection
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string SqlBox { get; set; }
        public string Properties { get; set; }
        public string SimpleAdvanced { get; set; }
        public string BusinessPartnerGroup { get; set; }
        public string Country { get; set; }
        public string BusinessPartnerType { get; set; }
        public string Project { get; set; }
        public string SalesEmployee { get; set; }
        public string AndOr { get; set; }
        public string IgnoreProperties { get; set; }
        public string TemplateSql { get; set; }
    }
}
