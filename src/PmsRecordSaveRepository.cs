/*
 * Saves study product, kit, dosing, randomization and subject data by copying DTO fields into a
 * Hashtable of named parameters and passing it to a stored procedure through one shared SqlHelper.
 * Most methods loop over a list, reset the parameter table for each item and call the procedure
 * once per item, returning the DataSet of the last call. Null or empty strings are replaced by
 * fixed defaults before the call, and numeric text goes through Convert.ToInt32. Two methods open
 * the helper's connection and run their calls inside one transaction: they commit at the end and
 * roll back when anything throws. The ht and sql_DS fields are reused by every method, so after a
 * call they hold that call's parameters and result.
 */
using DatabaseOperation.DBContracts;
using DatabaseOperation_ELROLIA.Contract;
using BusinessDTO_ELROLIA;
using System;
using System.Data;
using System.Collections.Generic;
using Utility_ELROLIA;
using System.Collections;

namespace DatabaseOperation_ELROLIA.Contract
{
    /// <summary>
    /// Repository whose methods each map one kind of DTO onto one stored procedure. All calls go
    /// through the same SqlHelper instance, so the transaction opened by one method runs on that
    /// shared helper.
    /// </summary>
    public class PmsRecordSaveRepository
    {
        /// <summary>
        /// Shared by every method. The transactional methods call Open_Connection and
        /// Begin_Transaction on it before their procedure calls, and Commit_Transaction or
        /// RollBack_Transaction after them.
        /// </summary>
        SqlHelper objSqlHelper;
        DataTable Sql_Tbl;
        /// <summary>
        /// Holds the DataSet from the latest procedure call made by any method. Looping methods
        /// return this field, so with an empty input list they return whatever it already held: the
        /// empty DataSet from the constructor, or the result of an earlier call on this instance.
        /// </summary>
        DataSet sql_DS;

        /// <summary>
        /// Parameter table passed to ExecuteProcudereWithParams, keyed by clsParameters constants.
        /// Every method assigns a new Hashtable before adding entries, so parameters from an
        /// earlier call or loop pass never carry over, and Add cannot fail on a key left from
        /// before.
        /// </summary>
        Hashtable ht = new Hashtable();


        /// <summary>
        /// Creates the helper and empty result holders up front. Because of this, a method that
        /// returns sql_DS without making any call returns an empty DataSet rather than null.
        /// </summary>
        public PmsRecordSaveRepository()
        {
            objSqlHelper = new SqlHelper();
            Sql_Tbl = new DataTable();
            sql_DS = new DataSet();
        }


          /// <summary>
          /// Bulk-inserts the first table of the given DataSet through SaveInDb, not through the
          /// Hashtable route used elsewhere in the class. Every failure is reported as false and
          /// nothing is thrown: a null DataSet, SaveInDb returning false, or any exception. A
          /// DataSet with no tables makes Tables[0] throw, and the catch turns that into false as
          /// well.
          /// </summary>
          public bool Save_RandomizationDetail(DataSet Ds_RandomizationDetail)
        {           
           // Passed by reference to SaveInDb and never read again in this method.
           ArrayList alParamName=new ArrayList();

            try
            {
                if (Ds_RandomizationDetail == null)
                {
                    return false;
                }


                // The call inserts rows only, because it passes the InsertableOnly mode. It passes
                // an empty string and false as the remaining arguments and works on Tables[0]
                // alone, so any further tables in the DataSet are ignored.
                if (!objSqlHelper.SaveInDb(clsprocedurename.Insert_RandomizationDetail, Ds_RandomizationDetail.Tables[0], Utility_ELROLIA.Utilities.DataObjOpenSaveModeEnum.InsertableOnly, "", ref alParamName, false))
                {
                    return false;
                }               

                return true;
            }
            catch (Exception)
            {
                return false;
            }


        }


          /// <summary>
          /// Passes a table name, an update text and a where text to a single procedure and returns
          /// its DataSet, also storing it in sql_DS. A null or empty value in any of the three is
          /// sent as an empty string. There is no try block, so an exception from the helper
          /// reaches the caller, and a null objExecuteDataTable throws NullReferenceException on
          /// the first Add.
          /// </summary>
          public DataSet Update_ParticularColumnsInTable(ExecuteDataTable objExecuteDataTable)
          {
              ht = new Hashtable();
              ht.Add(clsParameters.vTableName, (string.IsNullOrEmpty(objExecuteDataTable.Table_Name_1) ? "" : objExecuteDataTable.Table_Name_1));
              ht.Add(clsParameters.vUpdateColumnNameWithValue, (string.IsNullOrEmpty(objExecuteDataTable.vUpdateColumnNameWithValue) ? "" : objExecuteDataTable.vUpdateColumnNameWithValue));             
              ht.Add(clsParameters.vWhereCondition, (string.IsNullOrEmpty(objExecuteDataTable.WhereCondition_1) ? "" : objExecuteDataTable.WhereCondition_1));

              return sql_DS = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Update_ParticularColumns, ht);
          }

