using CookComputing.XmlRpc;

namespace B1MailChimp.Model.Raw
{
    /// <summary>
    /// Raw merge var of a list; property names match the response member names.
    /// </summary>
    [XmlRpcMissingMapping(MappingAction.Ignore)]
    public class MCMergeVars
    {
        public string name { get; set; }
        public string tag { get; set; }
    }
}
