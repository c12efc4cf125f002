/*
 * Reads and writes study product records and related lookups through a shared SqlHelper. It either
 * calls named stored procedures with a Hashtable of parameters, or asks GetDataTable for rows of a
 * table or view filtered by a where string. The insert and edit methods send the same parameter
 * set to one save procedure and differ only in the product number, the remark and the mode value
 * they pass. Readers return the first result table as it comes, or copy each row into a
 * PmsStudyProductDTO by column name, turning cells into strings. The save methods report the
 * outcome as a message string, while the readers let exceptions reach the caller.
 */
using BusinessDTO_ELROLIA;
using DatabaseOperation.DBContracts;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Utility_ELROLIA;

namespace DatabaseOperation_ELROLIA.Contract
{
    public class PmsStudyPrdctRepository
    {
        /// <summary>
        /// Shared by every method of the instance; InsertStudyProductData and PostEditStudyProduct
        /// replace it with a new SqlHelper before use, so later calls on the same instance run on
        /// that replacement.
        /// </summary>
        SqlHelper objSqlHelper = new SqlHelper();
        /// <summary>
        /// Sends the given value as the workspace id parameter of the project-wise procedure and
        /// returns the first result table; a result with no tables makes ds.Tables[0] throw.
        /// </summary>
        public DataTable GetStudyProduct(string vProjectNo)
        {
            // Declared outside the try so the return after the catch can read it; it is replaced
            // by the procedure result before that return is reached.
            DataSet ds = new DataSet();
            try
            {
                Hashtable htcommon = new Hashtable();
                htcommon.Add(clsParameters.vWorkSpaceId, vProjectNo);
                ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetStudyProjectWiseData, htcommon);
            }
            catch (Exception ex)
            {
                // Any failure is rethrown, so the return below runs only after the procedure call
                // has succeeded.
                throw ex;
            }
            return ds.Tables[0];

        }

