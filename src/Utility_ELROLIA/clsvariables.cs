using System;

namespace Utility_ELROLIA
{
    /// <summary>
    /// Settings, read from the environment: the connection string, the ADO.NET provider name
    /// (System.Data.SqlClient or MySqlConnector) and the prefix of the other database's objects.
    /// </summary>
    public static class clsvariables
    {
        public static string ConnectionString
        {
            get { return Environment.GetEnvironmentVariable("ConnectionString") ?? ""; }
        }

        public static string ProviderName
        {
            get { return Environment.GetEnvironmentVariable("ProviderName") ?? "System.Data.SqlClient"; }
        }

        public static string OtherDatabaseName
        {
            get { return Environment.GetEnvironmentVariable("OtherDatabaseName") ?? ""; }
        }
    }
}
