/*
 * Serves quality-check lookups and checks. It lists storage types, split into quarantine sources
 * and prime destinations, and reads study products and their batches for a workspace, storage
 * areas and quality movement rows. It also checks whether a QA review is done and looks up a unit
 * value. Filtered table reads build a condition string for SqlHelper.GetDataTable, escaping
 * caller-supplied values with EscapeSqlValue. The other methods pass named parameters to stored
 * procedures on the same shared helper, and every method rethrows helper errors.
 */
using BusinessDTO_ELROLIA;
using DatabaseOperation.DBContracts;
using System;
using System.Collections;
using System.Data;
using System.Data.SqlTypes;
using Utility_ELROLIA;

namespace DatabaseOperation_ELROLIA.Contract
{
    public class PmsQualityCheckRepository
    {
        private SqlHelper objSqlHelper = new SqlHelper();

        /// <summary>
        /// Source locations are storage types named 'Quarantine'. Rows whose cStatusIndi is 'D' are
        /// left out, as in every filtered read in this class.
        /// </summary>
        public DataTable FromStorageLocation()
        {
            try
            {
                string TableName = clsTableName.StorageTypeMst;
                string getCondition = "vStorageType = 'Quarantine' and cStatusIndi <> 'D'";
                DataTable dtTable = objSqlHelper.GetDataTable(TableName, getCondition, Utilities.DataRetrievalModeEnum.VIEW);
                return dtTable;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Destinations are the 'Prime' storage types, the counterpart of FromStorageLocation's
        /// quarantine list.
        /// </summary>
        public DataTable ToStorageLocationMaster()
        {
            try
            {
                string TableName = clsTableName.StorageTypeMst;
                string getCondition = "vStorageType = 'Prime' and cStatusIndi <> 'D'";
                DataTable dt = objSqlHelper.GetDataTable(TableName, getCondition, Utilities.DataRetrievalModeEnum.VIEW);
                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// The id is matched against vWorkSpaceID. A null id becomes an empty string, giving
        /// vWorkSpaceID = ''.
        /// </summary>
        public DataTable GetProductNameRepoMaster(string id)
        {
            try
            {
                string TableName = clsTableName.StudyProductMst;
                string getCondition = "vWorkSpaceID = '" + EscapeSqlValue(id) + "' and cStatusIndi <> 'D'";
                DataTable dt = objSqlHelper.GetDataTable(TableName, getCondition, Utilities.DataRetrievalModeEnum.VIEW);
                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DataTable GetBatchLotNo(string projectid, string productid)
        {
            try
            {
                string TableName = clsTableName.StudyProductBatchMst;
                // The product number is compared as a quoted literal, like the workspace ID, so
                // both go through the same escaping. For example, projectid P1 and productid 7
                // give vWorkSpaceID = 'P1' and nProductNo = '7' and cStatusIndi <> 'D'.
                string getCondition = "vWorkSpaceID = '" + EscapeSqlValue(projectid) + "' and nProductNo = '" + EscapeSqlValue(productid) + "' and cStatusIndi <> 'D'";
                DataTable dt = objSqlHelper.GetDataTable(TableName, getCondition, Utilities.DataRetrievalModeEnum.VIEW);
                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Reads every storage area not marked 'D', with no workspace or type filter.
        /// </summary>
        public DataTable GetFreezerDataMaster()
        {
            try
            {
                string TableName = clsTableName.StorageAreaMst;
                string getCondition = "cStatusIndi <> 'D'";
                DataTable dt = objSqlHelper.GetDataTable(TableName, getCondition, Utilities.DataRetrievalModeEnum.VIEW);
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
                string TableName = clsTableName.StudyProductMst;
                // Same table and filter as GetProductNameRepoMaster, with the two clauses in the
                // opposite order.
                string getCondition = "cStatusIndi <> 'D' and vWorkSpaceID = '" + EscapeSqlValue(Projectid) + "'";
                DataTable dt = objSqlHelper.GetDataTable(TableName, getCondition, Utilities.DataRetrievalModeEnum.VIEW);
                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DataTable GetQualityMovementDataRepository(ProjectDetailDTO ProjectDetailDTO)
        {
            DataSet ds = new DataSet();
            try
            {
                Hashtable htParameter = new Hashtable();
                // DTO values go to the procedure without null defaults.
                htParameter.Add(clsParameters.vWorkSpaceId, ProjectDetailDTO.vWorkSpaceId);
                htParameter.Add(clsParameters.iUserId, ProjectDetailDTO.iUserID);
                htParameter.Add(clsParameters.vDocTypeCode, ProjectDetailDTO.vDocTypeCode);
                htParameter.Add(clsParameters.iStageCode, ProjectDetailDTO.iStageCode);
                ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetQualityMovementData, htParameter);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            // Only the first result table is returned.
            return ds.Tables[0];
        }

        public string CheckIsQAReviewDone(PmsStudyProductReceiptDTO objPmsStudyProductReceipt)
        {
            string result = "";
            try
            {
                Hashtable htParameter = new Hashtable();
                // Null workspace and document codes become empty strings. Empty product or batch
                // numbers become 0, and a non-numeric one throws FormatException before the
                // procedure runs.
                htParameter.Add(clsParameters.vWorkSpaceId, string.IsNullOrEmpty(objPmsStudyProductReceipt.vWorkSpaceId) ? "" : objPmsStudyProductReceipt.vWorkSpaceId);
                htParameter.Add(clsParameters.vDocTypeCode, string.IsNullOrEmpty(objPmsStudyProductReceipt.vDocTypeCode) ? "" : objPmsStudyProductReceipt.vDocTypeCode);
                htParameter.Add(clsParameters.nProductNo, Convert.ToInt32(string.IsNullOrEmpty(objPmsStudyProductReceipt.nProductNo) ? "0" : objPmsStudyProductReceipt.nProductNo));
                htParameter.Add(clsParameters.nStudyProductBatchNo, Convert.ToInt32(string.IsNullOrEmpty(objPmsStudyProductReceipt.nStudyProductBatchNo) ? "0" : objPmsStudyProductReceipt.nStudyProductBatchNo));
                result = objSqlHelper.ExecuteProcedure(clsprocedurename.Insert_CheckIsQAReviewCompleteForQM, htParameter);
                // As with the return QA insert, a reply of "1" maps to "success" and anything else
                // to "error".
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

        public string GetUnitDetailRepository(PmsStudyProductReceiptDTO ObjStudyProduct)
        {
            string UnitValue = "";
            Hashtable htParameter;
            DataSet ds = new DataSet();
            try
            {
                htParameter = new Hashtable();
                // Unlike CheckIsQAReviewDone, the raw DTO strings are passed here, so product and
                // batch numbers reach the procedure unconverted and without null defaults.
                htParameter.Add(clsParameters.vWorkSpaceId, ObjStudyProduct.vWorkSpaceId);
                htParameter.Add(clsParameters.nProductNo, ObjStudyProduct.nProductNo);
                htParameter.Add(clsParameters.nStudyProductBatchNo, ObjStudyProduct.nStudyProductBatchNo);
                htParameter.Add(clsParameters.vDocTypeCode, ObjStudyProduct.vDocTypeCode);
                ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_getUnitDetail, htParameter);
                // The unit is the first column of the first row, read as a string. For example, a
                // first row holding 5 in column 0 returns "5". An empty result table gives "0"
                // instead.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    UnitValue = ds.Tables[0].Rows[0].ItemArray[0].ToString();
                }
                else
                {
                    UnitValue = "0";
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return UnitValue;
        }

        /// <summary>
        /// Same escaping as in the other repositories: null becomes empty and each ' becomes ''.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return (value ?? "").Replace("'", "''");
        }
    }
}
