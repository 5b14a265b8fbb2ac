// Stands in for XML-RPC.NET's struct: named members sent and received as an XML-RPC <struct>;
// callers read it as a Hashtable.
using System.Collections;

namespace CookComputing.XmlRpc
{
    public class XmlRpcStruct : Hashtable
    {
    }
}
