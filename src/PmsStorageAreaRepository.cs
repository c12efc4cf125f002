/*
 * Reads and writes storage area master data and its lookups, all through the one objSqlHelper
 * created with the repository. Writes go through Insert_StorageAreaMst. Reads come either from
 * procedures (location list, areas per location, audit trail) or from direct table queries whose
 * where text is built as a string with single quotes doubled and null treated as empty. Exceptions
 * are rethrown.
 */
using System;
using BusinessDTO_ELROLIA;
using DatabaseOperation.DBContracts;
using Utility_ELROLIA;
using System.Data;
using System.Collections;

namespace DatabaseOperation_ELROLIA.Contract { public class PmsStorageAreaRepository
    {
        SqlHelper objSqlHelper = new SqlHelper();

        public DataTable GetStorageLocationName()
        {
            DataSet dsResult = new DataSet();
            try
            {
                Hashtable htIn = new Hashtable();
                // The user id is fixed at 1. The Tables[0] read below sits outside the try, so a
                // call that returns no table throws there.
                htIn.Add(clsParameters.iUserId, 1);
                dsResult = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetStorageLocationData, htIn);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dsResult.Tables[0];
        }

        public DataTable GetStorageArea(string id)
        {
            try
            {
                string tableName = clsTableName.StorageTypeMst;
                // Skips rows whose cStatusIndi is 'D' and sorts by vStorageType. The ORDER BY
                // clause travels inside the where argument, and a null id is matched as an empty
                // code.
                DataTable dt = objSqlHelper.GetDataTable(tableName, "cStatusIndi <> 'D'  AND vLocationCode = '" + (id ?? "").Replace("'", "''") + "' order by vStorageType asc", Utilities.DataRetrievalModeEnum.View);
                return dt;
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        public string InsertEditStorageAreaRepo(PmsStorageAreaDTO ObjPmsStorageArea)
        {
            try
            {
                DataSet dsResult = new DataSet();
                Hashtable htIn = new Hashtable();
                // Every empty field, including the numeric ids and iModifyBy, defaults to an empty
                // string rather than "0".
                htIn.Add(clsParameters.nStorageAreaNo, string.IsNullOrEmpty(ObjPmsStorageArea.nStorageAreaNo) ? "" : ObjPmsStorageArea.nStorageAreaNo);
                htIn.Add(clsParameters.nStorageLocationNo, string.IsNullOrEmpty(ObjPmsStorageArea.nStorageLocationNo) ? "" : ObjPmsStorageArea.nStorageLocationNo);
                htIn.Add(clsParameters.nStorageTypeId, string.IsNullOrEmpty(ObjPmsStorageArea.nStorageTypeId) ? "" : ObjPmsStorageArea.nStorageTypeId);
                htIn.Add(clsParameters.vStorageAreaName, string.IsNullOrEmpty(ObjPmsStorageArea.vStorageAreaName) ? "" : ObjPmsStorageArea.vStorageAreaName);
                htIn.Add(clsParameters.vCompartmentName, string.IsNullOrEmpty(ObjPmsStorageArea.vCompartmentName) ? "" : ObjPmsStorageArea.vCompartmentName);
                htIn.Add(clsParameters.vRackName, string.IsNullOrEmpty(ObjPmsStorageArea.vRackName) ? "" : ObjPmsStorageArea.vRackName);
                htIn.Add(clsParameters.vRemark, string.IsNullOrEmpty(ObjPmsStorageArea.vRemark) ? "" : ObjPmsStorageArea.vRemark);
                htIn.Add(clsParameters.iModifyBy, string.IsNullOrEmpty(ObjPmsStorageArea.iModifyBy) ? "" : ObjPmsStorageArea.iModifyBy);
                // Stamped from the local clock using the same culture-dependent day-month-year and
                // 24-hour format as the status-of-stock writes.
                htIn.Add(clsParameters.dModifyOn, DateTime.Now.ToString("dd-MMM-yyyy HH:mm"));
                htIn.Add(clsParameters.cStatusIndi, string.IsNullOrEmpty(ObjPmsStorageArea.cStatusIndi) ? "" : ObjPmsStorageArea.cStatusIndi);
                htIn.Add(clsParameters.DataopMode, string.IsNullOrEmpty(ObjPmsStorageArea.DATAOPMODE) ? "" : ObjPmsStorageArea.DATAOPMODE);
                htIn.Add(clsParameters.vLocationCode, string.IsNullOrEmpty(ObjPmsStorageArea.vLocationCode) ? "" : ObjPmsStorageArea.vLocationCode);
                dsResult = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_StorageAreaMst, htIn);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            // Success is an empty string; the procedure result is not read.
            return "";
        }
        
        public DataTable GetStorageAreaDataRepo(PmsStorageAreaDTO ObjPmsStorageArea)
        {
            DataSet dsResult = new DataSet();
            try
            {
                Hashtable htIn = new Hashtable();
                // The only filter is the location code, which defaults to an empty string.
                htIn.Add(clsParameters.vLocationCode, string.IsNullOrEmpty(ObjPmsStorageArea.vLocationCode) ? "" : ObjPmsStorageArea.vLocationCode);
                dsResult = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetStorageArea, htIn);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dsResult.Tables[0];
        }

        public DataTable GetStorageAuditRepo(string iStorageNo)
        {
            DataSet dsResult = new DataSet();
            try
            {
                Hashtable htIn = new Hashtable();
                htIn.Add(clsParameters.iUserId, 1);
                // The string id is sent unconverted under the iStorageAreaNo key.
                htIn.Add(clsParameters.iStorageAreaNo, iStorageNo);
                dsResult = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetStorageAreaAuditTrailData, htIn);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dsResult.Tables[0];
        }
        public DataTable GetLocationTypeRepository(string StorageLocationID)
        {
            try
            {
                string tableName = clsTableName.StorageLocationMST;
                // The whole argument becomes one quoted literal inside IN (...), so a
                // comma-separated value such as 3,4 is compared as the single string '3,4', not as
                // two items.
                DataTable dt = objSqlHelper.GetDataTable(tableName, "cStatusIndi <> 'D' and nStorageLocationNo in ('" + (StorageLocationID ?? "").Replace("'", "''") + "')", Utilities.DataRetrievalModeEnum.View);
                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DataTable GetStorageDataRepo(string nStorageAreaNo)
        {
            try
            {
                string tableName = clsTableName.StorageAreaMst;
                // Excludes rows whose cStatusIndi is 'C', while the other lookups here exclude
                // 'D'.
                string where = "nStorageAreaNo = '" + (nStorageAreaNo ?? "").Replace("'", "''") + "' And cStatusIndi <> 'C' ";
                DataTable dt = objSqlHelper.GetDataTable(tableName, where, Utilities.DataRetrievalModeEnum.View);
                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    } }
