// Stands in for the Crystal Reports engine's database of a report: the tables it reads, each with its own logon.
using System.Collections.Generic;
using CrystalDecisions.Shared;

namespace CrystalDecisions.CrystalReports.Engine
{
    public class Database
    {
        public Database()
        {
            Tables = new List<Table>();
        }

        public IList<Table> Tables { get; private set; }
    }

    public class Table
    {
        public Table(string name, ConnectionInfo logOnInfo)
        {
            Name = name;
            LogOnInfo = logOnInfo;
        }

        public string Name { get; private set; }
        public ConnectionInfo LogOnInfo { get; private set; }

        public void ApplyLogOnInfo(ConnectionInfo logOnInfo)
        {
            LogOnInfo = logOnInfo;
        }
    }
}
