namespace UniversalFunctions.Functions.SqlReport.Control
{
    using System;
    using System.Xml;

    using SBO.DI;
    using SBO.UI.FormItems;

    using UniversalFunctions.Functions.SqlReport.Model;
    using UniversalFunctions.Model;

    /// <summary>
    /// The import from or export to xml controller.
    /// </summary>
    public static class ImportExportController
    {
        #region Public Methods

        /// <summary>
        /// Export or import the data to or from the form elements.
        /// </summary>
        /// <param name="dbds">
        /// The Datasource to import to or export from.
        /// </param>
        /// <returns>
        /// A fully set configuration instance.
        /// </returns>
        public static ConfigurationSqlReport GetFormData(B1DBDatasource dbds)
        {
            // The configuration starts from the empty defaults and every field is then overwritten
            // from the datasource, so none of those defaults survive here.
            var toReturn = ConfigurationSqlReport.CreateEmptyInstance();

            toReturn.CollapseLevel = dbds.GetValueAsInteger("U_BOY_CL");
            toReturn.Format = dbds.GetValueAsString("U_BOY_FOREX");
            toReturn.FormState = dbds.GetValueAsString("U_BOY_STA");
            toReturn.FormHeight = dbds.GetValueAsInteger("U_BOY_HGT");
            toReturn.Sql = dbds.GetValueAsString("U_BOY_SQL");
            // Only "Y" counts as true; an empty value or any other text reads as false.
            toReturn.StartCollapsed = dbds.GetValueAsString("U_BOY_SCL") == "Y";
            toReturn.FormTitle = dbds.GetValueAsString("U_BOY_TIT");
            toReturn.FormWidth = dbds.GetValueAsInteger("U_BOY_WDT");
            // The stored integer is cast to the enum unchecked, so a number with no defined member
            // still produces a value.
            toReturn.Refresh = (RefreshOption)dbds.GetValueAsInteger("U_BOY_REFR");
            toReturn.SelectDataTarget = dbds.GetValueAsString("U_BOY_SSDTEX");
            toReturn.SqlVars = dbds.GetValueAsString("U_BOY_SQLVAREX");
            toReturn.AutoRefreshSeconds = dbds.GetValueAsInteger("U_BOY_ARSEC");

            return toReturn;
        }

        /// <summary>
        /// Export or import the data to or from the form elements.
        /// </summary>
        /// <param name="dbds">
        /// The Datasource to import to or export from.
        /// </param>
        /// <param name="sqlReport">
        /// A configuration containing the data.
        /// </param>
        public static void SetFormData(B1DBDatasource dbds, ConfigurationSqlReport sqlReport)
        {
            dbds.SetValue("U_BOY_SCL", sqlReport.StartCollapsed);
            dbds.SetValue("U_BOY_FOREX", sqlReport.Format);
            dbds.SetValue("U_BOY_STA", sqlReport.FormState);
            dbds.SetValue("U_BOY_HGT", sqlReport.FormHeight);
            dbds.SetValue("U_BOY_SQL", sqlReport.Sql);

            // A collapse level of zero is not written at all, so the field in the datasource keeps
            // whatever value it already had.
            if (sqlReport.CollapseLevel != 0)
            {
                dbds.SetValue("U_BOY_CL", sqlReport.CollapseLevel);
            }

            dbds.SetValue("U_BOY_TIT", sqlReport.FormTitle);
            dbds.SetValue("U_BOY_WDT", sqlReport.FormWidth);
            dbds.SetValue("U_BOY_REFR", Convert.ToInt32(sqlReport.Refresh));
            dbds.SetValue("U_BOY_SSDTEX", sqlReport.SelectDataTarget);
            dbds.SetValue("U_BOY_SQLVAREX", sqlReport.SqlVars);
            dbds.SetValue("U_BOY_ARSEC", sqlReport.AutoRefreshSeconds);
        }

