/*
 * Fetches user activity log rows for a mode, user, study and date range by calling one stored
 * procedure through SqlHelper. Every filter is sent as a string, with null or empty turned into
 * "". The caller gets the first table only when it has rows. Null comes back both for an empty
 * result and for any exception, so callers must check for null.
 */
using BusinessDTO_ELROLIA;
using DatabaseOperation.DBContracts;
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using Utility_ELROLIA;


namespace DatabaseOperation_ELROLIA.Contract
{
    public class PmsUserActivity
    {
        private SqlHelper objSqlHelper = new SqlHelper();
        public DataTable Get_UserActivity(PmsGetUserActivity ObjPmsGetUserActivity)
        {
            try
            {
                DataSet ds = new DataSet();

                objSqlHelper = new SqlHelper();
                Hashtable objhshtble = new Hashtable();


                objhshtble.Add(clsParameters.ActivityMode, string.IsNullOrEmpty(ObjPmsGetUserActivity.vMode) ? "" : ObjPmsGetUserActivity.vMode);

                objhshtble.Add(clsParameters.UserId, string.IsNullOrEmpty(ObjPmsGetUserActivity.iUserId) ? "" : ObjPmsGetUserActivity.iUserId);
                objhshtble.Add(clsParameters.UserStudyNo, string.IsNullOrEmpty(ObjPmsGetUserActivity.nStudyNo) ? "" : ObjPmsGetUserActivity.nStudyNo);
                // Dates are passed as the strings given, so any parsing is left to the procedure.
                objhshtble.Add(clsParameters.ActivityFromDate, string.IsNullOrEmpty(ObjPmsGetUserActivity.dFromDate) ? "" : ObjPmsGetUserActivity.dFromDate);
                objhshtble.Add(clsParameters.ActivityToDate, string.IsNullOrEmpty(ObjPmsGetUserActivity.dToDate) ? "" : ObjPmsGetUserActivity.dToDate);

                ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_Get_UserActivityLogReport, objhshtble);

                if (ds.Tables[0].Rows.Count > 0)
                {
                    return ds.Tables[0];
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {
                return null;
            }


        }
    }
}
