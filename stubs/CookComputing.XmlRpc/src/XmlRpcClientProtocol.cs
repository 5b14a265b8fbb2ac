// Stands in for XML-RPC.NET's client: posts a <methodCall> to Url over HTTP and reads the <methodResponse>,
// throwing XmlRpcFaultException for a <fault>.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace CookComputing.XmlRpc
{
    public class XmlRpcClientProtocol : IXmlRpcProxy
    {
        public XmlRpcClientProtocol()
        {
            UserAgent = "XML-RPC client";
            Timeout = 100000;
        }

        public string Url { get; set; }
        public string UserAgent { get; set; }

        /// <summary>Milliseconds to wait for the answer.</summary>
        public int Timeout { get; set; }

        public object Invoke(string methodName, object[] parameters, Type returnType)
        {
            var call = new XDocument(new XElement("methodCall",
                new XElement("methodName", methodName),
                new XElement("params", parameters.Select(parameter => new XElement("param", XmlRpcSerializer.Write(parameter))))));

            var request = (HttpWebRequest)WebRequest.Create(Url);
            request.Method = "POST";
            request.ContentType = "text/xml";
            request.UserAgent = UserAgent;
            request.Timeout = Timeout;
            byte[] body = Encoding.UTF8.GetBytes("<?xml version=\"1.0\"?>" + call.ToString(SaveOptions.DisableFormatting));
            request.ContentLength = body.Length;
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(body, 0, body.Length);
            }

            XElement answer;
            using (var response = (HttpWebResponse)request.GetResponse())
            using (Stream stream = response.GetResponseStream())
            {
                answer = XDocument.Load(stream).Root;
            }
            XElement fault = answer.Element("fault");
            if (fault != null)
            {
                var faultStruct = (XmlRpcStruct)XmlRpcSerializer.Read(fault.Element("value"), typeof(XmlRpcStruct));
                throw new XmlRpcFaultException(Convert.ToInt32(faultStruct["faultCode"]), Convert.ToString(faultStruct["faultString"]));
            }
            if (returnType == typeof(void))
                return null;
            return XmlRpcSerializer.Read(answer.Element("params").Element("param").Element("value"), returnType);
        }
    }
}
