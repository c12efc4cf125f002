/*
 * Backs the login flow: user lookups against the user master view, password and two-factor login
 * procedures, login failure checks, login session records, Active Directory checks, and OTP and
 * SMS details. Each method builds a Hashtable of named parameters or a filter string and runs it
 * through the shared SqlHelper, mostly returning the first result set as a DataTable. Filter
 * strings are built by concatenation, with each passed-in user name or type code first run through
 * EscapeSqlValue. Several lookups read objects prefixed with clsvariables.OtherDatabaseName. The
 * OTP and SMS methods first read the user row to get the key for their procedure call.
 */
using BusinessDTO_ELROLIA;
using AdAuth.Controllers;
using DatabaseOperation.DBContracts;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Utility_ELROLIA;
namespace DatabaseOperation_ELROLIA.Contract
{
    public class PmsLoginMstRepository
    {
        SqlHelper objSqlHelper = new SqlHelper();

        /// <summary>
        /// Doubles each single quote so the value stays inside the quoted literal of a filter
        /// string; for example ab'c becomes ab''c. Null stays null, which concatenates into the
        /// filter as nothing.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns the rows of the unprefixed user master view for this user name whose status
        /// indicator is not 'C', ordered by user type name.
        /// </summary>
        public DataTable GetProfile(string username)
        {
            DataTable dt = new DataTable();

            try
            {
                dt = objSqlHelper.GetDataTable(clsViewName.View_UserMST, "vUserName='" + EscapeSqlValue(username) + "' AND cStatusIndi <> 'C' order by vUserTypeName", Utilities.DataRetrievalModeEnum.Live);
            }
            catch (Exception e)
            {
                throw e;
            }
            return dt;
        }


        /// <summary>
        /// A null password selects the lookup branch, which sends only the user name and type code
        /// to Proc_GetUserID. Any non-null password, even an empty string, takes the login branch.
        /// The method returns the first result set of whichever procedure ran.
        /// </summary>
        public DataTable LoginAuthentication(LoginDetails objLogin)
        {
            DataSet objds = new DataSet();
            try
            {
                Hashtable objht = new Hashtable();
                if (objLogin.vLoginPass == null)
                {
                    objht.Add(clsParameters.vUserName, objLogin.vUserName);
                    objht.Add(clsParameters.vUserTypeCode, objLogin.vUserTypeCode);

                    objds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetUserID, objht);
                }
                else
                {
                    objht.Add(clsParameters.vUserName, objLogin.vUserName);
                    // The password goes through Utilities.EncryptPassword first, so the procedure
                    // receives that form and not the typed text. A missing IP address, user agent
                    // or GUID is sent as an empty string.
                    objht.Add(clsParameters.vLoginPass, Utilities.EncryptPassword(objLogin.vLoginPass));
                    objht.Add(clsParameters.vUserTypeCode, objLogin.vUserTypeCode);
                    objht.Add(clsParameters.vIPAddress, string.IsNullOrEmpty(objLogin.vIPAddress) ? "" : objLogin.vIPAddress);
                    objht.Add(clsParameters.vUserAgent, string.IsNullOrEmpty(objLogin.vUserAgent) ? "" : objLogin.vUserAgent);
                    objht.Add(clsParameters.vGUID, string.IsNullOrEmpty(objLogin.vGUID) ? "" : objLogin.vGUID);
                    objds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.proc_login, objht);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return objds.Tables[0];
        }
        /// <summary>
        /// Uses the same branching and parameters as LoginAuthentication; only the password branch
        /// differs, calling proc_login_2MFA instead of proc_login.
        /// </summary>
        public DataTable LoginAuthentication_2MFA(LoginDetails objLogin)
        {
            DataSet objds = new DataSet();
            try
            {
                Hashtable objht = new Hashtable();
                if (objLogin.vLoginPass == null)
                {
                    objht.Add(clsParameters.vUserName, objLogin.vUserName);
                    objht.Add(clsParameters.vUserTypeCode, objLogin.vUserTypeCode);

                    objds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetUserID, objht);
                }
                else
                {
                    objht.Add(clsParameters.vUserName, objLogin.vUserName);
                    objht.Add(clsParameters.vLoginPass, Utilities.EncryptPassword(objLogin.vLoginPass));
                    objht.Add(clsParameters.vUserTypeCode, objLogin.vUserTypeCode);
                    objht.Add(clsParameters.vIPAddress, string.IsNullOrEmpty(objLogin.vIPAddress) ? "" : objLogin.vIPAddress);
                    objht.Add(clsParameters.vUserAgent, string.IsNullOrEmpty(objLogin.vUserAgent) ? "" : objLogin.vUserAgent);
                    objht.Add(clsParameters.vGUID, string.IsNullOrEmpty(objLogin.vGUID) ? "" : objLogin.vGUID);
                    objds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.proc_login_2MFA, objht);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return objds.Tables[0];
        }

