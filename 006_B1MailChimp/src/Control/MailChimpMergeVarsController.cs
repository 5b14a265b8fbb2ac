/*
 * Fetches a list's merge variables from the MailChimp API through the cached configuration, turns
 * them into MergeVar name/tag pairs, and stores them per list id in a static dictionary until
 * RefreshCache clears it. It also turns a member's merge-var dictionary into the XmlRpcStruct
 * shape sent over XML-RPC, rebuilding the "groupings" entry as a struct of numbered sub-structs.
 */
using System.Collections.Generic;
using System.Linq;
using CookComputing.XmlRpc;
using B1MailChimp.Model;
using B1MailChimp.Model.Raw;

namespace B1MailChimp.Control
{
    public class MailChimpMergeVarsController
    {
        /// <summary>
        /// Keyed by list id. The dictionary is static, so all callers share it, and access is not
        /// synchronized.
        /// </summary>
        private static readonly Dictionary<string, List<MergeVar>> CachedMergeVars = new Dictionary<string, List<MergeVar>>();

        public static List<MergeVar> GetInterestGroupings(string listId)
        {
            if(!CachedMergeVars.ContainsKey(listId))
            {
                try
                {
                    // Both GetConfiguration calls return the same cached instance. The result is
                    // stored only when the API call succeeds.
                    CachedMergeVars.Add(listId,
                                        Transform(
                                            ConfigurationController.GetConfiguration().Api.listMergeVars(
                                                ConfigurationController.GetConfiguration().ApiKey,
                                                listId).ToList()));
                }
                catch(XmlRpcFaultException ex)
                {
                    if(ex.FaultCode == 211) //invalid list, should not happen in new setup
                        return new List<MergeVar>();
                    // Any other fault propagates, and nothing is cached for that list. A fault 211
                    // returns an empty list that is also not cached, so the next call asks the API
                    // again.
                    throw;
                }
            }
            return CachedMergeVars[listId];
        }

        public static void RefreshCache()
        {
            CachedMergeVars.Clear();
        }

        /// <summary>
        /// Turns raw objects from MCApi into something that's easier to work with
        /// </summary>
        private static List<MergeVar> Transform(IEnumerable<MCMergeVars> mergeVars)
        {
            // Only the name and tag of each raw merge var are kept.
            return mergeVars.Select(mcInterestGroupingse => new MergeVar(mcInterestGroupingse.name, mcInterestGroupingse.tag)).ToList();
        }


        public static XmlRpcStruct FormatMemberMergeVars(Dictionary<string,object> mergeVars)
        {
            var mergevarStructure = new XmlRpcStruct();
            foreach (var keyValuePair in mergeVars)
            {
                // The key is matched against "groupings" without regard to case, but the original
                // casing of the key is used when the entry is added.
                switch (keyValuePair.Key.ToLowerInvariant())
                {
                    case "groupings":
                        var groupingStructure = new XmlRpcStruct();
                        // If the value is not a List<Dictionary<string, string>>, an empty
                        // groupings struct is still added.
                        var originalGrouping = keyValuePair.Value as List<Dictionary<string, string>>;
                        var position = 0;
                        if(originalGrouping != null)
                            foreach (var each in originalGrouping)
                            {
                                var f = new XmlRpcStruct();
                                foreach (var v in each)
                                {
                                    // Only the exact keys "id" and "groups" are copied, and any
                                    // other keys in a grouping are dropped.
                                    switch(v.Key)
                                    {
                                        case "id":
                                            f.Add("id", v.Value);
                                            break;
                                        case "groups":
                                            f.Add("groups", v.Value);
                                            break;
                                    }
                                }
                                // Groupings are keyed "0", "1", "2" and so on in list order, so
                                // the list is represented as a struct.
                                groupingStructure.Add(position.ToString(), f);
                                position++;
                            }
                        mergevarStructure.Add(keyValuePair.Key, groupingStructure);
                        break;
                    default:
                        // All other merge vars are passed through unchanged.
                        mergevarStructure.Add(keyValuePair.Key, keyValuePair.Value);
                        break;

                }


            }
            return mergevarStructure;
        }
    }
}
