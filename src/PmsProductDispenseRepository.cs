/*
 * Reads and writes product-dispensing data for a workspace. Most methods fill a Hashtable of named
 * parameters, run a stored procedure through one SqlHelper, and hand back the first result table,
 * a list or a status string. Optional string fields on the DTOs get defaults before use, and
 * numeric ones are parsed to int after an empty value becomes "0". Period counts are expanded into
 * one row per period, and activity rows are mapped to vActivity items. Product detail lookup
 * builds a where clause by hand: it first resolves the workspace's parent from a project view,
 * then queries a product view. Writes report "success" or "error" from the procedure's returned
 * value.
 */
using BusinessDTO_ELROLIA;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Utility_ELROLIA;
using DatabaseOperation.DBContracts;

namespace DatabaseOperation_ELROLIA.Contract
{
    /// <summary>
    /// Each public method makes its own database call and needs no other method to have run first;
    /// the helper field is the only state they share.
    /// </summary>
    public class PmsProductDispenseRepository
    {
        #region "====Global Variables===="
        /// <summary>
        /// One helper per repository instance, used by every method for both stored-procedure calls
        /// and view reads.
        /// </summary>
        SqlHelper objSqlHelper = new SqlHelper();
        #endregion

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted literal in the hand-built
        /// where clauses; for example ab'c becomes ab''c, and null stays null.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region "==== Get No Of Period  By ProjectNo===="
        /// <summary>
        /// Turns a single period count into a table with one row per period. For example, if the
        /// procedure returns iNoOfPeriods 3 for workspace W, the result holds rows (1, W), (2, W),
        /// (3, W). A blank count or no returned row gives an empty table.
        /// </summary>
        public DataTable GetNoOfPeriodsByProjectNo(string vWorkSpaceId)
        {
            try
            {
                DataSet ds = new DataSet();
                DataTable dtPeriod = new DataTable();
                Hashtable htIn;
                int Records = 0;
                htIn = new Hashtable();
                htIn.Add(clsParameters.vWorkSpaceId, vWorkSpaceId);
                ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetNoOfPeriods, htIn);

                DataTable dttable = ds.Tables[0];
                // The columns are added before any row check, so the returned table always has the
                // TotalNoOfPeriods and WorkSpaceId schema, even with no periods.
                dtPeriod.Columns.Add("TotalNoOfPeriods", typeof(int));
                dtPeriod.Columns.Add("WorkSpaceId", typeof(string));

                if (ds.Tables.Count > 0)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // A DBNull or empty value turns into an empty string here, so it counts as
                        // zero periods instead of reaching Convert.ToInt32.
                        if (ds.Tables[0].Rows[0]["iNoOfPeriods"].ToString() == "")
                        {
                            Records = 0;
                        }
                        else
                        {
                            Records = Convert.ToInt32(ds.Tables[0].Rows[0]["iNoOfPeriods"].ToString());
                        }
                        // Period numbers run from 1 up to and including Records; with Records 0
                        // the loop body never runs.
                        for (int i = 1; i <= Records; i++)
                        {
                            // Each row repeats the workspace id read from the first result row.
                            dtPeriod.Rows.Add(i, ds.Tables[0].Rows[0]["vWorkSpaceId"].ToString());
                        }
                    }
                }
                return dtPeriod;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        #region "==== Get ActivityList ===="
        /// <summary>
        /// Lists activities for a period by calling the activity procedure with an empty node id.
        /// GetDosingDetail calls the same procedure with a real node id and returns the raw table
        /// instead.
        /// </summary>
        public List<vActivity> GetActivityListRepocitory(string vWorkSpaceId, int iPeriod)
        {
            try
            {
                Hashtable htIn;
                htIn = new Hashtable();
                htIn.Add(clsParameters.iPeriod, iPeriod);
                htIn.Add(clsParameters.vWorkSpaceId, vWorkSpaceId);
                htIn.Add(clsParameters.iNodeId, "");
                DataSet ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetActivityList, htIn);

                DataTable dttable = ds.Tables[0];
                List<vActivity> activityList = new List<vActivity>();
                if (dttable.Rows.Count > 0)
                {
                    for (int Rrows = 0; Rrows < dttable.Rows.Count; Rrows++)
                    {
                        // Each row becomes a vActivity whose id is parsed from iNodeId. A
                        // non-numeric or empty iNodeId makes Convert.ToInt32 throw, and the
                        // exception is rethrown to the caller.
                        activityList.Add(new vActivity()
                        {
                            vActivityId = Convert.ToInt32(dttable.Rows[Rrows]["iNodeId"].ToString()),
                            vActivityName = dttable.Rows[Rrows]["vNodeDisplayName"].ToString()
                        }
                           );
                    }
                }
                return activityList;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        #region "==== GetDosing Data ===="
        /// <summary>
        /// Uses the same procedure as GetActivityListRepocitory but passes iNodeId as an int to get
        /// the rows for one node, and returns the first result table unchanged.
        /// </summary>
        public DataTable GetDosingDetail(string vWorkSpaceId, int iPeriod, int iNodeId)
        {
            try
            {
                Hashtable htIn;
                htIn = new Hashtable();
                htIn.Add(clsParameters.iPeriod, iPeriod);
                htIn.Add(clsParameters.vWorkSpaceId, vWorkSpaceId);
                htIn.Add(clsParameters.iNodeId, iNodeId);
                DataSet ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetActivityList, htIn);

                DataTable dttable = ds.Tables[0];
                return dttable;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        #region "==== Get Dispense Details  ===="
        /// <summary>
        /// Fetches dispense rows for a workspace, period, day and dose.
        /// GetDispenseDetailForBarcodePrint calls the same procedure with a fuller parameter set
        /// taken from a DTO.
        /// </summary>
        public DataTable GetDispenseDetail(string vWorkSpaceId, int iPeriod, int iDayNo, int iDoseNo)
        {
            try
            {
                Hashtable htIn;
                htIn = new Hashtable();
                htIn.Add(clsParameters.iPeriod, iPeriod);
                htIn.Add(clsParameters.vWorkSpaceId, vWorkSpaceId);
                htIn.Add(clsParameters.iDayNo, iDayNo);
                htIn.Add(clsParameters.iDoseNo, iDoseNo);
                DataSet ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetProductDispenseDetail, htIn);

                DataTable dttable = ds.Tables[0];
                return dttable;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        #region "==== Get Dispense Details  ===="
        /// <summary>
        /// Builds every parameter from string DTO fields. Null or empty text becomes "" for text
        /// parameters and 0 for numeric ones; any other text is parsed with Convert.ToInt32, which
        /// throws on non-numeric input. For example, iDayNo "" is sent as 0 and iDayNo "2" as 2.
        /// </summary>
        public DataTable GetDispenseDetailForBarcodePrint(PmsProductDispenseDTO objpms)
        {
            try
            {
                Hashtable htIn;
                htIn = new Hashtable();
                htIn.Add(clsParameters.vWorkSpaceId, string.IsNullOrEmpty(objpms.vWorkSpaceId) ? "" : objpms.vWorkSpaceId);
                htIn.Add(clsParameters.iPeriod, Convert.ToInt32(string.IsNullOrEmpty(objpms.iPeriod) ? "0" : objpms.iPeriod));
                htIn.Add(clsParameters.iDayNo, Convert.ToInt32(string.IsNullOrEmpty(objpms.iDayNo) ? "0" : objpms.iDayNo));
                htIn.Add(clsParameters.iDoseNo, Convert.ToInt32(string.IsNullOrEmpty(objpms.iDoseNo) ? "0" : objpms.iDoseNo));
                htIn.Add(clsParameters.iModifyBy, Convert.ToInt32(string.IsNullOrEmpty(objpms.iModifyBy) ? "0" : objpms.iModifyBy));
                htIn.Add(clsParameters.vProductType, string.IsNullOrEmpty(objpms.vProductType) ? "" : objpms.vProductType);
                htIn.Add(clsParameters.nProductTypeID, Convert.ToInt32(string.IsNullOrEmpty(objpms.nProductTypeID) ? "0" : objpms.nProductTypeID));
                htIn.Add(clsParameters.nProductNo, Convert.ToInt32(string.IsNullOrEmpty(objpms.nProductNo) ? "0" : objpms.nProductNo));
                htIn.Add(clsParameters.nBatchNo, Convert.ToInt32(string.IsNullOrEmpty(objpms.nBatchNo) ? "0" : objpms.nBatchNo));
                DataSet ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetProductDispenseDetail, htIn);

                DataTable dttable = ds.Tables[0];
                return dttable;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region "==== Get  Product Details During Dispense Repository===="
        /// <summary>
        /// Finds the dispensable product rows for a workspace, product type, product and optional
        /// batch. It first looks the workspace up in the project view to get its parent workspace.
        /// It then queries the dispense product view under that workspace, limited to
        /// cLocationIndicator 'P'.
        /// </summary>
        public DataTable GetProductDetailByProject(PmsProductDispenseDTO objpms)
        {
            string parentWorkspaceId = "";
            string vviewName = clsViewName.View_Myprojects;
            // The where clause is text built by concatenation, so each value passes through
            // EscapeSqlValue first.
            string whr = "vWorkspaceId='" + EscapeSqlValue(objpms.vWorkSpaceId) + "'";
            DataTable dtworkspaceid = objSqlHelper.GetDataTable(vviewName, whr, Utilities.DataRetrievalModeEnum.ExecuteReader);
            if (dtworkspaceid.Rows.Count > 0)
            {
                // An empty ParentWorkspaceId, or no matching project row, leaves parentWorkspaceId
                // empty. The workspace id then becomes empty, and the product query matches on an
                // empty workspace.
                parentWorkspaceId = dtworkspaceid.Rows[0]["ParentWorkspaceId"].ToString();
            }
            // From here on the query uses the parent workspace id in place of the one passed in;
            // when the two are equal nothing changes.
            if (parentWorkspaceId != objpms.vWorkSpaceId)
            {
                objpms.vWorkSpaceId = parentWorkspaceId;
            }

            // Only "0" or null drops the batch filter; any other value, an empty string included,
            // is matched against nBatchNo as given.
            if (objpms.nBatchNo == "0" || objpms.nBatchNo == null)
            {
                whr = "vWorkspaceId='" + EscapeSqlValue(objpms.vWorkSpaceId) + "' and nProductTypeID ='" + EscapeSqlValue(objpms.nProductTypeID) + "' and nProductNo='" + EscapeSqlValue(objpms.nProductNo) + "'  and cLocationIndicator='P'";
            }
            else
            {
                whr = "vWorkspaceId='" + EscapeSqlValue(objpms.vWorkSpaceId) + "' and nProductTypeID ='" + EscapeSqlValue(objpms.nProductTypeID) + "' and nProductNo='" + EscapeSqlValue(objpms.nProductNo) + "' and nBatchNo='" + EscapeSqlValue(objpms.nBatchNo) + "'  and cLocationIndicator='P'";
            }
            DataTable dtspProductMaster = objSqlHelper.GetDataTable(clsViewName.View_GetProductDetailForDispense, whr, Utilities.DataRetrievalModeEnum.ExecuteReader);
            return dtspProductMaster;
        }
        #endregion

        #region "====GetDispenseAuthorizationforBlindedStudy===="
        /// <summary>
        /// Passes the workspace and user type code, with null or empty replaced by "", and returns
        /// the procedure's first table.
        /// </summary>
        public DataTable DispenseAuthorizationforBlindedStudy(DispenseAuthorizationforBlindedStudy objDispenseAuto)
        {
            try
            {
                Hashtable htIn;
                htIn = new Hashtable();
                htIn.Add(clsParameters.vWorkSpaceId, string.IsNullOrEmpty(objDispenseAuto.vWorkSpaceID) ? "" : objDispenseAuto.vWorkSpaceID);
                htIn.Add(clsParameters.vUserTypeCode, string.IsNullOrEmpty(objDispenseAuto.vUserTypeCode) ? "" : objDispenseAuto.vUserTypeCode);
                DataSet ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetDispenseAuthorizationForBlindedStudy, htIn);
                DataTable dttable = ds.Tables[0];
                return dttable;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        #endregion

        #region "==== Insert PmsProductDispense QAApprove  ===="
        /// <summary>
        /// Passes the receipt fields as they are, without defaults, and maps the procedure result:
        /// "1" becomes "success" and any other value becomes "error".
        /// </summary>
        public string Insert_ProductDispenseQAApprove(ProductReceiptSelectioNData ProductReceiptSelectioNData)
        {
            string result = "";
            try
            {
                Hashtable htInsert;
                htInsert = new Hashtable();

                htInsert.Add(clsParameters.barcode, ProductReceiptSelectioNData.barcode);
                htInsert.Add(clsParameters.vQARemarks, ProductReceiptSelectioNData.vQARemarks);
                htInsert.Add(clsParameters.cIsQAReview, ProductReceiptSelectioNData.cIsQAReview);
                htInsert.Add(clsParameters.vDocTypeCode, ProductReceiptSelectioNData.vDocTypeCode);
                htInsert.Add(clsParameters.DataopMode, ProductReceiptSelectioNData.DataopMode);
                htInsert.Add(clsParameters.iUserId, ProductReceiptSelectioNData.iUserId);
                result = objSqlHelper.ExecuteProcedure(clsprocedurename.Insert_ProductDispenseQAApprove, htInsert);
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

        #region "==== Insert PmsProductDispense ===="
        /// <summary>
        /// Runs the insert procedure for a dispense QA approval with product, period, day, dose,
        /// type, batch and barcode, and returns the first table the procedure produces. The inputs
        /// get the same empty-to-default conversions as the barcode print lookup.
        /// </summary>
        public DataTable PmsProductDuringDispense(PmsProductDispenseDTO objpms)
        {
            try
            {

                Hashtable htIn;
                htIn = new Hashtable();
                htIn.Add(clsParameters.vWorkSpaceId, string.IsNullOrEmpty(objpms.vWorkSpaceId) ? "" : objpms.vWorkSpaceId);
                htIn.Add(clsParameters.nProductNo, Convert.ToInt32(string.IsNullOrEmpty(objpms.nProductNo) ? "0" : objpms.nProductNo));
                htIn.Add(clsParameters.iPeriod, Convert.ToInt32(string.IsNullOrEmpty(objpms.iPeriod) ? "0" : objpms.iPeriod));
                htIn.Add(clsParameters.iDayNo, Convert.ToInt32(string.IsNullOrEmpty(objpms.iDayNo) ? "0" : objpms.iDayNo));
                htIn.Add(clsParameters.iDoseNo, Convert.ToInt32(string.IsNullOrEmpty(objpms.iDoseNo) ? "0" : objpms.iDoseNo));
                htIn.Add(clsParameters.nProductTypeID, Convert.ToInt32(string.IsNullOrEmpty(objpms.nProductTypeID) ? "0" : objpms.nProductTypeID));
                htIn.Add(clsParameters.nBatchNo, Convert.ToInt32(string.IsNullOrEmpty(objpms.nBatchNo) ? "0" : objpms.nBatchNo));
                htIn.Add(clsParameters.vBarcode, string.IsNullOrEmpty(objpms.vBarcode) ? "" : objpms.vBarcode);

                DataSet ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_ProductDuringDispenseQAApprove, htIn);

                DataTable dttable = ds.Tables[0];
                return dttable;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region "==== GetInfoFromOuterBarcode  ===="
        /// <summary>
        /// Looks up outer-label information by workspace, product, type and batch; empty numeric
        /// fields are sent as 0.
        /// </summary>
        public DataTable GetInfoFromOuterBarcode(PmsProductDispenseDTO objpms)
        {
            try
            {
                Hashtable htIn;
                htIn = new Hashtable();
                htIn.Add(clsParameters.vWorkSpaceId, string.IsNullOrEmpty(objpms.vWorkSpaceId) ? "" : objpms.vWorkSpaceId);
                htIn.Add(clsParameters.nProductNo, Convert.ToInt32(string.IsNullOrEmpty(objpms.nProductNo) ? "0" : objpms.nProductNo));
                htIn.Add(clsParameters.nProductTypeID, Convert.ToInt32(string.IsNullOrEmpty(objpms.nProductTypeID) ? "0" : objpms.nProductTypeID));
                htIn.Add(clsParameters.nBatchNo, Convert.ToInt32(string.IsNullOrEmpty(objpms.nBatchNo) ? "0" : objpms.nBatchNo));
                DataSet ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetInfoFromOuterLabel, htIn);

                DataTable dttable = ds.Tables[0];
                return dttable;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        #region "==== GetInfoZero  ===="
        /// <summary>
        /// Takes the same four inputs as GetInfoFromOuterBarcode but calls the combinational
        /// procedure.
        /// </summary>
        public DataTable PmsGetInfoForCombinational(PmsProductDispenseDTO objpms)
        {
            try
            {
                Hashtable htIn;
                htIn = new Hashtable();
                htIn.Add(clsParameters.vWorkSpaceId, string.IsNullOrEmpty(objpms.vWorkSpaceId) ? "" : objpms.vWorkSpaceId);
                htIn.Add(clsParameters.nProductNo, Convert.ToInt32(string.IsNullOrEmpty(objpms.nProductNo) ? "0" : objpms.nProductNo));
                htIn.Add(clsParameters.nProductTypeID, Convert.ToInt32(string.IsNullOrEmpty(objpms.nProductTypeID) ? "0" : objpms.nProductTypeID));
                htIn.Add(clsParameters.nBatchNo, Convert.ToInt32(string.IsNullOrEmpty(objpms.nBatchNo) ? "0" : objpms.nBatchNo));
                DataSet ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetInfoForCombinational, htIn);

                DataTable dttable = ds.Tables[0];
                return dttable;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        #region "==== Insert Combination Info ===="
        /// <summary>
        /// Saves each kit row with its own procedure call. It returns "error" when any row fails,
        /// else "success"; an empty list returns an empty string.
        /// </summary>
        public string InsertCombinationalInfo(List<combinational> objpms)
        {
            try
            {
                string result = "";
                // Items are sent one at a time in list order. A thrown exception stops the loop,
                // and items already sent are not revisited here.
                for (int i = 0; i < objpms.Count; i++)
                {
                    Hashtable htIn;
                    htIn = new Hashtable();
                    // Here product type id, kit number and batch number are passed as strings, not
                    // parsed to int, and an empty workspace id defaults to "0".
                    htIn.Add(clsParameters.nProductTypeID, string.IsNullOrEmpty(objpms[i].nProductTypeId) ? "" : objpms[i].nProductTypeId);
                    htIn.Add(clsParameters.nProductNo, Convert.ToInt32(string.IsNullOrEmpty(objpms[i].nProductNo) ? "0" : objpms[i].nProductNo));
                    htIn.Add(clsParameters.nKitNo, string.IsNullOrEmpty(objpms[i].nKitNo) ? "0" : objpms[i].nKitNo);
                    htIn.Add(clsParameters.nStudyProductBatchNo, string.IsNullOrEmpty(objpms[i].nBatchNo) ? "" : objpms[i].nBatchNo);
                    htIn.Add(clsParameters.vWorkSpaceId, string.IsNullOrEmpty(objpms[i].vWorkSpaceId) ? "0" : objpms[i].vWorkSpaceId);
                    htIn.Add(clsParameters.iUserId, objpms[i].iUserId);
                    htIn.Add(clsParameters.iCombinationalQty, objpms[i].iCombinationalQty);
                    string saved = objSqlHelper.ExecuteProcedure(clsprocedurename.Insert_CombinationalMst, htIn);
                    // Once result is "error" it stays so. Example: calls returning "1", "0", "1"
                    // give success, then error, then error.
                    if (saved == "1" && result != "error")
                    {
                        result = "success";
                    }
                    else
                    {
                        result = "error";
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        #region "==== Show Combination Info ===="
        /// <summary>
        /// Returns the combination rows for a workspace; an empty workspace id is sent as "0".
        /// </summary>
        public DataTable CombinationalInfo(combinational objpms)
        {
            try
            {
                Hashtable htIn;
                htIn = new Hashtable();
                htIn.Add(clsParameters.vWorkSpaceId, string.IsNullOrEmpty(objpms.vWorkSpaceId) ? "0" : objpms.vWorkSpaceId);
                DataSet ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_CombinationalData, htIn);
                DataTable dttable = ds.Tables[0];
                return dttable;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        #region "==== Audit Trail ===="
        /// <summary>
        /// Returns the audit rows for one combination record, passing nCombinationalMst as it is.
        /// </summary>
        public DataTable AuditTrail(combinational objpms)
        {
            try
            {
                Hashtable htIn;
                htIn = new Hashtable();
                htIn.Add(clsParameters.nCombinationalMst, objpms.nCombinationalMst);
                DataSet ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_CombinationalAuditData, htIn);
                DataTable dttable = ds.Tables[0];
                return dttable;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
    }
}
