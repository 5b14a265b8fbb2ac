/*
 * Builds one T-SQL batch that looks for the first free Code made of the prefix and a three-digit
 * counter, starting at 001 and counting up while a row with that Code exists, and returns the
 * result of that single-value query as a string.
 */
using System.Text;
using SBO.DataAccess;

namespace B1Print.Control {
    public static class AutoCodeController {
        public static string SuggestNextConfigurationCode(string prefix, string table) {
            var cmd = new StringBuilder ();
            cmd.AppendFormat ("DECLARE @counter AS INTEGER; ");
            cmd.AppendFormat ("DECLARE @counterPadded AS NVARCHAR(3); ");
            cmd.AppendFormat ("DECLARE @prefix AS NVARCHAR(3); ");
            cmd.AppendFormat ("SET @counter = 1; ");
            cmd.AppendFormat ("SET @counterPadded = '001'; ");
            // The prefix lands in an NVARCHAR(3) variable, so a longer prefix is cut to its first
            // three characters.
            cmd.AppendFormat ("SET @prefix = '{0}'; ", (prefix ?? string.Empty).Replace ("'", "''"));
            cmd.AppendFormat ("WHILE (SELECT COUNT(*) FROM [@{0}] WHERE Code = @prefix + @counterPadded) >0 ", (table ?? string.Empty).Replace ("]", "]]"));
            cmd.AppendFormat ("BEGIN ");
            cmd.AppendFormat ("SET @counter = @counter+1; ");
            // RIGHT('000'+n,3) left-pads the counter: with prefix RC and RC001 and RC002 taken,
            // the loop stops at 3 and yields RC003.
            cmd.AppendFormat ("SET @counterPadded = (SELECT RIGHT('000'+CAST(@counter AS NVARCHAR(3)),3)) ");
            cmd.AppendFormat ("END ");
            cmd.AppendFormat ("SELECT @prefix + @counterPadded AS NewCode ");

            return DataLayer.GetValueAsString (cmd.ToString ());
        }
    }
}
