/*
 * Reads the last error recorded on Connection.SboCompany and returns it as a code, a description,
 * a combined "code - message" string or a caller-supplied template; the instance and static
 * members read the same values.
 */
namespace SBO.DI
{
    using System;

    public class GetLastError
    {
        public int Code
        {
            get { return Connection.SboCompany.GetLastErrorCode(); }
        }

        public string Description
        {
            get { return Connection.SboCompany.GetLastErrorDescription(); }
        }

        public string ToString(string format)
        {
            string message;
            int code;
            Connection.SboCompany.GetLastError(out code, out message);
            // Both values come from one GetLastError call, so "Error %c: %d" with code -10 and
            // message "x" gives "Error -10: x". Because %d is replaced first, a "%c" inside the
            // message text is also replaced.
            format = format.Replace("%d", message);
            format = format.Replace("%c", code.ToString());
            return format;
        }

        public static int ErrorNumber
        {
            get { return Connection.SboCompany.GetLastErrorCode(); }
        }

        public static string ErrorDescription
        {
            get { return Connection.SboCompany.GetLastErrorDescription(); }
        }

        public static string ErrorNumberAndDescription
        {
            get
            {
                string message;
                int code;
                Connection.SboCompany.GetLastError(out code, out message);
                return code + " - " + message;
            }
        }
    }
}
