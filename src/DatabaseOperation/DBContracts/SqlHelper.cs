using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Text.Json;
using MySqlConnector;
using Utility_ELROLIA;

namespace DatabaseOperation.DBContracts
{
    /// <summary>
    /// Runs the repositories' stored procedures and table or view reads on the database that the
    /// settings name (clsvariables), through the ADO.NET provider they name. Between
    /// Open_Connection and Commit_Transaction or RollBack_Transaction every call runs on the one
    /// connection and transaction that the instance holds.
    /// </summary>
    public class SqlHelper
    {
        private DbConnection objConnection;
        private DbTransaction objTransaction;

        static SqlHelper()
        {
            DbProviderFactories.RegisterFactory("System.Data.SqlClient", SqlClientFactory.Instance);
            DbProviderFactories.RegisterFactory("MySqlConnector", MySqlConnectorFactory.Instance);
        }

        private static DbProviderFactory Factory
        {
            get { return DbProviderFactories.GetFactory(clsvariables.ProviderName); }
        }

        public void Open_Connection()
        {
            if (objConnection == null)
            {
                objConnection = NewConnection();
            }
        }

        public void Begin_Transaction()
        {
            Open_Connection();
            objTransaction = objConnection.BeginTransaction();
        }

        public void Commit_Transaction()
        {
            if (objTransaction != null)
            {
                objTransaction.Commit();
            }
            Close_Connection();
        }

        public void RollBack_Transaction()
        {
            if (objTransaction != null && objTransaction.Connection != null)
            {
                objTransaction.Rollback();
            }
            Close_Connection();
        }

        private void Close_Connection()
        {
            objTransaction = null;
            if (objConnection != null)
            {
                objConnection.Dispose();
                objConnection = null;
            }
        }

        private static DbConnection NewConnection()
        {
            DbConnection connection = Factory.CreateConnection();
            connection.ConnectionString = clsvariables.ConnectionString;
            connection.Open();
            return connection;
        }

        /// <summary>
        /// Calls the stored procedure with each entry of the table as a parameter named by its key,
        /// and returns every result set it gives.
        /// </summary>
        public DataSet ExecuteProcudereWithParams(string procedureName, Hashtable parameters)
        {
            return Fill(procedureName, CommandType.StoredProcedure, command =>
            {
                foreach (DictionaryEntry entry in parameters)
                {
                    AddParameter(command, entry.Key.ToString(), entry.Value);
                }
            });
        }

        public DataSet ExecuteProcudereWithOutParams(string procedureName)
        {
            return ExecuteProcudereWithParams(procedureName, new Hashtable());
        }

        /// <summary>
        /// Calls the stored procedure and returns the first cell of its first result as text, or
        /// "" when it gives none.
        /// </summary>
        public string ExecuteProcedure(string procedureName, Hashtable parameters)
        {
            DataSet ds = ExecuteProcudereWithParams(procedureName, parameters);
            if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0 || ds.Tables[0].Columns.Count == 0)
            {
                return "";
            }
            return Convert.ToString(ds.Tables[0].Rows[0][0]);
        }

        /// <summary>
        /// Calls the stored procedure with the ParameterReturnValue items of the list.
        /// </summary>
        public DataSet ExecuteSP_DataSet(string procedureName, ArrayList parameters)
        {
            return Fill(procedureName, CommandType.StoredProcedure, command =>
            {
                foreach (ParameterReturnValue parameter in parameters)
                {
                    AddParameter(command, parameter.ParameterName, parameter.ParameterValue);
                }
            });
        }

        /// <summary>
        /// Reads a table or view: the where text follows WHERE (it may end in an order by), all rows
        /// when it is empty; in Count mode it is appended as given.
        /// </summary>
        public DataTable GetDataTable(string tableName, string whereCondition, Utilities.DataRetrievalModeEnum mode)
        {
            string query = "SELECT * FROM " + tableName;
            if (mode == Utilities.DataRetrievalModeEnum.Count)
            {
                query += " " + whereCondition;
            }
            else if (!string.IsNullOrWhiteSpace(whereCondition))
            {
                query += " WHERE " + whereCondition;
            }
            return ExecuteQuery_DataSet(query).Tables[0];
        }

        public DataTable ExecuteDataTable(string tableName, string whereCondition, int mode, string orderBy, string columnNames)
        {
            return ExecuteDataSet(tableName, whereCondition, mode, orderBy, columnNames).Tables[0];
        }

