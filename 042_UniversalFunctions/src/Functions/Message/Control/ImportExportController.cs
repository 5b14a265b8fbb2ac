/*
 * Moves the message settings of a function (text, message type and whether the event is blocked)
 * between a ConfigurationMessage, the form's DB datasource, an XML export and a UDO record. The
 * block flag is kept as "Y" or "N" text in every store and turned back into a bool by comparing it
 * with "Y".
 */
using System.Xml;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.Message.Control
{
    public static class ImportExportController
    {
        public static ConfigurationMessage GetFormData(SBO.UI.FormItems.B1DBDatasource dbds)
        {
            var configurationMessage = ConfigurationMessage.CreateEmptyInstance();
            // Only exactly "Y" counts as blocking; "N", an empty value or any other text reads as
            // false.
            configurationMessage.BlockEvent = dbds.GetValueAsString("U_BOY_MSGB") == "Y";
            configurationMessage.Message = dbds.GetValueAsString("U_BOY_MSG");
            configurationMessage.MessageType = dbds.GetValueAsString("U_BOY_MSGT");

            return configurationMessage;
        }

        public static void SetFormData(SBO.UI.FormItems.B1DBDatasource dbds, ConfigurationMessage message)
        {
            dbds.SetValue("U_BOY_MSG", message.Message);
            dbds.SetValue("U_BOY_MSGT", message.MessageType);
            dbds.SetValue("U_BOY_MSGB", message.BlockEvent ? "Y" : "N");
        }

        /// <summary>
        /// Reads the first MessageRoot element only. Children with other names are skipped, and
        /// with no root element the empty instance is returned unchanged.
        /// </summary>
        public static ConfigurationMessage GetXmlData(XmlDataDocument dd)
        {
            var message = ConfigurationMessage.CreateEmptyInstance();
            var emodeElements = dd.GetElementsByTagName(XmlStructure.Uid);
            if (emodeElements.Count > 0)
            {
                for (var i = 0; i < emodeElements[0].ChildNodes.Count; i++)
                {
                    switch (emodeElements[0].ChildNodes[i].Name)
                    {
                        case XmlStructure.MessageBlockEvent:
                            message.BlockEvent = emodeElements[0].ChildNodes[i].InnerText == "Y";
                            break;

                        case XmlStructure.MessageMessage:
                            message.Message = emodeElements[0].ChildNodes[i].InnerText;
                            break;

                        case XmlStructure.MessageType:
                            message.MessageType = emodeElements[0].ChildNodes[i].InnerText;
                            break;
                    }
                }
            }

            return message;
        }

        /// <summary>
        /// Writes the element names GetXmlData switches on, so a written file reads back into the
        /// same three values.
        /// </summary>
        public static void SetXmlData(XmlTextWriter tw, ConfigurationMessage message)
        {
            tw.WriteStartElement(XmlStructure.Uid);
            tw.WriteElementString(XmlStructure.MessageMessage, message.Message);
            tw.WriteElementString(XmlStructure.MessageType, message.MessageType);
            tw.WriteElementString(XmlStructure.MessageBlockEvent, message.BlockEvent ? "Y" : "N");
            tw.WriteEndElement();
        }

        /// <summary>
        /// Takes the Message part of a full configuration and writes it with the same column names
        /// and Y/N mapping as SetFormData.
        /// </summary>
        public static void AddUdoObject(SBO.DI.B1UserObjectMasterData udo, Configuration configuration)
        {
            udo["U_BOY_MSGB"].ValueAsString = (configuration.Message.BlockEvent ? "Y" : "N");
            udo["U_BOY_MSG"].ValueAsString = configuration.Message.Message;
            udo["U_BOY_MSGT"].ValueAsString = configuration.Message.MessageType;
        }

        private struct XmlStructure
        {
            public const string Uid = "MessageRoot";
            public const string MessageMessage = "MessageMessage";
            public const string MessageType = "MessageType";
            public const string MessageBlockEvent = "MessageBlockEvent"; //Y or N
        }
    }
}
