/*
 * Reads and writes product batch records through one SqlHelper held by the repository. Lookup
 * methods work in one of two ways. Some build WHERE text for a view or table, passing caller
 * values through EscapeSqlLiteral. Others fill a Hashtable of named parameters, call a stored
 * procedure and return its first table. InsertDataPmsProductBatch turns the DTO's date, number and
 * flag text into typed parameters, picks insert or edit mode from ProductBatchNo, and returns the
 * message it also stores in alertmessage. Each data method rethrows what it catches, so helper
 * failures reach the caller.
 */
using System;
using System.Collections;
using Utility_ELROLIA;
using System.Data;
using System.Data.SqlClient;
using BusinessDTO_ELROLIA;
using DatabaseOperation.DBContracts;

namespace DatabaseOperation_ELROLIA.Contract
{
    public class PmsProductBatchRepository
    {
        /// <summary>
        /// Set only by InsertDataPmsProductBatch to the saved or updated message. It stays null
        /// until the first save completes, then keeps the last message across calls on this
        /// instance.
        /// </summary>
        public string alertmessage;

        /// <summary>
        /// Doubles each single quote so the value stays inside a quoted SQL literal, so O'Brien
        /// becomes O''Brien. Null returns null, and concatenating null adds nothing, so the literal
        /// is then empty.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        public DataTable GetProjectNoRepo(string id, string projectno, string typecode)
        {


            try
            {
                string tablename = clsViewName.View_GetProjectNumber;
                // Percent signs on both sides make this a substring match, so projectno "12"
                // matches a code such as "A123". An empty or null projectno gives '%%', which
                // matches every non-null code.
                string whereConditionProduct = "vStudyCode Like '%" + EscapeSqlLiteral(projectno) + "%' ";
                DataTable dTable = objSqlHelper.GetDataTable(tablename, whereConditionProduct, Utilities.DataRetrievalModeEnum.Text);

                return dTable;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DataTable GetProjectNoRepo_New(string id, string projectno, string typecode)
        {


            try
            {
                // Same substring match as GetProjectNoRepo, but against the study-specific project
                // view.
                string tablename = clsViewName.View_GetProjectNumber_ForStudy;
                string whereConditionProduct = "vStudyCode Like '%" + EscapeSqlLiteral(projectno) + "%' ";
                DataTable dTable = objSqlHelper.GetDataTable(tablename, whereConditionProduct, Utilities.DataRetrievalModeEnum.Text);

                return dTable;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        public DataTable GetProtocolAndSiteByView(string vStudyCode)
        {

            try
            {
                string tableName = clsViewName.View_GetStudyAndSiteNo;
                // Exact equality rather than LIKE, so only the one study code is returned.
                string whereCondition = "vStudyCode ='" + EscapeSqlLiteral(vStudyCode) + "'";
                DataTable dTable = objSqlHelper.GetDataTable(tableName, whereCondition, Utilities.DataRetrievalModeEnum.Text);
                return dTable;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DataTable GetProductBatchRepo(string id)
        {
            DataSet productbatch = new DataSet();
            try
            {
                Hashtable HT = new Hashtable();
                // The user id parameter is fixed at 1 here, not taken from the caller.
                HT.Add(clsParameters.iUserId, 1);
                HT.Add(clsParameters.vWorkSpaceId, id);
                productbatch = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_ProductBatchDashboard, HT);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            // Assumes the procedure returns at least one result set.
            return productbatch.Tables[0];
        }

        public DataTable GetProductBatchIDRepo(string id)
        {
            DataSet getproductbatchid = new DataSet();
            try
            {
                Hashtable HT = new Hashtable();
                // Same fixed user id of 1 as the dashboard call. Here the id argument is sent as
                // the batch number instead of the workspace.
                HT.Add(clsParameters.iUserId, 1);
                HT.Add(clsParameters.nStudyProductBatchNo, id);
                getproductbatchid = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_ProductBatchSelectionData, HT);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return getproductbatchid.Tables[0];
        }

        public DataTable GetProductNameProductbatchRepo(string id)
        {


            try
            {
                string tableName = clsTableName.StudyProductMst;
                // Keeps products of the given workspace whose status is not 'D'. The id is
                // quote-escaped before it is embedded.
                string whereCondition = "vWorkSpaceId = '" + EscapeSqlLiteral(id) + "' and cStatusIndi <> 'D'";
                DataTable dTable = objSqlHelper.GetDataTable(tableName, whereCondition, Utilities.DataRetrievalModeEnum.Text);
                return dTable;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DataTable GetAuditTrailRepo(string id)
        {
            DataSet GetAdudittrail = new DataSet();
            try
            {
                Hashtable HT = new Hashtable();
                // The audit trail procedure is given only the batch number, with no user id.
                HT.Add(clsParameters.nStudyProductBatchNo, id);
                GetAdudittrail = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_ProductBatchAuditTrial, HT);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return GetAdudittrail.Tables[0];
        }
        /// <summary>
        /// Created with the repository and shared by every method. InsertDataPmsProductBatch
        /// replaces it, so later calls on the same instance use the replacement.
        /// </summary>
        private SqlHelper objSqlHelper = new SqlHelper();
        public string InsertDataPmsProductBatch(PmsProductBatchDTO ObjPmsProductBatch)
        {
            try
            {

                DataSet Sql_DsTbl = new DataSet();
                objSqlHelper = new SqlHelper();

                Hashtable HT = new Hashtable();

                HT.Add(clsParameters.nProductNo, ObjPmsProductBatch.ProductNo);
                HT.Add(clsParameters.vWorkSpaceId, ObjPmsProductBatch.Projectno);
                HT.Add(clsParameters.cBatchLotType, ObjPmsProductBatch.Batchtype);
                HT.Add(clsParameters.vBatchLotNo, ObjPmsProductBatch.Batchno);
                // An empty date is replaced with the 1900-01-01 text so that Convert.ToDateTime
                // gets a parseable value. The replacement is written back into the DTO, so the
                // caller sees it afterwards.
                if (ObjPmsProductBatch.MfgDate == "")
                {
                    ObjPmsProductBatch.MfgDate = "1900-01-01 00:00:00.000";
                }
                HT.Add(clsParameters.dMfgDate, Convert.ToDateTime(ObjPmsProductBatch.MfgDate));
                // Because month-only rounding sits in the else branch, an empty expiry gets the
                // 1900 default and is never rounded to a month end.
                if (ObjPmsProductBatch.ExpiryDate == "")
                {
                    ObjPmsProductBatch.ExpiryDate = "1900-01-01 00:00:00.000";
                }
                // For month-only expiry dates, the day is set to the last day of that month. The
                // month is read from the date as entered, then the day count is prefixed to its
                // month and year. For example, a February 2024 entry yields 29, so the stored text
                // becomes "29-Feb-2024". An empty expiry keeps the default date above.
                else if (ObjPmsProductBatch.cIsExpDate == "M")
                {
                    // ExpiryDate is parsed here and once more at the dExpDate step, so a value
                    // that does not parse throws before any parameter reaches the database.
                    var days = DateTime.DaysInMonth(Convert.ToDateTime(ObjPmsProductBatch.ExpiryDate).Year, Convert.ToDateTime(ObjPmsProductBatch.ExpiryDate).Month);
                    ObjPmsProductBatch.ExpiryDate = days.ToString() + "-" + Convert.ToDateTime(ObjPmsProductBatch.ExpiryDate).ToString("MMM-yyyy");
                }
                // Both the default and the rounded "dd-MMM-yyyy" text are parsed here into the
                // DateTime that is sent.
                HT.Add(clsParameters.dExpDate, Convert.ToDateTime(ObjPmsProductBatch.ExpiryDate));

                HT.Add(clsParameters.vDescription, ObjPmsProductBatch.Description);
                HT.Add(clsParameters.vLabelClaim, ObjPmsProductBatch.LabelClaim);
                HT.Add(clsParameters.vManufacturedBy, ObjPmsProductBatch.ManufacturedBy);
                HT.Add(clsParameters.vMarketedBy, ObjPmsProductBatch.MarketedBy);
                HT.Add(clsParameters.vDistributedBy, ObjPmsProductBatch.DistributedBy);
                HT.Add(clsParameters.vMarketAuthorization, ObjPmsProductBatch.MarketAuthorization);
                HT.Add(clsParameters.vDescriptionOnPack, ObjPmsProductBatch.PackDesc);
                HT.Add(clsParameters.vAdditionalRemark, ObjPmsProductBatch.AdditionalRemarks);
                HT.Add(clsParameters.iModifyBy, ObjPmsProductBatch.ModifyBy);
                // Sent as formatted text, not as a DateTime: local current time to the minute in
                // "dd-MMM-yyyy HH:mm" form.
                HT.Add(clsParameters.dModifyOn, System.DateTime.Now.ToString("dd-MMM-yyyy HH:mm"));
                // The status indicator is always a single space for both insert and edit.
                HT.Add(clsParameters.cStatusIndi, " ");
                // Only null remarks become a single space. An empty string is passed through
                // unchanged.
                if (ObjPmsProductBatch.Remarks == null)
                {
                    HT.Add(clsParameters.vRemarks, " ");
                }
                else { HT.Add(clsParameters.vRemarks, ObjPmsProductBatch.Remarks); }
                // An empty or null value becomes 0. Otherwise the text must parse as an integer,
                // so "12" gives 12, and non-numeric text makes Convert.ToInt32 throw before the
                // procedure runs.
                HT.Add(clsParameters.iRetentionPeriod, Convert.ToInt32(string.IsNullOrEmpty(ObjPmsProductBatch.RetentionPeriod) ? "0" : ObjPmsProductBatch.RetentionPeriod));
                HT.Add(clsParameters.iRetentionQty, Convert.ToInt32(string.IsNullOrEmpty(ObjPmsProductBatch.RetentionQty) ? "0" : ObjPmsProductBatch.RetentionQty));
                HT.Add(clsParameters.iVerificationQty, Convert.ToInt32(string.IsNullOrEmpty(ObjPmsProductBatch.iVerificationQty) ? "0" : ObjPmsProductBatch.iVerificationQty));
                // These date and flag fields stay as strings, with null normalised to "" so that
                // each parameter is always present.
                HT.Add(clsParameters.dRetentionDate, string.IsNullOrEmpty(ObjPmsProductBatch.RetentionDate) ? "" : ObjPmsProductBatch.RetentionDate);
                HT.Add(clsParameters.cAssayVerified, string.IsNullOrEmpty(ObjPmsProductBatch.cAssayVerified) ? "" : ObjPmsProductBatch.cAssayVerified);
                HT.Add(clsParameters.cRetQtyConfirmed, string.IsNullOrEmpty(ObjPmsProductBatch.cRetQtyConfirmed) ? "" : ObjPmsProductBatch.cRetQtyConfirmed);
                HT.Add(clsParameters.cSodVapVerification, string.IsNullOrEmpty(ObjPmsProductBatch.cSodVapVerification) ? "" : ObjPmsProductBatch.cSodVapVerification);
                HT.Add(clsParameters.cProductCheck, string.IsNullOrEmpty(ObjPmsProductBatch.cProductCheck) ? "" : ObjPmsProductBatch.cProductCheck);
                HT.Add(clsParameters.cReTestDate, string.IsNullOrEmpty(ObjPmsProductBatch.cReTestDate) ? "" : ObjPmsProductBatch.cReTestDate);
                // Only a null ProductBatchNo means a new record. It sends a batch number of 1 with
                // InsertMode. Any other value, even an empty string, is sent as the key for
                // EditMode.
                if (ObjPmsProductBatch.ProductBatchNo == null)
                {
                    HT.Add(clsParameters.nStudyProductBatchNo, 1);
                    HT.Add(clsParameters.DataopMode, Utilities.DataObjOpenSaveModeEnum.InsertMode);
                }
                else
                {
                    HT.Add(clsParameters.nStudyProductBatchNo, ObjPmsProductBatch.ProductBatchNo);
                    HT.Add(clsParameters.DataopMode, Utilities.DataObjOpenSaveModeEnum.EditMode);
                }
                // Passed as given, without null-to-empty normalisation.
                HT.Add(clsParameters.cSaveContinueFlag, ObjPmsProductBatch.cSaveContinueFlag);
                HT.Add(clsParameters.vMenufacturedFor, string.IsNullOrEmpty(ObjPmsProductBatch.vMenufacturedFor) ? "" : ObjPmsProductBatch.vMenufacturedFor);
                HT.Add(clsParameters.cIsMfgDate, string.IsNullOrEmpty(ObjPmsProductBatch.cIsMfgDate) ? "" : ObjPmsProductBatch.cIsMfgDate);
                // The month-only flag read earlier for expiry rounding is also sent to the
                // procedure.
                HT.Add(clsParameters.cIsExpDate, string.IsNullOrEmpty(ObjPmsProductBatch.cIsExpDate) ? "" : ObjPmsProductBatch.cIsExpDate);
                // Reached only after all parameters were built without a parse error, so a bad
                // date or number means no database call.
                Sql_DsTbl = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_StudyProductBatchMst, HT);
                // Repeats the null test at the mode choice so that the message matches the mode
                // sent.
                if (ObjPmsProductBatch.ProductBatchNo == null)
                {
                    alertmessage = "Product Information saved Successfully.";
                }
                else
                {
                    alertmessage = "Product Information updated Successfully.";

                }

            }



            catch (Exception ex)
            {
                throw ex;
            }
            return alertmessage;
        }

        public DataTable StudyProductBatchDataForTransferRepository(ProductTransferDetail ObjProductTransferDetail)
        {
            try
            {
                DataSet Sql_DsTbl;
                Hashtable HT = new Hashtable();
                // Null or empty workspace and product type are sent as "", so both parameters are
                // always present.
                HT.Add(clsParameters.vWorkSpaceId, string.IsNullOrEmpty(ObjProductTransferDetail.vWorkSpaceId) ? "" : ObjProductTransferDetail.vWorkSpaceId);
                HT.Add(clsParameters.nProductTypeID, string.IsNullOrEmpty(ObjProductTransferDetail.nProductTypeID) ? "" : ObjProductTransferDetail.nProductTypeID);



                Sql_DsTbl = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetStudyProductBatchTranferData, HT);
                return Sql_DsTbl.Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DataTable GetProtocolAndSite(string vStudyCode)
        {
            DataSet Sql_DsTbl = new DataSet();

            try
            {
                Hashtable HT = new Hashtable();
                // A null or empty study code is sent as "", unlike GetProtocolAndSiteByView, which
                // embeds it in SQL text.
                HT.Add(clsParameters.vStudyCode, string.IsNullOrEmpty(vStudyCode) ? "" : vStudyCode);



                Sql_DsTbl = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetProtocolAndSite, HT);
                // Only the first result table is returned; any later tables in the set are
                // dropped.
                return Sql_DsTbl.Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
