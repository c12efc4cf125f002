/*
 * Saves storage types and reads them back, either by location code or from the audit trail,
 * through a shared SqlHelper. The save turns every null text field into an empty string and leaves
 * the operation mode to the caller's DTO string.
 */
using System;
using System.Collections;
using System.Data;
using DatabaseOperation.DBContracts;
using BusinessDTO_ELROLIA;
using Utility_ELROLIA;

namespace DatabaseOperation_ELROLIA.Contract
{
    public class PmsStorageTypeRepository
    {
        /// <summary>
        /// Replaced by a new helper at each save, so later reads use that instance.
        /// </summary>
        private SqlHelper objSqlHelper = new SqlHelper();
        /// <summary>
        /// Returns the success text once the procedure has run; an exception is rethrown.
        /// </summary>
        public string InsertStorageTypeRepo(PmsStorageTypeDTO ObjPmsStorageType)
        {
            try
            {
                DataSet dsPmsStorageType = new DataSet();
                objSqlHelper = new SqlHelper();
                Hashtable ht = new Hashtable();
                // Null or empty strings become empty strings here; iModifyBy is passed as it
                // stands.
                ht.Add(clsParameters.nStorageTypeID, (string.IsNullOrEmpty(ObjPmsStorageType.nStorageTypeID) ? "" : ObjPmsStorageType.nStorageTypeID));
                ht.Add(clsParameters.vLocationCode, (string.IsNullOrEmpty(ObjPmsStorageType.vLocationCode) ? "" : ObjPmsStorageType.vLocationCode));
                ht.Add(clsParameters.vStorageType, (string.IsNullOrEmpty(ObjPmsStorageType.vStorageType) ? "" : ObjPmsStorageType.vStorageType));
                ht.Add(clsParameters.vRemark, (string.IsNullOrEmpty(ObjPmsStorageType.vRemark) ? "" : ObjPmsStorageType.vRemark));
                ht.Add(clsParameters.iModifyBy, ObjPmsStorageType.iModifyBy);
                ht.Add(clsParameters.dModifyOn, System.DateTime.Now.ToString("dd-MMM-yyyy HH:mm"));
                ht.Add(clsParameters.cStatusIndi, (string.IsNullOrEmpty(ObjPmsStorageType.cStatusIndi) ? "" : ObjPmsStorageType.cStatusIndi));
                // The mode text goes through unchanged, so the caller's DTO alone decides which
                // operation the procedure performs.
                ht.Add(clsParameters.DataopMode, (string.IsNullOrEmpty(ObjPmsStorageType.DATAOPMODE) ? "" : ObjPmsStorageType.DATAOPMODE));
                dsPmsStorageType = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_StorageTypeMst, ht);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return "Data Addedd Successfully !!";
        }
        /// <summary>
        /// Filters StorageTypeMst by exact location code. Quotes in id are doubled, and a null id
        /// matches an empty code.
        /// </summary>
        public DataTable GetStroageTypeRepo(string id)
        {
            try
            {

                string tableName = clsTableName.StorageTypeMst;

                string where = "vLocationCode = '" + (id ?? "").Replace("'", "''") + "'";
                DataTable dt = objSqlHelper.GetDataTable(tableName, where, Utilities.DataRetrievalModeEnum.Text);
                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Runs the storage-type audit procedure with the user id fixed at 1 and returns its first
        /// result set.
        /// </summary>
        public DataTable GetStorageTypeAuditRepo(string nStorageTypeID)
        {
            DataSet dsPmsStrgType = new DataSet();
            try
            {
                Hashtable ht = new Hashtable();
                ht.Add(clsParameters.iUserId, 1);
                ht.Add(clsParameters.nStorageTypeID, nStorageTypeID);
                dsPmsStrgType = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetStorageTypeAuditTrailData, ht);
            }
            catch (Exception edb)
            {
                throw edb;
            }
            return dsPmsStrgType.Tables[0];
        }
    }
}
