/*
 * Reads lookup, audit and stock data for the caller's DTOs through one SqlHelper and returns
 * DataTables, DataSets or summed quantities as strings. Most methods copy DTO fields into a
 * Hashtable keyed by clsParameters names, turning null or empty strings into defaults. They then
 * run a stored procedure named in clsprocedurename and return its first result table. Others build
 * a WHERE clause for GetDataTable against a clsTableName table or view, or a full SQL string for
 * ExecuteQuery_DataSet. Every DTO string placed in a WHERE clause passes through EscapeSqlLiteral,
 * while integer ids go straight into query text. Many calls replace the Sql_DsTbl and ht fields,
 * so those fields only ever reflect the latest such call; some methods use same-named locals
 * instead and leave the fields untouched.
 */
using System;
using System.Data;
using Utility_ELROLIA;
using DatabaseOperation.DBContracts;
using BusinessDTO_ELROLIA;
namespace DatabaseOperation_ELROLIA.Contract
{
    public class PmsGeneralRepository
    {
        /// <summary>
        /// Holds the DataSet from the latest call that assigns this field; each such call replaces
        /// it rather than adding to it.
        /// </summary>
        DataSet Sql_DsTbl;
        /// <summary>
        /// Created once with the repository and used by all the query methods for every database
        /// round trip.
        /// </summary>
        SqlHelper objSqlHelper = new SqlHelper();
        /// <summary>
        /// Parameter map shared by methods that assign this field; each of them puts a new
        /// Hashtable here before adding keys, so Add never meets a key left from an earlier call
        /// and cannot throw for a duplicate on that account.
        /// </summary>
        System.Collections.Hashtable ht;
        public PmsGeneralRepository()
        {
            Sql_DsTbl = new DataSet();
            ht = new System.Collections.Hashtable();
        }

