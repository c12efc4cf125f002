using System.Data;
using DatabaseOperation.DBContracts;

namespace Backend.Tests
{
    /// <summary>
    /// Runs SQL on the database stand-in, for a test's own set-up and checks.
    /// </summary>
    public static class Db
    {
        public static DataTable Query(string sql)
        {
            DataSet ds = new SqlHelper().ExecuteQuery_DataSet(sql);
            return ds.Tables.Count > 0 ? ds.Tables[0] : new DataTable();
        }
    }
}
