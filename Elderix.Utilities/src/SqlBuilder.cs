using System.Globalization;
using System.Text;

namespace Elderix.Utilities
{
    /// <summary>
    /// Builds an SQL statement from parts. Each part is followed by a space, so callers can append
    /// "SELECT Trans" and "FROM MLT1" without minding the separator.
    /// </summary>
    public class SqlBuilder
    {
        private readonly StringBuilder _sql = new StringBuilder();

        public SqlBuilder AppendFormat(string format, params object[] args)
        {
            _sql.AppendFormat(CultureInfo.InvariantCulture, format, args).Append(' ');
            return this;
        }

        public override string ToString()
        {
            return _sql.ToString();
        }
    }
}
