/*
 * Maintains unit-of-stock master records: one save method sends every field to a stored procedure
 * with a mode chosen by the caller, a reader returns the units of one location, and an audit
 * reader returns the history of one unit. Null or empty strings are replaced by empty strings and
 * a missing id by 0 before anything is sent. Errors propagate to the caller.
 */
using System;
using System.Collections;
using System.Data;
using Utility_ELROLIA;
using BusinessDTO_ELROLIA;
using DatabaseOperation.DBContracts;
using DatabaseOperation_ELROLIA.Contract;

namespace DatabaseOperation_ELROLIA.Contract
{
    public class PmsUnitofStockRepository
    {
        SqlHelper objSqlHelper = new SqlHelper();

        /// <summary>
        /// The mode comes from the DTO's DATAOPMODE string, so this method does not itself decide
        /// between insert and edit; a null or empty mode is sent as "". It returns a fixed success
        /// text once the call returns.
        /// </summary>
        public string InsertEditUnitofStockMasterRepo(UnitofStockDTO _UnitofStockDTO)
        {
            try
            {
                DataSet ds = new DataSet();
                objSqlHelper = new SqlHelper();
                Hashtable htcommon = new Hashtable();


                // A null or empty id becomes 0, so "" gives 0 and "12" gives 12; non-numeric text
                // makes Convert.ToInt32 throw, and that exception is rethrown.
                htcommon.Add(clsParameters.nUnitofStockID, Convert.ToInt32(string.IsNullOrEmpty(_UnitofStockDTO.nUnitofStockID) ? "0" : _UnitofStockDTO.nUnitofStockID));
                htcommon.Add(clsParameters.vUnitofStock, string.IsNullOrEmpty(_UnitofStockDTO.vUnitofStock) ? "" : _UnitofStockDTO.vUnitofStock);
                htcommon.Add(clsParameters.vRemark, string.IsNullOrEmpty(_UnitofStockDTO.vRemark) ? "" : _UnitofStockDTO.vRemark);
                htcommon.Add(clsParameters.iModifyBy, _UnitofStockDTO.iModifyBy);
                // The modification time is taken from the server clock in the same day,
                // abbreviated month, year, 24-hour format used by the transporter save.
                htcommon.Add(clsParameters.dModifyOn, DateTime.Now.ToString("dd-MMM-yyyy HH:mm"));
                htcommon.Add(clsParameters.cStatusIndi, string.IsNullOrEmpty(_UnitofStockDTO.cStatusIndi) ? "" : _UnitofStockDTO.cStatusIndi);
                htcommon.Add(clsParameters.DataopMode, string.IsNullOrEmpty(_UnitofStockDTO.DATAOPMODE) ? "" : _UnitofStockDTO.DATAOPMODE);
                htcommon.Add(clsParameters.vLocationCode, string.IsNullOrEmpty(_UnitofStockDTO.vLocationCode) ? "" : _UnitofStockDTO.vLocationCode);

                ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_UnitofStockMst, htcommon);

            }
            catch (Exception ex)
            {
                throw ex;
            }

            return "Data Saved Successfully !!";
        }


        public DataTable GetUnitofStockRepo(UnitofStockDTO _UnitofStockDTO)
        {
            try
            {

                string TABLENAME = clsTableName.UnitofStockMst;
                string LOCATIONCODE = string.IsNullOrEmpty(_UnitofStockDTO.vLocationCode) ? "" : _UnitofStockDTO.vLocationCode;
                // Quotes are doubled so the code stays inside its literal; a missing location
                // matches only rows with an empty vLocationCode.
                string WHERECLAUSE = "vLocationCode = '" + LOCATIONCODE.Replace("'", "''") + "'";

                DataTable dtData = objSqlHelper.GetDataTable(TABLENAME, WHERECLAUSE, Utilities.DataRetrievalModeEnum.Table);
                return dtData;
            }
            catch (Exception ex)
            {
                throw ex;
            }


        }

        public DataTable GetUnitofStockAuditRepo(string nUnitofStockID)
        {
            DataSet ds = new DataSet();
            try
            {
                Hashtable htcommon = new Hashtable();
                // The user id parameter is always 1 here and is not taken from the caller.
                htcommon.Add(clsParameters.iUserId, 1);
                htcommon.Add(clsParameters.nUnitofStockID, nUnitofStockID);
                ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetUnitofStockAuditTrailData, htcommon);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds.Tables[0];
        }

    }

}
