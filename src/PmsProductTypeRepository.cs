/*
 * Saves, lists and audits product type master rows, all through the class's SqlHelper field.
 * Saving sends the DTO's fields to a stored procedure. Listing reads the product type table
 * filtered by location code. The audit call fetches trail rows for one type ID.
 */
using BusinessDTO_ELROLIA;
using DatabaseOperation.DBContracts;
using System;
using System.Collections;
using System.Data;
using Utility_ELROLIA;

namespace DatabaseOperation_ELROLIA.Contract
{
    public class PmsProductTypeRepository
    {
        private SqlHelper objSqlHelper = new SqlHelper();
        public string InsertEditProductTypeMasterRepo(ProductTypeDTO _ProductTypeDTO)
        {

            try
            {

                DataSet ds = new DataSet();
                // The shared helper is replaced before every save, so this call and later calls on
                // the repository use the new instance.
                objSqlHelper = new SqlHelper();
                Hashtable htblParameters = new Hashtable();

                // A null or empty ID is sent as 0. A non-numeric ID makes Convert.ToInt32 throw a
                // FormatException before any database call.
                htblParameters.Add(clsParameters.nProductTypeID, Convert.ToInt32(string.IsNullOrEmpty(_ProductTypeDTO.nProductTypeID) ? "0" : _ProductTypeDTO.nProductTypeID));
                htblParameters.Add(clsParameters.vProductType, string.IsNullOrEmpty(_ProductTypeDTO.vProductType) ? "" : _ProductTypeDTO.vProductType);
                htblParameters.Add(clsParameters.vRemark, string.IsNullOrEmpty(_ProductTypeDTO.vRemark) ? "" : _ProductTypeDTO.vRemark);
                htblParameters.Add(clsParameters.iModifyBy, _ProductTypeDTO.iModifyBy);
                // The timestamp is the server's local time as day, abbreviated month name,
                // four-digit year and 24-hour hour and minute. The month name follows the current
                // culture.
                htblParameters.Add(clsParameters.dModifyOn, DateTime.Now.ToString("dd-MMM-yyyy HH:mm"));
                htblParameters.Add(clsParameters.cStatusIndi, string.IsNullOrEmpty(_ProductTypeDTO.cStatusIndi) ? "" : _ProductTypeDTO.cStatusIndi);
                htblParameters.Add(clsParameters.DataopMode, string.IsNullOrEmpty(_ProductTypeDTO.DATAOPMODE) ? "" : _ProductTypeDTO.DATAOPMODE);
                htblParameters.Add(clsParameters.vLocationCode, string.IsNullOrEmpty(_ProductTypeDTO.vLocationCode) ? "" : _ProductTypeDTO.vLocationCode);
                ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_ProductTypeMst, htblParameters);

            }
            catch (Exception ex)
            {
                throw ex;
            }
            // This message is returned whenever the procedure call does not throw. The DataSet it
            // returned is not inspected.
            return "Data Saved Successfully !!";
        }
        public DataTable GetProductTypeRepo(ProductTypeDTO _ProductTypeDTO)
        {
            try
            {


                string TableName = clsTableName.ProductTypeMst;
                // A null or empty location becomes an empty string, so the filter becomes
                // vLocationCode = ''.
                string strLocationCode = string.IsNullOrEmpty(_ProductTypeDTO.vLocationCode) ? "" : _ProductTypeDTO.vLocationCode;
                // Quotes are doubled so the location code stays inside its literal.
                string getCondition = "vLocationCode = '" + EscapeSqlValue(strLocationCode) + "'";
                DataTable dtTable = objSqlHelper.GetDataTable(TableName, getCondition, Utilities.DataRetrievalModeEnum.VIEW);

                return dtTable;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public DataTable GetProductTypeAuditRepo(string nProductTypeID)
        {
            DataSet dsTableValue = new DataSet();
            try
            {
                Hashtable htblParameters = new Hashtable();
                // The user ID is fixed at 1 for every audit lookup, and the type ID is passed as
                // the caller's string.
                htblParameters.Add(clsParameters.iUserId, 1);
                htblParameters.Add(clsParameters.nProductTypeID, nProductTypeID);
                dsTableValue = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetProductTypeAuditTrailData, htblParameters);

            }
            catch (Exception ex)
            {
                throw ex;
            }
            // Only the first result table from the procedure is returned.
            return dsTableValue.Tables[0];
        }

        /// <summary>
        /// Doubles each single quote so a value stays inside its quoted SQL literal, and turns null
        /// into an empty string. For example, a'b becomes a''b.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return (value ?? "").Replace("'", "''");
        }
    }
}
