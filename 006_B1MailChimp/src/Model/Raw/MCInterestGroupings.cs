/*
 * Plain data holder for one interest grouping and its groups; each nested MCGroup carries a bit,
 * name, display order and subscriber count.
 */
namespace B1MailChimp.Model.Raw
{
    public class MCInterestGroupings
    {
        public int id { get; set; }
        public string name { get; set; }
        public string form_field { get; set; }
        public MCGroup[] groups { get; set; }

        public class MCGroup
        {
            public string bit { get; set; }
            public string name { get; set; }
            public string display_order { get; set; }
            public int subscribers { get; set; }
        }
    }
}
