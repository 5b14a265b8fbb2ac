/*
 * Declares the XML-RPC proxy contract for the remote list API. Each method is bound by its
 * XmlRpcMethod attribute to the remote method of that name at the endpoint set by XmlRpcUrl, and
 * each takes the API key as its first argument. Results come back as the raw structs of Model.Raw
 * or as plain values.
 */
using B1MailChimp.Model.Raw;
using CookComputing.XmlRpc;

namespace B1MailChimp.Model {
    [XmlRpcUrl("http://api.mailchimp.com/1.3/")]
    public interface IMailChimp : IXmlRpcProxy {

        [XmlRpcMethod("lists")]
        MCList lists(string apikey);

        [XmlRpcMethod("listMembers")]
        MCListMembers listMembers(string apikey, string id, string status, string since, int start, int limit);

        [XmlRpcMethod("listMemberInfo")]
        MCListMemberInfo listMemberInfo(string apikey, string id, string[] email_address);

        [XmlRpcMethod("listSubscribe")]
        bool listSubscribe(string apikey, string id, string email_address,
            XmlRpcStruct merge_vars, string email_type, bool double_optin, bool update_existing, bool replace_interests, bool send_welcome);

        /// <summary>
        /// GroupController calls this to fill its per-list cache of interest groups.
        /// </summary>
        [XmlRpcMethod("listInterestGroupings")]
        MCInterestGroupings[] listInterestGroupings(string apikey, string id);

        [XmlRpcMethod("listMergeVars")]
        MCMergeVars[] listMergeVars(string apikey, string id);

        [XmlRpcMethod("listUnsubscribe")]
        bool listUnsubscribe(string apikey, string id, string email_address);
        
      
    }
}
