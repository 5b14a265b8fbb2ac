/*
 * Collects data sources and form items, then sends them to the SAP Business One client as one
 * batch that updates an existing form. Callers add user data sources, database tables and items in
 * any order, and AddItem also records folder group links. Apply then turns every collected entry
 * into XML, puts the pieces into a fixed update template and loads it with LoadBatchActions. It
 * throws if the batch result contains any error element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using SAPbouiCOM;

namespace SBO.UI.FormItems.Xml
{
    public class XmlGuiGenerator
    {
        private readonly List<XmlItem> _items;
        /// <summary>
        /// Unique IDs of folders to be grouped, kept in first-seen order without duplicates. Only
        /// AddItem fills this list.
        /// </summary>
        private readonly List<string> _groupItems;
        private readonly List<XmlUserDatasource> _xmlUserDatasouce;
        private readonly List<XmlDBDataSource> _xmlDbDatasouce;

        public XmlGuiGenerator()
        {
            _items = new List<XmlItem>();
            _groupItems = new List<string>();
            _xmlUserDatasouce = new List<XmlUserDatasource>();
            _xmlDbDatasouce = new List<XmlDBDataSource>();
        }

        public void Apply(string formUid)
        {
            // formUid is inserted as it stands. The $...$ markers are filled later by plain string
            // replacement.
            string xmlTemplate = "<?xml version=\"1.0\" encoding=\"utf-16\"?><Application>" +
                                 "  <forms>" +
                                 "    <action type=\"update\">" +
                                 "      <form uid=\"" + formUid + "\">" +
                                 "           <datasources>" +
                                 "               <dbdatasources><action type=\"add\">" +
                                 "                   $DBDATASOURCES$" +
                                 "               </action></dbdatasources>" +
                                 "               <userdatasources><action type=\"add\">" +
                                 "               $USERDATASOURCES$" +
                                 "               </action></userdatasources>" +
                                 "           </datasources>" +
                                 "           <items><action type=\"add\">" +
                                 "               $ITEMS$" +
                                 "           </action></items>" +
                                 "           $GROUPS$" +
                                 "      </form>" +
                                 "    </action>" +
                                 "  </forms>" +
                                 "</Application>";
            var sbUserDataSources = new StringBuilder();
            foreach (XmlUserDatasource dataSource in _xmlUserDatasouce)
            {
                // The data source type is written as its numeric enum value, not its name.
                sbUserDataSources.AppendFormat("<datasource uid=\"{0}\" type=\"{1}\" size=\"{2}\"/>", dataSource.Uid, (int)dataSource.Type, dataSource.Length);
            }

            var sbDbDataSources = new StringBuilder();
            foreach (XmlDBDataSource dataSource in _xmlDbDatasouce)
            {
                sbDbDataSources.AppendFormat("<datasource tablename=\"{0}\"/>", dataSource.TableName);
            }

            var sbItems = new StringBuilder();
            foreach (XmlItem xmlItem in _items)
            {
                sbItems.Append(xmlItem.GetAsXml());
            }

            // The group block is always emitted, with an empty group action when no folder was
            // added.
            var sbGroupItems = new StringBuilder();
            sbGroupItems.Append("<items>");
            sbGroupItems.Append("<action type=\"group\">");
            foreach (string xmlItem in _groupItems)
            {
                sbGroupItems.AppendFormat("<item uid=\"{0}\"/>", xmlItem);
            }
            sbGroupItems.Append("</action>");
            sbGroupItems.Append("</items>");

            // The lists are not cleared here, so calling Apply again sends every collected entry a
            // second time.
            xmlTemplate = xmlTemplate.Replace("$DBDATASOURCES$", sbDbDataSources.ToString());
            xmlTemplate = xmlTemplate.Replace("$USERDATASOURCES$", sbUserDataSources.ToString());
            xmlTemplate = xmlTemplate.Replace("$ITEMS$", sbItems.ToString());
            xmlTemplate = xmlTemplate.Replace("$GROUPS$", sbGroupItems.ToString());

            Connection.SboApplication.LoadBatchActions(ref xmlTemplate);
            // Reads back the result of the batch just loaded and parses it as XML to look for
            // error elements.
            string res = Connection.SboApplication.GetLastBatchResults();
            var xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(res);
            XmlNodeList errors = xmlDoc.GetElementsByTagName("error");
            if (errors.Count > 0)
            {
                // Each error element's full XML is wrapped in brackets and joined; for example,
                // two errors give "[<error .../>][<error .../>]" in the exception message.
                string errorString = errors.Cast<XmlNode>().Aggregate(string.Empty, (current, error) => current + string.Format("[{0}]", error.OuterXml));
                throw new ApplicationException("Error for last batch result: " + errorString);
            }
        }

        public void AddUserDatasource(XmlUserDatasource xmlUserDatasource)
        {
            _xmlUserDatasouce.Add(xmlUserDatasource);
        }

        public void AddDBDatasource(XmlDBDataSource xmlDbDataSource)
        {
            _xmlDbDatasouce.Add(xmlDbDataSource);
        }

        public void AddItem(XmlItem item)
        {
            _items.Add(item);
            // Uses an exact type test, so only XmlFolder itself, and not a subclass, is added to
            // the group list.
            if (item.GetType() == typeof(XmlFolder))
            {
                var xmlFolder = (XmlFolder)item;
                // The partner UID is added before the folder's own UID, and each only once. For
                // example, folder F2 grouped with F1, then F3 grouped with F1, gives F1, F2, F3.
                if (this._groupItems.Contains(xmlFolder.GroupWithUid) == false)
                {
                    this._groupItems.Add(xmlFolder.GroupWithUid);
                }
                if (this._groupItems.Contains(xmlFolder.UniqueId) == false)
                {
                    this._groupItems.Add(xmlFolder.UniqueId);
                }
            }
        }
    }
}
