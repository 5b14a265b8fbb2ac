/*
 * Collects facts about the current company database once, when constructed. These are company
 * name, database name, UI localization, whether the stored database information allows a
 * connection, and the names of registered add-ons. It keeps them in a Database model, and
 * GetAsXElement writes that model out as a "database" XML element, one child per fact, without
 * running any further queries.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using SBO.QuariFen;
using SBO.QuariFen.Control;
using SBO.DI;
using SBO.Feedback.Model;
using SBO.Logging;
using SBO.UI;

namespace SBO.Feedback.Control
{
    public class DatabaseController
    {
        private readonly Database _database;

        private const string DatabaseRoot = "database";
        private const string DatabaseName = "databaseName";
        private const string CompanyName = "companyName";
        private const string Localization = "localization";
        private const string DbInfoSet = "dbInfoSet";
        private const string Addons = "addons";
        private const string AddonCount = "addonCount";

        public DatabaseController()
        {
            var companyName = ((SAPbobsCOM.ICompany)SBO.DI.Connection.SboCompany).CompanyName;
            var databaseName = Addon.CachedStartupInformation.Database;
            var localization = ((SAPbouiCOM.ICompany)SBO.UI.Connection.SboApplication.Company).Localization;
            var addons = new List<string>();
            // A failure in the add-on query is logged and swallowed, so construction still
            // finishes. The add-on list then holds whatever rows were read before the error,
            // possibly none.
            try
            {
                
                // Joins the add-on table in the SBO-COMMON database with the company's OARI table
                // on the add-on id. Each matching row contributes one AName.
                var rs = B1Recordset.DoQuery("SELECT T0.AName FROM [SBO-COMMON].[dbo].[SARI] T0 JOIN OARI T1 ON T0.AddOnId = T1.AddonId");
                while (!rs.EoF)
                {
                    addons.Add(rs.GetValueAsString("AName"));
                    rs.MoveNext();
                }
            }
            catch(Exception ex)
            {
                Log.WriteDefaultLogEntry(string.Format("Error getting db info {0}",ex));
            }
            // DbInfoSet is whatever CanConnect returns for the stored database information, so it
            // reflects a connection test, not just whether the information exists.
            _database = new Database(databaseName, companyName, localization, DatabaseInformationController.CanConnect(DatabaseInformationController.GetDatabaseInformation()), addons);
        }

        public XElement GetAsXElement()
        {
            var xmlRoot = new XElement(DatabaseRoot);

            xmlRoot.Add(new XElement(DatabaseName, _database.DatabaseName));
            xmlRoot.Add(new XElement(CompanyName, _database.CompanyName));
            xmlRoot.Add(new XElement(Localization, _database.Localization));
            // The boolean is written as "Y" or "N", not as true/false.
            xmlRoot.Add(new XElement(DbInfoSet, _database.DbInfoSet ? "Y" : "N"));
            // Names are joined with ";", so two add-ons A and B give "A;B". An empty list gives
            // empty text here and 0 in addonCount.
            xmlRoot.Add(new XElement(Addons, string.Join(";",_database.Addons.ToArray())));
            xmlRoot.Add(new XElement(AddonCount, _database.Addons.Count));

            return xmlRoot;
        }
    }
}
