// Stands in for XML-RPC.NET's serializer: .NET values to XML-RPC <value>s and back, into the type a method returns.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace CookComputing.XmlRpc
{
    internal static class XmlRpcSerializer
    {
        private const string DateFormat = "yyyyMMdd'T'HH':'mm':'ss";

        internal static XElement Write(object value)
        {
            if (value == null)
                throw new ArgumentNullException("value", "XML-RPC has no null value");
            object content;
            if (value is string)
                content = new XElement("string", value);
            else if (value is int)
                content = new XElement("i4", value);
            else if (value is bool)
                content = new XElement("boolean", (bool)value ? "1" : "0");
            else if (value is double)
                content = new XElement("double", ((double)value).ToString("R", CultureInfo.InvariantCulture));
            else if (value is DateTime)
                content = new XElement("dateTime.iso8601", ((DateTime)value).ToString(DateFormat, CultureInfo.InvariantCulture));
            else if (value is byte[])
                content = new XElement("base64", Convert.ToBase64String((byte[])value));
            else if (value is IDictionary)
                content = new XElement("struct", ((IDictionary)value).Keys.Cast<object>().Select(key =>
                    new XElement("member", new XElement("name", key), Write(((IDictionary)value)[key]))));
            else if (value is IEnumerable)
                content = new XElement("array", new XElement("data", ((IEnumerable)value).Cast<object>().Select(Write)));
            else
                throw new NotSupportedException("No XML-RPC type for " + value.GetType());
            return new XElement("value", content);
        }

        /// <summary>Reads a &lt;value&gt; as type (object: string, int, bool, double, DateTime, byte[], XmlRpcStruct or object[]).</summary>
        internal static object Read(XElement value, Type type)
        {
            XElement content = value.Elements().FirstOrDefault();
            if (content == null)
                return ChangeType(value.Value, type);
            switch (content.Name.LocalName)
            {
                case "i4":
                case "int":
                    return ChangeType(int.Parse(content.Value, CultureInfo.InvariantCulture), type);
                case "boolean":
                    return ChangeType(content.Value.Trim() == "1", type);
                case "double":
                    return ChangeType(double.Parse(content.Value, CultureInfo.InvariantCulture), type);
                case "dateTime.iso8601":
                    return ChangeType(DateTime.ParseExact(content.Value.Trim(), DateFormat, CultureInfo.InvariantCulture), type);
                case "base64":
                    return ChangeType(System.Convert.FromBase64String(content.Value), type);
                case "struct":
                    return ReadStruct(content, type);
                case "array":
                    XElement[] items = content.Element("data").Elements("value").ToArray();
                    Type itemType = type.IsArray ? type.GetElementType() : typeof(object);
                    Array array = Array.CreateInstance(itemType, items.Length);
                    for (int i = 0; i < items.Length; i++)
                        array.SetValue(Read(items[i], itemType), i);
                    return array;
                default:
                    return ChangeType(content.Value, type);
            }
        }

        /// <summary>
        /// A struct becomes an XmlRpcStruct, or an object of type whose public properties take the members of the
        /// same name; members the type lacks are skipped; a property with no member fails unless marked Ignore.
        /// </summary>
        private static object ReadStruct(XElement content, Type type)
        {
            if (type == typeof(object) || type == typeof(XmlRpcStruct))
            {
                var result = new XmlRpcStruct();
                foreach (XElement member in content.Elements("member"))
                    result[member.Element("name").Value] = Read(member.Element("value"), typeof(object));
                return result;
            }
            object instance = Activator.CreateInstance(type);
            // In this stub only writable public properties take members. XML-RPC.NET also fills
            // public fields, so a type that declares only fields gets none of its members here.
            foreach (PropertyInfo property in type.GetProperties().Where(property => property.CanWrite))
            {
                XElement member = content.Elements("member").FirstOrDefault(m => m.Element("name").Value == property.Name);
                if (member != null)
                    property.SetValue(instance, Read(member.Element("value"), property.PropertyType), null);
                else if (!Ignores(property) && !Ignores(type))
                    throw new InvalidCastException("XML-RPC struct has no member " + property.Name + " for " + type.Name);
            }
            return instance;
        }

        private static bool Ignores(MemberInfo member)
        {
            var mapping = (XmlRpcMissingMappingAttribute)Attribute.GetCustomAttribute(member, typeof(XmlRpcMissingMappingAttribute));
            return mapping != null && mapping.MappingAction == MappingAction.Ignore;
        }

        private static object ChangeType(object value, Type type)
        {
            if (type.IsInstanceOfType(value))
                return value;
            // Falls back to Convert.ChangeType, so an i4 is accepted where a string is expected.
            // XML-RPC.NET instead rejects a value whose XML-RPC type does not match the target
            // with a type-mismatch exception.
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
