/*
 * Runs Proc_GetStockReport with workspace, product, batch and a from/to date range taken straight
 * from the DTO, with no defaults. It returns the first table, or null when the procedure returns
 * no result set.
 */
using BusinessDTO_ELROLIA;
using DatabaseOperation.DBContracts;
using System;
using System.Collections;
using System.Data;
using Utility_ELROLIA;
namespace DatabaseOperation_ELROLIA.Contract { public class PmsStockReportRepository
    {
        SqlHelper objSqlHelper = new SqlHelper();

        public DataTable GetStockReportDetail(PmsStockReportDTO objpms)
        {
            DataTable dtResult = null;
            try
            {
                Hashtable htIn = new Hashtable();
                htIn.Add(clsParameters.vWorkSpaceId, objpms.vWorkSpaceId);
                htIn.Add(clsParameters.nProductNo, objpms.nProductNo);
                htIn.Add(clsParameters.nBatchNo, objpms.nBatchNo);
                htIn.Add(clsParameters.dFromDate, objpms.dFromDate);
                htIn.Add(clsParameters.dToDate, objpms.dTodate);
                DataSet result = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetStockReport, htIn);
                // Without this check, Tables[0] would throw; callers must handle the null that
                // results when no table comes back.
                if (result.Tables.Count > 0)
                {
                    dtResult = result.Tables[0];
                }
                return dtResult;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    } }
