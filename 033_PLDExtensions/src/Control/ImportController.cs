/*
 * Loads a report layout from an XML file and marks it as a new report owned by the current user.
 * It turns escaped angle brackets in its items back into literal characters, adds the layout, and
 * returns the type code the caller uses to select it.
 */
using System;
using System.Globalization;
using SAPbobsCOM;
using SBO.DI;
using SBO.DI.Services;

namespace PLDExtensions.Control
{
    public static class ImportController
    {
        private const string LessThanChar = "<";
        private const string GreaterThanChar = ">";
        private const string LessThanCode = "&lt;";
        private const string GreaterThanCode = "&gt;";

        public static string Import(string filename)
        {
            var service = new B1ReportService();
            var layout = service.GetReportLayoutFromXmlFile(filename);
            layout.Author = Connection.SboCompany.UserName;
            layout.Name = $"Imported Report (Please Rename) {DateTime.Now.ToString("yyyy-MM-dd-HH:mm:ss", CultureInfo.InvariantCulture)}";

            // Each item's original text decides which replacements run, but each replacement reads
            // the current string, so an item holding both entities, such as "&lt;b&gt;", ends up
            // as "<b>".
            for (var i = 0; i < layout.ReportLayoutItems.Count; i++)
            {
                var text = layout.ReportLayoutItems.Item(i).String;
                if (text.Contains(LessThanCode))
                {
                    layout.ReportLayoutItems.Item(i).String =
                        layout.ReportLayoutItems.Item(i).String.Replace(LessThanCode, LessThanChar);
                }
                if (text.Contains(GreaterThanCode))
                {
                    layout.ReportLayoutItems.Item(i).String =
                        layout.ReportLayoutItems.Item(i).String.Replace(GreaterThanCode, GreaterThanChar);
                }
            }

            service.AddReportLayout(layout);
            return layout.TypeCode;
        }
    }
}
