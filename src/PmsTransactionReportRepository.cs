/*
 * Supplies data for transaction reporting: the document type list, read straight from its table
 * with rows marked 'D' left out, and account rows for a date range from a stored procedure. Both
 * methods use one shared SqlHelper, return a DataTable and let any exception reach the caller.
 */
using BusinessDTO_ELROLIA;
using DatabaseOperation.DBContracts;
using System;
using System.Collections;
using System.Data;
using Utility_ELROLIA;

namespace DatabaseOperation_ELROLIA.Contract
{
    public class PmsTransactionReportRepository
    {
        SqlHelper objSqlHelper = new SqlHelper();

        public DataTable GetTransactionDataMasterRepository()
        {
            try
            {
                String TABLENAME = clsTableName.DocTypeMst;
                // Only rows whose cStatusIndi is 'D' are left out; every other status, including
                // an empty one, is returned.
                String WHERECLAUSE = "cStatusIndi <> 'D'";
                DataTable dtData = objSqlHelper.GetDataTable(TABLENAME, WHERECLAUSE, Utilities.DataRetrievalModeEnum.Table);
                return dtData;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Passes the DTO's from and to dates to the procedure as they are, with no conversion or
        /// range check, and returns its first table. The property dTodate feeds the dToDate
        /// parameter.
        /// </summary>
        public DataTable ProductTransactionDataRepository(PmsTransaction TransactionDtl)
        {
            DataSet ds = new DataSet();
            try
            {
                Hashtable htcommon = new Hashtable();
                htcommon.Add(clsParameters.dFromDate, TransactionDtl.dFromDate);
                htcommon.Add(clsParameters.dToDate, TransactionDtl.dTodate);
                ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetAccountabilityDateWise, htcommon);

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds.Tables[0];
        }
    }
}