        /// <summary>
        /// Reads the given columns (all when none are given) of a table or view, filtered by the
        /// where text and followed by the order text.
        /// </summary>
        public DataSet ExecuteDataSet(string tableName, string whereCondition, int mode, string orderBy, string columnNames)
        {
            string query = "SELECT " + (string.IsNullOrWhiteSpace(columnNames) ? "*" : columnNames) + " FROM " + tableName;
            if (!string.IsNullOrWhiteSpace(whereCondition))
            {
                query += " WHERE " + whereCondition;
            }
            return ExecuteQuery_DataSet(query + " " + orderBy);
        }

        public DataSet ExecuteQuery_DataSet(string query)
        {
            return Fill(query, CommandType.Text, command => { });
        }

        /// <summary>
        /// Calls the stored procedure once for each row of the table, the row's columns as its
        /// parameters; false, with the error in the list, when a row fails.
        /// </summary>
        public bool SaveInDb(string procedureName, DataTable table, Utilities.DataObjOpenSaveModeEnum mode, string condition, ref ArrayList messages, bool keepOpen)
        {
            foreach (DataRow row in table.Rows)
            {
                Hashtable parameters = new Hashtable();
                foreach (DataColumn column in table.Columns)
                {
                    parameters.Add(column.ColumnName, row[column]);
                }
                try
                {
                    ExecuteProcudereWithParams(procedureName, parameters);
                }
                catch (DbException ex)
                {
                    messages.Add(ex.Message);
                    return false;
                }
            }
            return true;
        }

        private DataSet Fill(string commandText, CommandType commandType, Action<DbCommand> addParameters)
        {
            DbConnection connection = objConnection ?? NewConnection();
            try
            {
                using (DbCommand command = connection.CreateCommand())
                {
                    command.CommandText = commandText;
                    command.CommandType = commandType;
                    command.Transaction = objTransaction;
                    addParameters(command);
                    if (command is MySqlCommand && commandType == CommandType.StoredProcedure)
                    {
                        AddLeftOutParameters((MySqlCommand)command);
                    }
                    // The adapter reads every result set, each into its own table, and sets no
                    // primary key, so rows of a join that repeat a key column all stay.
                    DbDataAdapter adapter = Factory.CreateDataAdapter();
                    adapter.SelectCommand = command;
                    DataSet ds = new DataSet();
                    adapter.Fill(ds);
                    return ds;
                }
            }
            finally
            {
                if (connection != objConnection)
                {
                    connection.Dispose();
                }
            }
        }

        /// <summary>
        /// MariaDB procedures have no default values and MySqlConnector fails a call that leaves
        /// out a declared parameter: each one that the caller did not add goes as null, as a SQL
        /// Server parameter declared "= NULL" does.
        /// </summary>
        private static void AddLeftOutParameters(MySqlCommand command)
        {
            MySqlCommand declared = new MySqlCommand(command.CommandText, command.Connection, command.Transaction);
            declared.CommandType = CommandType.StoredProcedure;
            MySqlCommandBuilder.DeriveParameters(declared);
            foreach (MySqlParameter parameter in declared.Parameters)
            {
                if (parameter.Direction != ParameterDirection.ReturnValue && !command.Parameters.Contains(parameter.ParameterName))
                {
                    command.Parameters.AddWithValue(parameter.ParameterName, DBNull.Value);
                }
            }
        }

        /// <summary>
        /// Null goes as DBNull and an enum as its number. A DataTable is a table-valued parameter
        /// on SqlClient; a provider without those gets its rows as JSON text.
        /// </summary>
        private static void AddParameter(DbCommand command, string name, object value)
        {
            DbParameter parameter = command.CreateParameter();
            parameter.ParameterName = name.StartsWith("@") ? name : "@" + name;
            if (value is Enum)
            {
                value = Convert.ToInt32(value);
            }
            DataTable table = value as DataTable;
            if (table != null && parameter is SqlParameter)
            {
                ((SqlParameter)parameter).SqlDbType = SqlDbType.Structured;
            }
            else if (table != null)
            {
                value = ToJson(table);
            }
            parameter.Value = value ?? DBNull.Value;
            command.Parameters.Add(parameter);
        }

        private static string ToJson(DataTable table)
        {
            List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
            foreach (DataRow row in table.Rows)
            {
                Dictionary<string, object> item = new Dictionary<string, object>();
                foreach (DataColumn column in table.Columns)
                {
                    item[column.ColumnName] = row[column] == DBNull.Value ? null : row[column];
                }
                rows.Add(item);
            }
            return JsonSerializer.Serialize(rows);
        }
    }
}
