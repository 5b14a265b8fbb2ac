/*
 * Mirrors the raw reply of the lists call: a total plus an array of per-list records, with the
 * lower-case member names of the returned struct kept as they are.
 */
namespace B1MailChimp.Model.Raw {
    public class MCList {

        public int total { get; set; }
        public data_item[] data { get; set; }


        public class data_item {

            public string id { get; set; }
            public int web_id { get; set; }
            public string name { get; set; }
            public string date_created { get; set; }
            public bool email_type_option { get; set; }
            public bool use_awesomebar { get; set; }
            public string default_from_name { get; set; }
            public string default_from_email { get; set; }
            public string default_subject { get; set; }
            public string default_language { get; set; }
            public double list_rating { get; set; }
            /// <summary>
            /// stats and modules are left as untyped objects, so their contents are not mapped into
            /// fields here.
            /// </summary>
            public object stats { get; set; }
            public object modules { get; set; }
        }
    }


}
