// Stand-in for Crystal Reports (CrystalDecisions.CrystalReports.Engine): a report file is plain text,
// a line "Name=<report name>" and one line "Table=<table name>" per table.
using System.Collections.Generic;
using System.IO;
using CrystalDecisions.Shared;

namespace CrystalDecisions.CrystalReports.Engine
{
    public class ReportDocument
    {
        private Database database = new Database();

        public string Name { get; private set; }

        public Database Database
        {
            get { return database; }
        }

        /// <summary>
        /// Reads the report's name and tables; a missing file throws FileNotFoundException.
        /// </summary>
        public void Load(string filename)
        {
            database.Tables.Clear();
            foreach (string line in File.ReadAllLines(filename))
            {
                if (line.StartsWith("Name="))
                    Name = line.Substring(5);
                else if (line.StartsWith("Table="))
                    database.Tables.Add(new Table(line.Substring(6)));
            }
        }

        /// <summary>
        /// Closes the report, which then holds no tables.
        /// </summary>
        public void Close()
        {
            database.Tables.Clear();
        }
    }

    public class Database
    {
        private List<Table> tables = new List<Table>();

        public List<Table> Tables
        {
            get { return tables; }
        }
    }

    public class Table
    {
        public Table(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public TableLogOnInfo LogOnInfo { get; private set; }

        public void ApplyLogOnInfo(TableLogOnInfo logOnInfo)
        {
            LogOnInfo = logOnInfo;
        }
    }
}
