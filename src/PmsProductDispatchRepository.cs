/*
 * Fetches dispatch lookup data. Document types come from a table using a fixed filter. Dispatch
 * rows and destination project numbers come from stored procedures fed by a ProjectDispatchDTO
 * through Hashtable parameters and the shared SqlHelper. GetProductDispatchData returns only the
 * first table, while GetToProjectNoRepository returns the whole set. Each method rethrows any
 * exception it catches.
 */
using System;
using System.Collections;
using BusinessDTO_ELROLIA;
using Utility_ELROLIA;
using System.Data;
using System.Data.SqlClient;
using DatabaseOperation.DBContracts;


namespace DatabaseOperation_ELROLIA.Contract
{
    public class PmsProductDispatchRepository
    {
        private SqlHelper objSqlHelper = new SqlHelper();
        /// <summary>
        /// Field used only by GetToProjectNoRepository. GetProductDispatchData declares a local of
        /// the same name that hides it.
        /// </summary>
        private DataSet Sql_DsTbl;
        public DataTable GetDocTypeRepository()
        {
            try
            {
                string tableName = clsTableName.DocTypeMst;
                // The filter is fixed text with no caller input. It keeps only non-deleted rows of
                // document type code ZSTN.
                string whereCondition = "cStatusIndi <> 'D' and vDocTypeCode = 'ZSTN'";
                DataTable dTable = objSqlHelper.GetDataTable(tableName, whereCondition, Utilities.DataRetrievalModeEnum.Text);
                return dTable;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DataTable GetProductDispatchData(ProjectDispatchDTO ProjectDispatchDTO)
        {
            DataSet Sql_DsTbl = new DataSet();
            try
            {
                Hashtable HT = new Hashtable();
                // DTO values go in exactly as they are, without the null-to-empty replacement used
                // in GetToProjectNoRepository.
                HT.Add(clsParameters.iUserId, ProjectDispatchDTO.iUserID);
                HT.Add(clsParameters.vWorkSpaceId, ProjectDispatchDTO.vWorkSpaceId);
                HT.Add(clsParameters.vDocTypeCode, ProjectDispatchDTO.vDocTypeCode);
                HT.Add(clsParameters.vToWorkSpaceId, ProjectDispatchDTO.vToWorkSpaceId);
                HT.Add(clsParameters.cTransferIndi, ProjectDispatchDTO.cTransferIndi);
                HT.Add(clsParameters.vSendTo, ProjectDispatchDTO.vSendTo);
                Sql_DsTbl = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetProductDispatchData, HT);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            // Assumes the procedure returned at least one result set.
            return Sql_DsTbl.Tables[0];
        }
        public DataSet GetToProjectNoRepository(ProjectDispatchDTO objProjectDispatchDTO)
        {


            try
            {
                Hashtable HT = new Hashtable();
                // Null or empty source and destination workspace ids are both sent as "".
                HT.Add(clsParameters.vWorkSpaceId, string.IsNullOrEmpty(objProjectDispatchDTO.vWorkSpaceId) ? "" : objProjectDispatchDTO.vWorkSpaceId);
                HT.Add(clsParameters.vToWorkSpaceId, string.IsNullOrEmpty(objProjectDispatchDTO.vToWorkSpaceId) ? "" : objProjectDispatchDTO.vToWorkSpaceId);



                // Assigns the class field, so the returned set is shared state across calls on this
                // instance.
                Sql_DsTbl = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetToDispatchProjectNo, HT);
                return Sql_DsTbl;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
