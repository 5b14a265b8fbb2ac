/*
 * Header data for a printout: number, load date, configuration, bank account, total and comments,
 * all set once in the constructor. Lines starts empty and its setter is private, but the list
 * itself is handed out, so line items are added through it.
 */
using System;
using System.Collections.Generic;

namespace BankIn.Model
{
    public class PrintParams
    {
        public PrintParams(string nummer, string indlæsningsdato, string konfiguration, string bankkonto, double total, string comments)
        {
            Nummer = nummer;
            Indlæsningsdato = indlæsningsdato;
            Konfiguration = konfiguration;
            Bankkonto = bankkonto;
            Total = total;
            Comments = comments;
            Lines = new List<PrintParamsLine>();
        }

        public String Nummer { get; private set; }
        public String Indlæsningsdato { get; private set; }
        public String Konfiguration { get; private set; }
        public String Bankkonto { get; private set; }
        public double Total { get; private set; }
        public String Comments { get; private set; }
        public List<PrintParamsLine> Lines { get; private set; }
    }
}