        /// <summary>
        /// Saves each kit type with one procedure call and, on success, returns the same list it
        /// was given; the procedure results are not copied back into the DTOs. Any exception,
        /// including a FormatException from a non-numeric number field or a null list, is swallowed
        /// and reported as null. Callers must therefore check for null, and items before the
        /// failing one have already been written.
        /// </summary>
        public List<KiTypeDTO> Save_KitType(List<KiTypeDTO> objKiTypeDTO)
        {
            try
            {
                for (int i = 0; i < objKiTypeDTO.Count; i++)
                {
                    ht = new Hashtable();
                    // Numeric fields arrive as strings. Empty text is replaced by "0" before
                    // conversion, so "" becomes 0, "12" becomes 12, and "12a" throws
                    // FormatException, which the catch below turns into a null return.
                    ht.Add(clsParameters.nKitTypeNo, Convert.ToInt32(string.IsNullOrEmpty(objKiTypeDTO[i].nKitTypeNo) ? "0" : objKiTypeDTO[i].nKitTypeNo));
                    ht.Add(clsParameters.vWorkSpaceId, (string.IsNullOrEmpty(objKiTypeDTO[i].vWorkSpaceId) ? "" : objKiTypeDTO[i].vWorkSpaceId));
                    ht.Add(clsParameters.nProductTypeID, Convert.ToInt32(string.IsNullOrEmpty(objKiTypeDTO[i].nProductTypeNo) ? "0" : objKiTypeDTO[i].nProductTypeNo));
                    ht.Add(clsParameters.iDoseQty, Convert.ToInt32(string.IsNullOrEmpty(objKiTypeDTO[i].iDoseQty) ? "0" : objKiTypeDTO[i].iDoseQty));
                    ht.Add(clsParameters.vKitTypeDesc, (string.IsNullOrEmpty(objKiTypeDTO[i].vKitTypeDesc) ? "" : objKiTypeDTO[i].vKitTypeDesc));
                    ht.Add(clsParameters.vApplicableVisit, (string.IsNullOrEmpty(objKiTypeDTO[i].vApplicableVisit) ? "" : objKiTypeDTO[i].vApplicableVisit));
                    ht.Add(clsParameters.vRemark, (string.IsNullOrEmpty(objKiTypeDTO[i].vRemark) ? "" : objKiTypeDTO[i].vRemark));
                    ht.Add(clsParameters.iModifyBy, Convert.ToInt32(string.IsNullOrEmpty(objKiTypeDTO[i].iModifyBy) ? "0" : objKiTypeDTO[i].iModifyBy));
                    ht.Add(clsParameters.cStatusIndi, (string.IsNullOrEmpty(objKiTypeDTO[i].cStatusIndi) ? "" : objKiTypeDTO[i].cStatusIndi));
                    // The operation mode defaults to 1 when it is missing. For example, an empty
                    // DATAOPMODE becomes "1" and then the integer 1.
                    ht.Add(clsParameters.DataopMode, Convert.ToInt32(string.IsNullOrEmpty(objKiTypeDTO[i].DATAOPMODE) ? "1" : objKiTypeDTO[i].DATAOPMODE));
                    // Unlike the other text fields here, an empty treatment type is sent as the
                    // string "0" rather than "", and it stays a string with no conversion.
                    ht.Add(clsParameters.vTreatmentType, (string.IsNullOrEmpty(objKiTypeDTO[i].vTreatmentType) ? "0" : objKiTypeDTO[i].vTreatmentType));
                
                    sql_DS = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_StudyProductKitTypeMst, ht);
                }
                return objKiTypeDTO;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Calls the design procedure once per DTO and returns the DataSet of the last call.
        /// Exceptions are rethrown to the caller. Because there is no transaction, the items saved
        /// before a failure stay saved.
        /// </summary>
        public DataSet Save_StudyProductDesign(List<StudyProductDesignDTO> StudyProductDesignDTO)
        {
            try
            {
                for (int i = 0; i < StudyProductDesignDTO.Count; i++)
                {
                    ht = new Hashtable();
                    ht.Add(clsParameters.nStudyProductDesignMstNo, Convert.ToInt32(string.IsNullOrEmpty(StudyProductDesignDTO[i].nStudyProductDesignMstNo) ? "0" : StudyProductDesignDTO[i].nStudyProductDesignMstNo));
                    ht.Add(clsParameters.vWorkSpaceId, (string.IsNullOrEmpty(StudyProductDesignDTO[i].vWorkSpaceID) ? "" : StudyProductDesignDTO[i].vWorkSpaceID));
                    ht.Add(clsParameters.vRandomizationRatio, (string.IsNullOrEmpty(StudyProductDesignDTO[i].vRandomizationRatio) ? "" : StudyProductDesignDTO[i].vRandomizationRatio));
                    ht.Add(clsParameters.cApplyBalanceOn, (string.IsNullOrEmpty(StudyProductDesignDTO[i].cApplyBalanceOn) ? "" : StudyProductDesignDTO[i].cApplyBalanceOn));
                    ht.Add(clsParameters.vProjectTypeCode, (string.IsNullOrEmpty(StudyProductDesignDTO[i].vProjectTypeCode) ? "" : StudyProductDesignDTO[i].vProjectTypeCode));
                    ht.Add(clsParameters.vSubmission, (string.IsNullOrEmpty(StudyProductDesignDTO[i].vSubmission) ? "" : StudyProductDesignDTO[i].vSubmission));
                    ht.Add(clsParameters.vDrugCode, (string.IsNullOrEmpty(StudyProductDesignDTO[i].vDrugCode) ? "" : StudyProductDesignDTO[i].vDrugCode));
                    // Expiry days arrive as text. Empty text becomes 0 and "30" becomes 30, while
                    // a value outside the Int32 range throws OverflowException and stops the loop.
                    ht.Add(clsParameters.iExpiryDays, Convert.ToInt32(string.IsNullOrEmpty(StudyProductDesignDTO[i].iExpiryDays) ? "0" : StudyProductDesignDTO[i].iExpiryDays));
                    ht.Add(clsParameters.vRemarks, (string.IsNullOrEmpty(StudyProductDesignDTO[i].vRemarks) ? "" : StudyProductDesignDTO[i].vRemarks));
                    ht.Add(clsParameters.iModifyBy, Convert.ToInt32(string.IsNullOrEmpty(StudyProductDesignDTO[i].iModifyBy) ? "0" : StudyProductDesignDTO[i].iModifyBy));
                    // Text fields in this map default to "" and numeric fields to 0, except the
                    // operation mode, which defaults to 1.
                    ht.Add(clsParameters.DataopMode, Convert.ToInt32(string.IsNullOrEmpty(StudyProductDesignDTO[i].DATAOPMODE) ? "1" : StudyProductDesignDTO[i].DATAOPMODE));
                    ht.Add(clsParameters.cDoseType, (string.IsNullOrEmpty(StudyProductDesignDTO[i].cDoseType) ? "" : StudyProductDesignDTO[i].cDoseType));
                    ht.Add(clsParameters.iProjectManagerID, Convert.ToInt32(string.IsNullOrEmpty(StudyProductDesignDTO[i].iProjectManagerID) ? "0" : StudyProductDesignDTO[i].iProjectManagerID));
                    ht.Add(clsParameters.vInstruction, (string.IsNullOrEmpty(StudyProductDesignDTO[i].vInstruction) ? "" : StudyProductDesignDTO[i].vInstruction));
                    ht.Add(clsParameters.vRouteAdmin, (string.IsNullOrEmpty(StudyProductDesignDTO[i].vRouteAdmin) ? "" : StudyProductDesignDTO[i].vRouteAdmin));
                    ht.Add(clsParameters.cRandomizationType, (string.IsNullOrEmpty(StudyProductDesignDTO[i].cRandomizationType) ? "" : StudyProductDesignDTO[i].cRandomizationType));
                    ht.Add(clsParameters.vFormulationType, (string.IsNullOrEmpty(StudyProductDesignDTO[i].vFormulationType) ? "" : StudyProductDesignDTO[i].vFormulationType));
                                        
                    sql_DS = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_StudyProductDesignMst, ht);
                }
                return sql_DS;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Saves one minimum-inventory row per DTO and returns the DataSet of the last call.
        /// Exceptions are rethrown, and earlier rows stay saved.
        /// </summary>
        public DataSet Save_StudyProductMinInventoryDtl(List<StudyProductMinInventoryDTO> ObjStudyProductMinInventoryDTO)
        {
            try
            {
                for (int i = 0; i < ObjStudyProductMinInventoryDTO.Count; i++)
                {
                    ht = new Hashtable();
                    // The detail number, kit type number, quantity and modifier are passed as they
                    // are, with no empty-string substitution or Convert call. Their handling
                    // therefore depends on the DTO's property types and on the procedure.
                    ht.Add(clsParameters.nStudyProductMinInventoryDtlNo, ObjStudyProductMinInventoryDTO[i].nStudyProductMinInventoryDtlNo);
                    ht.Add(clsParameters.vWorkSpaceId, (string.IsNullOrEmpty(ObjStudyProductMinInventoryDTO[i].vWorkSpaceID) ? "" : ObjStudyProductMinInventoryDTO[i].vWorkSpaceID));
                    ht.Add(clsParameters.vCWorkSpaceID, (string.IsNullOrEmpty(ObjStudyProductMinInventoryDTO[i].vCWorkSpaceID) ? "" : ObjStudyProductMinInventoryDTO[i].vCWorkSpaceID));
                    ht.Add(clsParameters.nKitTypeNo, ObjStudyProductMinInventoryDTO[i].nKitTypeNo);
                    ht.Add(clsParameters.iQty, ObjStudyProductMinInventoryDTO[i].iQty);
                    ht.Add(clsParameters.vRemark, (string.IsNullOrEmpty(ObjStudyProductMinInventoryDTO[i].vRemark) ? "" : ObjStudyProductMinInventoryDTO[i].vRemark));
                    // An empty status indicator is sent as "N" here, not as an empty string.
                    ht.Add(clsParameters.cStatusIndi, (string.IsNullOrEmpty(ObjStudyProductMinInventoryDTO[i].cStatusIndi) ? "N" : ObjStudyProductMinInventoryDTO[i].cStatusIndi));
                    ht.Add(clsParameters.iModifyBy, ObjStudyProductMinInventoryDTO[i].iModifyBy);
                    ht.Add(clsParameters.DataopMode, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProductMinInventoryDTO[i].DATAOPMODE) ? "1" : ObjStudyProductMinInventoryDTO[i].DATAOPMODE));

                    sql_DS = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_StudyProductMinInventoryDtl, ht);
                }
                return sql_DS;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Saves a batch of kit rows inside one transaction and returns a transaction number as a
        /// string. The first item's cExtraKit chooses the path. When it is null, a transaction
        /// header is inserted once and every row is stamped with the number the header call
        /// returns, which is also returned. When it is "Y", each row keeps its own nTransactionNo
        /// and "0" is returned. Any other value, such as "N" or "", inserts no header, so every row
        /// gets 0 and "0" is returned. A null list skips all database work and returns "0".
        /// </summary>
        public string Save_StudyProductKitCreationDtl(List<StudyProductKitCreationDTO> objStudyProductKitCreationDTO)
        {
            try
            {
                String extraKit = null;
                string transactionNo = "0";
                if (objStudyProductKitCreationDTO != null)
                {

                   
                    // Read before the connection opens. An empty list makes this index throw
                    // ArgumentOutOfRangeException, and the catch below then calls
                    // RollBack_Transaction and rethrows.
                    extraKit=objStudyProductKitCreationDTO[0].cExtraKit;
                                        
                    // The connection must be opened and the transaction begun before any procedure
                    // call, so that the header insert and the bulk detail insert commit or roll
                    // back together.
                    objSqlHelper.Open_Connection();
                    objSqlHelper.Begin_Transaction();

                    // Rows are collected in memory and sent in one procedure call after the loop,
                    // not one call per item.
                    DataTable dt = CreateTable();
                    
                    for (int i = 0; i < objStudyProductKitCreationDTO.Count; i++)
                    {
                        // The header is inserted only on the first pass and only when extraKit is
                        // null, so a batch of any size produces at most one header.
                        if (i == 0)
                        {
                            if (extraKit==null)
                            {                                
                                ht = new Hashtable();
                                ht.Add(clsParameters.vWorkSpaceId, (string.IsNullOrEmpty(objStudyProductKitCreationDTO[i].vWorkSpaceID) ? "" : objStudyProductKitCreationDTO[i].vWorkSpaceID));
                                // The header insert sends fixed values for document type, save
                                // flag and transfer indicator. Only workspace, remark, modifier,
                                // status, mode, product type and kit type come from the first DTO.
                                ht.Add(clsParameters.vDocTypeCode, "ZMIA");                               
                                ht.Add(clsParameters.vRemark, (string.IsNullOrEmpty(objStudyProductKitCreationDTO[i].vRemark) ? "" : objStudyProductKitCreationDTO[i].vRemark));
                                ht.Add(clsParameters.iModifyBy, objStudyProductKitCreationDTO[i].iModifyBy);
                                ht.Add(clsParameters.cStatusIndi, (string.IsNullOrEmpty(objStudyProductKitCreationDTO[i].cStatusIndi) ? "" : objStudyProductKitCreationDTO[i].cStatusIndi));
                                ht.Add(clsParameters.DataopMode, Convert.ToInt32(string.IsNullOrEmpty(objStudyProductKitCreationDTO[i].DATAOPMODE) ? "1" : objStudyProductKitCreationDTO[i].DATAOPMODE));
                                ht.Add(clsParameters.cSaveContinueFlag, "S");
                                ht.Add(clsParameters.cTransferIndi, "K");
                                ht.Add(clsParameters.nProductTypeID, Convert.ToInt32(string.IsNullOrEmpty(objStudyProductKitCreationDTO[i].nProductTypeID) ? "0" : objStudyProductKitCreationDTO[i].nProductTypeID));
                                ht.Add(clsParameters.nKitTypeNo, objStudyProductKitCreationDTO[i].nKitTypeNo);
                                sql_DS = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_StudyProductTransactionHdr, ht);
                                // The new transaction number is read from the first row of the
                                // first table returned by the header procedure. If the procedure
                                // returns no rows, this line throws and the whole transaction is
                                // rolled back.
                                transactionNo = sql_DS.Tables[0].Rows[0]["nTransactionNo"].ToString();
                            }
                        }


                        // Every item, the first one included, becomes one row of the in-memory
                        // table. Column names must match those created in CreateTable. DataTable
                        // looks up column names without regard to case, so "DataopMode" finds the
                        // DATAOPMODE column.
                        DataRow dr = dt.NewRow();
                        dr["nKitCreationNo"] = objStudyProductKitCreationDTO[i].nKitCreationNo;
                        dr["vWorkSpaceId"] = (string.IsNullOrEmpty(objStudyProductKitCreationDTO[i].vWorkSpaceID) ? "" : objStudyProductKitCreationDTO[i].vWorkSpaceID);
                        dr["vKitNo"] = (string.IsNullOrEmpty(objStudyProductKitCreationDTO[i].vKitNo) ? "" : objStudyProductKitCreationDTO[i].vKitNo);
                        dr["nKitTypeNo"] = objStudyProductKitCreationDTO[i].nKitTypeNo;
                        dr["iDoseQty"] = objStudyProductKitCreationDTO[i].iDoseQty;
                        dr["nProductNo"] = objStudyProductKitCreationDTO[i].nProductNo;
                        dr["nStudyProductBatchNo"] = objStudyProductKitCreationDTO[i].nStudyProductBatchNo;
                        dr["iNoOfKit"] = objStudyProductKitCreationDTO[i].iNoOfKit;
                        dr["vStorageArea"] = (string.IsNullOrEmpty(objStudyProductKitCreationDTO[i].vStorageArea) ? "" : objStudyProductKitCreationDTO[i].vStorageArea);
                        dr["vRemark"] = (string.IsNullOrEmpty(objStudyProductKitCreationDTO[i].vRemark) ? "" : objStudyProductKitCreationDTO[i].vRemark);
                        // An empty status indicator is stored as "N" here, while the header call
                        // above sends it as "".
                        dr["cStatusIndi"] = (string.IsNullOrEmpty(objStudyProductKitCreationDTO[i].cStatusIndi) ? "N" : objStudyProductKitCreationDTO[i].cStatusIndi);
                        dr["iModifyBy"] = objStudyProductKitCreationDTO[i].iModifyBy;
                        dr["DataopMode"] = Convert.ToInt32(string.IsNullOrEmpty(objStudyProductKitCreationDTO[i].DATAOPMODE) ? "1" : objStudyProductKitCreationDTO[i].DATAOPMODE);
                        dr["cExtraKit"] = (string.IsNullOrEmpty(objStudyProductKitCreationDTO[i].cExtraKit) ? "" : objStudyProductKitCreationDTO[i].cExtraKit);
                        dr["iKitNo"] = objStudyProductKitCreationDTO[i].iKitNo;                        
                        dr["nProductTypeID"] = Convert.ToInt32(string.IsNullOrEmpty(objStudyProductKitCreationDTO[i].nProductTypeID) ? "0" : objStudyProductKitCreationDTO[i].nProductTypeID);

                        // Only the first item's extra-kit flag decides this branch for every row,
                        // even if later items carry a different cExtraKit.
                        if (extraKit == "Y")
                        {
                            // On the extra-kit path each DTO must carry a numeric nTransactionNo;
                            // a null value converts to 0, and text that is not a number throws
                            // FormatException and rolls the batch back.
                            dr["nTransactionNo"] = Convert.ToInt32(objStudyProductKitCreationDTO[i].nTransactionNo);
                        }
                        else
                        {
                            // Rows on the normal path all share the header number. For example, if
                            // the header returns "105", each row gets 105.
                            dr["nTransactionNo"] = Convert.ToInt32(transactionNo);
                        }
                        dt.Rows.Add(dr);
                    }




                    // The whole table is passed as one parameter value, so a single procedure call
                    // writes every kit row. Commit follows only if that call succeeds.
                    ht = new Hashtable();
                    ht.Add(clsParameters.TTStudyProductKitCreationDtl, dt);
                    sql_DS = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_StudyProductKitCreationDtl, ht);
                    objSqlHelper.Commit_Transaction();
                }

            
                // Returns the header number on the null-extraKit path, and "0" otherwise,
                // including for a null list.
                return transactionNo;
            }
            catch (Exception ex)
            {
                // Rolls back the shared helper's transaction and rethrows. A failure on any row
                // therefore undoes the header insert and all detail rows written in this call.
                objSqlHelper.RollBack_Transaction();
                throw ex;
            }
        }

        /// <summary>
        /// Builds the in-memory table that carries the kit rows to the detail procedure. The column
        /// names and types here are what that procedure receives, and the row-filling code writes
        /// values by these names. cTransferIndi and cKitReceivedStatus are never filled by the kit
        /// creation method, so they stay DBNull in every row.
        /// </summary>
        public DataTable CreateTable()
        {
            DataTable _dt = new DataTable();
            // nKitCreationNo is the only decimal column; the other numeric columns are int, so
            // values assigned to them must fit Int32.
            _dt.Columns.Add("nKitCreationNo", typeof(decimal));
            _dt.Columns.Add("vKitNo", typeof(string));
            _dt.Columns.Add("vWorkSpaceId", typeof(string));
            _dt.Columns.Add("nKitTypeNo", typeof(int));
            _dt.Columns.Add("iDoseQty", typeof(int));
            _dt.Columns.Add("nProductNo", typeof(int));
            _dt.Columns.Add("nStudyProductBatchNo", typeof(int));
            _dt.Columns.Add("iNoOfKit", typeof(int));
            _dt.Columns.Add("vStorageArea", typeof(string));
            _dt.Columns.Add("vRemark", typeof(string));
            _dt.Columns.Add("iModifyBy", typeof(int));
            _dt.Columns.Add("cStatusIndi", typeof(string));
            _dt.Columns.Add("DATAOPMODE", typeof(int));
            _dt.Columns.Add("nTransactionNo", typeof(int));
            _dt.Columns.Add("cTransferIndi", typeof(string));
            _dt.Columns.Add("cKitReceivedStatus", typeof(string));
            _dt.Columns.Add("cExtraKit", typeof(string));
            _dt.Columns.Add("iKitNo", typeof(int));
            _dt.Columns.Add("nProductTypeID", typeof(int));
            return _dt;

        }

        /// <summary>
        /// Records one dispensing entry per DTO and returns the DataSet of the last call.
        /// Exceptions are rethrown, and entries saved before a failure remain saved.
        /// </summary>
        public DataSet Save_StudyProductKitDispensingDtl(List<StudyProductKitCreationDTO> objStudyProductKitCreationDTO)
        {
            try
            {
                for (int i = 0; i < objStudyProductKitCreationDTO.Count; i++)
                {
                    ht = new Hashtable();
                    
                    ht.Add(clsParameters.vWorkSpaceId, (string.IsNullOrEmpty(objStudyProductKitCreationDTO[i].vWorkSpaceID) ? "" : objStudyProductKitCreationDTO[i].vWorkSpaceID));
                    ht.Add(clsParameters.vKitNo, (string.IsNullOrEmpty(objStudyProductKitCreationDTO[i].vKitNo) ? "" : objStudyProductKitCreationDTO[i].vKitNo));
                    // The period arrives as text. Empty text becomes 0, and non-numeric text
                    // throws FormatException.
                    ht.Add(clsParameters.iPeriod, Convert.ToInt32(string.IsNullOrEmpty(objStudyProductKitCreationDTO[i].iPeriod) ? "0" : objStudyProductKitCreationDTO[i].iPeriod));
                    ht.Add(clsParameters.vSubjectID, (string.IsNullOrEmpty(objStudyProductKitCreationDTO[i].vSubjectID) ? "" : objStudyProductKitCreationDTO[i].vSubjectID));
                    ht.Add(clsParameters.vRandomizationNo, (string.IsNullOrEmpty(objStudyProductKitCreationDTO[i].vRandomizationNo) ? "" : objStudyProductKitCreationDTO[i].vRandomizationNo));
                    ht.Add(clsParameters.vRemark, (string.IsNullOrEmpty(objStudyProductKitCreationDTO[i].vRemark) ? "" : objStudyProductKitCreationDTO[i].vRemark));
                    ht.Add(clsParameters.iModifyBy, objStudyProductKitCreationDTO[i].iModifyBy);
                    // When they are missing, the unblind flag defaults to "N", the status to "N"
                    // and the dispense type to "K"; the other text fields default to "".
                    ht.Add(clsParameters.cUnblind, (string.IsNullOrEmpty(objStudyProductKitCreationDTO[i].cUnblind) ? "N" : objStudyProductKitCreationDTO[i].cUnblind));
                    ht.Add(clsParameters.vVisit, (string.IsNullOrEmpty(objStudyProductKitCreationDTO[i].vVisit) ? "" : objStudyProductKitCreationDTO[i].vVisit));
                    ht.Add(clsParameters.DataopMode, Convert.ToInt32(string.IsNullOrEmpty(objStudyProductKitCreationDTO[i].DATAOPMODE) ? "1" : objStudyProductKitCreationDTO[i].DATAOPMODE));
                    ht.Add(clsParameters.cStatusIndi, (string.IsNullOrEmpty(objStudyProductKitCreationDTO[i].cStatusIndi) ? "N" : objStudyProductKitCreationDTO[i].cStatusIndi));
                    ht.Add(clsParameters.cDispenseType, (string.IsNullOrEmpty(objStudyProductKitCreationDTO[i].cDispenseType) ? "K" : objStudyProductKitCreationDTO[i].cDispenseType));

                    sql_DS = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_StudyProductKitDispensingDtl, ht);
                }
                return sql_DS;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Saves each treatment type mapping with its own procedure call and returns the last
        /// DataSet, rethrowing any exception.
        /// </summary>
        public DataSet Save_TreatmentTypeMapping(List<TreatmentTypeMappingDTO> objTreatmentTypeMapping)
        {
            try
            {
                for (int i = 0; i < objTreatmentTypeMapping.Count; i++)
                {
                    ht = new Hashtable();
                    ht.Add(clsParameters.vWorkSpaceId, (string.IsNullOrEmpty(objTreatmentTypeMapping[i].vWorkSpaceID) ? "" : objTreatmentTypeMapping[i].vWorkSpaceID));
                    ht.Add(clsParameters.nProductTypeID, Convert.ToInt32(string.IsNullOrEmpty(objTreatmentTypeMapping[i].nProductTypeID) ? "0" : objTreatmentTypeMapping[i].nProductTypeID));
                    ht.Add(clsParameters.iQty, Convert.ToInt32(string.IsNullOrEmpty(objTreatmentTypeMapping[i].iQty) ? "0" : objTreatmentTypeMapping[i].iQty));
                    ht.Add(clsParameters.cEditFlag, (string.IsNullOrEmpty(objTreatmentTypeMapping[i].cEditFlag) ? "" : objTreatmentTypeMapping[i].cEditFlag));
                    ht.Add(clsParameters.vFormulationType, (string.IsNullOrEmpty(objTreatmentTypeMapping[i].vFormulationType) ? "" : objTreatmentTypeMapping[i].vFormulationType));
                    ht.Add(clsParameters.vRemark, (string.IsNullOrEmpty(objTreatmentTypeMapping[i].vRemark) ? "" : objTreatmentTypeMapping[i].vRemark));
                    ht.Add(clsParameters.iModifyBy, objTreatmentTypeMapping[i].iModifyBy);
                    // Unlike most methods in this class, an empty operation mode defaults to 0
                    // here rather than 1.
                    ht.Add(clsParameters.DataopMode, Convert.ToInt32(string.IsNullOrEmpty(objTreatmentTypeMapping[i].DATAOPMODE) ? "0" : objTreatmentTypeMapping[i].DATAOPMODE));
                    ht.Add(clsParameters.nTreatmentTypeNo, Convert.ToInt32(string.IsNullOrEmpty(objTreatmentTypeMapping[i].nTreatmentTypeNo) ? "0" : objTreatmentTypeMapping[i].nTreatmentTypeNo));

                    sql_DS = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_TreatmentTypeMapping, ht);
                }
                return sql_DS;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }       

        /// <summary>
        /// Saves one view user type record with a single procedure call and returns its DataSet. A
        /// null DTO throws NullReferenceException on the first field read, and it is rethrown.
        /// </summary>
        public DataSet Save_StudyProductViewUserTypeDtl(StudyProductViewUserTypeDTO objStudyProductViewUserType)
        {
            try
            {
                ht = new Hashtable();
                // The detail number defaults to 0 when it is empty, and the operation mode below
                // defaults to 1.
                ht.Add(clsParameters.nViewUserTypeDtlNo, Convert.ToInt32(string.IsNullOrEmpty( objStudyProductViewUserType.nViewUserTypeDtlNo) ? "0": objStudyProductViewUserType.nViewUserTypeDtlNo));
                ht.Add(clsParameters.vUserTypeCodeReadOnly, (string.IsNullOrEmpty(objStudyProductViewUserType.vUserTypeCodeReadOnly) ? "" : objStudyProductViewUserType.vUserTypeCodeReadOnly));
                ht.Add(clsParameters.vUserTypeCodeEmail, (string.IsNullOrEmpty(objStudyProductViewUserType.vUserTypeCodeEmail) ? "" : objStudyProductViewUserType.vUserTypeCodeEmail));
                ht.Add(clsParameters.vDescription, (string.IsNullOrEmpty(objStudyProductViewUserType.vDescription) ? "" : objStudyProductViewUserType.vDescription));
                ht.Add(clsParameters.cActiveFlag, (string.IsNullOrEmpty(objStudyProductViewUserType.cActiveFlag) ? "" : objStudyProductViewUserType.cActiveFlag));
                ht.Add(clsParameters.iModifyBy, Convert.ToInt32(string.IsNullOrEmpty(objStudyProductViewUserType.iModifyBy) ? "0" : objStudyProductViewUserType.iModifyBy));
                ht.Add(clsParameters.DataopMode, Convert.ToInt32(string.IsNullOrEmpty(objStudyProductViewUserType.DATAOPMODE) ? "1" : objStudyProductViewUserType.DATAOPMODE));

                sql_DS = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_StudyProductViewUserTypeDtl, ht);

                return sql_DS;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Saves one dosing row per DTO and returns the DataSet of the last call. Exceptions stop
        /// the loop and are rethrown, and rows already written remain.
        /// </summary>
        public DataSet Save_DosingDetail(List<IMPDispensePlanDTO> objIMPDispensePlanDTO)
        {
            try
            {
                for (int i = 0; i < objIMPDispensePlanDTO.Count; i++)
                {
                    ht = new Hashtable();
                    
                    ht.Add(clsParameters.vWorkSpaceId, (string.IsNullOrEmpty(objIMPDispensePlanDTO[i].vWorkSpaceID) ? "" : objIMPDispensePlanDTO[i].vWorkSpaceID));
                    // The period is converted to a 16-bit integer, unlike the 32-bit conversions
                    // used elsewhere, so it must lie between -32768 and 32767. For example, "3"
                    // gives 3, while "40000" throws OverflowException.
                    ht.Add(clsParameters.iPeriod, Convert.ToInt16(string.IsNullOrEmpty(objIMPDispensePlanDTO[i].iPeriod) ? "0" : objIMPDispensePlanDTO[i].iPeriod));
                    ht.Add(clsParameters.iMySubjectNo, Convert.ToInt32(string.IsNullOrEmpty(objIMPDispensePlanDTO[i].iMySubjectNo) ? "0" : objIMPDispensePlanDTO[i].iMySubjectNo));
                    ht.Add(clsParameters.iDoseNo, Convert.ToInt32(string.IsNullOrEmpty(objIMPDispensePlanDTO[i].iDoseNo) ? "0" : objIMPDispensePlanDTO[i].iDoseNo));
                    ht.Add(clsParameters.iDayNo, Convert.ToInt32(string.IsNullOrEmpty(objIMPDispensePlanDTO[i].iDayNo) ? "0" : objIMPDispensePlanDTO[i].iDayNo));
                    ht.Add(clsParameters.vdosageform, (string.IsNullOrEmpty(objIMPDispensePlanDTO[i].vdosageform) ? "" : objIMPDispensePlanDTO[i].vdosageform));
                    ht.Add(clsParameters.vDosingBarCode, (string.IsNullOrEmpty(objIMPDispensePlanDTO[i].vDosingBarCode) ? "" : objIMPDispensePlanDTO[i].vDosingBarCode));
                    ht.Add(clsParameters.iDosingSupervisor, Convert.ToInt32(string.IsNullOrEmpty(objIMPDispensePlanDTO[i].iDosingSupervisor) ? "0" : objIMPDispensePlanDTO[i].iDosingSupervisor));
                    ht.Add(clsParameters.vWaterAdministered, (string.IsNullOrEmpty(objIMPDispensePlanDTO[i].vWaterAdministered) ? "" : objIMPDispensePlanDTO[i].vWaterAdministered));
                    // The parameter key is vRandomizationcode while the DTO property is
                    // vRandomizationCode. Each keeps its own casing as defined in its class.
                    ht.Add(clsParameters.vRandomizationcode, (string.IsNullOrEmpty(objIMPDispensePlanDTO[i].vRandomizationCode) ? "" : objIMPDispensePlanDTO[i].vRandomizationCode));
                    ht.Add(clsParameters.iDispenseQtyPerSubject, Convert.ToInt32(string.IsNullOrEmpty(objIMPDispensePlanDTO[i].iDispenseQtyPerSubject) ? "0" : objIMPDispensePlanDTO[i].iDispenseQtyPerSubject));
                    ht.Add(clsParameters.nProductTypeID, Convert.ToInt32(string.IsNullOrEmpty(objIMPDispensePlanDTO[i].nProductTypeID) ? "0" : objIMPDispensePlanDTO[i].nProductTypeID));
                    ht.Add(clsParameters.cDispenseStatus, (string.IsNullOrEmpty(objIMPDispensePlanDTO[i].cDispenseStatus) ? "" : objIMPDispensePlanDTO[i].cDispenseStatus));
                    ht.Add(clsParameters.vRemark, (string.IsNullOrEmpty(objIMPDispensePlanDTO[i].vRemark) ? "" : objIMPDispensePlanDTO[i].vRemark));
                    ht.Add(clsParameters.iModifyBy, Convert.ToInt32(string.IsNullOrEmpty(objIMPDispensePlanDTO[i].iModifyBy) ? "0" : objIMPDispensePlanDTO[i].iModifyBy));
                    ht.Add(clsParameters.DataopMode, Convert.ToInt32(string.IsNullOrEmpty(objIMPDispensePlanDTO[i].DATAOPMODE) ? "1" : objIMPDispensePlanDTO[i].DATAOPMODE));
                    // Reads the DTO's cStatusindi property and defaults it to "N".
                    ht.Add(clsParameters.cStatusIndi, (string.IsNullOrEmpty(objIMPDispensePlanDTO[i].cStatusindi) ? "N" : objIMPDispensePlanDTO[i].cStatusindi));
                    
                    sql_DS = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_DosingDetail, ht);
                }
                return sql_DS;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Saves each kit type mapping with one procedure call and returns the last DataSet.
        /// Exceptions are rethrown.
        /// </summary>
        public DataSet Save_StudyProductKitTypeMapping(List<DTOKitTypeMapping> _objDTOKitTypeMapping)
        {
            try
            {
                for (int i = 0; i < _objDTOKitTypeMapping.Count; i++)
                {
                    ht = new Hashtable();
                    // The mapping number is sent as a string, with "" when it is empty, and is not
                    // converted to a number.
                    ht.Add(clsParameters.nKitTypeMappingNo, (string.IsNullOrEmpty(_objDTOKitTypeMapping[i].nKitTypeMappingNo) ? "" : _objDTOKitTypeMapping[i].nKitTypeMappingNo));
                    ht.Add(clsParameters.vWorkSpaceId, (string.IsNullOrEmpty(_objDTOKitTypeMapping[i].vWorkSpaceID) ? "" : _objDTOKitTypeMapping[i].vWorkSpaceID));
                    ht.Add(clsParameters.vApplicableVisit, (string.IsNullOrEmpty(_objDTOKitTypeMapping[i].vApplicableVisit) ? "" : _objDTOKitTypeMapping[i].vApplicableVisit));
                    ht.Add(clsParameters.vActivityName, (string.IsNullOrEmpty(_objDTOKitTypeMapping[i].vActivityName) ? "" : _objDTOKitTypeMapping[i].vActivityName));
                    ht.Add(clsParameters.vRemark, (string.IsNullOrEmpty(_objDTOKitTypeMapping[i].vRemark) ? "" : _objDTOKitTypeMapping[i].vRemark));
                    ht.Add(clsParameters.iModifyBy, _objDTOKitTypeMapping[i].iModifyBy);
                    ht.Add(clsParameters.cStatusIndi, (string.IsNullOrEmpty(_objDTOKitTypeMapping[i].cStatusIndi) ? "N" : _objDTOKitTypeMapping[i].cStatusIndi));
                    // An empty operation mode defaults to 0 here, and an empty
                    // non-dispensing-visit flag defaults to "N".
                    ht.Add(clsParameters.DataopMode, Convert.ToInt32(string.IsNullOrEmpty(_objDTOKitTypeMapping[i].DATAOPMODE) ? "0" : _objDTOKitTypeMapping[i].DATAOPMODE));
                    ht.Add(clsParameters.cIsNonDispensingVisit, (string.IsNullOrEmpty(_objDTOKitTypeMapping[i].cIsNonDispensingVisit) ? "N" : _objDTOKitTypeMapping[i].cIsNonDispensingVisit));

                    sql_DS = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_StudyProductKitTypeMapping, ht);
                }

                return sql_DS;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Calls the same procedure name that Save_RandomizationDetail uses for its bulk insert,
        /// but once per DTO and with only product type, workspace, mode and formulation type. It
        /// returns the last DataSet.
        /// </summary>
        public DataSet Update_RandomizationDetailProductType(List<UpdateRandomizationDetails> objUploadRandomization)
        {
            try
            {
                for (int i = 0; i < objUploadRandomization.Count; i++)
                {
                    ht = new Hashtable();
                    ht.Add(clsParameters.nProductTypeID, Convert.ToInt32(string.IsNullOrEmpty( objUploadRandomization[i].nProductTypeID) ? "0" : objUploadRandomization[i].nProductTypeID));
                    ht.Add(clsParameters.vWorkSpaceId, (string.IsNullOrEmpty(objUploadRandomization[i].vWorkSpaceID) ? "" : objUploadRandomization[i].vWorkSpaceID));
                    // The operation mode defaults to "2" and is passed as a string, not converted
                    // to an integer as the other methods do.
                    ht.Add(clsParameters.DataopMode, (string.IsNullOrEmpty(objUploadRandomization[i].DATAOPMODE) ? "2" : objUploadRandomization[i].DATAOPMODE));
                    ht.Add(clsParameters.vFormulationType, (string.IsNullOrEmpty(objUploadRandomization[i].vFormulationType) ? "" : objUploadRandomization[i].vFormulationType));
                    sql_DS = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_RandomizationDetail, ht);
                }
                return sql_DS;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Makes one procedure call for a single receipt and returns a fixed success message
        /// whenever the call does not throw. The procedure's DataSet is stored in sql_DS but not
        /// returned.
        /// </summary>
        public string Insert_ProductKitDataAfterGRN(PmsStudyProductReceiptDTO _objPmsStudyProductReceiptDTO)
        {
            try
            {
                ht = new Hashtable();
                ht.Add(clsParameters.vWorkSpaceId, (string.IsNullOrEmpty(_objPmsStudyProductReceiptDTO.vWorkSpaceId) ? "" : _objPmsStudyProductReceiptDTO.vWorkSpaceId));
                // The transaction number arrives as text. Empty text becomes 0, and non-numeric
                // text throws FormatException, which is rethrown.
                ht.Add(clsParameters.nTransactionNo, Convert.ToInt32(string.IsNullOrEmpty(_objPmsStudyProductReceiptDTO.nTransactionNo) ? "0" : _objPmsStudyProductReceiptDTO.nTransactionNo));
                ht.Add(clsParameters.vKitNo, (string.IsNullOrEmpty(_objPmsStudyProductReceiptDTO.vKitNo) ? "" : _objPmsStudyProductReceiptDTO.vKitNo));

                sql_DS = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_ProductKitDataAfterGRN, ht);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return "Data Save Successfully !";

        }

        /// <summary>
        /// Saves label rows inside one transaction. For each DTO it first inserts a transaction
        /// header and then a label detail row that carries that header's number, so there is one
        /// header per item. It returns the number from the last header, or "0" for an empty list,
        /// in which case the empty transaction is still committed.
        /// </summary>
        public string Save_StudyProductLabelCreationDtl(List<DTOStudyProductLabel> _objDTOStudyProductLabel)
        {
            string transactionNo = "0";
            try
            {
                // The connection is opened and the transaction begun before the loop, so every
                // header and detail row in the batch commits or rolls back together.
                objSqlHelper.Open_Connection();
                objSqlHelper.Begin_Transaction();

                for (int i = 0; i < _objDTOStudyProductLabel.Count; i++)
                {
                    ht = new Hashtable();
                    ht.Add(clsParameters.vWorkSpaceId, (string.IsNullOrEmpty(_objDTOStudyProductLabel[i].vWorkSpaceID) ? "" : _objDTOStudyProductLabel[i].vWorkSpaceID));
                    // The header sends fixed values for document type, save flag, transfer
                    // indicator and receipt type. Its transfer indicator differs from the one used
                    // by kit creation.
                    ht.Add(clsParameters.vDocTypeCode, "ZMIA");
                    ht.Add(clsParameters.vRemark, (string.IsNullOrEmpty(_objDTOStudyProductLabel[i].vRemark) ? "" : _objDTOStudyProductLabel[i].vRemark));
                    ht.Add(clsParameters.iModifyBy, _objDTOStudyProductLabel[i].iModifyBy);
                    ht.Add(clsParameters.cStatusIndi, (string.IsNullOrEmpty(_objDTOStudyProductLabel[i].cStatusIndi) ? "" : _objDTOStudyProductLabel[i].cStatusIndi));
                    ht.Add(clsParameters.DataopMode, Convert.ToInt32(string.IsNullOrEmpty(_objDTOStudyProductLabel[i].DATAOPMODE) ? "1" : _objDTOStudyProductLabel[i].DATAOPMODE));
                    ht.Add(clsParameters.cSaveContinueFlag, "S");
                    ht.Add(clsParameters.cTransferIndi, "L");
                    ht.Add(clsParameters.nProductTypeID, Convert.ToInt32(string.IsNullOrEmpty(_objDTOStudyProductLabel[i].nProductTypeID) ? "0" : _objDTOStudyProductLabel[i].nProductTypeID));
                    ht.Add(clsParameters.cReceiptType, "D");
                    sql_DS = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_StudyProductTransactionHdr, ht);
                    // Taken from the first row of the header result. The detail call below needs
                    // this value, so the header must be inserted first.
                    transactionNo = sql_DS.Tables[0].Rows[0]["nTransactionNo"].ToString();

                    ht = new Hashtable();
                    ht.Add(clsParameters.nStudyProductLabelCreationDtl, Convert.ToInt32(string.IsNullOrEmpty(_objDTOStudyProductLabel[i].nStudyProductLabelCreationDtl) ? "0" : _objDTOStudyProductLabel[i].nStudyProductLabelCreationDtl));
                    ht.Add(clsParameters.vWorkSpaceId, (string.IsNullOrEmpty(_objDTOStudyProductLabel[i].vWorkSpaceID) ? "" : _objDTOStudyProductLabel[i].vWorkSpaceID));
                    ht.Add(clsParameters.vProjectNo, (string.IsNullOrEmpty(_objDTOStudyProductLabel[i].vProjectNo) ? "" : _objDTOStudyProductLabel[i].vProjectNo));
                    // Tablet count, label count, product type, product number and batch number are
                    // passed as they are, with no empty-string handling. Product type is converted
                    // to an integer only for the header call above.
                    ht.Add(clsParameters.iNoofTablet, _objDTOStudyProductLabel[i].iNoofTablet);
                    ht.Add(clsParameters.iNoofLabel, _objDTOStudyProductLabel[i].iNoofLabel);
                    ht.Add(clsParameters.nProductTypeID, _objDTOStudyProductLabel[i].nProductTypeID);
                    ht.Add(clsParameters.nProductNo, _objDTOStudyProductLabel[i].nProductNo);
                    ht.Add(clsParameters.nStudyProductBatchNo, _objDTOStudyProductLabel[i].nStudyProductBatchNo);
                    ht.Add(clsParameters.vStorageArea, (string.IsNullOrEmpty(_objDTOStudyProductLabel[i].vStorageArea) ? "" : _objDTOStudyProductLabel[i].vStorageArea));
                    ht.Add(clsParameters.vStudyProductLabelNo, (string.IsNullOrEmpty(_objDTOStudyProductLabel[i].vStudyProductLabelNo) ? "" : _objDTOStudyProductLabel[i].vStudyProductLabelNo));
                    ht.Add(clsParameters.vRemark, (string.IsNullOrEmpty(_objDTOStudyProductLabel[i].vRemark) ? "" : _objDTOStudyProductLabel[i].vRemark));
                    ht.Add(clsParameters.cStatusIndi, (string.IsNullOrEmpty(_objDTOStudyProductLabel[i].cStatusIndi) ? "N" : _objDTOStudyProductLabel[i].cStatusIndi));
                    ht.Add(clsParameters.iModifyBy, _objDTOStudyProductLabel[i].iModifyBy);
                    ht.Add(clsParameters.DataopMode, Convert.ToInt32(string.IsNullOrEmpty(_objDTOStudyProductLabel[i].DATAOPMODE) ? "1" : _objDTOStudyProductLabel[i].DATAOPMODE));
                    // Links the detail row to the header just inserted. For example, a header
                    // result of "77" gives 77 here.
                    ht.Add(clsParameters.nTransactionNo, Convert.ToInt32(transactionNo));
                    // An empty add/subtract flag defaults to "A", and the total quantity defaults
                    // to 0.
                    ht.Add(clsParameters.cAddSub, (string.IsNullOrEmpty(_objDTOStudyProductLabel[i].cAddSub) ? "A" : _objDTOStudyProductLabel[i].cAddSub));
                    ht.Add(clsParameters.iTotalQty, Convert.ToInt32(string.IsNullOrEmpty(_objDTOStudyProductLabel[i].iTotalQty) ? "0" : _objDTOStudyProductLabel[i].iTotalQty));
                    sql_DS = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_StudyProductLabelCreationDtl, ht);
                }

                objSqlHelper.Commit_Transaction();
            }
            catch (Exception ex)
            {
                // Undoes every header and detail row written in this call before the exception is
                // rethrown.
                objSqlHelper.RollBack_Transaction();
                throw ex;
            }

            return transactionNo;

        }

        /// <summary>
        /// Saves one subject record and returns the first table of the procedure's result. Unlike
        /// the other methods, DTO values are passed without any empty-string defaults, so null
        /// properties go to the helper as null.
        /// </summary>
        public DataTable Save_SubjectMaster(PMSRandomizationDTO ObjPMSRandomizationDTO)
        {
            try
            {
                ht = new Hashtable();
                // Only the part after the last hyphen of the site number is sent. For example,
                // "AB-12-007" gives "007", and "007" with no hyphen stays "007". A null vSiteNo
                // throws NullReferenceException here, before any database call.
                string[] arrSplit = ObjPMSRandomizationDTO.vSiteNo.Split('-');
                string vSiteNo = arrSplit[arrSplit.Length - 1];


                ht.Add(clsParameters.vWorkSpaceId, ObjPMSRandomizationDTO.vWorkSpaceId);
                ht.Add(clsParameters.vSubjectID, ObjPMSRandomizationDTO.vSubjectID);
                ht.Add(clsParameters.vFirstName, ObjPMSRandomizationDTO.vFirstName);
                ht.Add(clsParameters.vMiddleName, ObjPMSRandomizationDTO.vMiddleName);
                ht.Add(clsParameters.vLocationCode, ObjPMSRandomizationDTO.vLocationcode);
                ht.Add(clsParameters.vSurName, ObjPMSRandomizationDTO.vSurName);
                ht.Add(clsParameters.vInitials, ObjPMSRandomizationDTO.vInitials);
                ht.Add(clsParameters.dBirthDate, ObjPMSRandomizationDTO.dBirthDate);
                ht.Add(clsParameters.dPatientRegistrationDate, ObjPMSRandomizationDTO.dPatientRegistrationDate);
                ht.Add(clsParameters.iModifyBy, ObjPMSRandomizationDTO.iModifyBy);
                ht.Add(clsParameters.cStatusIndi, ObjPMSRandomizationDTO.cStatusIndi);
                ht.Add(clsParameters.vSiteNo, vSiteNo);
                ht.Add(clsParameters.vRemark, ObjPMSRandomizationDTO.vRemark);
                // The operation mode comes from the DTO's DATAMODE property and goes under the
                // vDATAOPMODE key, not the DataopMode key used by the other methods.
                ht.Add(clsParameters.vDATAOPMODE, ObjPMSRandomizationDTO.DATAMODE);
                ht.Add(clsParameters.iTreatementArm, ObjPMSRandomizationDTO.iTreatementArm);
                ht.Add(clsParameters.vMySubjectNoNew, ObjPMSRandomizationDTO.vMySubjectNoNew);


                sql_DS = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_SubjectEnrollment, ht);

                // Assumes the procedure returns at least one table; an empty DataSet makes this
                // index throw, and the exception is rethrown.
                return sql_DS.Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Records one kit allocation with a single procedure call and returns its DataSet,
        /// rethrowing any exception.
        /// </summary>
        public DataSet Save_InsertKitAllocation(StudyProductKitCreationDTO objStudyProductKitCreationDTO)
        {
            try
            {
                ht = new Hashtable();
                ht.Add(clsParameters.vWorkSpaceId, (string.IsNullOrEmpty(objStudyProductKitCreationDTO.vWorkSpaceID) ? "" : objStudyProductKitCreationDTO.vWorkSpaceID));
                ht.Add(clsParameters.vSubjectID, (string.IsNullOrEmpty(objStudyProductKitCreationDTO.vSubjectID) ? "" : objStudyProductKitCreationDTO.vSubjectID));
                // The product type is converted to an integer with 0 as its default. The quantity
                // below defaults to "0" but is passed as a string without conversion.
                ht.Add(clsParameters.nProductTypeId, Convert.ToInt32(string.IsNullOrEmpty(objStudyProductKitCreationDTO.nProductTypeID) ? "0" : objStudyProductKitCreationDTO.nProductTypeID));
                ht.Add(clsParameters.nProductNo, objStudyProductKitCreationDTO.nProductNo);
                ht.Add(clsParameters.vKitNo, (string.IsNullOrEmpty(objStudyProductKitCreationDTO.vKitNo) ? "" : objStudyProductKitCreationDTO.vKitNo));
                ht.Add(clsParameters.iQty, (string.IsNullOrEmpty(objStudyProductKitCreationDTO.iQty) ? "0" : objStudyProductKitCreationDTO.iQty));
                ht.Add(clsParameters.vVisit, (string.IsNullOrEmpty(objStudyProductKitCreationDTO.vVisit) ? "" : objStudyProductKitCreationDTO.vVisit));
                ht.Add(clsParameters.iModifyBy, objStudyProductKitCreationDTO.iModifyBy);
                // An empty status indicator defaults to "N".
                ht.Add(clsParameters.cStatusIndi, (string.IsNullOrEmpty(objStudyProductKitCreationDTO.cStatusIndi) ? "N" : objStudyProductKitCreationDTO.cStatusIndi));

                sql_DS = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_KitAllocation, ht);
                return sql_DS;
            }
            catch (Exception ex)
            {
                throw ex;
            }


        }

        /// <summary>
        /// Sends only the study number to a procedure and returns its DataSet. The number is passed
        /// as a string, with "0" when it is empty. A null DTO throws NullReferenceException, which
        /// is rethrown.
        /// </summary>
        public DataSet Proc_GetParentStudy(PmsStudyMasterDTO objPmsStudyMasterDTO)
        {
            try
            {
                ht = new Hashtable();
                ht.Add(clsParameters.nStudyNo, (string.IsNullOrEmpty(objPmsStudyMasterDTO.nStudyNo) ? "0" : objPmsStudyMasterDTO.nStudyNo));               

                sql_DS = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetParentStudy, ht);
                return sql_DS;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

             
    }
}