        /// <summary>
        /// Adds a product by calling the save procedure in insert mode and returns a fixed success
        /// text once the call returns. Any exception, whether from the database or from reading the
        /// DTO, is caught and turned into "Data not added." instead of reaching the caller.
        /// </summary>
        public string InsertStudyProductData(PmsStudyProductDTO ObjPmsStudyProduct)
        {
           
            try

            {
                DataSet dsStudyProduct = new DataSet();
                objSqlHelper = new SqlHelper();
                Hashtable htcommon = new Hashtable();
              
                // The DTO's ProductNo is not sent on insert; the number parameter is always 1
                // here.
                htcommon.Add(clsParameters.nProductNo, 1);
                htcommon.Add(clsParameters.vWorkSpaceId, ObjPmsStudyProduct.WorkspaceId);
                htcommon.Add(clsParameters.cProductKitIndication, ObjPmsStudyProduct.PrdctKitIndication);
                htcommon.Add(clsParameters.nProductTypeID, ObjPmsStudyProduct.PrdctType);
                htcommon.Add(clsParameters.vProductName, ObjPmsStudyProduct.PrdctName);
                htcommon.Add(clsParameters.vProductForm, ObjPmsStudyProduct.PrdctForm);
                htcommon.Add(clsParameters.vProductBrandName, ObjPmsStudyProduct.PrdctBrandName);
                // Kit id, remark, modify-on and status are sent as empty strings on insert rather
                // than read from the DTO.
                htcommon.Add(clsParameters.vProductKitId, "");
                htcommon.Add(clsParameters.vActiveIngredient, ObjPmsStudyProduct.ActiveIngrdient);
                htcommon.Add(clsParameters.vProductStrength, ObjPmsStudyProduct.PrdctStrength);
                htcommon.Add(clsParameters.vProductMinTemp, ObjPmsStudyProduct.PrdctMinTemp);
                htcommon.Add(clsParameters.vProductMaxTemp, ObjPmsStudyProduct.PrdctMaxTemp);
                htcommon.Add(clsParameters.vProductMinHumidity, ObjPmsStudyProduct.PrdctMinHumidity);
                htcommon.Add(clsParameters.vProductMaxHumidity, ObjPmsStudyProduct.PrdctMaxHumidity);
                htcommon.Add(clsParameters.dIECApprovalDate, ObjPmsStudyProduct.IECApprovalDate);
                htcommon.Add(clsParameters.dTlDate, ObjPmsStudyProduct.TlDate);
                htcommon.Add(clsParameters.vSubmission, ObjPmsStudyProduct.Submission);
                htcommon.Add(clsParameters.vClientCode, ObjPmsStudyProduct.vClientCode);
                htcommon.Add(clsParameters.vStorageCondition, ObjPmsStudyProduct.vStorageCondition);
                htcommon.Add(clsParameters.vRemark, "");
                htcommon.Add(clsParameters.iModifyBy, ObjPmsStudyProduct.ModifyBy);
                htcommon.Add(clsParameters.dModifyOn, "");
                htcommon.Add(clsParameters.cStatusIndi, "");
                // InsertMode is what separates this call from PostEditStudyProduct, which sends
                // the same procedure with EditMode.
                htcommon.Add(clsParameters.DataopMode, Utilities.DataObjOpenSaveModeEnum.InsertMode);
                dsStudyProduct = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_StudyProductMst, htcommon);
                // The success text depends only on the call not throwing; the returned data set is
                // not inspected.
                return "Study Product saved Successfully.";
            }
            catch (Exception ex)
            {
                return "Data not added.";
                
            }
        }

        /// <summary>
        /// Builds the list of project numbers with their workspace ids from the protocol detail
        /// table, using an empty filter. The call passes the Count retrieval mode, yet the loop
        /// reads vProjectNo and vWorkSpaceId from every row, so the table it gets back has to carry
        /// those columns. An exception from GetDataTable propagates, since there is no try here.
        /// </summary>
        public List<CProjectNo> GetProjectNo()
        {
            string strTableName = clsTableName.workspaceprotocoldetail;
            string strOther = "";
            DataTable dt = new DataTable();
            dt = objSqlHelper.GetDataTable(strTableName, strOther, Utilities.DataRetrievalModeEnum.Count);
            List<CProjectNo> objProjectNos = new List<CProjectNo>();

            // A table with no rows yields an empty list, never null.
            if (dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    objProjectNos.Add(new CProjectNo
                    {

                        vProjectNo = dt.Rows[i]["vProjectNo"].ToString(),
                        vWorkSpaceId = dt.Rows[i]["vWorkSpaceId"].ToString()

                    });
                }

            }
            return objProjectNos;
        }

        /// <summary>
        /// Loads the audit trail rows for one product number and maps each to a DTO with every
        /// value as a string, except RetentionPeriod, which becomes an int. Type and modifier are
        /// read from vProductType and vModifyBy, whereas GetStudyProductById reads nProductTypeID
        /// and iModifyBy into the same properties.
        /// </summary>
        public List<PmsStudyProductDTO> GetStudyProductAuditTrail(int id)
        {
            List<PmsStudyProductDTO> objStudyProducts = new List<PmsStudyProductDTO>();
            try
            {
                Hashtable htcommon = new Hashtable();
                htcommon.Add(clsParameters.nProductNo, id);
                DataSet ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetStudyProductAudittrailData, htcommon);
                DataTable dt = ds.Tables[0];
                // No rows gives an empty list; a non-numeric iRetentionPeriod makes
                // Convert.ToInt32 throw, and that exception is rethrown below.
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // An iRetentionPeriod that is DBNull (empty string form) is read as 0.
                        objStudyProducts.Add(new PmsStudyProductDTO
                        {

                            ProductNo = dt.Rows[i]["nProductNo"].ToString(),
                            ProjectNo = dt.Rows[i]["nProjectNo"].ToString(),
                            PrdctKitIndication = dt.Rows[i]["cProductKitIndication"].ToString(),
                            PrdctType = dt.Rows[i]["vProductType"].ToString(),
                            PrdctName = dt.Rows[i]["vProductName"].ToString(),
                            PrdctForm = dt.Rows[i]["vProductForm"].ToString(),
                            PrdctBrandName = dt.Rows[i]["vProductBrandName"].ToString(),
                            PrdctKitId = dt.Rows[i]["vProductKitId"].ToString(),
                            ActiveIngrdient = dt.Rows[i]["vActiveIngredient"].ToString(),
                            PrdctStrength = dt.Rows[i]["vProductStrength"].ToString(),
                            PrdctMinTemp = dt.Rows[i]["vProductMinTemp"].ToString(),
                            PrdctMaxTemp = dt.Rows[i]["vProductMaxTemp"].ToString(),
                            PrdctMinHumidity = dt.Rows[i]["vProductMinHumidity"].ToString(),
                            PrdctMaxHumidity = dt.Rows[i]["vProductMaxHumidity"].ToString(),
                            IECApprovalDate = dt.Rows[i]["dIECApprovalDate"].ToString(),
                            RetentionPeriod = Convert.ToInt32(string.IsNullOrEmpty(dt.Rows[i]["iRetentionPeriod"].ToString()) ? "0" : dt.Rows[i]["iRetentionPeriod"].ToString()),
                            TlDate = dt.Rows[i]["dTlDate"].ToString(),
                            Submission = dt.Rows[i]["vSubmission"].ToString(),
                            Remark = dt.Rows[i]["vRemark"].ToString(),
                            ModifyBy = dt.Rows[i]["vModifyBy"].ToString(),
                            ModifyOn = dt.Rows[i]["dModifyOn"].ToString(),
                            StatusIndi = dt.Rows[i]["cStatusIndi"].ToString(),

                        });
                    }

                }

                return objStudyProducts;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }



        /// <summary>
        /// Returns the rows matching one product number as DTOs, or an empty list when there are
        /// none. ProjectNo is filled from nStudyNo here. Both dates use the d-M-yyyy pattern: day
        /// and month without leading zeros and a four-digit year, separated by hyphens.
        /// WorkspaceId, the save-continue flag, client code and storage condition are read here but
        /// not in the audit trail mapping.
        /// </summary>
        public List<PmsStudyProductDTO> GetStudyProductById(int id)
        {
            List<PmsStudyProductDTO> objStudyProducts = new List<PmsStudyProductDTO>();
            try
            {
                Hashtable htcommon = new Hashtable();
                htcommon.Add(clsParameters.nProductNo, id);
                DataSet ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetStudyProducWisetData, htcommon);
                DataTable dt = ds.Tables[0];
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // The date cells are formatted as they are; an empty one gives "".
                        objStudyProducts.Add(new PmsStudyProductDTO
                        {

                            ProductNo = dt.Rows[i]["nProductNo"].ToString(),
                            ProjectNo = dt.Rows[i]["nStudyNo"].ToString(),
                            PrdctKitIndication = dt.Rows[i]["cProductKitIndication"].ToString(),
                            PrdctType = dt.Rows[i]["nProductTypeID"].ToString(),
                            PrdctName = dt.Rows[i]["vProductName"].ToString(),
                            PrdctForm = dt.Rows[i]["vProductForm"].ToString(),
                            PrdctBrandName = dt.Rows[i]["vProductBrandName"].ToString(),
                            PrdctKitId = dt.Rows[i]["vProductKitId"].ToString(),
                            ActiveIngrdient = dt.Rows[i]["vActiveIngredient"].ToString(),
                            PrdctStrength = dt.Rows[i]["vProductStrength"].ToString(),
                            PrdctMinTemp = dt.Rows[i]["vProductMinTemp"].ToString(),
                            PrdctMaxTemp = dt.Rows[i]["vProductMaxTemp"].ToString(),
                            PrdctMinHumidity = dt.Rows[i]["vProductMinHumidity"].ToString(),
                            PrdctMaxHumidity = dt.Rows[i]["vProductMaxHumidity"].ToString(),
                            IECApprovalDate = string.Format("{0:d-M-yyyy}", dt.Rows[i]["dIECApprovalDate"]),
                            TlDate =string.Format("{0:d-M-yyyy}", dt.Rows[i]["dTlDate"]),
                            Submission = dt.Rows[i]["vSubmission"].ToString(),
                            Remark = dt.Rows[i]["vRemark"].ToString(),
                            ModifyBy = dt.Rows[i]["iModifyBy"].ToString(),
                            ModifyOn = dt.Rows[i]["dModifyOn"].ToString(),
                            StatusIndi = dt.Rows[i]["cStatusIndi"].ToString(),
                            WorkspaceId = dt.Rows[i]["vWorkSpaceId"].ToString(),
                            cSaveContinueFlag = dt.Rows[i]["cSaveContinueFlag"].ToString(),
                            vClientCode = dt.Rows[i]["vClientCode"].ToString(),
                            vStorageCondition = dt.Rows[i]["vStorageCondition"].ToString(),

                        });
                    }

                }

                return objStudyProducts;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Updates a product through the same save procedure as InsertStudyProductData, but sends
        /// the DTO's ProductNo and Remark and EditMode. It returns a fixed success text, or "Data
        /// not edited." when anything throws.
        /// </summary>
        public string PostEditStudyProduct(PmsStudyProductDTO ObjPmsStudyProduct)
        {
            try

            {
                DataSet dsStudyProduct = new DataSet();
                objSqlHelper = new SqlHelper();
                Hashtable htcommon = new Hashtable();
                htcommon.Add(clsParameters.nProductNo, ObjPmsStudyProduct.ProductNo);
                htcommon.Add(clsParameters.vWorkSpaceId, ObjPmsStudyProduct.WorkspaceId);
                htcommon.Add(clsParameters.cProductKitIndication, ObjPmsStudyProduct.PrdctKitIndication);
                htcommon.Add(clsParameters.nProductTypeID, ObjPmsStudyProduct.PrdctType);
                htcommon.Add(clsParameters.vProductName, ObjPmsStudyProduct.PrdctName);
                htcommon.Add(clsParameters.vProductForm, ObjPmsStudyProduct.PrdctForm);
                htcommon.Add(clsParameters.vProductBrandName, ObjPmsStudyProduct.PrdctBrandName);
                // As on insert, kit id, modify-on and status are sent empty, so an edit never
                // passes the DTO's values for them.
                htcommon.Add(clsParameters.vProductKitId,"");
                htcommon.Add(clsParameters.vActiveIngredient, ObjPmsStudyProduct.ActiveIngrdient);
                htcommon.Add(clsParameters.vProductStrength, ObjPmsStudyProduct.PrdctStrength);
                htcommon.Add(clsParameters.vProductMinTemp, ObjPmsStudyProduct.PrdctMinTemp);
                htcommon.Add(clsParameters.vProductMaxTemp, ObjPmsStudyProduct.PrdctMaxTemp);
                htcommon.Add(clsParameters.vProductMinHumidity, ObjPmsStudyProduct.PrdctMinHumidity);
                htcommon.Add(clsParameters.vProductMaxHumidity, ObjPmsStudyProduct.PrdctMaxHumidity);
                htcommon.Add(clsParameters.dIECApprovalDate, ObjPmsStudyProduct.IECApprovalDate);
                htcommon.Add(clsParameters.dTlDate, ObjPmsStudyProduct.TlDate);
                htcommon.Add(clsParameters.vSubmission, ObjPmsStudyProduct.Submission);
                htcommon.Add(clsParameters.vClientCode, ObjPmsStudyProduct.vClientCode);
                htcommon.Add(clsParameters.vStorageCondition, ObjPmsStudyProduct.vStorageCondition);
                htcommon.Add(clsParameters.vRemark, ObjPmsStudyProduct.Remark);
                htcommon.Add(clsParameters.iModifyBy, ObjPmsStudyProduct.ModifyBy);
                htcommon.Add(clsParameters.dModifyOn, "");
                htcommon.Add(clsParameters.cStatusIndi, "");
                // EditMode tells the shared procedure to update the row named by nProductNo
                // instead of adding one.
                htcommon.Add(clsParameters.DataopMode, Utilities.DataObjOpenSaveModeEnum.EditMode);
                dsStudyProduct = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_StudyProductMst, htcommon);

                return "Study Product updated Successfully.";
            }
            catch (Exception ex)
            {
                return "Data not edited.";
            }

        }
        /// <summary>
        /// Returns every row of the sponsor view whose cStatusIndi is anything other than 'C'; the
        /// filter is a constant, so no caller input reaches it.
        /// </summary>
        public DataTable GetSponsorNameRepository()
        {
            try
            {
                string tableName = clsViewName.View_SponserMst;
                string whereCondition = "cStatusIndi <> 'C'";

                DataTable dtData = objSqlHelper.GetDataTable(tableName, whereCondition, Utilities.DataRetrievalModeEnum.Table);

                return dtData;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Runs the receipt-check procedure for one workspace and indicator and returns its first
        /// table. Null and empty DTO values are both sent as empty strings, so neither parameter is
        /// ever null; a null DTO throws and is rethrown.
        /// </summary>
        public DataTable ProductTransferDetailRepository(ProductTransferDetail ObjProductTransferDetail)
        {
            try
            {
                DataSet ds;
                Hashtable htcommon;

                htcommon = new Hashtable();
                htcommon.Add(clsParameters.vWorkSpaceId, string.IsNullOrEmpty(ObjProductTransferDetail.vWorkSpaceId) ? "" : ObjProductTransferDetail.vWorkSpaceId);
                htcommon.Add(clsParameters.charIndi, string.IsNullOrEmpty(ObjProductTransferDetail.charIndi) ? "" : ObjProductTransferDetail.charIndi);

                ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetReceiptCheckForStudyProduct, htcommon);

                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Same pattern as ProductTransferDetailRepository, but keyed by workspace and product type
        /// id and calling the transfer-data procedure.
        /// </summary>
        public DataTable StudyProductDataForTransferRepository(ProductTransferDetail ObjProductTransferDetail)
        {
            try
            {
                DataSet ds;             
                Hashtable htcommon = new Hashtable();
                htcommon.Add(clsParameters.vWorkSpaceId, string.IsNullOrEmpty(ObjProductTransferDetail.vWorkSpaceId) ? "" : ObjProductTransferDetail.vWorkSpaceId);
                htcommon.Add(clsParameters.nProductTypeID, string.IsNullOrEmpty(ObjProductTransferDetail.nProductTypeID) ? "" : ObjProductTransferDetail.nProductTypeID);

                ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetStudyProductTranferData, htcommon);

                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns product master rows for one workspace, oldest dModifyOn first; the order by
        /// clause travels inside the where string handed to GetDataTable.
        /// </summary>
        public DataTable GetApprovalDateRepository(PmsStudyProductDTO _StudyProduct)
        {
            try
            {
                string TABLENAME = clsTableName.StudyProductMst;
                string WORKSPACEID = string.IsNullOrEmpty(_StudyProduct.WorkspaceId) ? "" : _StudyProduct.WorkspaceId;
                // Single quotes are doubled so the value stays inside its literal: ab'c is sent as
                // ab''c. A null or empty workspace id matches only rows whose vWorkSpaceId is ''.
                string WHERECLAUSE = "vWorkSpaceId = '" + WORKSPACEID.Replace("'", "''") + "' order by dModifyOn asc";

                DataTable dtData = objSqlHelper.GetDataTable(TABLENAME, WHERECLAUSE, Utilities.DataRetrievalModeEnum.Table);
                return dtData;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }



        /// <summary>
        /// Passes the product number and page name to the shared audit procedure and returns its
        /// first result table unchanged.
        /// </summary>
        public DataTable GetStudyProductAuditTrailColor(PmsStudyProductDTO _StudyProduct)
        {
            try
            {
                Hashtable htcommon = new Hashtable();
                htcommon.Add(clsParameters.nProductNo, _StudyProduct.ProductNo);
                htcommon.Add(clsParameters.vPageName, _StudyProduct.vPageName);
                DataSet ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_AuditData, htcommon);
                DataTable dt = ds.Tables[0];
              
                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Returns the text "Error" when the batch master lookup yields at least one row for this
        /// product number, and "success" when it yields none; callers test this string, not an
        /// exception.
        /// </summary>
        public string GetStudyProductVerification(int id)
        {
            try
            {
                string TABLENAME = clsTableName.StudyProductBatchMst;
                // The id is an int, so the appended text can only be digits and an optional minus
                // sign. This where string starts with "where", unlike the other filters in this
                // class.
                string WHERECLAUSE = " where nProductNo =" + id;
                DataTable dt = objSqlHelper.GetDataTable(TABLENAME, WHERECLAUSE, Utilities.DataRetrievalModeEnum.Count);
                if (dt.Rows.Count > 0)
                {
                    return "Error";
                }
                else
                {
                    return "success";
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
