/*
 * Holds one search customization record as a plain data object. The constructor takes every value
 * at once. Afterwards only UniversalFunction, Users and Category can be reassigned from outside;
 * the other properties are read-only to callers. The import and export form reads Code, Name and
 * UniversalFunction from it.
 */
using Shared.Model;

namespace B1Search.Model
{
    public class SearchCustomization
    {
        public string Code { get; private set; }

        public string Name { get; private set; }

        public string Remarks { get; private set; }

        public string GroupName { get; private set; }

        public SearchType SearchType { get; private set; }

        public bool CanDelete { get; private set; }

        public bool Active { get; private set; }

        public string ResultString { get; private set; }

        public string Sql { get; private set; }

        /// <summary>
        /// Publicly settable, unlike most properties here. The import browse checks whether this
        /// value names an existing universal function.
        /// </summary>
        public string UniversalFunction { get; set; }

        public string ActivatorString { get; private set; }

        public string Users { get; set; }

        public UserSetting UserSetting { get; private set; }

        public string Category { get; set; }

        /// <summary>
        /// All fourteen arguments are stored as passed, with no validation or defaults.
        /// </summary>
        public SearchCustomization(string code, string name, string remarks, string groupName, SearchType searchType,
                                   bool canDelete, bool active, string resultString, string sql,
                                   string universalFunction, string activatorString, string users,
                                   UserSetting userSetting, string category)
        {
            Code = code;
            Name = name;
            Remarks = remarks;
            GroupName = groupName;
            SearchType = searchType;
            CanDelete = canDelete;
            Active = active;
            ResultString = resultString;
            Sql = sql;
            UniversalFunction = universalFunction;
            ActivatorString = activatorString;
            Users = users;
            UserSetting = userSetting;
            Category = category;
        }
    }
}
