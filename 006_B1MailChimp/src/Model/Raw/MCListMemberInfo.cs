// ReSharper disable InconsistentNaming
using CookComputing.XmlRpc;

namespace B1MailChimp.Model.Raw {
    /// <summary>
    /// The property names are lowercase so that they match the member names of the XML-RPC response
    /// struct, which the library maps by name.
    /// </summary>
    public class MCListMemberInfo {

        public int success { get; set; }
        public int errors { get; set; }
        public data_item[] data { get; set; }
        /// <summary>
        /// With MappingAction.Ignore, members missing from a response item leave the matching
        /// property at its default instead of failing deserialization.
        /// </summary>
        [XmlRpcMissingMapping(MappingAction.Ignore)]
        public class data_item {
            public string id { get; set; }
            public string email { get; set; }
            public string email_type { get; set; }
            /// <summary>
            /// Typed as object, so the nested value keeps whatever form the library deserializes it
            /// into.
            /// </summary>
            public object merges { get; set; }
            public string status { get; set; }
            public string ip_opt { get; set; }
            public string ip_signup { get; set; }
            public int member_rating { get; set; }
            public string campaign_id { get; set; }
            public object lists { get; set; }
            public int web_id { get; set; }
            public object geo { get; set; }
            public object clients { get; set; }
            public object static_segments { get; set; }
        }
    }
}
