using System;
using System.Data;
using System.Linq;
using DatabaseOperation.DBContracts;

namespace Backend.Tests
{
    /// <summary>
    /// Runs SQL on the database stand-in, for a test's own set-up and checks, and gives the values
    /// that keep tests apart on the one database.
    /// </summary>
    public static class Db
    {
        public static DataTable Query(string sql)
        {
            DataSet ds = new SqlHelper().ExecuteQuery_DataSet(sql);
            return ds.Tables.Count > 0 ? ds.Tables[0] : new DataTable();
        }

        /// <summary>The prefix followed by eight hex digits, unique to one test.</summary>
        public static string NewId(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>One column of a table, as text, in row order.</summary>
        public static string[] Column(DataTable table, string column)
        {
            return table.Rows.Cast<DataRow>().Select(r => Convert.ToString(r[column])).ToArray();
        }
    }
}
