/*
 * Runs read-only lookups against the database for kits, labels, stock, randomization, visits and
 * audit trails, and returns the results as DataTable or DataSet objects. Most methods build a
 * fresh Hashtable of named parameters and pass it to objSqlHelper.ExecuteProcudereWithParams; a
 * few build a WHERE text and call GetDataTable or ExecuteDataSet instead. Each call overwrites the
 * shared fields ht, Sql_Ds and Sql_Tbl, so those fields only reflect the most recent call on the
 * instance. Failures are handled in one of two ways: some methods catch everything and return
 * null, while the rest rethrow to the caller.
 */
using DatabaseOperation.DBContracts;
using System;
using System.Collections;
using System.Data;
using System.Security.Cryptography;
using Utility_ELROLIA;

namespace DatabaseOperation_ELROLIA.Contract
{
    public class PmsRecordFetchRepository
    {
        /// <summary>
        /// Single helper created per repository; every query in this class goes through it, either
        /// as a stored procedure with a parameter Hashtable or as a table or view read with a
        /// filter string.
        /// </summary>
        SqlHelper objSqlHelper;
        /// <summary>
        /// Sql_Tbl and Sql_Ds hold the last result produced by any method. The catch-all methods
        /// set them to null on failure, so after a failed call they stay null until the next
        /// successful one.
        /// </summary>
        DataTable Sql_Tbl;
        DataSet Sql_Ds;
        /// <summary>
        /// Shared parameter table. Methods replace it before adding keys, because Hashtable.Add
        /// throws ArgumentException on a key that is already present, so reusing a filled table
        /// would fail on the second call.
        /// </summary>
        Hashtable ht;
        public PmsRecordFetchRepository()
        {
            objSqlHelper = new SqlHelper();
            Sql_Tbl = new DataTable();
            Sql_Ds = new DataSet();
            ht = new Hashtable();
        }

        /// <summary>
        /// Doubles every single quote so the value cannot close the surrounding quoted literal; for
        /// example a'b becomes a''b. Null passes through as null, and string concatenation then
        /// turns it into an empty string inside the WHERE text.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Sends the workspace id to the randomization detail procedure and returns only its first
        /// result set.
        /// </summary>
        public DataTable RandomizationDetailData(BusinessDTO_ELROLIA.GeneralDTO _objGeneralDTO)
        {
            try
            {
                ht = new Hashtable();
                // A null or empty workspace id is sent as an empty string, so the procedure always
                // receives the parameter.
                ht.Add(clsParameters.vWorkSpaceId, string.IsNullOrEmpty(_objGeneralDTO.vWorkSpaceId) ? "" : _objGeneralDTO.vWorkSpaceId);
                // Indexing Tables[0] throws when the procedure returns no result set; the catch
                // below turns that case into a null return.
                Sql_Tbl = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetRandomizationDetailData, ht).Tables[0];

                return Sql_Tbl;
            }
            catch
            {

                // Any failure, whether from the database, a missing table or a null DTO, produces
                // null, so callers must check for null and cannot tell the causes apart.
                Sql_Tbl = null;
                return null;
            }
        }

