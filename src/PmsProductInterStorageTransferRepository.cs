/*
 * Supplies lookups and checks for moving study product stock between storage locations.
 * Master-data reads build a where clause over a table name that leaves out rows whose cStatusIndi
 * is 'D', escaping any caller text. The other methods pass DTO values to stored procedures through
 * the shared SqlHelper. Destination storage types are filtered in memory to drop quarantine
 * entries. Unit and stock checks reduce the first result row to a single string, falling back to
 * "0" when no row comes back, and the QA review check maps the procedure result to "success" or
 * "error".
 */
using BusinessDTO_ELROLIA;
using DatabaseOperation.DBContracts;
using System;
using System.Collections;
using System.Data;
using Utility_ELROLIA;

namespace DatabaseOperation_ELROLIA.Contract
{
    public class PmsProductInterStorageTransferRepository
    {

        #region "====Global Variables===="
        /// <summary>
        /// One helper per instance, used by every method.
        /// </summary>
        SqlHelper objSqlHelper = new SqlHelper();
        #endregion

        /// <summary>
        /// Doubles single quotes so text can be placed inside a quoted literal in the where
        /// clauses; null is returned as null.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region "==== Get FromStorage master ===="
        /// <summary>
        /// Returns every storage type not marked deleted; it takes no parameters.
        /// </summary>
        public DataTable FromStorageLocation()
        {


            try
            {
                string vview = clsTableName.StorageTypeMst;
                string vwhere = "cStatusIndi <> 'D'";
                DataTable dt = objSqlHelper.GetDataTable(vview, vwhere, Utilities.DataRetrievalModeEnum.ExecuteReader);
                return dt;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        /// <summary>
        /// Gets storage types for a type and location code from the procedure, then drops rows
        /// whose vStorageType contains Quarantine anywhere. The returned table therefore lists only
        /// non-quarantine storage types.
        /// </summary>
        public DataTable ToStorageLocationMaster(string nStorageTypeId, string vLocationCode)
        {

            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            try
            {
                Hashtable htIn;
                htIn = new Hashtable();
                htIn.Add(clsParameters.nStorageTypeId, nStorageTypeId);
                htIn.Add(clsParameters.vLocationCode, vLocationCode);
                ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetStorageType, htIn);

               
                DataView dv = new DataView(ds.Tables[0]);
                dv.RowFilter = "vStorageType NOT LIKE '%Quarantine%'";
                // ToTable copies the rows that pass the filter into a new table, which is what the
                // caller receives.
                dt = dv.ToTable();


            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dt;



        }

        /// <summary>
        /// Returns products of one workspace that are not marked deleted; GetToolTipData runs the
        /// same query with the conditions in the other order.
        /// </summary>
        public DataTable GetProductNameRepoMaster(string id)
        {

            try
            {
                string vview = clsTableName.StudyProductMst;
                string vwhere = "vWorkSpaceID = '" + EscapeSqlValue(id) + "' and cStatusIndi <> 'D'";
                DataTable dt = objSqlHelper.GetDataTable(vview, vwhere, Utilities.DataRetrievalModeEnum.ExecuteReader);
                return dt;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns batches for a workspace and product; productid is compared as quoted text.
        /// </summary>
        public DataTable GetBatchLotNo(string projectid, string productid)
        {
            try
            {
                string vview = clsTableName.StudyProductBatchMst;
                string vwhere = "vWorkSpaceID = '" + EscapeSqlValue(projectid) + "' and nProductNo = '" + EscapeSqlValue(productid) + "' and cStatusIndi <> 'D'";
                DataTable dt = objSqlHelper.GetDataTable(vview, vwhere, Utilities.DataRetrievalModeEnum.ExecuteReader);
                return dt;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Returns every storage area not marked deleted.
        /// </summary>
        public DataTable GetFreezerDataMaster()
        {
            try
            {
                string vview = clsTableName.StorageAreaMst;
                string vwhere = "cStatusIndi <> 'D'";
                DataTable dt = objSqlHelper.GetDataTable(vview, vwhere, Utilities.DataRetrievalModeEnum.ExecuteReader);
                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DataTable GetToolTipData(string Projectid)
        {

            try
            {
                string vview = clsTableName.StudyProductMst;
                string vwhere = "cStatusIndi <> 'D' and vWorkSpaceID = '" + EscapeSqlValue(Projectid) + "'";
                DataTable dt = objSqlHelper.GetDataTable(vview, vwhere, Utilities.DataRetrievalModeEnum.ExecuteReader);
                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #region "==== Get Inter Transfer ===="
        /// <summary>
        /// Returns the first table of the transfer data procedure for the workspace, user, document
        /// type and stage, passing DTO values unchanged.
        /// </summary>
        public DataTable GetProductInterStorageTransferDataRepository(ProjectDetailDTO ProjectDetailDTO)
        {

            DataSet ds = new DataSet();

            try
            {
                Hashtable htIn;
                htIn = new Hashtable();
                htIn.Add(clsParameters.vWorkSpaceId, ProjectDetailDTO.vWorkSpaceId);
                htIn.Add(clsParameters.iUserId, ProjectDetailDTO.iUserID);
                htIn.Add(clsParameters.vDocTypeCode, ProjectDetailDTO.vDocTypeCode);
                htIn.Add(clsParameters.iStageCode, ProjectDetailDTO.iStageCode);
                ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetInterStockTansferData, htIn);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds.Tables[0];
        }
        #endregion


        #region "====Check Is Review Done===="
        /// <summary>
        /// Asks the review-check procedure whether QA review is complete for a workspace, document
        /// type, product and batch, with empty product and batch sent as 0. A returned "1" means
        /// "success"; anything else means "error".
        /// </summary>
        public string CheckIsQAReviewDone(PmsStudyProductReceiptDTO objPmsStudyProductReceipt)
        {
            string result = "";
            try
            {
                Hashtable htIn;
                htIn = new Hashtable();
                htIn.Add(clsParameters.vWorkSpaceId, string.IsNullOrEmpty(objPmsStudyProductReceipt.vWorkSpaceId) ? "" : objPmsStudyProductReceipt.vWorkSpaceId);
                htIn.Add(clsParameters.vDocTypeCode, string.IsNullOrEmpty(objPmsStudyProductReceipt.vDocTypeCode) ? "" : objPmsStudyProductReceipt.vDocTypeCode);
                htIn.Add(clsParameters.nProductNo, Convert.ToInt32(string.IsNullOrEmpty(objPmsStudyProductReceipt.nProductNo) ? "0" : objPmsStudyProductReceipt.nProductNo));
                htIn.Add(clsParameters.nStudyProductBatchNo, Convert.ToInt32(string.IsNullOrEmpty(objPmsStudyProductReceipt.nStudyProductBatchNo) ? "0" : objPmsStudyProductReceipt.nStudyProductBatchNo));
                result = objSqlHelper.ExecuteProcedure(clsprocedurename.Insert_CheckIsQAReviewCompleteForQM, htIn);
                if (result == "1")
                {
                    result = "success";
                }
                else
                {
                    result = "error";
                }
                return result;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion


        #region "==== Get Unit Detail data of Transfer  ===="
        /// <summary>
        /// Returns the first column of the first row as text, or "0" when the procedure returns no
        /// rows. DTO values are passed unchanged, without the empty-value defaults used elsewhere.
        /// </summary>
        public string GetUnitDetailRepository(PmsStudyProductReceiptDTO ObjStudyProduct)
        { string result = "";
            DataSet ds = new DataSet();
            try
            {
                Hashtable htIn;
                htIn = new Hashtable();
                htIn.Add(clsParameters.vWorkSpaceId, ObjStudyProduct.vWorkSpaceId);
                htIn.Add(clsParameters.nProductNo, ObjStudyProduct.nProductNo);
                htIn.Add(clsParameters.nStudyProductBatchNo, ObjStudyProduct.nStudyProductBatchNo);
                htIn.Add(clsParameters.vDocTypeCode, ObjStudyProduct.vDocTypeCode);
                ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_getUnitDetail, htIn);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    result = ds.Tables[0].Rows[0].ItemArray[0].ToString();
                }
                else
                {
                    result = "0";
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }

            return result;
        }
        #endregion

        /// <summary>
        /// Reports available stock as the eighth column (index 7) of the first returned row, or "0"
        /// when no row comes back. A result with fewer than eight columns makes ItemArray[7] throw.
        /// </summary>
        public string CheckAvailableStock(PmsStudyProductReceiptDTO objProductreceipt)
        {
            string result = "";
            DataSet ds = new DataSet();
            try
            {
                Hashtable htIn;
                htIn = new Hashtable();
                htIn.Add(clsParameters.vWorkSpaceId, objProductreceipt.vWorkSpaceId);
                htIn.Add(clsParameters.nProductNo, objProductreceipt.nProductNo);
                htIn.Add(clsParameters.nStudyProductBatchNo, objProductreceipt.nStudyProductBatchNo);
                htIn.Add(clsParameters.nStorageLocationNo, objProductreceipt.nStorageLocationNo);
                ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_CheckAvailableStock, htIn);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    result = ds.Tables[0].Rows[0].ItemArray[7].ToString();
                }
                else
                {
                    result = "0";
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return result;
        }

        #region "==== PrintInter Transfer ===="
        /// <summary>
        /// Follows the same pattern as the transfer data lookup, without the stage code, using the
        /// print procedure.
        /// </summary>
        public DataTable PrintProductInterStorageTransferDataRepository(PrintDTO PrintDTO)
        {

            DataSet ds = new DataSet();

            try
            {
                Hashtable htIn;
                htIn = new Hashtable();
                htIn.Add(clsParameters.vWorkSpaceId, PrintDTO.vWorkSpaceId);
                htIn.Add(clsParameters.iUserId, PrintDTO.iUserID);
                htIn.Add(clsParameters.vDocTypeCode, PrintDTO.vDocTypeCode);
                ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_PrintInterStockTansferData, htIn);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds.Tables[0];
        }
        #endregion
    }


}
