// Stands in for XML-RPC.NET's struct: named members sent and received as an XML-RPC <struct>.
using System.Collections.Generic;

namespace CookComputing.XmlRpc
{
    public class XmlRpcStruct : Dictionary<string, object>
    {
    }
}
