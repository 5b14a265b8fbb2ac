/*
 * Fetches the interest groupings of a list from the remote API, converts the raw structs into
 * InterestGroup objects and keeps them in a static cache keyed by list id. GetInterestGroupings
 * fills the cache on the first request for a list id. GetInterestGroup searches that cached result
 * by Id. RefreshCache empties the cache, so the next request calls the API again. A fault with
 * code 211 yields an empty list that is not cached, so each later call for that list asks the API
 * again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1MailChimp.Model;

namespace B1MailChimp.Control {
    /// <summary>
    /// Controller for Groups on MailChimp
    /// </summary>
    public static class GroupController {
        /// <summary>
        /// Cached InterestGroups
        /// </summary>
        private static Dictionary<string, List<InterestGroup>> _cachedInterstGroups = new Dictionary<string, List<InterestGroup>>();

        /// <summary>
        /// Gets all IntrestGroupings groups for a listidentifier
        /// </summary>
        /// <param name="listId">MailChimp identifier for list</param>
        /// <returns>List of InterestGroups or empty list if none was found</returns>
        public static List<InterestGroup> GetInterestGroupings(string listId) {
            // Only a list id not yet in the cache triggers an API call. A cached entry, even an
            // empty list from a grouping-less reply, is returned without calling again.
            if(!_cachedInterstGroups.ContainsKey(listId)) {
                try {
                    // Add runs only after Transform succeeds, so a failed call or an unknown
                    // form_field leaves no entry for the list id and the next call retries.
                    _cachedInterstGroups.Add(listId, Transform(ConfigurationController.GetConfiguration().Api.listInterestGroupings(
                    ConfigurationController.GetConfiguration().ApiKey, listId).ToList()));
                }catch(CookComputing.XmlRpc.XmlRpcFaultException ex) {
                    // Fault code 211 is turned into an empty result instead of an error. It is
                    // returned directly and not added to the cache.
                    if(ex.FaultCode == 211) {
                        return new List<InterestGroup>();
                    }

                    // Any other XML-RPC fault is rethrown with its original stack trace; other
                    // exception types are not caught here at all.
                    throw;
                }
            }

            return _cachedInterstGroups[listId];
        }

        /// <summary>
        /// Gets the interest group for a certain list
        /// </summary>
        /// <param name="listId"></param>
        /// <param name="groupId"></param>
        /// <returns></returns>
        public static InterestGroup GetInterestGroup(string listId, int groupId) {
            // Returns null when the list has no grouping with that id, including when the API
            // answered with fault 211.
            return GetInterestGroupings(listId).FirstOrDefault(interestGroup => interestGroup.Id == groupId);
        }

        /// <summary>
        /// Removes the cache
        /// </summary>
        public static void RefreshCache() {
            // Drops the groupings of every list at once; there is no removal for a single list.
            _cachedInterstGroups.Clear();
        }

        #region Transformer
        /// <summary>
        /// Transforms the raw version to the controll edition
        /// </summary>
        /// <param name="mcInterestGroupings"></param>

        private static List<InterestGroup> Transform(IEnumerable<Model.Raw.MCInterestGroupings> mcInterestGroupings) {
            List<InterestGroup> groups = new List<InterestGroup>();

            GroupFormField formField;
            List<Model.Group> lstGroups;
            foreach (Model.Raw.MCInterestGroupings mcInterestGrouping in mcInterestGroupings) {
                // The match on the raw form_field string is exact and case-sensitive, so for
                // example "Checkboxes" falls through to the default branch.
                switch (mcInterestGrouping.form_field) {
                    case "checkboxes":
                        formField = GroupFormField.CheckBox;
                        break;
                    case "radio":
                        formField = GroupFormField.Radio;
                        break;
                    case "select":
                        formField = GroupFormField.Select;
                        break;
                    case "dropdown":
                        formField = GroupFormField.DropDown;
                        break;
                    case "hidden":
                        formField = GroupFormField.Hidden;
                        break;
                    default:
                        // An unrecognised value aborts the whole conversion, so no grouping of
                        // that list is returned or cached, even the ones already converted.
                        throw new Exception(string.Format("Unknown form_field for GetIntrestGroupings: {0}", mcInterestGrouping.form_field));
                }

                // Each raw group keeps its bit, name, display order and subscriber count, in the
                // order of the raw array.
                lstGroups = mcInterestGrouping.groups.Select(interestGroup => new Model.Group(interestGroup.bit, interestGroup.name, interestGroup.display_order, interestGroup.subscribers)).ToList();

                groups.Add(new InterestGroup(mcInterestGrouping.id, mcInterestGrouping.name, formField, lstGroups));
            }

            return groups;
        }
        #endregion
    }
}
