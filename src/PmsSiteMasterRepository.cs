/*
 * Stores study sites as rows of the study master through Insert_StudyMst, counts site rows for a
 * study, and reads and writes user activity log entries. save_SiteMaster always marks the row as
 * type "Site" and links it to a parent study through nParentStudyNo. save_SiteMaster,
 * Get_UserActivity and Save_UserActivity each replace the shared objSqlHelper with a new instance,
 * while GetSiteChildCount uses the current one. Failures are handled differently in each case.
 * save_SiteMaster rethrows, GetSiteChildCount returns 0, and the two user-activity methods return
 * an empty string.
 */
using System;
using System.Collections;
using System.Data;
using BusinessDTO_ELROLIA;
using DatabaseOperation.DBContracts;
using Utility_ELROLIA;

namespace DatabaseOperation_ELROLIA.Contract { public class PmsSiteMasterRepository
    {
        SqlHelper objSqlHelper = new SqlHelper();
        public string save_SiteMaster(PmsSiteMasterDTO ObjPmsSiteMasterDTO)
        {
            try
            {
                DataSet dsResult = new DataSet();
                objSqlHelper = new SqlHelper();
                Hashtable htIn = new Hashtable();
              // nStudyNo, nClientNo and nParentStudyNo default to "0", while the text fields,
              // including iModifyBy, default to an empty string.
              htIn.Add(clsParameters.nStudyNo, string.IsNullOrEmpty(ObjPmsSiteMasterDTO.nStudyNo) ? "0" : ObjPmsSiteMasterDTO.nStudyNo);
                // The site number is sent under the vStudyCode key and the sponsor name under
                // vStudyName. The sponsor name is also sent again under its own vSponserName key.
                htIn.Add(clsParameters.vStudyCode, string.IsNullOrEmpty(ObjPmsSiteMasterDTO.vSiteNumber) ? "" : ObjPmsSiteMasterDTO.vSiteNumber);
                htIn.Add(clsParameters.vStudyName, string.IsNullOrEmpty(ObjPmsSiteMasterDTO.vSponserName) ? "" : ObjPmsSiteMasterDTO.vSponserName);
                htIn.Add(clsParameters.nClientNo, string.IsNullOrEmpty(ObjPmsSiteMasterDTO.nClientNo) ? "0" : ObjPmsSiteMasterDTO.nClientNo);
                htIn.Add(clsParameters.IModifyBy, string.IsNullOrEmpty(ObjPmsSiteMasterDTO.iModifyBy) ? "" : ObjPmsSiteMasterDTO.iModifyBy);
                htIn.Add(clsParameters.studyMaster_Remark, string.IsNullOrEmpty(ObjPmsSiteMasterDTO.vRemark) ? "" : ObjPmsSiteMasterDTO.vRemark);
                htIn.Add(clsParameters.studyMaster_cStatusIndi, string.IsNullOrEmpty(ObjPmsSiteMasterDTO.cStatusIndi) ? "N" : ObjPmsSiteMasterDTO.cStatusIndi);
                htIn.Add(clsParameters.vSponserName, string.IsNullOrEmpty(ObjPmsSiteMasterDTO.vSponserName) ? "" : ObjPmsSiteMasterDTO.vSponserName);
                htIn.Add(clsParameters.DATAOPMODE, string.IsNullOrEmpty(ObjPmsSiteMasterDTO.DATAOPMODE) ? "" : ObjPmsSiteMasterDTO.DATAOPMODE);
                // The type is hard-coded, so every row written here is tagged "Site" whatever the
                // DTO holds.
                htIn.Add(clsParameters.vStudySiteType, "Site");
                htIn.Add(clsParameters.nParentStudyNo, string.IsNullOrEmpty(ObjPmsSiteMasterDTO.nParentStudyNo) ? "0" : ObjPmsSiteMasterDTO.nParentStudyNo);
                htIn.Add(clsParameters.vPIName, string.IsNullOrEmpty(ObjPmsSiteMasterDTO.vPIName) ? "" : ObjPmsSiteMasterDTO.vPIName);
                htIn.Add(clsParameters.vSiteName, string.IsNullOrEmpty(ObjPmsSiteMasterDTO.vSiteName) ? "" : ObjPmsSiteMasterDTO.vSiteName);
                htIn.Add(clsParameters.vSiteAddress, string.IsNullOrEmpty(ObjPmsSiteMasterDTO.vSiteAddress) ? "" : ObjPmsSiteMasterDTO.vSiteAddress);
                htIn.Add(clsParameters.ContactPerson, string.IsNullOrEmpty(ObjPmsSiteMasterDTO.ContactPerson) ? "" : ObjPmsSiteMasterDTO.ContactPerson);
                htIn.Add(clsParameters.ContactNumber, string.IsNullOrEmpty(ObjPmsSiteMasterDTO.ContactNumber) ? "" : ObjPmsSiteMasterDTO.ContactNumber);
                htIn.Add(clsParameters.EmailAddress, string.IsNullOrEmpty(ObjPmsSiteMasterDTO.EmailAddress) ? "" : ObjPmsSiteMasterDTO.EmailAddress);
                dsResult = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_StudyMst, htIn);
                // If any table comes back, the Column1 value of its first row is returned; an
                // empty first table throws at Rows[0]. With no table, a fixed message is chosen by
                // DATAOPMODE.
                if (dsResult.Tables.Count > 0)
                    return dsResult.Tables[0].Rows[0]["Column1"].ToString();
                else
                {
                    string message = string.Empty;
                    // Modes map as "1" saved, "2" updated, "3" inactive, "4" active. Any other
                    // value, including null, returns an empty string. For example, mode "3" with
                    // no result set returns the inactive message.
                    if (ObjPmsSiteMasterDTO.DATAOPMODE == "1")
                    {
                        message = "Site details saved successfully.";
                    }
                    else if (ObjPmsSiteMasterDTO.DATAOPMODE == "2")
                    {
                        message = "Site details updated successfully.";
                    }
                    else if (ObjPmsSiteMasterDTO.DATAOPMODE == "3")
                    {
                        message = "Site details inactive successfully.";
                    }
                    else if (ObjPmsSiteMasterDTO.DATAOPMODE == "4")
                    {
                        message = "Site details active successfully.";
                    }
                    return message;
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        /// <summary>
        /// Returns the count of View_SiteMst rows whose nStudyno equals id, plus one. Three matches
        /// give 4, no match gives 1, and any exception gives 0, so 0 is the failure signal.
        /// </summary>
        public int GetSiteChildCount(int id)
        {
            try
            {
                string tableName = clsViewName.View_SiteMst;
                // Because id is an int, only digits and an optional minus sign reach the quoted
                // where text.
                string where = "nStudyno = '" + id + "' ";
                DataTable dt = objSqlHelper.GetDataTable(tableName, where, Utilities.DataRetrievalModeEnum.View);
                if (dt.Rows.Count > 0)
                    return dt.Rows.Count + 1;
                else
                    return 1;


            }
            catch
            {
                return 0;
            }
        }
        public string Get_UserActivity(PmsGet_UserActivity ObjPmsGet_UserActivity)
        {
            DataSet dsResult = new DataSet();
            objSqlHelper = new SqlHelper();
            Hashtable htIn = new Hashtable();
            string message = "";
            try
            {
                // All three parameters default to an empty string.
                htIn.Add(clsParameters.UserActivity_Mode, string.IsNullOrEmpty(ObjPmsGet_UserActivity.Mode) ? "" : ObjPmsGet_UserActivity.Mode);
                htIn.Add(clsParameters.UserActivity_vStudyCode, string.IsNullOrEmpty(ObjPmsGet_UserActivity.vStudyCode) ? "" : ObjPmsGet_UserActivity.vStudyCode);
                htIn.Add(clsParameters.UserActivity_iUserId, string.IsNullOrEmpty(ObjPmsGet_UserActivity.iUserId) ? "" : ObjPmsGet_UserActivity.iUserId);
                dsResult = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Get_UserActivityLog, htIn);
                // Tables[0] is not checked, so a missing result set throws and the catch returns
                // an empty string. Only the iuserid of the first row is used, and any further rows
                // are ignored.
                if (dsResult.Tables[0].Rows.Count > 0)
                {
                    message = dsResult.Tables[0].Rows[0]["iuserid"].ToString();
                }
                else
                {
                    message = "";
                }
                return message;
            }
            catch (Exception ex)
            {
                return message;
            }
        }
        public string Save_UserActivity(PmsSave_UserActivity ObjPmsSave_UserActivity)
        {
            DataSet dsResult = new DataSet();
            objSqlHelper = new SqlHelper();
            Hashtable htIn = new Hashtable();
            string message = "";
            try
            {
                htIn.Add(clsParameters.SaveUserActivity_iUserId, string.IsNullOrEmpty(ObjPmsSave_UserActivity.iUserId) ? "" : ObjPmsSave_UserActivity.iUserId);
                htIn.Add(clsParameters.SaveUserActivity_nStudyNo, string.IsNullOrEmpty(ObjPmsSave_UserActivity.nStudyNo) ? "" : ObjPmsSave_UserActivity.nStudyNo);
                htIn.Add(clsParameters.SaveUserActivity_iModifyBy, string.IsNullOrEmpty(ObjPmsSave_UserActivity.iModifyBy) ? "" : ObjPmsSave_UserActivity.iModifyBy);
                htIn.Add(clsParameters.SaveUserActivity_cStatusIndi, string.IsNullOrEmpty(ObjPmsSave_UserActivity.cStatusIndi) ? "" : ObjPmsSave_UserActivity.cStatusIndi);
                htIn.Add(clsParameters.SaveUserActivity_vAuditRemark, string.IsNullOrEmpty(ObjPmsSave_UserActivity.vAuditRemark) ? "" : ObjPmsSave_UserActivity.vAuditRemark);
                htIn.Add(clsParameters.SaveUserActivity_ExistUser, string.IsNullOrEmpty(ObjPmsSave_UserActivity.ExistUser) ? "" : ObjPmsSave_UserActivity.ExistUser);
                // The result is not inspected; the success message is returned whenever the call
                // does not throw.
                dsResult = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_UserActivityLog, htIn);
                message = "User details saved successfully.";
                return message;
            }
            catch (Exception ex)
            {
                // The message is still empty here, because it is only set after a successful call,
                // so callers see failure as an empty string.
                return message;
            }
        }
    } }
