/*
 * Maintains status-of-stock master entries scoped by location code.
 * InsertEditStatusofStockMasterRepo writes through Insert_StatusOfStockMst and stamps the modify
 * time from the local clock. GetStatusofStockRepo reads StatusOfStockMst rows for one location
 * with a where clause built as text. GetStatusofStockAuditRepo fetches the audit trail for one
 * status id through a procedure.
 */
using BusinessDTO_ELROLIA;
using DatabaseOperation.DBContracts;
using System;
using System.Collections;
using System.Data;
using Utility_ELROLIA;

namespace DatabaseOperation_ELROLIA.Contract { public class PmsStatusofStockRepository
    {
        SqlHelper objSqlHelper = new SqlHelper();

        public string InsertEditStatusofStockMasterRepo(StatusOfStockDTO _StatusOfStockDTO)
        {
            try
            {
                DataSet dsResult = new DataSet();
                objSqlHelper = new SqlHelper();
                Hashtable htIn = new Hashtable();
                // The id is converted to int, so an empty value becomes 0 and non-numeric text
                // throws FormatException, which reaches the catch and is rethrown.
                htIn.Add(clsParameters.nStatusofStockID, Convert.ToInt32(string.IsNullOrEmpty(_StatusOfStockDTO.nStatusofStockID) ? "0" : _StatusOfStockDTO.nStatusofStockID));
                htIn.Add(clsParameters.vStatusofStock, string.IsNullOrEmpty(_StatusOfStockDTO.vStatusofStock) ? "" : _StatusOfStockDTO.vStatusofStock);
                htIn.Add(clsParameters.vRemark, string.IsNullOrEmpty(_StatusOfStockDTO.vRemark) ? "" : _StatusOfStockDTO.vRemark);
                // Passed without a default, so a null iModifyBy goes into the Hashtable as null.
                htIn.Add(clsParameters.iModifyBy, _StatusOfStockDTO.iModifyBy);
                // Formatted as two-digit day, abbreviated month name, four-digit year and 24-hour
                // time; the month name follows the current culture.
                htIn.Add(clsParameters.dModifyOn, DateTime.Now.ToString("dd-MMM-yyyy HH:mm"));
                htIn.Add(clsParameters.cStatusIndi, string.IsNullOrEmpty(_StatusOfStockDTO.cStatusIndi) ? "" : _StatusOfStockDTO.cStatusIndi);
                htIn.Add(clsParameters.DataopMode, string.IsNullOrEmpty(_StatusOfStockDTO.DATAOPMODE) ? "" : _StatusOfStockDTO.DATAOPMODE);
                htIn.Add(clsParameters.vLocationCode, string.IsNullOrEmpty(_StatusOfStockDTO.vLocationCode) ? "" : _StatusOfStockDTO.vLocationCode);
                dsResult = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_StatusOfStockMst, htIn);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            // Fixed text is returned whenever the call did not throw, and the result set is never
            // read.
            return "Data Saved Successfully !!";
        }

        public DataTable GetStatusofStockRepo(StatusOfStockDTO _StatusOfStockDTO)
        {
            try
            {
                string tableName = clsTableName.StatusOfStockMst;
                string Location = string.IsNullOrEmpty(_StatusOfStockDTO.vLocationCode) ? "" : _StatusOfStockDTO.vLocationCode;
                // Single quotes are doubled so they stay inside the literal, so A'B becomes
                // 'A''B'. An empty code matches only rows whose vLocationCode is an empty string.
                string where = "vLocationCode = '" + Location.Replace("'", "''") + "'";
                DataTable dt = objSqlHelper.GetDataTable(tableName, where, Utilities.DataRetrievalModeEnum.View);
                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public DataTable GetStatusofStockAuditRepo(string nStatusofStockID)
        {
            DataSet dsResult = new DataSet();
            try
            {
                Hashtable htIn = new Hashtable();
                // The user id is fixed at 1 rather than taken from a caller.
                htIn.Add(clsParameters.iUserId, 1);
                htIn.Add(clsParameters.nStatusofStockID, nStatusofStockID);
                dsResult = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetStatusofStockAuditTrailData, htIn);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            // Read outside the try, so a call that returns no table throws here without passing
            // through the handler.
            return dsResult.Tables[0];
        }
    } }