        /// <summary>
        /// Export or import the data to or from the form elements.
        /// </summary>
        /// <param name="dd">
        /// The Xml structure to import to or export from.
        /// </param>
        /// <returns>
        /// A fully set configuration instance.
        /// </returns>
        public static ConfigurationSqlReport GetXmlData(XmlDataDocument dd)
        {
            // Elements that are missing or unknown leave the empty-instance defaults in place, so
            // older XML without newer tags still loads.
            var toReturn = ConfigurationSqlReport.CreateEmptyInstance();

            // Only the first SqlReportRoot element is read; any further ones are ignored.
            var sqlReportRoot = dd.GetElementsByTagName(XmlStructure.Uid);
            if (sqlReportRoot.Count > 0)
            {
                for (var i = 0; i < sqlReportRoot[0].ChildNodes.Count; i++)
                {
                    var valueToInsert = sqlReportRoot[0].ChildNodes[i].InnerText;
                    var node = sqlReportRoot[0].ChildNodes[i];

                    switch (node.Name)
                    {
                        case XmlStructure.SqlReportCollapseLevel:
                            // Empty numeric elements are read as 0; any text that is not numeric
                            // makes Convert.ToInt32 throw.
                            toReturn.CollapseLevel = Convert.ToInt32(valueToInsert == string.Empty ? "0" : valueToInsert);
                            break;

                        case XmlStructure.SqlReportFormat:
                            toReturn.Format = valueToInsert;
                            break;

                        case XmlStructure.SqlReportFormState:
                            toReturn.FormState = valueToInsert;
                            break;

                        case XmlStructure.SqlReportHeight:
                            toReturn.FormHeight = Convert.ToInt32(valueToInsert == string.Empty ? "0" : valueToInsert);
                            break;

                        case XmlStructure.SqlReportSql:
                            toReturn.Sql = valueToInsert;
                            break;

                        case XmlStructure.SqlReportStartCollapsed:
                            toReturn.StartCollapsed = valueToInsert == "Y";
                            break;

                        case XmlStructure.SqlReportTitle:
                            toReturn.FormTitle = valueToInsert;
                            break;

                        case XmlStructure.SqlReportWidth:
                            toReturn.FormWidth = Convert.ToInt32(valueToInsert == string.Empty ? "0" : valueToInsert);
                            break;

                        case XmlStructure.SqlReportRefresh:
                            // Unlike the other numeric fields, refresh has no empty-string guard;
                            // an empty element throws a FormatException.
                            toReturn.Refresh = (RefreshOption)Convert.ToInt32(valueToInsert);
                            break;

                        case XmlStructure.SqlReportSelectTarget:
                            toReturn.SelectDataTarget = valueToInsert;
                            break;
                        
                        case XmlStructure.SqlReportVars:
                            toReturn.SqlVars = valueToInsert;
                            break;

                        case XmlStructure.SqlReportAutoRefreshSeconds:
                            toReturn.AutoRefreshSeconds = Convert.ToInt32(valueToInsert == string.Empty ? "0" : valueToInsert);
                            break;
                    }
                }
            }

            return toReturn;
        }

        /// <summary>
        /// Fills the data to the xml structure.
        /// </summary>
        /// <param name="tw">
        /// The Xml structure to export to.
        /// </param>
        /// <param name="sqlReport">
        /// The configuration containing the data.
        /// </param>
        public static void SetXmlData(XmlTextWriter tw, ConfigurationSqlReport sqlReport)
        {
            // The tag names here must stay identical to the names GetXmlData matches on, or
            // exported files will not read back.
            tw.WriteStartElement(XmlStructure.Uid);
            tw.WriteElementString(XmlStructure.SqlReportCollapseLevel, sqlReport.CollapseLevel.ToString());
            tw.WriteElementString(XmlStructure.SqlReportFormat, sqlReport.Format);
            tw.WriteElementString(XmlStructure.SqlReportFormState, sqlReport.FormState);
            tw.WriteElementString(XmlStructure.SqlReportHeight, sqlReport.FormHeight.ToString());
            tw.WriteElementString(XmlStructure.SqlReportSql, sqlReport.Sql);
            // Written as "Y" or "N", matching the test GetXmlData applies when reading.
            tw.WriteElementString(XmlStructure.SqlReportStartCollapsed, sqlReport.StartCollapsed ? "Y" : "N");
            tw.WriteElementString(XmlStructure.SqlReportTitle, sqlReport.FormTitle);
            tw.WriteElementString(XmlStructure.SqlReportWidth, sqlReport.FormWidth.ToString());
            tw.WriteElementString(XmlStructure.SqlReportRefresh, Convert.ToInt32(sqlReport.Refresh).ToString());
            tw.WriteElementString(XmlStructure.SqlReportSelectTarget, sqlReport.SelectDataTarget);
            tw.WriteElementString(XmlStructure.SqlReportVars, sqlReport.SqlVars);
            tw.WriteElementString(XmlStructure.SqlReportAutoRefreshSeconds, sqlReport.AutoRefreshSeconds.ToString());
            tw.WriteEndElement();
        }