        /// <summary>
        /// Doubles every single quote so the value stays one literal inside '...' in a WHERE
        /// clause; for example O'Neil becomes O''Neil, giving vKitNo = 'O''Neil'. Null becomes "",
        /// so the clause compares against '' instead of failing on a null reference.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Sends seven DTO fields to Proc_GetAuditTrail and returns only the first result table; if
        /// the DataSet has no tables, Tables[0] throws. iUserId stays a string here, unlike
        /// GetDispatchDetails, which converts it to int.
        /// </summary>
        public System.Data.DataTable GetAuditTrail(AuditTrailDTO ObjAuditTrailDTO)
        {
            try
            {
                Sql_DsTbl = new DataSet();
                // A new DataSet and Hashtable per call keep the keys and results of an earlier
                // call out of this one.
                ht = new System.Collections.Hashtable();

                // Null or empty values become "" so that every parameter key is present, even when
                // the DTO leaves a field unset.
                ht.Add(clsParameters.vTableName, string.IsNullOrEmpty(ObjAuditTrailDTO.vTableName) ? "" : ObjAuditTrailDTO.vTableName);
                ht.Add(clsParameters.vIdName, string.IsNullOrEmpty(ObjAuditTrailDTO.vIdName) ? "" : ObjAuditTrailDTO.vIdName);
                ht.Add(clsParameters.vIdValue, string.IsNullOrEmpty(ObjAuditTrailDTO.vIdValue) ? "" : ObjAuditTrailDTO.vIdValue);
                ht.Add(clsParameters.vFieldName, string.IsNullOrEmpty(ObjAuditTrailDTO.vFieldName) ? "" : ObjAuditTrailDTO.vFieldName);
                ht.Add(clsParameters.iUserId, string.IsNullOrEmpty(ObjAuditTrailDTO.iUserId) ? "" : ObjAuditTrailDTO.iUserId);
                ht.Add(clsParameters.vMasterFieldName, string.IsNullOrEmpty(ObjAuditTrailDTO.vMasterFieldName) ? "" : ObjAuditTrailDTO.vMasterFieldName);
                ht.Add(clsParameters.vMasterTableName, string.IsNullOrEmpty(ObjAuditTrailDTO.vMasterTableName) ? "" : ObjAuditTrailDTO.vMasterTableName);

                Sql_DsTbl = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetAuditTrail, ht);
                return Sql_DsTbl.Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Follows the same flow as GetAuditTrail but sends eight keys to
        /// Proc_GetAuditTrail_UserMaster. It adds the vAuditFieldName/vAuditFieldValue pair,
        /// vJoinvMasterFieldName and cCommaSeprate, and does not send vIdName, vIdValue or iUserId.
        /// </summary>
        public System.Data.DataTable GetAuditTrail_UserMaster(AuditTrailDTO ObjAuditTrailDTO)
        {
            try
            {
                Sql_DsTbl = new DataSet();
                ht = new System.Collections.Hashtable();

                ht.Add(clsParameters.vTableName, string.IsNullOrEmpty(ObjAuditTrailDTO.vTableName) ? "" : ObjAuditTrailDTO.vTableName);
                ht.Add(clsParameters.vFieldName, string.IsNullOrEmpty(ObjAuditTrailDTO.vFieldName) ? "" : ObjAuditTrailDTO.vFieldName);

                ht.Add(clsParameters.vAuditFieldName, string.IsNullOrEmpty(ObjAuditTrailDTO.vAuditFieldName) ? "" : ObjAuditTrailDTO.vAuditFieldName);
                ht.Add(clsParameters.vAuditFieldValue, string.IsNullOrEmpty(ObjAuditTrailDTO.vAuditFieldValue) ? "" : ObjAuditTrailDTO.vAuditFieldValue);

                ht.Add(clsParameters.vJoinvMasterFieldName, string.IsNullOrEmpty(ObjAuditTrailDTO.vJoinvMasterFieldName) ? "" : ObjAuditTrailDTO.vJoinvMasterFieldName);
                ht.Add(clsParameters.cCommaSeprate, string.IsNullOrEmpty(ObjAuditTrailDTO.cCommaSeprate) ? "" : ObjAuditTrailDTO.cCommaSeprate);
                ht.Add(clsParameters.vMasterFieldName, string.IsNullOrEmpty(ObjAuditTrailDTO.vMasterFieldName) ? "" : ObjAuditTrailDTO.vMasterFieldName);
                ht.Add(clsParameters.vMasterTableName, string.IsNullOrEmpty(ObjAuditTrailDTO.vMasterTableName) ? "" : ObjAuditTrailDTO.vMasterTableName);

                Sql_DsTbl = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetAuditTrail_UserMaster, ht);
                return Sql_DsTbl.Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Reads the reason table through GetDataTable in text mode, keeping rows whose cStatusIndi
        /// is not 'D' and whose operation and location codes match exactly.
        /// </summary>
        public System.Data.DataTable ReasonDescMaster(PmsReasonMstDTO objPmsReasonMstDTO)
        {
            try
            {
                string tablename = clsTableName.ReasonMst;
                // Example: vOperationCode "OP1" with a null vLocationCode yields cStatusIndi <>
                // 'D' and vOperationCode='OP1' AND  vLocationCode = ''. That filter matches only
                // rows whose location is the empty string.
                string whereClause = "cStatusIndi <> 'D' and vOperationCode='" + EscapeSqlLiteral(string.IsNullOrEmpty(objPmsReasonMstDTO.vOperationCode) ? "" : objPmsReasonMstDTO.vOperationCode) + "' AND  vLocationCode = '" + EscapeSqlLiteral(string.IsNullOrEmpty(objPmsReasonMstDTO.vLocationCode) ? "" : objPmsReasonMstDTO.vLocationCode) + "'";
                System.Data.DataTable dt = objSqlHelper.GetDataTable(tablename, whereClause, Utility_ELROLIA.Utilities.DataRetrievalModeEnum.Text);
                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Works like ReasonDescMaster but against the storage-area table. nStorageTypeId is a
        /// string on the DTO and goes into the clause quoted, e.g. nStorageTypeId = '4'.
        /// </summary>
        public System.Data.DataTable GetStorageAreaDataMaster(PmsStorageAreaDTO objPmsStorageAreaDTO)
        {
            try
            {
                string tablename = clsTableName.StorageAreaMst;
                string whereClause = "cStatusIndi <> 'D' and nStorageTypeId = '" + EscapeSqlLiteral(string.IsNullOrEmpty(objPmsStorageAreaDTO.nStorageTypeId) ? "" : objPmsStorageAreaDTO.nStorageTypeId) + "' AND vLocationCode ='" + EscapeSqlLiteral(string.IsNullOrEmpty(objPmsStorageAreaDTO.vLocationCode) ? "" : objPmsStorageAreaDTO.vLocationCode) + "' ";
                System.Data.DataTable dt = objSqlHelper.GetDataTable(tablename, whereClause, Utility_ELROLIA.Utilities.DataRetrievalModeEnum.Text);
                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Sends only vWorkSpaceId to GetParentStudyCode. Sql_DsTbl is not reset first, but the
        /// procedure's result replaces it anyway.
        /// </summary>
        public System.Data.DataTable GetSiteParentIdRepoMaster(ProjectDetailDTO ObjProjectDetailDTO)
        {
            try
            {
                ht = new System.Collections.Hashtable();
                ht.Add(clsParameters.vWorkSpaceId, string.IsNullOrEmpty(ObjProjectDetailDTO.vWorkSpaceId) ? "" : ObjProjectDetailDTO.vWorkSpaceId);
                Sql_DsTbl = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.GetParentStudyCode, ht);

                return Sql_DsTbl.Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Runs Proc_GetDispenceDtl and sums one integer column over all returned rows, returning
        /// the total as a string. vRefModule picks the column, and outside "QM", vDocTypeCode picks
        /// it instead.
        /// </summary>
        public string GetQtyDetailRepocitory(PmsStudyProductReceiptDTO ObjStudyProduct)
        {
            long iActualStockQty = 0;
            try
            {
                // The procedure receives product and batch numbers wrapped in commas; for example
                // 12 becomes ",12," and a null number becomes ",,". vWorkSpaceId and vRefModule
                // pass through unchanged, null included.
                string cStringTemp1 = "," + ObjStudyProduct.vProductNo + ",";
                string cStringTemp2 = "," + ObjStudyProduct.nStudyProductBatchNo + ",";

                ht = new System.Collections.Hashtable();
                ht.Add(clsParameters.vWorkSpaceId, ObjStudyProduct.vWorkSpaceId);
                ht.Add(clsParameters.nProductNo, cStringTemp1);
                ht.Add(clsParameters.nStudyProductBatchNo, cStringTemp2);
                ht.Add(clsParameters.vRefModule, ObjStudyProduct.vRefModule);
                ht.Add(clsParameters.cUnUsedStatus, string.IsNullOrEmpty(ObjStudyProduct.cUnUsedStatus) ? "" : ObjStudyProduct.cUnUsedStatus);
                Sql_DsTbl = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetDispenceDtl, ht);

                // "QM" always sums ActualStockQty, whatever vDocTypeCode is. The comparison is
                // ordinal and case-sensitive, so "qm" takes the else branch.
                if (ObjStudyProduct.vRefModule == "QM")
                {
                    if (Sql_DsTbl.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < Sql_DsTbl.Tables[0].Rows.Count; i++)
                        {
                            // Convert.ToInt64 throws InvalidCastException on a DBNull cell, so one
                            // null ActualStockQty aborts the whole sum. Rows holding 5 and 7
                            // return "12".
                            iActualStockQty += Convert.ToInt64(Sql_DsTbl.Tables[0].Rows[i]["ActualStockQty"]);
                        }
                    }
                }
                else
                {
                    if (Sql_DsTbl.Tables[0].Rows.Count > 0)
                    {
                        // ZARC, ZRE2 and ZDES sum ActualStockReturnArchive, ZSTN sums
                        // iSalableClStockQty, ZUNI sums UnUsedQty, and any other code, null
                        // included, falls to the final branch.
                        if (ObjStudyProduct.vDocTypeCode == "ZARC" || ObjStudyProduct.vDocTypeCode == "ZRE2" || ObjStudyProduct.vDocTypeCode == "ZDES")
                        {
                            for (int i = 0; i < Sql_DsTbl.Tables[0].Rows.Count; i++)
                            {
                                iActualStockQty += Convert.ToInt64(Sql_DsTbl.Tables[0].Rows[i]["ActualStockReturnArchive"]);
                            }
                        }
                        else if (ObjStudyProduct.vDocTypeCode == "ZSTN")
                        {
                            for (int i = 0; i < Sql_DsTbl.Tables[0].Rows.Count; i++)
                            {
                                iActualStockQty += Convert.ToInt64(Sql_DsTbl.Tables[0].Rows[i]["iSalableClStockQty"]);
                            }
                        }
                        else if (ObjStudyProduct.vDocTypeCode == "ZUNI")
                        {
                            for (int i = 0; i < Sql_DsTbl.Tables[0].Rows.Count; i++)
                            {
                                iActualStockQty += Convert.ToInt64(Sql_DsTbl.Tables[0].Rows[i]["UnUsedQty"]);
                            }
                        }
                        else
                        {
                            // This default sums the same iSalableClStockQty column as the ZSTN
                            // branch, so only the three return codes and ZUNI change which column
                            // is read.
                            for (int i = 0; i < Sql_DsTbl.Tables[0].Rows.Count; i++)
                            {
                                iActualStockQty += Convert.ToInt64(Sql_DsTbl.Tables[0].Rows[i]["iSalableClStockQty"]);
                            }
                        }
                    }
                }


            }


            catch (Exception ex)
            {
                throw ex;
            }

            // With zero rows, neither loop runs and the method returns "0". The long accumulator
            // holds sums beyond the int range.
            return iActualStockQty.ToString();
        }

        /// <summary>
        /// Matches GetQtyDetailRepocitory step for step, with the same parameters and column
        /// choices. It calls Proc_GetDispenceDtlForProductTransfer instead of Proc_GetDispenceDtl.
        /// </summary>
        public string GetQtyDetailRepocitoryForProductTransfer(PmsStudyProductReceiptDTO ObjStudyProduct)
        {
            long iActualStockQty = 0;
            try
            {
                string cStringTemp1 = "," + ObjStudyProduct.vProductNo + ",";
                string cStringTemp2 = "," + ObjStudyProduct.nStudyProductBatchNo + ",";

                ht = new System.Collections.Hashtable();
                ht.Add(clsParameters.vWorkSpaceId, ObjStudyProduct.vWorkSpaceId);
                ht.Add(clsParameters.nProductNo, cStringTemp1);
                ht.Add(clsParameters.nStudyProductBatchNo, cStringTemp2);
                ht.Add(clsParameters.vRefModule, ObjStudyProduct.vRefModule);
                ht.Add(clsParameters.cUnUsedStatus, string.IsNullOrEmpty(ObjStudyProduct.cUnUsedStatus) ? "" : ObjStudyProduct.cUnUsedStatus);
                Sql_DsTbl = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetDispenceDtlForProductTransfer, ht);

                if (ObjStudyProduct.vRefModule == "QM")
                {
                    if (Sql_DsTbl.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < Sql_DsTbl.Tables[0].Rows.Count; i++)
                        {
                            iActualStockQty += Convert.ToInt64(Sql_DsTbl.Tables[0].Rows[i]["ActualStockQty"]);
                        }
                    }
                }
                else
                {
                    if (Sql_DsTbl.Tables[0].Rows.Count > 0)
                    {
                        if (ObjStudyProduct.vDocTypeCode == "ZARC" || ObjStudyProduct.vDocTypeCode == "ZRE2" || ObjStudyProduct.vDocTypeCode == "ZDES")
                        {
                            for (int i = 0; i < Sql_DsTbl.Tables[0].Rows.Count; i++)
                            {
                                iActualStockQty += Convert.ToInt64(Sql_DsTbl.Tables[0].Rows[i]["ActualStockReturnArchive"]);
                            }
                        }
                        else if (ObjStudyProduct.vDocTypeCode == "ZSTN")
                        {
                            for (int i = 0; i < Sql_DsTbl.Tables[0].Rows.Count; i++)
                            {
                                iActualStockQty += Convert.ToInt64(Sql_DsTbl.Tables[0].Rows[i]["iSalableClStockQty"]);
                            }
                        }
                        else if (ObjStudyProduct.vDocTypeCode == "ZUNI")
                        {
                            for (int i = 0; i < Sql_DsTbl.Tables[0].Rows.Count; i++)
                            {
                                iActualStockQty += Convert.ToInt64(Sql_DsTbl.Tables[0].Rows[i]["UnUsedQty"]);
                            }
                        }
                        else
                        {
                            for (int i = 0; i < Sql_DsTbl.Tables[0].Rows.Count; i++)
                            {
                                iActualStockQty += Convert.ToInt64(Sql_DsTbl.Tables[0].Rows[i]["iSalableClStockQty"]);
                            }
                        }
                    }
                }


            }


            catch (Exception ex)
            {
                throw ex;
            }

            return iActualStockQty.ToString();
        }


        /// <summary>
        /// The DTO's vWorkSpaceId is sent under the vToWorkSpaceId key together with vDocTypeCode;
        /// empty values go as "".
        /// </summary>
        public System.Data.DataTable GetRefDocumentNo(ProjectDetailDTO ObjProjectDetailDTO)
        {
            try
            {
                ht = new System.Collections.Hashtable();
                ht.Add(clsParameters.vToWorkSpaceId, string.IsNullOrEmpty(ObjProjectDetailDTO.vWorkSpaceId) ? "" : ObjProjectDetailDTO.vWorkSpaceId);
                ht.Add(clsParameters.vDocTypeCode, string.IsNullOrEmpty(ObjProjectDetailDTO.vDocTypeCode) ? "" : ObjProjectDetailDTO.vDocTypeCode);
                Sql_DsTbl = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetRefDocumentNo, ht);
                return Sql_DsTbl.Tables[0];

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Sends destination workspace, document number, user and transfer flag to
        /// Proc_GetDispatchDetails and returns its first table.
        /// </summary>
        public System.Data.DataTable GetDispatchDetails(PmsStudyProductReceiptDTO objPmsStudyProductReceiptDTO)
        {
            try
            {
                ht = new System.Collections.Hashtable();
                ht.Add(clsParameters.vToWorkSpaceId, string.IsNullOrEmpty(objPmsStudyProductReceiptDTO.vToWorkSpaceId) ? "" : objPmsStudyProductReceiptDTO.vToWorkSpaceId);
                ht.Add(clsParameters.vDocumentNo, string.IsNullOrEmpty(objPmsStudyProductReceiptDTO.vDocumentNo) ? "" : objPmsStudyProductReceiptDTO.vDocumentNo);
                // An empty iUserID becomes "0" and then 0. A non-numeric or out-of-range value
                // makes Convert.ToInt32 throw before the procedure runs.
                ht.Add(clsParameters.iUserId, Convert.ToInt32(string.IsNullOrEmpty(objPmsStudyProductReceiptDTO.iUserID) ? "0" : objPmsStudyProductReceiptDTO.iUserID));
                ht.Add(clsParameters.cTransferIndi, string.IsNullOrEmpty(objPmsStudyProductReceiptDTO.cTransferIndi) ? "" : objPmsStudyProductReceiptDTO.cTransferIndi);
                Sql_DsTbl = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetDispatchDetails, ht);
                return Sql_DsTbl.Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns every transporter row whose cStatusIndi is not 'D'. The filter is fixed, so no
        /// caller input reaches the clause.
        /// </summary>
        public System.Data.DataTable GetTransportModeRepo()
        {
            try
            {
                string tablename = clsTableName.Online_TransporterMst;
                string whereClause = "cStatusIndi <> 'D'";
                System.Data.DataTable dt = objSqlHelper.GetDataTable(tablename, whereClause, Utility_ELROLIA.Utilities.DataRetrievalModeEnum.Text);
                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Calls Proc_GetProductNameTypeWise with the workspace, product type and transfer flag.
        /// </summary>
        public System.Data.DataTable ProductNameRepository(ProductBatchDTO ProductBatchDTO)
        {
            try
            {
                ht = new System.Collections.Hashtable();
                ht.Add(clsParameters.vWorkSpaceId, string.IsNullOrEmpty(ProductBatchDTO.vWorkSpaceID) ? "" : ProductBatchDTO.vWorkSpaceID);
                // An empty product type defaults to the string "0", not an int; it reaches the
                // helper as text.
                ht.Add(clsParameters.nProductTypeID, string.IsNullOrEmpty(ProductBatchDTO.nProductTypeID) ? "0" : ProductBatchDTO.nProductTypeID);
                ht.Add(clsParameters.cTransferIndi, string.IsNullOrEmpty(ProductBatchDTO.cTransferIndi) ? "" : ProductBatchDTO.cTransferIndi);
                Sql_DsTbl = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetProductNameTypeWise, ht);
                return Sql_DsTbl.Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Searches the project-number view for study codes containing vWorkSpaceID anywhere in the
        /// value.
        /// </summary>
        public System.Data.DataTable ProjectNumberRepository(ProjectNameDTO _ProjectNameDTO)
        {
            try
            {
                string ViewName = clsViewName.View_GetProjectNumber;
                // Example: "AB" gives vStudyCode  Like '%AB%'. Only quotes are escaped, so a % or
                // _ in the input still acts as a LIKE wildcard, and null gives '%%', which matches
                // any non-null code.
                string whereClause = "vStudyCode  Like '%" + EscapeSqlLiteral(_ProjectNameDTO.vWorkSpaceID) + "%'";
                System.Data.DataTable dt = objSqlHelper.GetDataTable(ViewName, whereClause, Utility_ELROLIA.Utilities.DataRetrievalModeEnum.Text);
                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Passes both arguments to Proc_ScopeWiseProject unchanged, null included. There is no try
        /// block, so helper errors reach the caller directly.
        /// </summary>
        public System.Data.DataTable GetScopeWiseProject(string iUserId, string vStudyCode)
        {
            // These locals shadow the fields, so the repository's Sql_DsTbl and ht keep whatever
            // an earlier call left.
            System.Data.DataSet Sql_DsTbl = null;
            System.Collections.Hashtable ht = new System.Collections.Hashtable();
            ht.Add(clsParameters.vStudyCode, vStudyCode);
            ht.Add(clsParameters.iUserId, iUserId);
            Sql_DsTbl = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_ScopeWiseProject, ht);
            return Sql_DsTbl.Tables[0];
        }

        /// <summary>
        /// Same as GetScopeWiseProject except for the procedure, Proc_ScopeWiseProject_ForStudy; it
        /// likewise leaves the fields untouched.
        /// </summary>
        public System.Data.DataTable GetScopeWiseProjectForStudy(string iUserId, string vStudyCode)
        {
            System.Data.DataSet Sql_DsTbl = null;
            System.Collections.Hashtable ht = new System.Collections.Hashtable();
            ht.Add(clsParameters.vStudyCode, vStudyCode);
            ht.Add(clsParameters.iUserId, iUserId);
            Sql_DsTbl = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_ScopeWiseProject_ForStudy, ht);
            return Sql_DsTbl.Tables[0];
        }

        /// <summary>
        /// Returns every formulation row whose cStatusIndi is not 'D', using a fixed clause.
        /// </summary>
        public System.Data.DataTable GetProductFormRepository()
        {
            try
            {
                string tablename = clsTableName.FormulationMst;
                string whereClause = "cStatusIndi <> 'D'";
                System.Data.DataTable dt = objSqlHelper.GetDataTable(tablename, whereClause, Utility_ELROLIA.Utilities.DataRetrievalModeEnum.Text);
                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns the batch or lot rows for one product in a workspace. It uses local DataSet and
        /// Hashtable variables, so the fields are unchanged.
        /// </summary>
        public System.Data.DataTable GetBatchLotNoRepo(string id, string vProductNo)
        {
            DataSet Sql_DsTbl = null;
            // Applies the same comma wrapping as the dispensing queries, e.g. 7 becomes ",7,".
            vProductNo = "," + vProductNo + ",";

            System.Collections.Hashtable ht = new System.Collections.Hashtable();
            ht.Add(clsParameters.vWorkSpaceId, id);
            ht.Add(clsParameters.nProductNo, vProductNo);
            Sql_DsTbl = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetBatchLotNo, ht);
            return Sql_DsTbl.Tables[0];
        }

        /// <summary>
        /// Forwards the DTO's table name, where condition, retrieval mode, order-by and column list
        /// to the helper as given. Nothing is escaped here, so the caller supplies finished SQL
        /// fragments.
        /// </summary>
        public System.Data.DataTable ExecuteDataTable(ExecuteDataTable objDTOExecuteDataTable)
        {
            try
            {
                System.Data.DataTable dt = objSqlHelper.ExecuteDataTable(objDTOExecuteDataTable.Table_Name_1, objDTOExecuteDataTable.WhereCondition_1, objDTOExecuteDataTable.DataRetrieval_1, objDTOExecuteDataTable.OrderBy_1, objDTOExecuteDataTable.columnName_1);
                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Asks the database function GetLocationWiseDateTime for the current time adjusted for
        /// location id. It returns a one-column table named Datetime.
        /// </summary>
        public System.Data.DataTable GetDateTimeFormat(int id)
        {
            try
            {
                string query;
                // Because id is an int, only digits and a sign can enter the text; id 3 gives
                // select [dbo].[GetLocationWiseDateTime] (3 ,GETDATE()) as [Datetime].
                query = "select [dbo].[GetLocationWiseDateTime] (" + id + " ,GETDATE()) as [Datetime]";

                Sql_DsTbl = objSqlHelper.ExecuteQuery_DataSet(query);
                return Sql_DsTbl.Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns at most one row, the user's most recently modified SetProjectMst entry whose
        /// cStatusIndi is not 'D'. A user with none gets an empty table.
        /// </summary>
        public System.Data.DataTable GetSetProjectDetails(int id)
        {
            try
            {
                string query;
                // Example: id 15 gives ... where cStatusIndi <>'D' AND iUserId =15 Order by
                // dModifyOn DESC, and top 1 keeps the newest.
                query = "SELECT top 1 * from SetProjectMst where cStatusIndi <>'D' AND iUserId =" + id + " Order by dModifyOn DESC";

                Sql_DsTbl = objSqlHelper.ExecuteQuery_DataSet(query);
                return Sql_DsTbl.Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Sends the set-project fields to the Insert_SetProjectMst procedure and returns its first
        /// table. DataopMode is passed along for the procedure to act on.
        /// </summary>
        public System.Data.DataTable Insert_SetProjectMst(SetProjectDTO objSetProjectDTO)
        {
            try
            {
                Sql_DsTbl = new DataSet();
                ht = new System.Collections.Hashtable();
                // Empty numeric strings default to "0" before Convert.ToInt32, so absent numbers
                // become 0. Non-numeric text throws FormatException and nothing is sent.
                ht.Add(clsParameters.nSetProjectNo, Convert.ToInt32(string.IsNullOrEmpty(objSetProjectDTO.nSetProjectNo) ? "0" : objSetProjectDTO.nSetProjectNo));
                ht.Add(clsParameters.vWorkSpaceId, string.IsNullOrEmpty(objSetProjectDTO.vWorkSpaceId) ? "" : objSetProjectDTO.vWorkSpaceId);
                ht.Add(clsParameters.vProjectNo, string.IsNullOrEmpty(objSetProjectDTO.vProjectNo) ? "" : objSetProjectDTO.vProjectNo);
                ht.Add(clsParameters.iUserId, Convert.ToInt32(string.IsNullOrEmpty(objSetProjectDTO.iUserId) ? "0" : objSetProjectDTO.iUserId));
                // The same iUserId value fills both iUserId and iModifyBy.
                ht.Add(clsParameters.iModifyBy, Convert.ToInt32(string.IsNullOrEmpty(objSetProjectDTO.iUserId) ? "0" : objSetProjectDTO.iUserId));
                ht.Add(clsParameters.DataopMode, Convert.ToInt32(string.IsNullOrEmpty(objSetProjectDTO.DATAOPMODE) ? "0" : objSetProjectDTO.DATAOPMODE));
                Sql_DsTbl = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_SetProjectMst, ht);
                return Sql_DsTbl.Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }


        }

        /// <summary>
        /// The Hashtable is local, but the result still overwrites the Sql_DsTbl field.
        /// </summary>
        public System.Data.DataTable GetProductTypeRepo(string vWorkSpaceID)
        {
            try
            {
                System.Collections.Hashtable ht = new System.Collections.Hashtable();
                ht.Add(clsParameters.vWorkSpaceId, vWorkSpaceID);
                Sql_DsTbl = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetProductType, ht);
                return Sql_DsTbl.Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Same as GetProductTypeRepo but calls Proc_GetProductType_New.
        /// </summary>
        public System.Data.DataTable GetProductTypeRepo_New(string vWorkSpaceID)
        {
            try
            {
                System.Collections.Hashtable ht = new System.Collections.Hashtable();
                ht.Add(clsParameters.vWorkSpaceId, vWorkSpaceID);
                Sql_DsTbl = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetProductType_New, ht);
                return Sql_DsTbl.Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Sends the product, batch, retention and verification quantities and the workspace to
        /// Proc_GetQuantityCheckForRetentionVerification, and returns its first table.
        /// </summary>
        public System.Data.DataTable GetQtyDetailVerificationReposiroty(ProductVerificationQty ProductVerificationQty)
        {
            System.Collections.Hashtable ht = new System.Collections.Hashtable();
            try
            {

                ht.Add(clsParameters.nProductNo, string.IsNullOrEmpty(ProductVerificationQty.nProductNo) ? "" : ProductVerificationQty.nProductNo);
                ht.Add(clsParameters.nStudyProductBatchNo, string.IsNullOrEmpty(ProductVerificationQty.nStudyProductBatchNo) ? "" : ProductVerificationQty.nStudyProductBatchNo);
                // Empty quantities become 0. Any text that is not an int makes Convert.ToInt32
                // throw before the procedure runs.
                ht.Add(clsParameters.iRetentionQty, Convert.ToInt32(string.IsNullOrEmpty(ProductVerificationQty.iRetentionQty) ? "0" : ProductVerificationQty.iRetentionQty));
                ht.Add(clsParameters.iVerificationQty, Convert.ToInt32(string.IsNullOrEmpty(ProductVerificationQty.iVerificationQty) ? "0" : ProductVerificationQty.iVerificationQty));
                ht.Add(clsParameters.vWorkSpaceId, string.IsNullOrEmpty(ProductVerificationQty.vWorkSpaceId) ? "" : ProductVerificationQty.vWorkSpaceId);
                Sql_DsTbl = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetQuantityCheckForRetentionVerification, ht);
                return Sql_DsTbl.Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Builds the same parameters as GetQtyDetailRepocitory plus vDocTypeCode, but returns
        /// Proc_GetDispenceDtl's raw first table instead of a summed figure.
        /// </summary>
        public System.Data.DataTable QuantityAllocationRepository(PmsStudyProductReceiptDTO ObjStudyProduct)
        {
            try
            {
                string cStringTemp1 = "," + ObjStudyProduct.vProductNo + ",";
                string cStringTemp2 = "," + ObjStudyProduct.nStudyProductBatchNo + ",";

                ht = new System.Collections.Hashtable();
                ht.Add(clsParameters.vWorkSpaceId, ObjStudyProduct.vWorkSpaceId);
                ht.Add(clsParameters.nProductNo, cStringTemp1);
                ht.Add(clsParameters.nStudyProductBatchNo, cStringTemp2);
                ht.Add(clsParameters.vRefModule, ObjStudyProduct.vRefModule);
                ht.Add(clsParameters.cUnUsedStatus, string.IsNullOrEmpty(ObjStudyProduct.cUnUsedStatus) ? "" : ObjStudyProduct.cUnUsedStatus);
                ht.Add(clsParameters.vDocTypeCode, string.IsNullOrEmpty(ObjStudyProduct.vDocTypeCode) ? "" : ObjStudyProduct.vDocTypeCode);
                // A local DataSet is used here, so this call leaves the Sql_DsTbl field as it was.
                DataSet Sql_DsTbl1 = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetDispenceDtl, ht);
                return Sql_DsTbl1.Tables[0];
            }


            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Calls Proc_GetDispenceDtl with the dispensing parameters and returns the ArchiveQty
        /// value as a string.
        /// </summary>
        public string ArchiveQuantityRepository(PmsStudyProductReceiptDTO ObjStudyProduct)
        {
            long iIssuedQty = 0;
            try
            {
                string cStringTemp1 = "," + ObjStudyProduct.vProductNo + ",";
                string cStringTemp2 = "," + ObjStudyProduct.nStudyProductBatchNo + ",";

                ht = new System.Collections.Hashtable();
                ht.Add(clsParameters.vWorkSpaceId, ObjStudyProduct.vWorkSpaceId);
                ht.Add(clsParameters.nProductNo, cStringTemp1);
                ht.Add(clsParameters.nStudyProductBatchNo, cStringTemp2);
                ht.Add(clsParameters.vRefModule, ObjStudyProduct.vRefModule);
                ht.Add(clsParameters.cUnUsedStatus, string.IsNullOrEmpty(ObjStudyProduct.cUnUsedStatus) ? "" : ObjStudyProduct.cUnUsedStatus);
                Sql_DsTbl = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetDispenceDtl, ht);

                if (Sql_DsTbl.Tables[0].Rows.Count > 0)
                {
                    // Only the first row is read; other rows are ignored rather than summed. With
                    // no rows the result is "0", and a DBNull in that cell throws.
                    iIssuedQty = Convert.ToInt64(Sql_DsTbl.Tables[0].Rows[0]["ArchiveQty"]);
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return iIssuedQty.ToString();
        }

        /// <summary>
        /// Does the same forwarding as ExecuteDataTable but returns the helper's whole DataSet, so
        /// callers can reach more than one table.
        /// </summary>
        public DataSet ExecuteDataSet(ExecuteDataTable objExecuteDataTable)
        {
            try
            {
                DataSet ds = objSqlHelper.ExecuteDataSet(objExecuteDataTable.Table_Name_1, objExecuteDataTable.WhereCondition_1, objExecuteDataTable.DataRetrieval_1, objExecuteDataTable.OrderBy_1, objExecuteDataTable.columnName_1);
                return ds;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Looks up dispensing rows that match workspace, visit, randomization number, subject and
        /// kit number exactly.
        /// </summary>
        public DataTable DispensedKitNoVisitWise(StudyProductKitCreationDTO ObjStudyProductKitCreationDTO)
        {
            try
            {
                string tablename = clsTableName.StudyProductKitDispensingDtl;
                // Each value is escaped, and a null one becomes ''; for example a null vKitNo
                // makes the clause end in vKitNo = ''.
                string whereClause = "vWorkSpaceID = '" + EscapeSqlLiteral(ObjStudyProductKitCreationDTO.vWorkSpaceID) + "' and vVisit = '" + EscapeSqlLiteral(ObjStudyProductKitCreationDTO.vVisit) + "' and vRandomizationNo = '" + EscapeSqlLiteral(ObjStudyProductKitCreationDTO.vRandomizationNo) + "' and vSubjectID = '" + EscapeSqlLiteral(ObjStudyProductKitCreationDTO.vSubjectID) + "' and vKitNo = '" + EscapeSqlLiteral(ObjStudyProductKitCreationDTO.vKitNo) + "'";
                System.Data.DataTable dt = objSqlHelper.GetDataTable(tablename, whereClause, Utility_ELROLIA.Utilities.DataRetrievalModeEnum.Text);
                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Sends workspace and product type unchanged to Proc_GetTransferQtyForReceipt.
        /// </summary>
        public System.Data.DataTable Proc_GetTransferQtyForReceipt(PmsStudyProductReceiptDTO _PmsStudyProductReceiptDTO)
        {
            System.Data.DataTable dt = null;
            try
            {
                ht = new System.Collections.Hashtable();
                ht.Add(clsParameters.vWorkSpaceId, _PmsStudyProductReceiptDTO.vWorkSpaceId);
                ht.Add(clsParameters.nProductTypeID, _PmsStudyProductReceiptDTO.nProductTypeID);
                DataSet Sql_DsTbl1 = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetTransferQtyForReceipt, ht);

                // When the first table has no rows, dt stays null, so callers get null instead of
                // an empty table and must check for it.
                if (Sql_DsTbl1.Tables[0].Rows.Count > 0)
                {
                    dt = Sql_DsTbl1.Tables[0];
                }
                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Returns the first table from GetEmailForTransaction for a workspace and operation. The
        /// workspace goes under the clsParameters.vWorkspaceId key, with a lowercase s, and not
        /// vWorkSpaceId.
        /// </summary>
        public System.Data.DataTable GetEmailForTransaction(string vWorkspaceId, string vOperation)
        {
            try
            {
                System.Collections.Hashtable ht = new System.Collections.Hashtable();
                ht.Add(clsParameters.vWorkspaceId, vWorkspaceId);
                ht.Add(clsParameters.vOperation, vOperation);
                Sql_DsTbl = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.GetEmailForTransaction, ht);
                return Sql_DsTbl.Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Sends the two user ids from the DTO unchanged to Proc_CheckSameUserTransaction and
        /// returns its first table.
        /// </summary>
        public System.Data.DataTable CheckSameUserTransaction(SameUserTransaction ObjSameUserTransaction)
        {
            try
            {
                System.Collections.Hashtable ht = new System.Collections.Hashtable();
                ht.Add(clsParameters.iUserId, ObjSameUserTransaction.iUserId);
                ht.Add(clsParameters.iUserIdTransaction, ObjSameUserTransaction.iUserIdTransaction);
                Sql_DsTbl = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_CheckSameUserTransaction, ht);
                return Sql_DsTbl.Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
