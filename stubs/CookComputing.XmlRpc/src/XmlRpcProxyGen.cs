// Stands in for XML-RPC.NET's proxy generator and proxy settings: Create<T> gives an object implementing the
// interface T whose [XmlRpcMethod] methods are sent as XML-RPC calls to Url.
using System;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace CookComputing.XmlRpc
{
    public interface IXmlRpcProxy
    {
        string Url { get; set; }
        string UserAgent { get; set; }
        int Timeout { get; set; }
    }

    public static class XmlRpcProxyGen
    {
        public static T Create<T>()
        {
            // The object here is a remoting transparent proxy that implements T only, so casting
            // it to XmlRpcClientProtocol fails. The proxies that XML-RPC.NET generates derive from
            // that class.
            return (T)new Proxy(typeof(T)).GetTransparentProxy();
        }

        private class Proxy : RealProxy
        {
            private readonly XmlRpcClientProtocol _protocol = new XmlRpcClientProtocol();

            public Proxy(Type type)
                : base(type)
            {
                var url = (XmlRpcUrlAttribute)Attribute.GetCustomAttribute(type, typeof(XmlRpcUrlAttribute));
                _protocol.Url = url == null ? null : url.Uri;
            }

            public override IMessage Invoke(IMessage message)
            {
                var call = (IMethodCallMessage)message;
                var method = (MethodInfo)call.MethodBase;
                try
                {
                    object result;
                    if (method.DeclaringType == typeof(IXmlRpcProxy) || method.DeclaringType == typeof(object))
                    {
                        // The proxy settings and object's own methods are served by the protocol object.
                        result = typeof(XmlRpcClientProtocol).GetMethod(method.Name, Array.ConvertAll(method.GetParameters(), p => p.ParameterType))
                            .Invoke(_protocol, call.Args);
                    }
                    else
                    {
                        var name = (XmlRpcMethodAttribute)Attribute.GetCustomAttribute(method, typeof(XmlRpcMethodAttribute));
                        result = _protocol.Invoke(name == null || string.IsNullOrEmpty(name.Method) ? method.Name : name.Method, call.Args, method.ReturnType);
                    }
                    return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
                }
                catch (TargetInvocationException ex)
                {
                    return new ReturnMessage(ex.InnerException, call);
                }
                catch (Exception ex)
                {
                    return new ReturnMessage(ex, call);
                }
            }
        }
    }
}
