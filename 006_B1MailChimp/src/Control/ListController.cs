/*
 * Keeps one shared list of the account's mailing lists. The first call to Lists reads the API and
 * API key from the configuration and turns each returned entry into a MailList. Later calls return
 * that same list object until RefreshCache clears it.
 */
using System.Collections.Generic;
using System.Linq;
using B1MailChimp.Model;

namespace B1MailChimp.Control
{
    /// <summary>
    /// The mailing lists of the account, fetched once until RefreshCache.
    /// </summary>
    public static class ListController
    {
        private static List<MailList> _cachedLists;

        public static List<MailList> Lists()
        {
            if (_cachedLists == null)
            {
                var config = ConfigurationController.GetConfiguration();
                _cachedLists = config.Api.lists(config.ApiKey).data
                    .Select(l => new MailList(l.id, l.web_id, l.name, l.date_created, l.email_type_option, l.use_awesomebar, l.default_from_name,
                                              l.default_from_email, l.default_subject, l.default_language, l.list_rating))
                    .ToList();
            }
            // Every caller gets the same List instance, so a change one caller makes to it is seen
            // by all until the cache is cleared.
            return _cachedLists;
        }

        public static void RefreshCache()
        {
            // Only drops the cached list; the next Lists call fetches again.
            _cachedLists = null;
        }
    }
}
