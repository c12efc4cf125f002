/*
 * Runs report and email-setup queries against the database. Each public method copies fields from
 * a request object into a Hashtable keyed by parameter names, runs a named stored procedure
 * through the one shared SqlHelper, and returns the first table of the resulting DataSet. The
 * storage-area lookup differs: it reads two tables by condition text, and the second query is
 * filtered by an id taken from the first result. The helper is the only state the methods share,
 * so they can be called in any order. Errors are caught and thrown again to the caller.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using DatabaseOperation.DBContracts;
using System.Collections;
using Utility_ELROLIA;
using BusinessDTO_ELROLIA;


namespace DatabaseOperation_ELROLIA.Contract
{
    public class PmsGeneralReportRepository 
    {

        /// <summary>
        /// Created once per repository and used by every method.
        /// </summary>
        SqlHelper objSqlHelper = new SqlHelper();

        public DataTable GetStockReceiptReportDetail(GeneralReportDTO objpms)
        {
            try
            {


                // Keys are parameter names and values are passed as given. Hashtable.Add throws on
                // a duplicate key, so each parameter may be added only once.
                Hashtable ht = new Hashtable();
                ht.Add(clsParameters.vWorkSpaceId, objpms.vWorkSpaceId);
                ht.Add(clsParameters.nProductNo, objpms.nProductNo);
                ht.Add(clsParameters.dFromDate, objpms.dFromDate);
                // The request property is spelled dTodate and is mapped here to the dToDate
                // parameter.
                ht.Add(clsParameters.dToDate, objpms.dTodate);
                ht.Add(clsParameters.nBatchNo, objpms.nBatchNo);



                DataSet objDataset = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetStockReceiptReport_New, ht);


                // Only the first result table is returned. If the DataSet holds no tables, this
                // index throws.
                return objDataset.Tables[0];

            }
            catch (Exception error)
            {
                throw error;
            }

            finally
            { }
        }

        public DataTable GetStockReportDetail(GeneralReportDTO objpms)
        {
            // This null is never returned, because the only return is inside the try block.
            DataTable objDataTable = null;
            try
            {

                Hashtable ht = new Hashtable();


                ht.Add(clsParameters.vWorkSpaceId, objpms.vWorkSpaceId);
                ht.Add(clsParameters.nProductNo, objpms.nProductNo);
                ht.Add(clsParameters.nBatchNo, objpms.nBatchNo);



                DataSet objDataset = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetStockReport, ht);
                objDataTable = objDataset.Tables[0];
                return objDataTable;



            }
            catch (Exception error)
            {
                throw error;
            }

            finally
            { }
        }

        public DataTable GetAccountabilityReportRepository(GeneralReportDTO objpms)
        {
            try
            {

                Hashtable ht = new Hashtable();
                ht.Add(clsParameters.vWorkSpaceId, objpms.vWorkSpaceId);
                // Only the workspace id is sent, so the result covers the whole workspace.
                DataSet objDataset = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetAccountability, ht);
                return objDataset.Tables[0];

            }
            catch (Exception error)
            {
                throw error;
            }
            finally { }
        }



        public DataTable ProductReceiptReportRepository(GeneralReportDTO ObjGeneralReportDTO)
        {
            try
            {

                Hashtable ht = new Hashtable();

                // This procedure takes FromDate and ToDate keys, not the d-prefixed keys used
                // above, although it reads the same request dates.
                ht.Add(clsParameters.FromDate, ObjGeneralReportDTO.dFromDate);
                ht.Add(clsParameters.ToDate, ObjGeneralReportDTO.dTodate);
                // TranIndi is passed through unchanged. Its meaning is left to the procedure.
                ht.Add(clsParameters.TranIndi, ObjGeneralReportDTO.TranIndi);

                DataSet ObjDataset = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetProductMovement, ht);
                return ObjDataset.Tables[0];
            }
            catch (Exception error)
            {
                throw error;
            }
        }


        public DataTable RetentionReportRepository(GeneralReportDTO ObjGeneralReportDTO)
        {
            try
            {
                Hashtable ht = new Hashtable();

                // The request's general from and to dates are sent as the receipt date range. The
                // retention range uses separate request fields.
                ht.Add(clsParameters.dReceiptFromDate, ObjGeneralReportDTO.dFromDate);
                ht.Add(clsParameters.dReceiptToDate, ObjGeneralReportDTO.dTodate);
                ht.Add(clsParameters.dRetentionFromDate, ObjGeneralReportDTO.dRetentionFromDate);
                ht.Add(clsParameters.dRetentionToDate, ObjGeneralReportDTO.dRetentionToDate);
                // A null or empty storage area is sent as "" rather than null. For example,
                // nStorageArea = null becomes "".
                ht.Add(clsParameters.nStorageArea, string.IsNullOrEmpty(ObjGeneralReportDTO.nStorageArea) ? "" : ObjGeneralReportDTO.nStorageArea);
                // The key is vWOrkSpaceID, capitalised as it stands. The same null-or-empty to ""
                // rule applies.
                ht.Add(clsParameters.vWOrkSpaceID, string.IsNullOrEmpty(ObjGeneralReportDTO.vWorkSpaceId) ? "" : ObjGeneralReportDTO.vWorkSpaceId);

                DataSet ObjDataset = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetProductRetentionDtl, ht);
                return ObjDataset.Tables[0];
            }
            catch (Exception error)
            {
                throw error;
            }
        }

        public DataTable GetStorageAreaDataMasterRepository()
        {
            try
            {
                string TableName = clsTableName.StorageTypeMst;
                // This fixed condition limits results to the two storage types and excludes rows
                // whose status is 'D'.
                string ConditionEnclosedText = "vStorageType in ('Quarantine','Prime') and cStatusIndi <> 'D'";
                DataTable objTable = objSqlHelper.GetDataTable(TableName, ConditionEnclosedText, Utility_ELROLIA.Utilities.DataRetrievalModeEnum.BoundParameterMode);

                string TableName1 = clsTableName.StorageAreaMst;
                // Only the id from the first row of the first query is used, and the condition
                // sets no row order. If that query returns no rows, Rows[0] throws. Single quotes
                // are doubled so the id stays inside its quoted SQL literal; for example, A'B
                // becomes A''B.
                string ConditionEnclosedText1 = "cStatusIndi <> 'D' and nStorageTypeId = '" + objTable.Rows[0]["nStorageTypeID"].ToString().Replace("'", "''") + "'";
                DataTable objTable1 = objSqlHelper.GetDataTable(TableName1, ConditionEnclosedText1, Utility_ELROLIA.Utilities.DataRetrievalModeEnum.BoundParameterMode);

                return objTable1;
            }
            catch (Exception error)
            {
                throw error;
            }
        }

        public DataTable Proc_WeeklyPendingVisitWiseKit(KiTypeDTO _objKitTypeDTO)
        {
            // This empty table is replaced by the procedure's first result before it is returned.
            DataTable objdatatable = new DataTable();
            try
            {
                Hashtable ht = new Hashtable();
                ht.Add(clsParameters.vWorkSpaceId, _objKitTypeDTO.vWorkSpaceId);
                DataSet ObjDataset = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_WeeklyPendingVisitWiseKit, ht);
                objdatatable = ObjDataset.Tables[0];
                return objdatatable;
            }
            catch (Exception error)
            {
                throw error;
            }
        }

        public DataTable GetEmailSetup(EmailSetupDTO objpms)
        {
            try
            {
                Hashtable ht = new Hashtable();
                // This method uses the vWorkspaceId key, with a lowercase s, while the report
                // methods use vWorkSpaceId.
                ht.Add(clsParameters.vWorkspaceId, objpms.vWorkSpaceId);
                DataSet objDataset = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Get_EmailSetup, ht);
                return objDataset.Tables[0];
            }
            catch (Exception error)
            {
                throw error;
            }
        }

        public DataTable GetUserNameProfileWise(GeneralEmailDTO objpms)
        {
            try
            {
                Hashtable ht = new Hashtable();
                // Only the user type code is sent to select the user names.
                ht.Add(clsParameters.vUserTypeCode, objpms.vUserTypeCode);
                DataSet objDataset = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_UserNameProfileWise, ht);
                return objDataset.Tables[0];
            }
            catch (Exception error)
            {
                throw error;
            }

        }

        public DataTable InsertEmailSetup(EmailSetupDTO objpms)
        {
            try
            {

                Hashtable ht = new Hashtable();
                ht.Add(clsParameters.vWorkspaceId, objpms.vWorkSpaceId);
                ht.Add(clsParameters.vOperation, objpms.vOperation);
                ht.Add(clsParameters.vUserTypeCode, objpms.vUserTypeCode);
                ht.Add(clsParameters.iUserId, objpms.iUserId);
                ht.Add(clsParameters.vRemark, objpms.vRemark);
                ht.Add(clsParameters.iModifyBy, objpms.iModifyBy);
                // The modified-on date comes from the server's clock, not from the request. Its
                // time part is midnight.
                ht.Add(clsParameters.dModifyOn, DateTime.Today.Date);
                ht.Add(clsParameters.cStatusIndi, objpms.cStatusIndi);
                ht.Add(clsParameters.SetupId, objpms.SetupId);
                // A null role is sent as "", while other nullable fields are passed as they are.
                ht.Add(clsParameters.vUserRole, (objpms.vUserRole==null? "":objpms.vUserRole));
                // The DATAOPMODE value is sent under the vDATAOPMODE key.
                ht.Add(clsParameters.vDATAOPMODE, objpms.DATAOPMODE);


                // Although named as an insert, this returns the first table of the procedure's
                // result, like the read methods.
                DataSet objDataset = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_EmailSetup, ht);
                return objDataset.Tables[0];
            }
            catch (Exception error)
            {
                throw error;
            }

        }
    }

}
