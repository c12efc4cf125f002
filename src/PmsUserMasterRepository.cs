/*
 * Reads study project data and saves user master records through stored procedures called via
 * SqlHelper. The read sends only an empty workspace id. The save maps each DTO field to a named
 * parameter and fills defaults for empty values. It encrypts the password with
 * Utilities.EncryptPassword and stamps the three date parameters with the current local time. The
 * caller's DATAOPMODE is passed through unchanged. Both methods return the first table of the
 * procedure result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using BusinessDTO_ELROLIA;
using DatabaseOperation.DBContracts;
using Utility_ELROLIA;

namespace DatabaseOperation_ELROLIA.Contract
{
    public class PmsUserMasterRepository
    {
        private SqlHelper objSqlHelper = new SqlHelper();

        /// <summary>
        /// An empty workspace id is sent, and the rows from the first result table are returned.
        /// </summary>
        public DataTable PmsUserMaster()
        {
            DataSet ds = new DataSet();
            try
            {
                Hashtable objhshtble = new Hashtable();

                objhshtble.Add(clsParameters.vWorkSpaceId, "");
                ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetStudyProjectWiseData, objhshtble);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            // This is outside the try, so a result set with no tables throws here.
            return ds.Tables[0];
        }
        /// <summary>
        /// Builds the parameter set for Insert_UserMst and returns its first result table. Empty
        /// inputs are replaced as follows: user id "0", group code and scope "1", user type,
        /// department and location "0001", extension "0", and status "N".
        /// </summary>
        public DataTable InsertUserMasterData(PmsUserMaster ObjPmsUserMaster)
        {
            try
            {
                DataSet ds = new DataSet();
                // Replaces the shared helper with a new instance before this call.
                objSqlHelper = new SqlHelper();
                Hashtable objhshtble = new Hashtable();
                objhshtble.Add(clsParameters.iUserId, string.IsNullOrEmpty(ObjPmsUserMaster.iUserId) ? "0" : ObjPmsUserMaster.iUserId);
                objhshtble.Add(clsParameters.iUserGroupCode, string.IsNullOrEmpty(ObjPmsUserMaster.iUserGroupCode) ? "1" : ObjPmsUserMaster.iUserGroupCode);
                objhshtble.Add(clsParameters.nScopeNo, string.IsNullOrEmpty(ObjPmsUserMaster.nScopeNo) ? "1" : ObjPmsUserMaster.nScopeNo);
                // The DTO's vUserName feeds the vUserNameMst parameter, while the vUserName
                // parameter receives the login name from vLoginName.
                objhshtble.Add(clsParameters.vUserNameMst, string.IsNullOrEmpty(ObjPmsUserMaster.vUserName) ? "" : ObjPmsUserMaster.vUserName);
                objhshtble.Add(clsParameters.vFirstName, string.IsNullOrEmpty(ObjPmsUserMaster.vFirstName) ? "" : ObjPmsUserMaster.vFirstName);
                objhshtble.Add(clsParameters.vLastName, string.IsNullOrEmpty(ObjPmsUserMaster.vLastName) ? "" : ObjPmsUserMaster.vLastName);
                objhshtble.Add(clsParameters.vUserName, string.IsNullOrEmpty(ObjPmsUserMaster.vLoginName) ? "" : ObjPmsUserMaster.vLoginName);
                // Only a non-empty password is encrypted, and an empty one is sent as "".
                objhshtble.Add(clsParameters.vLoginPass, string.IsNullOrEmpty(ObjPmsUserMaster.vLoginPass) ? "" : Utilities.EncryptPassword(ObjPmsUserMaster.vLoginPass));
                objhshtble.Add(clsParameters.vUserTypeCode, string.IsNullOrEmpty(ObjPmsUserMaster.vUserTypeCode) ? "0001" : ObjPmsUserMaster.vUserTypeCode);
                objhshtble.Add(clsParameters.vDeptCode, string.IsNullOrEmpty(ObjPmsUserMaster.vDeptCode) ? "0001" : ObjPmsUserMaster.vDeptCode);
                objhshtble.Add(clsParameters.vLocationCode, string.IsNullOrEmpty(ObjPmsUserMaster.vLocationCode) ? "0001" : ObjPmsUserMaster.vLocationCode);
                objhshtble.Add(clsParameters.vEmailId, string.IsNullOrEmpty(ObjPmsUserMaster.vEmailId) ? "" : ObjPmsUserMaster.vEmailId);
                objhshtble.Add(clsParameters.vPhoneNo, string.IsNullOrEmpty(ObjPmsUserMaster.vPhoneNo) ? "" : ObjPmsUserMaster.vPhoneNo);
                objhshtble.Add(clsParameters.vExtNo, string.IsNullOrEmpty(ObjPmsUserMaster.vExtNo) ? "0" : ObjPmsUserMaster.vExtNo);
                objhshtble.Add(clsParameters.vRemark, string.IsNullOrEmpty(ObjPmsUserMaster.vRemark) ? "" : ObjPmsUserMaster.vRemark);
                objhshtble.Add(clsParameters.iModifyBy, string.IsNullOrEmpty(ObjPmsUserMaster.iModifyBy) ? "0" : ObjPmsUserMaster.iModifyBy);
                objhshtble.Add(clsParameters.cStatusIndi, string.IsNullOrEmpty(ObjPmsUserMaster.cStatusIndi) ? "N" : ObjPmsUserMaster.cStatusIndi);
                // Each DateTime.Now call reads the clock separately, so the three timestamps can
                // differ by a few ticks.
                objhshtble.Add(clsParameters.dModifyOn, DateTime.Now);
                objhshtble.Add(clsParameters.dFromDate, DateTime.Now);
                objhshtble.Add(clsParameters.dToDate, DateTime.Now);
                // IsActive is always sent as "A", no matter what the DTO holds.
                objhshtble.Add(clsParameters.IsActive, "A");
                objhshtble.Add(clsParameters.isMFA, string.IsNullOrEmpty(ObjPmsUserMaster.isMFA) ? "" : ObjPmsUserMaster.isMFA);
                objhshtble.Add(clsParameters.isMFAEmail, string.IsNullOrEmpty(ObjPmsUserMaster.isMFAEmail) ? "" : ObjPmsUserMaster.isMFAEmail);
                objhshtble.Add(clsParameters.isMFASms, string.IsNullOrEmpty(ObjPmsUserMaster.isMFASms) ? "" : ObjPmsUserMaster.isMFASms);
                // An empty DATAOPMODE is sent as "", so the procedure receives no mode value.
                objhshtble.Add(clsParameters.DataopMode, string.IsNullOrEmpty(ObjPmsUserMaster.DATAOPMODE) ? "" : ObjPmsUserMaster.DATAOPMODE);

                ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_UserMst, objhshtble);

                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
    }
}