        /// <summary>
        /// Adds the information to the udo object.
        /// </summary>
        /// <param name="udo">
        /// The user object to export to.
        /// </param>
        /// <param name="configuration">
        /// A configuration, to export from.
        /// </param>
        public static void AddUdoObject(B1UserObjectMasterData udo, Configuration configuration)
        {
            // As in SetFormData, a collapse level of zero leaves the existing object field
            // untouched.
            if (configuration.SqlReport.CollapseLevel != 0)
            {
                udo["U_BOY_CL"].ValueAsInteger = configuration.SqlReport.CollapseLevel;
            }

            udo["U_BOY_FOREX"].ValueAsString = configuration.SqlReport.Format;
            udo["U_BOY_HGT"].ValueAsInteger = configuration.SqlReport.FormHeight;
            udo["U_BOY_STA"].ValueAsString = configuration.SqlReport.FormState;
            udo["U_BOY_TIT"].ValueAsString = configuration.SqlReport.FormTitle;
            udo["U_BOY_WDT"].ValueAsInteger = configuration.SqlReport.FormWidth;
            // Refresh is written as the enum's integer in string form, where the other numeric
            // fields use integer setters.
            udo["U_BOY_REFR"].ValueAsString = Convert.ToInt32(configuration.SqlReport.Refresh).ToString();
            udo["U_BOY_SSDTEX"].ValueAsString = configuration.SqlReport.SelectDataTarget;
            udo["U_BOY_SQL"].ValueAsString = configuration.SqlReport.Sql;
            udo["U_BOY_SQLVAREX"].ValueAsString = configuration.SqlReport.SqlVars;
            udo["U_BOY_SCL"].ValueAsString = configuration.SqlReport.StartCollapsed ? "Y" : "N";
            udo["U_BOY_ARSEC"].ValueAsInteger = configuration.SqlReport.AutoRefreshSeconds;
        }
        #endregion

        #region Methods

        /// <summary>
        /// The xml structure.
        /// </summary>
        private struct XmlStructure
        {
            /// <summary>
            /// The xml tag header.
            /// </summary>
            public const string Uid = "SqlReportRoot";

            /// <summary>
            /// The form title.
            /// </summary>
            public const string SqlReportTitle = "SqlReportTitle";

            /// <summary>
            /// The form width.
            /// </summary>
            public const string SqlReportWidth = "SqlReportWidth";

            /// <summary>
            /// The form height.
            /// </summary>
            public const string SqlReportHeight = "SqlReportHeight";

            /// <summary>
            /// The form state.
            /// </summary>
            public const string SqlReportFormState = "SqlReportFormState";

            /// <summary>
            /// The collapse level.
            /// </summary>
            public const string SqlReportCollapseLevel = "SqlReportCollapseLevel";

            /// <summary>
            /// The form format.
            /// </summary>
            public const string SqlReportFormat = "SqlReportFormat";

            /// <summary>
            /// The sql code to execute.
            /// </summary>
            public const string SqlReportSql = "SqlReportSql";

            /// <summary>
            /// A value indicating whether the form should start collapsed.
            /// </summary>
            public const string SqlReportStartCollapsed = "SqlReportStartCollapsed";

            /// <summary>
            /// The refresh option.
            /// </summary>
            public const string SqlReportRefresh = "SqlReportRefresh";

            /// <summary>
            /// The target of where to select data.
            /// </summary>
            public const string SqlReportSelectTarget = "SqlReportSelectTarget";

            /// <summary>
            /// The sql variables.
            /// </summary>
            public const string SqlReportVars = "SqlReportVars";

            /// <summary>
            /// The secondes before auto refreshing.
            /// </summary>
            public const string SqlReportAutoRefreshSeconds = "SqlReportAutoRefreshSeconds";
        }

        #endregion
    }
}
