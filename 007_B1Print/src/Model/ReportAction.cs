/*
 * Holds one configured report action as a read-only record: its code, name, type, remarks and a
 * mark-as-printed flag, plus one settings object for each kind of action (email, multiple, print,
 * save, SQL and show). The constructor assigns every value once, and the private setters keep them
 * fixed afterwards. No argument is checked, so any of the settings objects can be null.
 */
using System;

namespace B1Print.Model
{
    public class ReportAction
    {
        public ReportAction(string code, string name, ReportActionType type, string remarks, ReportActionEmail reportActionEmail, ReportActionMultiple reportActionMultiple, ReportActionPrint reportActionPrint, ReportActionSave reportActionSave, ReportActionSql reportActionSql, ReportActionShow reportActionShow, bool markAsPrinted)
        {
            ReportActionEmail = reportActionEmail;
            Remarks = remarks;
            ReportActionMultiple = reportActionMultiple;
            ReportActionPrint = reportActionPrint;
            ReportActionSave = reportActionSave;
            ReportActionSql = reportActionSql;
            Code = code;
            Name = name;
            Type = type;
            MarkAsPrinted = markAsPrinted;
            ReportActionShow = reportActionShow;
        }

        public string Remarks { get; private set; }

        public string Code { get; private set; }

        public string Name { get; private set; }

        public bool MarkAsPrinted { get; private set; }

        public ReportActionType Type { get; private set; }
        
        public ReportActionMultiple ReportActionMultiple { get; private set; }

        public ReportActionSave ReportActionSave { get; private set; }

        public ReportActionSql ReportActionSql { get; private set; }

        public ReportActionEmail ReportActionEmail { get; private set; }

        public ReportActionPrint ReportActionPrint { get; private set; }

        public ReportActionShow ReportActionShow { get; private set; }

        /// <summary>
        /// Gives the display text as the code and the name joined by a spaced hyphen; code RA-1
        /// with name Invoice gives "RA-1 - Invoice".
        /// </summary>
        public override string ToString()
        {
            return Code + " - " + Name;
        }
    }
}