        /// <summary>
        /// Looks up the user in the prefixed user master view and, when found, fetches that user's
        /// OTP details by user id.
        /// </summary>
        public DataTable GetUserOTPInfo(string username)
        {
            Hashtable objHT = new Hashtable();
            DataSet objds = new DataSet();
            DataTable dt = new DataTable();

            try
            {
                dt = objSqlHelper.GetDataTable(clsvariables.OtherDatabaseName+clsViewName.View_UserMST, "vUserName='" + EscapeSqlValue(username) + "'", Utilities.DataRetrievalModeEnum.Live);
                // With no matching user, objds stays empty and an empty table is returned.
                if (dt.Rows.Count > 0)
                {
                    // Only the first matching row's iUserid is used, and it is sent as text.
                    objHT.Add(clsParameters.iUserId, dt.Rows[0]["iUserid"].ToString());
                    objds = objSqlHelper.ExecuteProcudereWithParams(clsvariables.OtherDatabaseName+clsprocedurename.Proc_GetOTPInfo, objHT);
                }  
            }
            catch (Exception e)
            {
                throw e;
            }
            return objds.Tables.Count > 0 ? objds.Tables[0] : new DataTable();
        }

        public DataTable GetUserLocation(string username)
        {
            DataTable dt = new DataTable();

            try
            {
                // The filter 1=1 matches every row, so the ORDER BY can follow it and all
                // locations come back sorted by vLocationName.
                dt = objSqlHelper.GetDataTable(clsViewName.View_LocationMst, " 1=1 order by vLocationName", Utilities.DataRetrievalModeEnum.Live);
            }
            catch (Exception e)
            {
                throw e;
            }
            return dt;
        }
       
