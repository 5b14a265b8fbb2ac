/*
 * One line item for PrintParams.Lines. It holds a bank date, customer code and name, a document
 * number, document and bank amounts, the text fields Auto and Manuelt, a line comment and two
 * integer references. Every value is set once through the constructor and only read after that.
 */
using System;

namespace BankIn.Model
{
    public class PrintParamsLine
    {
        /// <summary>
        /// bankRef and journalRef are ints like the out values of PaymentController.CreatePayment,
        /// which are -1 after a failed add.
        /// </summary>
        public PrintParamsLine(String hash, DateTime bankdato, String cardcode, String cardname, int faktura, double fakturabeløb, double bankbeløb, String auto, String manuelt, string linieKommentar, int bankRef, int journalRef)
        {
            Hash = hash;
            Bankdato = bankdato;
            Cardcode = cardcode;
            Cardname = cardname;
            Faktura = faktura;
            Fakturabeløb = fakturabeløb;
            Bankbeløb = bankbeløb;
            Auto = auto;
            Manuelt = manuelt;
            LinieKommentar = linieKommentar;
            BankRef = bankRef;
            JournalRef = journalRef;
        }

        public string Hash { get; private set; }

        public DateTime Bankdato { get; private set; }

        public string Cardcode { get; private set; }

        public string Cardname { get; private set; }

        public int Faktura { get; private set; }

        public double Fakturabeløb { get; private set; }

        public double Bankbeløb { get; private set; }

        public string Auto { get; private set; }

        public string Manuelt { get; private set; }

        public string LinieKommentar { get; private set; }

        public int BankRef { get; private set; }

        public int JournalRef { get; private set; }
    }
}
