using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace Utility_ELROLIA
{
    public static class Utilities
    {
        /// <summary>
        /// How a table or view is read; SqlHelper reads each mode the same way but Count, whose
        /// where text is appended as given.
        /// </summary>
        public enum DataRetrievalModeEnum
        {
            ActiveData,
            AllFields,
            BoundParameterMode,
            ByView,
            Count,
            ExecuteReader,
            Live,
            RetrieveRecordsWhileApplyingFilters,
            Table,
            Text,
            VIEW,
            View,
            ds_normal_table
        }

        /// <summary>
        /// The DataopMode sent to a save procedure: insert 1, edit 2, delete or cancel 3.
        /// </summary>
        public enum DataObjOpenSaveModeEnum
        {
            InsertMode = 1,
            InsertableOnly = 1,
            Save = 1,
            _Add = 1,
            EditMode = 2,
            Edit = 2,
            _Edit = 2,
            DeleteMode = 3,
            Delete = 3,
            _Cancel = 3
        }

        /// <summary>
        /// The stored form of a password: its SHA-256 hash as hex, the same for the same text.
        /// </summary>
        public static string EncryptPassword(string password)
        {
            byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(password ?? ""));
            return Convert.ToHexString(hash);
        }

        /// <summary>
        /// A list of objects as a table: a column for each public property, a row for each item.
        /// </summary>
        public static DataTable ToDataTable<T>(List<T> items)
        {
            DataTable dt = new DataTable(typeof(T).Name);
            PropertyInfo[] properties = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (PropertyInfo property in properties)
            {
                dt.Columns.Add(property.Name, Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType);
            }
            foreach (T item in items)
            {
                DataRow row = dt.NewRow();
                foreach (PropertyInfo property in properties)
                {
                    row[property.Name] = property.GetValue(item) ?? DBNull.Value;
                }
                dt.Rows.Add(row);
            }
            return dt;
        }
    }
}