        public DataSet AllParentProject(BusinessDTO_ELROLIA.GeneralDTO objGeneralDTO)
        {
           // The parameter table is created outside the try here, but the null handling is the
           // same as in the other catch-all methods.
           ht = new Hashtable();
            try
            {
                // Only the parent/child indicator is sent; the whole DataSet is returned so the
                // caller receives every result set from the procedure.
                ht.Add(clsParameters.cParentChildIndi, string.IsNullOrEmpty(objGeneralDTO.cParentChildIndi) ? "" : objGeneralDTO.cParentChildIndi);                
                Sql_Ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetParentProjectList, ht);
                return Sql_Ds;
            }
            catch
            {
                Sql_Ds = null;
                return null;
            }
        }

        public DataSet Get_BlankTableStructure(BusinessDTO_ELROLIA.ExecuteDataTable objExecuteDataTable)
        {
            try
            {
                ht = new Hashtable();
                // The table name comes from Table_Name_1 and is sent as a procedure parameter
                // rather than built into SQL text; empty or null is sent as "".
                ht.Add(clsParameters.vTableName, string.IsNullOrEmpty(objExecuteDataTable.Table_Name_1) ? "" : objExecuteDataTable.Table_Name_1);

                Sql_Ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetTableStructure, ht);

                return Sql_Ds;
            }
            catch
            {
                Sql_Ds = null;
                return null;
            }
        }

        public DataTable GetKitDispensingDtlVisitWise(string vProjectNo)
        {
            try
            {
                ht = new Hashtable();
                ht.Add(clsParameters.vWorkSpaceId, vProjectNo);
                Sql_Ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetStudyProductKitDispensingDtlVisitWise, ht);
                // When the procedure returns no result set, an empty DataTable is returned instead
                // of null, so callers can read Rows.Count without a null check.
                if (Sql_Ds.Tables.Count == 0)
                {
                    Sql_Tbl = new DataTable();
                }
                else
                {
                    Sql_Tbl = Sql_Ds.Tables[0];
                }
                return Sql_Tbl;
            }
            catch (Exception Ex)
            {
                // Exceptions are passed back to the caller, unlike the methods that swallow them
                // and return null.
                throw Ex;
            }
        }

        public DataTable GetStudyProductViewUserTypeCode(string vtablename)
        {
            try
            {
                ht = new Hashtable();
                // The table name is passed unchanged, with no empty-string substitution, so a null
                // value reaches the helper as null.
                ht.Add(clsParameters.vMasterTableName, vtablename);
                Sql_Ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetStudyProductViewUserTypeCode, ht);
                if (Sql_Ds.Tables.Count == 0)
                {
                    Sql_Tbl = new DataTable();
                }
                else
                {
                    Sql_Tbl = Sql_Ds.Tables[0];
                }
                return Sql_Tbl;
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        public DataTable PrincipalInvestigatorWorkSpaceMst(BusinessDTO_ELROLIA.GeneralDTO objGeneralDTO)
        {
            try
            {
                string sqlTbl = clsTableName.WorkSpaceMst;
                // The filter keeps rows whose vPIName is non-null and not 0 for one workspace.
                // With a null workspace id the clause ends in vWorkSpaceID = '' because the
                // escaped null is concatenated as empty.
                string Where = "(vPIName is Not NULL and vPIName <> 0) and vWorkSpaceID = '" + EscapeSqlLiteral(objGeneralDTO.vWorkSpaceId) + "'";
                DataTable SqlDT = objSqlHelper.GetDataTable(sqlTbl, Where, Utilities.DataRetrievalModeEnum.RetrieveRecordsWhileApplyingFilters);
                return SqlDT;
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        public DataTable PrincipalInvestigator()
        {
            try
            {
                string sqlTbl = clsTableName.USERMST;
                // A fixed filter with no caller input: users whose status indicator is not 'D' and
                // whose type code equals the literal shown.
                string Where = "cStatusIndi <> 'D' and vUserTypeCode = '0024'";
                DataTable SqlDT = objSqlHelper.GetDataTable(sqlTbl, Where, Utilities.DataRetrievalModeEnum.RetrieveRecordsWhileApplyingFilters);
                return SqlDT;
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        /// <summary>
        /// Six plan values are passed as they are, with no empty-string defaults, and the full
        /// DataSet is returned; any failure yields null.
        /// </summary>
        public DataSet Proc_GetGenrateIPLabelMatrix(BusinessDTO_ELROLIA.IMPDispensePlanDTO objIMPDispensePlanDTO)
        {

            try
            {
                ht = new Hashtable();
                ht.Add(clsParameters.vWorkSpaceId, objIMPDispensePlanDTO.vWorkSpaceID);
                ht.Add(clsParameters.iPeriod, objIMPDispensePlanDTO.iPeriod);
                ht.Add(clsParameters.vRandomizationFromCode, objIMPDispensePlanDTO.vRandomizationFromCode);
                ht.Add(clsParameters.vRandomizationToCode, objIMPDispensePlanDTO.vRandomizationToCode);
                ht.Add(clsParameters.iDose, objIMPDispensePlanDTO.iDose);
                ht.Add(clsParameters.cDoseFlag, objIMPDispensePlanDTO.cDoseFlag);
                Sql_Ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetGenrateIPLabelMatrix, ht);
                return Sql_Ds;
            }
            catch
            {

                Sql_Ds = null;
                return null;
            }
        }

        /// <summary>
        /// Sends the workspace, product type and transfer indicator, and returns the whole DataSet
        /// or null on failure.
        /// </summary>
        public DataSet Proc_GetQuantityForGenerateIPLabel(BusinessDTO_ELROLIA.IMPDispensePlanDTO objIMPDispensePlanDTO)
        {
            try
            {
                ht = new Hashtable();
                ht.Add(clsParameters.vWorkSpaceId, objIMPDispensePlanDTO.vWorkSpaceID);
                ht.Add(clsParameters.nProductTypeID, objIMPDispensePlanDTO.nProductTypeID);
                ht.Add(clsParameters.cTransferIndi, objIMPDispensePlanDTO.cTransferIndi);
                Sql_Ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetQuantityForGenerateIPLabel, ht);
                return Sql_Ds;
            }
            catch
            {

                Sql_Ds = null;
                return null;
            }

        }

        public DataTable Proc_GetAvailableKitNo(BusinessDTO_ELROLIA.AvailableKitDTO _objAvailableKitDTO)
        {
            try
            {
                ht = new Hashtable();
                ht.Add(clsParameters.vWorkSpaceId, string.IsNullOrEmpty(_objAvailableKitDTO.vWorkSpaceID) ? "" : _objAvailableKitDTO.vWorkSpaceID);
                // The product type id is sent as a string here, unlike Proc_GetSiteWiseQtyForKit,
                // which converts it to int.
                ht.Add(clsParameters.nProductTypeID, string.IsNullOrEmpty(_objAvailableKitDTO.nProductTypeID) ? "" : _objAvailableKitDTO.nProductTypeID);
                ht.Add(clsParameters.vDocTypeCode, string.IsNullOrEmpty(_objAvailableKitDTO.vDocTypeCode) ? "" : _objAvailableKitDTO.vDocTypeCode);
                // The kit type arrives as a string and is converted to int, with empty mapped to
                // "0". For example "3" becomes 3 and "" becomes 0, while a non-numeric value such
                // as "x" throws FormatException, which the catch turns into a null return.
                ht.Add(clsParameters.nKitTypeNo, Convert.ToInt32(string.IsNullOrEmpty(_objAvailableKitDTO.nKitTypeNo) ? "0" : _objAvailableKitDTO.nKitTypeNo));
                Sql_Tbl = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetAvailableKitNo, ht).Tables[0];
                return Sql_Tbl;
            }
            catch
            {

                Sql_Tbl = null;
                return null;
            }

        }

        public DataSet Proc_GetKitCreationHOandSiteWiseStock(BusinessDTO_ELROLIA.GeneralDTO _objGeneralDTO)
        {
            try
            {
                ht = new Hashtable();
                ht.Add(clsParameters.vWorkSpaceId, string.IsNullOrEmpty(_objGeneralDTO.vWorkSpaceId) ? "" : _objGeneralDTO.vWorkSpaceId);
                Sql_Ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetKitCreationHOandSiteWiseStock, ht);
                // The first table is renamed so callers can find it by the name StockAtHO. With no
                // result sets this line throws and the method returns null.
                Sql_Ds.Tables[0].TableName = "StockAtHO";
                return Sql_Ds;
            }
            catch
            {
                Sql_Ds = null;
                return null;
            }
        }

        public DataSet Proc_GetProjectType(BusinessDTO_ELROLIA.ProjectNameDTO _objProjectNameDTO)
        {
            try
            {
                ht = new Hashtable();
                ht.Add(clsParameters.vWorkSpaceId, string.IsNullOrEmpty(_objProjectNameDTO.vWorkSpaceID) ? "" : _objProjectNameDTO.vWorkSpaceID);
                Sql_Ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetProjectType, ht);
                // Renames the first result table to PROJECTTYPEDATA for lookup by name; an empty
                // DataSet leads to a null return through the catch.
                Sql_Ds.Tables[0].TableName = "PROJECTTYPEDATA";
                return Sql_Ds;
            }
            catch
            {
                Sql_Ds = null;
                return null;
            }
        }

        public DataSet Proc_GetSiteWiseQtyForKit(BusinessDTO_ELROLIA.StudyProductKitCreationDTO _objStudyProductKitCreationDTO)
        {
            try
            {
                ht = new Hashtable();
                ht.Add(clsParameters.vWorkSpaceId, string.IsNullOrEmpty(_objStudyProductKitCreationDTO.vWorkSpaceID) ? "" : _objStudyProductKitCreationDTO.vWorkSpaceID);
                ht.Add(clsParameters.iDoseQty, _objStudyProductKitCreationDTO.iDoseQty);
                ht.Add(clsParameters.nKitTypeNo, _objStudyProductKitCreationDTO.nKitTypeNo);
                ht.Add(clsParameters.cTransferIndi, _objStudyProductKitCreationDTO.cTransferIndi);
                // The product type id is converted to int, with empty becoming 0, while iDoseQty,
                // nKitTypeNo and cTransferIndi are passed unchanged.
                ht.Add(clsParameters.nProductTypeID, Convert.ToInt32(string.IsNullOrEmpty(_objStudyProductKitCreationDTO.nProductTypeID) ? "0" : _objStudyProductKitCreationDTO.nProductTypeID));
                Sql_Ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetSiteWiseQtyForKit, ht);
                // The first table is renamed to StockAtSite; the other tables in the DataSet keep
                // their default names.
                Sql_Ds.Tables[0].TableName = "StockAtSite";
                return Sql_Ds;
            }
            catch
            {
                Sql_Ds = null;
                return null;
            }
        }

        public DataSet Proc_GetTreatmentTypeMappingAuditTrail(BusinessDTO_ELROLIA.TreatmentTypeMappingDTO _objTreatmentTYpeMapping)
        {
            try
            {
                ht = new Hashtable();
                ht.Add(clsParameters.vWorkSpaceId, string.IsNullOrEmpty(_objTreatmentTYpeMapping.vWorkSpaceID) ? "" : _objTreatmentTYpeMapping.vWorkSpaceID);
                // Returns every result set of the treatment-type mapping audit procedure for one
                // workspace.
                Sql_Ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetTreatmentTypeMappingAuditTrail, ht);

                return Sql_Ds;
            }
            catch
            {
                Sql_Ds = null;
                return null;
            }
        }


        public DataTable Proc_GetDoubleBlindedCOUNT(BusinessDTO_ELROLIA.IMPDispensePlanDTO _objIMPDispensePlanDTO)
        {
            try
            {
                ht = new Hashtable();
                ht.Add(clsParameters.vWorkSpaceId, _objIMPDispensePlanDTO.vWorkSpaceID);
                // vRandomizationCode from the DTO is sent under the vRandomizationcode parameter
                // key.
                ht.Add(clsParameters.vRandomizationcode, _objIMPDispensePlanDTO.vRandomizationCode);

                Sql_Ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetDoubleBlindedCOUNT, ht);
                if (Sql_Ds.Tables.Count == 0)
                {
                    Sql_Tbl = new DataTable();
                }
                else
                {
                    Sql_Tbl = Sql_Ds.Tables[0];
                }
                return Sql_Tbl;
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        public DataTable Proc_GetDataForLabelPrint(BusinessDTO_ELROLIA.DTOLabelPrint _objDTOLabelPrint)
        {
            try
            {
                ht = new Hashtable();
                ht.Add(clsParameters.vWorkSpaceId, _objDTOLabelPrint.vWorkSpaceID);
                // Workspace and randomization number select the rows for label printing; only the
                // first result set is returned, or an empty table when there is none.
                ht.Add(clsParameters.vRandomizationNo, _objDTOLabelPrint.vRandomizationNo);
                Sql_Ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetDataForLabelPrint, ht);
                if (Sql_Ds.Tables.Count == 0)
                {
                    Sql_Tbl = new DataTable();
                }
                else
                {
                    Sql_Tbl = Sql_Ds.Tables[0];
                }
                return Sql_Tbl;
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        public DataTable View_ProjectManager()
        {
            try
            {
                ht = new Hashtable();
                // Reads the view directly rather than through a procedure, passing an empty
                // filter, a retrieval mode converted to int, a sort clause and a column list as
                // literal strings.
                Sql_Ds = objSqlHelper.ExecuteDataSet(clsViewName.View_ProjectManager, "", Convert.ToInt32(Utilities.DataRetrievalModeEnum.ds_normal_table), " order by ProjectManager", "iUserId,ProjectManagerWithProfile");

                if (Sql_Ds.Tables.Count == 0)
                {
                    Sql_Tbl = new DataTable();
                }
                else
                {
                    Sql_Tbl = Sql_Ds.Tables[0];
                }
              
                return Sql_Tbl;
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }



        public DataTable Proc_GetProductTypeforKitCreationOther(string vWorkSpaceID)
        {
            try
            {
                // Uses a local parameter table, so the shared ht field keeps whatever the previous
                // call left in it.
                Hashtable Htparam = new Hashtable();
                Htparam.Add(clsParameters.vWorkSpaceId, vWorkSpaceID);

                Sql_Ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetProductTypeforKitCreationOther, Htparam);

                if (Sql_Ds.Tables.Count == 0)
                {
                    Sql_Tbl = new DataTable();
                }
                else
                {
                    Sql_Tbl = Sql_Ds.Tables[0];
                }
                return Sql_Tbl;
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        public DataSet Proc_GetKitTypeWithouMapping(BusinessDTO_ELROLIA.KiTypeDTO _objKitTypeDTO)
        {
            try
            {
                ht = new Hashtable();
                // Workspace, treatment type and kit type description are passed without
                // empty-string substitution; failures return null.
                ht.Add(clsParameters.vWorkSpaceId, _objKitTypeDTO.vWorkSpaceId);
                ht.Add(clsParameters.vTreatmentType, _objKitTypeDTO.vTreatmentType);
                ht.Add(clsParameters.vKitTypeDesc, _objKitTypeDTO.vKitTypeDesc);
             
                Sql_Ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetKitTypeWithouMapping, ht);
                return Sql_Ds;
            }
            catch
            {

                Sql_Ds = null;
                return null;
            }


        }

        public DataSet GetVisitMappingProjectWise(string vWorkSpaceiD)
        {
            try
            {
                ht = new Hashtable();
                ht.Add(clsParameters.vWorkSpaceId, vWorkSpaceiD);

                // Returns the complete DataSet from the visit mapping procedure for the workspace.
                Sql_Ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetStudyProductVisitMapping, ht);

                return Sql_Ds;
            }
            catch
            {

                Sql_Ds = null;
                return null;
            }
        }

        public DataTable GetKitTypeNumber(string vWorkSpaceID)
        {
            try
            {
                // This local string shadows the Sql_Tbl field, so the field is not changed by this
                // method.
                string Sql_Tbl = clsTableName.StudyProductBatchStockMst;
                // Filters batch stock by the escaped workspace id plus three fixed literal
                // conditions: transfer indicator, non-zero salable closing quantity and document
                // type code.
                string Where = "vWorkSpaceID = '" + EscapeSqlLiteral(vWorkSpaceID) + "' and cTransferIndi = 'K' and iSalableClStockQty <> '0' and vDocTypeCode = 'ZMIA'";
                DataTable SqlDT = objSqlHelper.GetDataTable(Sql_Tbl, Where, Utilities.DataRetrievalModeEnum.RetrieveRecordsWhileApplyingFilters);
                return SqlDT;
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        public DataTable Proc_StudyProductLabelStockHoAndSite(BusinessDTO_ELROLIA.DTOStudyProductLabel _objDTOStudyProductLabel)
        {
            try
            {
                ht = new Hashtable();
                ht.Add(clsParameters.vWorkSpaceId, _objDTOStudyProductLabel.vWorkSpaceID);
                // Uses only the workspace id; an empty table is returned when the procedure
                // produces no result set.
                Sql_Ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_StudyProductLabelStockHoAndSite, ht);
                if (Sql_Ds.Tables.Count == 0)
                {
                    Sql_Tbl = new DataTable();
                }
                else
                {
                    Sql_Tbl = Sql_Ds.Tables[0];
                }
                return Sql_Tbl;
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        public DataTable Proc_GetAvailableProductLabelNo(BusinessDTO_ELROLIA.PmsStudyProductReceiptDTO _objPmsStudyProductReceiptDTO)
        {
            try
            {
                ht = new Hashtable();
                ht.Add(clsParameters.vWorkSpaceId, _objPmsStudyProductReceiptDTO.vWorkSpaceId);
                ht.Add(clsParameters.nProductTypeID, _objPmsStudyProductReceiptDTO.nProductTypeID);
                // Only the document type code gets the empty-string default; the workspace and
                // product type are passed as they are.
                ht.Add(clsParameters.vDocTypeCode, string.IsNullOrEmpty(_objPmsStudyProductReceiptDTO.vDocTypeCode) ? "" : _objPmsStudyProductReceiptDTO.vDocTypeCode);
                Sql_Ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetAvailableProductLabelNo, ht);
                if (Sql_Ds.Tables.Count == 0)
                {
                    Sql_Tbl = new DataTable();
                }
                else
                {
                    Sql_Tbl = Sql_Ds.Tables[0];
                }
                return Sql_Tbl;
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        public DataTable Proc_GetStudyProductDesignMst(BusinessDTO_ELROLIA.StudyProductDesignDTO _objStudyProductDesignDTO)
        {
            try
            {
                ht = new Hashtable();
                ht.Add(clsParameters.vWorkSpaceId, _objStudyProductDesignDTO.vWorkSpaceID);
                // Returns the first result set of the design master procedure for the workspace,
                // or an empty table.
                Sql_Ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetStudyProductDesignMst, ht);
                if (Sql_Ds.Tables.Count == 0)
                {
                    Sql_Tbl = new DataTable();
                }
                else
                {
                    Sql_Tbl = Sql_Ds.Tables[0];
                }
                return Sql_Tbl;
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        public DataTable Proc_GetProductLabelStock(BusinessDTO_ELROLIA.StudyProductKitCreationDTO _objStudyProductKitCreationDTO)
        {
            try
            {
                ht = new Hashtable();
                ht.Add(clsParameters.vWorkSpaceId, _objStudyProductKitCreationDTO.vWorkSpaceID);
                ht.Add(clsParameters.vRandomizationNo, _objStudyProductKitCreationDTO.vRandomizationNo);
                // Randomization number and visit narrow the label stock lookup within the
                // workspace.
                ht.Add(Utility_ELROLIA.clsParameters.vVisit, _objStudyProductKitCreationDTO.vVisit);
                Sql_Ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetProductLabelStock, ht);
                if (Sql_Ds.Tables.Count == 0)
                {
                    Sql_Tbl = new DataTable();
                }
                else
                {
                    Sql_Tbl = Sql_Ds.Tables[0];
                }
                return Sql_Tbl;
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }


        public DataTable Proc_GetCodeUnblindData(BusinessDTO_ELROLIA.StudyProductKitCreationDTO _objStudyProductKitCreationDTO)
        {
            try
            {
                ht = new Hashtable();
                ht.Add(clsParameters.vWorkSpaceId, _objStudyProductKitCreationDTO.vWorkSpaceID);
                ht.Add(clsParameters.vKitNo, _objStudyProductKitCreationDTO.vKitNo);
                ht.Add(clsParameters.cDispenseType, _objStudyProductKitCreationDTO.cDispenseType);
                // Kit number and dispense type together with the workspace select the unblinding
                // data.
                Sql_Ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetCodeUnblindData, ht);
                if (Sql_Ds.Tables.Count == 0)
                {
                    Sql_Tbl = new DataTable();
                }
                else
                {
                    Sql_Tbl = Sql_Ds.Tables[0];
                }
                return Sql_Tbl;
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

       


        /// <summary>
        /// Returns the available quantity as a string: the eighth column of the first row when rows
        /// exist, "0" when none do. For example, an empty first table yields "0".
        /// </summary>
        public string CheckAvailableStock( BusinessDTO_ELROLIA.PmsStudyProductReceiptDTO objProductreceipt)
        {

            string strAvailableQty = "";
            Hashtable Htparam;
            DataSet Dset = new DataSet();
            try
            {

                Htparam = new Hashtable();

                Htparam.Add(clsParameters.vWorkSpaceId, (objProductreceipt.vWorkSpaceId));
                Htparam.Add(clsParameters.nProductNo, (objProductreceipt.nProductNo));
                Htparam.Add(clsParameters.nStudyProductBatchNo, (objProductreceipt.nStudyProductBatchNo));
                Htparam.Add(clsParameters.nStorageLocationNo, (objProductreceipt.nStorageLocationNo));

                Dset = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_CheckAvailableStock, Htparam);
                // With no result sets, Tables[0] throws and the exception is passed back to the
                // caller rather than returning "0".
                if (Dset.Tables[0].Rows.Count > 0)
                {
                    // The value is read by position (index 7) rather than by column name, so it
                    // depends on the column order the procedure returns.
                    strAvailableQty = Dset.Tables[0].Rows[0].ItemArray[7].ToString();
                }
                else
                {
                    strAvailableQty = "0";
                }

            }
            catch (Exception Ex)
            {
                throw Ex;
            }

            return strAvailableQty;

        }

        public bool CheckOldPassword(string userid, string usertypecode, string newPassword)
        {
            // Looks up the user row by id and type code using escaped literals; the method has no
            // try block, so any helper exception reaches the caller directly.
            string sqlTbl = clsTableName.USERMST;
            string Where = "iUserId = '" + EscapeSqlLiteral(userid) + "' and vUserTypeCode = '" + EscapeSqlLiteral(usertypecode) + "'";
            DataTable dt = objSqlHelper.GetDataTable(sqlTbl, Where, Utilities.DataRetrievalModeEnum.RetrieveRecordsWhileApplyingFilters);

            // Encrypts the supplied text and compares it as a string with the stored vLoginPass of
            // the first matching row. When no row matches, Rows[0] throws IndexOutOfRangeException
            // instead of returning false.
            if (Utilities.EncryptPassword(newPassword).ToString() == dt.Rows[0]["vLoginPass"].ToString()) return true;
            else return false;
        }

        public DataTable Proc_GetNextVisitName(BusinessDTO_ELROLIA.PMSRandomizationDTO ObjPMSRandomizationDTO)
        {
            try
            {
                ht = new Hashtable();
                ht.Add(clsParameters.vWorkSpaceId, ObjPMSRandomizationDTO.vWorkSpaceId);
                ht.Add(clsParameters.vSubjectID, ObjPMSRandomizationDTO.vSubjectID);
                // The DTO's vRandomizationNo is sent under the vRandomizationcode parameter key.
                ht.Add(clsParameters.vRandomizationcode, ObjPMSRandomizationDTO.vRandomizationNo);
                ht.Add(clsParameters.cIsAllowNextVisit, ObjPMSRandomizationDTO.cIsAllowNextVisit);
                
                
                Sql_Ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetNextVisitName, ht);


                if (Sql_Ds.Tables.Count == 0)
                {
                    Sql_Tbl = new DataTable();
                }
                else
                {
                    Sql_Tbl = Sql_Ds.Tables[0];
                }
                return Sql_Tbl;
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        public DataTable GetScreeningAuditTrail(BusinessDTO_ELROLIA.AuditTrailScreeningDTO ObjAuditTrailDTO)
        {
            try
            {
                ht = new Hashtable();
                ht.Add(clsParameters.vSubjectID, String.IsNullOrEmpty(ObjAuditTrailDTO.vSubjectID) ? "" : ObjAuditTrailDTO.vSubjectID);
                Sql_Ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetSubjectMasterHistory, ht);
                // The history procedure is keyed only on subject id, with null sent as ""; a
                // missing result set throws and is passed to the caller.
                return Sql_Ds.Tables[0];
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        public DataTable Proc_GetPreviousVisitData(BusinessDTO_ELROLIA.PMSRandomizationDTO ObjPMSRandomizationDTO)
        {
            try
            {
                ht = new Hashtable();
                ht.Add(clsParameters.vWorkSpaceId, ObjPMSRandomizationDTO.vWorkSpaceId);
                ht.Add(clsParameters.vSubjectID, ObjPMSRandomizationDTO.vSubjectID);

                Sql_Ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetPreviousVisitData, ht);


                // Returns Tables[0] directly without the empty-table guard, so a procedure that
                // returns no result set causes an exception for the caller.
                return Sql_Ds.Tables[0];
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        public string Proc_CancelPatientVisit(BusinessDTO_ELROLIA.PMSRandomizationDTO objpms)
        {
            // This local ht hides the shared field, so a cancellation leaves the field's
            // parameters untouched.
            Hashtable ht;
            string RequestNo = "";
            try
            {
                ht = new Hashtable();
                // Parameter names here are string literals rather than clsParameters constants,
                // and every value is converted to a string before sending.
                ht.Add("vWorkspaceId", Convert.ToString(objpms.vWorkSpaceId));
                ht.Add("vSubjectId", Convert.ToString(objpms.vSubjectID));
                ht.Add("vRemark", Convert.ToString(objpms.vRemark));
            
                ht.Add("iModifyBy", Convert.ToString(objpms.iModifyBy));
                ht.Add("vVisit", Convert.ToString(objpms.vVisit));
                
                Sql_Ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_CancelPatientVisit, ht);
                // The first column of the first row is returned as the result; a DBNull cell
                // becomes an empty string through Convert.ToString, while an empty result throws
                // to the caller.
                RequestNo = Convert.ToString(Sql_Ds.Tables[0].Rows[0][0]);
                return RequestNo;
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
          
        }

        public DataTable Proc_AuditTrailOfSubject(BusinessDTO_ELROLIA.PMSRandomizationDTO ObjAuditTrailDTO) 
        {
            try
            {
                ht = new Hashtable();
                ht.Add(clsParameters.vWorkSpaceId, string.IsNullOrEmpty(ObjAuditTrailDTO.vWorkSpaceId) ? "" : ObjAuditTrailDTO.vWorkSpaceId);
                ht.Add(clsParameters.vSubjectID, string.IsNullOrEmpty(ObjAuditTrailDTO.vSubjectID) ? "" : ObjAuditTrailDTO.vSubjectID);
                ht.Add(clsParameters.vVisit, string.IsNullOrEmpty(ObjAuditTrailDTO.vVisit) ? "" : ObjAuditTrailDTO.vVisit);
                // When the string form of DATAMODE is null or empty, 0 is sent instead; otherwise
                // DATAMODE is sent unchanged.
                ht.Add(clsParameters.DataopMode, String.IsNullOrEmpty(Convert.ToString(ObjAuditTrailDTO.DATAMODE)) ? 0 : ObjAuditTrailDTO.DATAMODE);
                Sql_Ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_AuditTrailOfSubject, ht);
                
                // Only the first result set is returned; the other three text parameters default
                // to "" when empty.
                return Sql_Ds.Tables[0];
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
    }
}
