/*
 * Collects string constants for menu ids and for user table and field names, each table and field
 * name built by appending a suffix to NameSpace. Callers add the prefixes themselves:
 * ConfigurationForm reads the table "@" + Configuration.Uid and the field "U_" +
 * Fields.ConfigurationId, giving "@BOY_18_CONFIG" and "U_BOY_18_CONFID".
 */
namespace B1MailChimp {
    public struct MenuItems {
        public const string MailChimp = "BOY_18_CHIMP";

        public const string BounceReport = "BOY_18_BOUNCR";
        public const string UnsubscribeReport = "BOY_18_UNSUBR";
        public const string SubscribersReport = "BOY_18_SUBR";

        /// <summary>
        /// ConfigurationForm.EventMenu opens the configuration form when this menu id arrives.
        /// </summary>
        public const string Configuration = "BOY_18_CONFIG";
    }

    public struct Tables {
        /// <summary>
        /// Every table and field constant below is built on this prefix, so changing it renames
        /// them all together.
        /// </summary>
        public const string NameSpace = "BOY_18_";

        public struct Configuration {
            public const string Uid = NameSpace + "CONFIG";

            public struct Fields {
                public const string Apikey = NameSpace + "APIKEY";
                public const string Secure = NameSpace + "SECURE";
                public const string ConfigurationId = NameSpace + "CONFID";
            }
        }

        public struct ContactPersons {
            public struct Fields {
                public const string Bounce = NameSpace + "BOUNCE";
                public const string Unsubscribed = NameSpace + "UNSUB";
            }
        }

        public struct MergeTags {
            public const string Uid = NameSpace + "MERGETAGS";

            public struct Fields {
                public const string List = NameSpace + "LIST";
                public const string MergeTag = NameSpace + "MERGETAG";
                public const string Table = NameSpace + "TABLE";
                public const string Field = NameSpace + "FIELD";
            }
        }
    }
}