        /// <summary>
        /// Returns the login failure details for a user name and type code; a missing value is sent
        /// as an empty string.
        /// </summary>
        public DataTable ValidateBlockedData(LoginDetails objLogin)
        {
            DataSet objds = new DataSet();
            Hashtable objHT;
            try
            {
                objHT = new Hashtable();
                objHT.Add(clsParameters.vUserName, string.IsNullOrEmpty(objLogin.vUserName) ? "" : objLogin.vUserName);
                objHT.Add(clsParameters.vUserTypeCode, string.IsNullOrEmpty(objLogin.vUserTypeCode) ? "" : objLogin.vUserTypeCode);
                objds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_UserLoginFailureDetails, objHT);
                return objds.Tables[0];
            }
            catch (Exception e)
            {
                throw e;
            }

        }
        /// <summary>
        /// Runs the login failure check with user name, type code and IP address, sending a missing
        /// value as an empty string, and returns the first result set.
        /// </summary>
        public DataTable AssingLoginFailureDetails(LoginDetails objLogin)
        {
            DataSet objds = new DataSet();
            Hashtable objHT;
            try
            {
                objHT = new Hashtable();
                objHT.Add(clsParameters.vUserName, string.IsNullOrEmpty(objLogin.vUserName) ? "" : objLogin.vUserName);
                objHT.Add(clsParameters.vUserTypeCode, string.IsNullOrEmpty(objLogin.vUserTypeCode) ? "" : objLogin.vUserTypeCode);
                objHT.Add(clsParameters.vIPAddress, string.IsNullOrEmpty(objLogin.vIPAddress) ? "" : objLogin.vIPAddress);
                objds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_LoginFailureCheck, objHT);
                return objds.Tables[0];
            }
            catch (Exception e)
            {
                throw e;
            }

        }
        /// <summary>
        /// Records a login session row. A missing user id, GUID or data mode is sent as "0", while
        /// a missing IP address, UTC hour difference or user agent is sent as an empty string. The
        /// login methods send a missing GUID as "" instead.
        /// </summary>
        public DataTable save_UserLoginDetails(LoginDetails objLogin)
        {
            DataSet objds = new DataSet();
            Hashtable objHT;
            try
            {
                objHT = new Hashtable();
                objHT.Add(clsParameters.iUserId, string.IsNullOrEmpty(objLogin.iUserId) ? "0" : objLogin.iUserId);
                objHT.Add(clsParameters.vIPAddress, string.IsNullOrEmpty(objLogin.vIPAddress) ? "" : objLogin.vIPAddress);
                objHT.Add(clsParameters.vUTCHourDiff, string.IsNullOrEmpty(objLogin.vUTCHourDiff) ? "" : objLogin.vUTCHourDiff);
                objHT.Add(clsParameters.vUserAgent, string.IsNullOrEmpty(objLogin.vUserAgent) ? "" : objLogin.vUserAgent);
                objHT.Add(clsParameters.vGUID, string.IsNullOrEmpty(objLogin.vGUID) ? "0" : objLogin.vGUID);
                objHT.Add(clsParameters.DataopMode, string.IsNullOrEmpty(objLogin.DataopMode) ? "0" : objLogin.DataopMode);

                objds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_UserLoginDetails, objHT);
                return objds.Tables[0];
            }
            catch (Exception e)
            {
                throw e;
            }

        }
        /// <summary>
        /// Passes the user name and plain password to ValuesController.IsAdAuth and returns its
        /// status string unchanged.
        /// </summary>
        public string GetADStatus(string username, string password)
        {
            try
            {
                ValuesController authentication = new ValuesController();
                string ADStatus = authentication.IsAdAuth(username, password);
                return ADStatus;
            }
            catch (Exception e)
            {
                throw e;

            }
        }
        /// <summary>
        /// Unlike GetProfile, this reads the prefixed view, also filters by user type code, and
        /// excludes status 'D' rather than 'C'.
        /// </summary>
        public DataTable GetUser(string UserName, string usertypecode)
        {
            DataTable dt = new DataTable();

            try
            {

                dt = objSqlHelper.GetDataTable(clsvariables.OtherDatabaseName+clsViewName.View_UserMST, "vUserName='" + EscapeSqlValue(UserName) + "' AND vusertypecode='"+ EscapeSqlValue(usertypecode) + "' AND cStatusIndi <> 'D' order by vUserTypeName", Utilities.DataRetrievalModeEnum.Live);
            }
            catch (Exception e)
            {
                throw e;
            }
            return dt;
        }
        /// <summary>
        /// Looks up the user's location code, then the SMS settings for that location; with no user
        /// found, it returns an empty table.
        /// </summary>
        public DataTable GetSmsDetails(string UserName, string usertypecode)
        {
            Hashtable objHT = new Hashtable();
            DataTable dt = new DataTable();
            DataSet objds = new DataSet();

            try
            {
                dt = objSqlHelper.GetDataTable(clsvariables.OtherDatabaseName + clsViewName.View_UserMST, "vUserName='" + EscapeSqlValue(UserName) + "' AND vusertypecode='" + EscapeSqlValue(usertypecode) + "' AND cStatusIndi <> 'D' order by vUserTypeName", Utilities.DataRetrievalModeEnum.Live);
                if (dt.Rows.Count > 0)
                {
                    // The location code comes from the first matching user row.
                    objHT.Add(clsParameters.vSMSLocationCode, dt.Rows[0]["vLocationcode"].ToString());
                    objds = objSqlHelper.ExecuteProcudereWithParams(clsvariables.OtherDatabaseName + clsprocedurename.Proc_GetSmsInfo, objHT);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return objds.Tables.Count > 0 ? objds.Tables[0] : new DataTable();
        }
        /// <summary>
        /// Stores an OTP valid for 10 minutes by the server's local clock: created at 14:00, it
        /// ends at 14:10, and it is sent as active "Y". A missing user id is sent as "0" and a
        /// missing OTP as an empty string. The procedure's whole DataSet is returned.
        /// </summary>
        public DataSet Insert_Otp(string Userid, string OTP)
        {
            Hashtable objHT;
            try
            {
                objHT = new Hashtable();
                objHT.Add(clsParameters.iUserId, string.IsNullOrEmpty(Userid) ? "0" : Userid);
                objHT.Add(clsParameters.OTP, string.IsNullOrEmpty(OTP) ? "" : OTP);
                objHT.Add(clsParameters.dStartTime, DateTime.Now);
                objHT.Add(clsParameters.dEndTime, DateTime.Now.AddMinutes(10));
                objHT.Add(clsParameters.IsActive, "Y");

                DataSet dt = objSqlHelper.ExecuteProcudereWithParams(clsvariables.OtherDatabaseName+clsprocedurename.Insert_OTPInfo, objHT);
                return dt;
            }
            catch (Exception e)
            {
                throw e;
            }

        }
    }
}
