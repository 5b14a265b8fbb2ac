// Stands in for XML-RPC.NET's attributes: the service's URL, a method's XML-RPC name, and whether a class member
// may be missing from a response struct.
using System;

namespace CookComputing.XmlRpc
{
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class)]
    public class XmlRpcUrlAttribute : Attribute
    {
        public XmlRpcUrlAttribute(string uri)
        {
            Uri = uri;
        }

        public string Uri { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class XmlRpcMethodAttribute : Attribute
    {
        public XmlRpcMethodAttribute(string method)
        {
            Method = method;
        }

        public string Method { get; private set; }
    }

    public enum MappingAction
    {
        Error,
        Ignore
    }

    /// <summary>On a class or member: Ignore lets the member be missing from a response struct (it keeps its default).</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Property | AttributeTargets.Field)]
    public class XmlRpcMissingMappingAttribute : Attribute
    {
        public XmlRpcMissingMappingAttribute(MappingAction action)
        {
            MappingAction = action;
        }

        public MappingAction MappingAction { get; private set; }
    }
}
