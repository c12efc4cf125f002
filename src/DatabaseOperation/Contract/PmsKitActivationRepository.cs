/*
 * Wraps three stored-procedure calls for kit activation: one lists inactive kits for a workspace
 * and product, one records an activation update, and one reads the activation audit for a date
 * range. Each method builds a fresh parameter Hashtable and passes it with a procedure name to
 * SqlHelper.ExecuteProcudereWithParams. The returned DataSet is kept in a shared field, so calls
 * on one instance overwrite each other's state.
 */
using System;
using System.Data;
using System.Collections;
using DatabaseOperation.DBContracts;
using BusinessDTO;
using Utility_ELROLIA;

namespace DatabaseOperation.Contract
{
    public class PmsKitActivationRepository
    {
        /// <summary>
        /// Holds the DataSet from the most recent procedure call and is replaced on every call.
        /// </summary>
        DataSet Sql_DsTbl;
        SqlHelper objSqlHelper = new SqlHelper();
        Hashtable ht;

        public PmsKitActivationRepository()
        {
            Sql_DsTbl = new DataSet();
            ht = new Hashtable();
        }

        public DataTable GetInActiveKitDtl(int nProductNo,string vWorkSpaceID)
        {
             try
            {
            ht = new Hashtable();

            // A null or empty workspace id is sent as an empty string rather than null.
            ht.Add(clsParameters.vWorkspaceId, string.IsNullOrEmpty(vWorkSpaceID) ? "" : vWorkSpaceID);
            ht.Add(clsParameters.nProductNo, nProductNo);

            Sql_DsTbl = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetInActiveKitDtl, ht);

            // Only the first result table is returned, and a procedure that returns no tables
            // makes this index throw.
            return Sql_DsTbl.Tables[0];
            }

            catch (Exception e)
            {
                throw e;
            }
        }

        public string Update_KitActivation(PmsKitActivationDTO PmsKitActivationDTO)
        {
            try
            { 
            ht = new Hashtable();
            ht.Add(clsParameters.vWorkspaceId,string.IsNullOrEmpty(PmsKitActivationDTO.vWorkSpaceID) ? "" : PmsKitActivationDTO.vWorkSpaceID);
            // Numeric fields arrive as strings and empty becomes 0, so "" gives 0 and "12" gives
            // 12, while non-numeric text makes Convert.ToInt32 throw and the exception is
            // rethrown.
            ht.Add(clsParameters.nProductNo, Convert.ToInt32(string.IsNullOrEmpty(PmsKitActivationDTO.nProductNo) ? "0" : PmsKitActivationDTO.nProductNo));
            ht.Add(clsParameters.vKitNo, string.IsNullOrEmpty(PmsKitActivationDTO.vKitNo) ? "" : PmsKitActivationDTO.vKitNo);
            ht.Add(clsParameters.nKitBatchNo, Convert.ToInt32(string.IsNullOrEmpty(PmsKitActivationDTO.nKitBatchNo) ? "0" : PmsKitActivationDTO.nKitBatchNo));
            ht.Add(clsParameters.iModifyBy, Convert.ToInt32(string.IsNullOrEmpty(PmsKitActivationDTO.iModifyBy) ? "0" : PmsKitActivationDTO.iModifyBy));
            ht.Add(clsParameters.vRemark, string.IsNullOrEmpty(PmsKitActivationDTO.vRemark)?"":PmsKitActivationDTO.vRemark);
            // A missing expiry date falls back to the current time, which is formatted to minutes
            // and parsed back, so seconds are dropped.
            ht.Add(clsParameters.dExpiryDate, Convert.ToDateTime(string.IsNullOrEmpty(PmsKitActivationDTO.dExpiryDate) ? DateTime.Now.ToString("dd-MMM-yyyy HH:mm") : PmsKitActivationDTO.dExpiryDate));
            Sql_DsTbl = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_Update_KitActivation, ht);
            }
            catch (Exception)
            {
                throw;
            }

            // The returned DataSet is not read, and success is signalled only by returning an
            // empty string.
            return "";
        }

        public DataTable KitActivation_Audit(PmsKitActivationDTO PmsKitActivationDTO)
        {
            try
            {
                ht=new Hashtable();

                ht.Add(clsParameters.vWorkspaceId, string.IsNullOrEmpty(PmsKitActivationDTO.vWorkSpaceID) ? "" : PmsKitActivationDTO.vWorkSpaceID);
                // Dates are passed on as raw strings, with empty meaning absent, and are not
                // converted as they are in the update.
                ht.Add(clsParameters.dFromDate, string.IsNullOrEmpty(PmsKitActivationDTO.dStartDate) ? "" : PmsKitActivationDTO.dStartDate);
                ht.Add(clsParameters.dToDate, string.IsNullOrEmpty(PmsKitActivationDTO.dEndDate) ? "" : PmsKitActivationDTO.dEndDate);


                Sql_DsTbl = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_KitActivation_Audit, ht);

                  return Sql_DsTbl.Tables[0];
            }

            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
