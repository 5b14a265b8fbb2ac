/*
 * Turns a bank XML export into BankLine objects. Each Row element yields a date, an identification
 * text and an amount. The customer and document are found from the text and checked through
 * FileHandler.ValidateData before the line is added.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using SBO.UI;

namespace BankIn.Control.Formats
{
    public class DanskeBankXml : BaseFormat
    {
        public override List<Model.BankLine> ReadFile(Model.Configuration configuration)
        {
            var returnList = new List<Model.BankLine>();
            var document = new XmlDataDocument();
            // With no resolver set, external resources referenced by the file are not fetched
            // during Load.
            document.XmlResolver = null;
            document.Load(configuration.File);
            XmlNodeList rows = document.GetElementsByTagName("Row");
            for (int i = 0; i < rows.Count; i++)
            {
                XmlNode row = rows[i];
                // These defaults are kept when a child element is missing: DateTime.MinValue, an
                // empty description and an amount of 0.
                DateTime date = DateTime.MinValue;
                string description = string.Empty;
                double amount = 0;
                for (int j = 0; j < row.ChildNodes.Count; j++)
                {
                    XmlNode dataRow = row.ChildNodes[j];
                    switch (dataRow.Name)
                    {
                        case "InternDateBooked":
                            date = DateTime.ParseExact(dataRow.InnerText, "dd-MM-yyyy", CultureInfo.InvariantCulture);
                            break;
                        case "InternIdentification":
                            description = dataRow.InnerText;
                            break;
                        case "InternTransAmount":
                            // Converts the Danish number form to the invariant one. For example,
                            // "1.234,56" loses its thousands dot to become "1234,56", then the
                            // comma becomes a dot, giving "1234.56", which parses as 1234.56.
                            string sum = dataRow.InnerText.Replace(".", string.Empty).Replace(",", ".");
                            amount = Convert.ToDouble(sum,CultureInfo.InvariantCulture);
                            break;
                    }
                }
                // The identification text is the source of both the document number and the card
                // code, and the card code lookup also receives the docNum just found.
                int docNum = GetDocNum(configuration, description);
                string cardcode = GetCardCode(configuration, description, docNum);
                Model.ValidationResult validationResult = FileHandler.ValidateData(new Model.ValidationData(cardcode, docNum, amount));

                Notification.StatusbarWarning(string.Format("Indlæser linier ({0}/{1})", i + 1, rows.Count));
                returnList.Add(new Model.BankLine(date, cardcode, validationResult.CardName, docNum, validationResult.DocAmount, amount, validationResult.Comments, validationResult.Valid, validationResult.AccountBalance,validationResult.BankLineType));
            }
            return returnList;
        }
    }
}
