/*
 * Saves a study record through the study procedure, filling every parameter from the DTO with a
 * default when the text is null or empty. Key numbers default to "0", status to "N" and the other
 * text fields to empty, while the site type is always "Study". The reply is either the procedure's
 * own first value or a message picked from the operation mode.
 */
using System;
using System.Collections;
using DatabaseOperation.DBContracts;
using BusinessDTO_ELROLIA;
using System.Data;
using Utility_ELROLIA;

namespace DatabaseOperation_ELROLIA.Contract
{
    public class PmsStudyMasterRepository
    {
        SqlHelper objSqlHelper = new SqlHelper();
        public string save_StudyMaster(PmsStudyMasterDTO ObjPmsStudyMasterDTO)
        {
            DataSet objDataSet;
            Hashtable ht;
            string str = string.Empty;
            try
            {
                objDataSet = new DataSet();
                objSqlHelper = new DatabaseOperation.DBContracts.SqlHelper();
                ht = new Hashtable();

                // Numeric keys default to "0" rather than empty, so a study goes out with study,
                // client and parent numbers of 0 unless the DTO sets them.
                ht.Add(clsParameters.nStudyNo, string.IsNullOrEmpty(ObjPmsStudyMasterDTO.nStudyNo) ? "0" : ObjPmsStudyMasterDTO.nStudyNo);
                ht.Add(clsParameters.vStudyCode, string.IsNullOrEmpty(ObjPmsStudyMasterDTO.vStudyCode) ? "" : ObjPmsStudyMasterDTO.vStudyCode);
                ht.Add(clsParameters.vStudyName, string.IsNullOrEmpty(ObjPmsStudyMasterDTO.vStudyName) ? "" : ObjPmsStudyMasterDTO.vStudyName);
                ht.Add(clsParameters.nClientNo, string.IsNullOrEmpty(ObjPmsStudyMasterDTO.nClientNo) ? "0" : ObjPmsStudyMasterDTO.nClientNo);
                ht.Add(clsParameters.IModifyBy, string.IsNullOrEmpty(ObjPmsStudyMasterDTO.iModifyBy) ? "" : ObjPmsStudyMasterDTO.iModifyBy);
                ht.Add(clsParameters.studyMaster_Remark, string.IsNullOrEmpty(ObjPmsStudyMasterDTO.vRemark) ? "" : ObjPmsStudyMasterDTO.vRemark);
                ht.Add(clsParameters.studyMaster_cStatusIndi, string.IsNullOrEmpty(ObjPmsStudyMasterDTO.cStatusIndi) ? "N" : ObjPmsStudyMasterDTO.cStatusIndi);
                ht.Add(clsParameters.vSponserName, string.IsNullOrEmpty(ObjPmsStudyMasterDTO.vSponsorName) ? "" : ObjPmsStudyMasterDTO.vSponsorName);
                ht.Add(clsParameters.DATAOPMODE, string.IsNullOrEmpty(ObjPmsStudyMasterDTO.DATAOPMODE) ? "" : ObjPmsStudyMasterDTO.DATAOPMODE);
                ht.Add(clsParameters.vSubmission1, string.IsNullOrEmpty(ObjPmsStudyMasterDTO.vSubmission) ? "" : ObjPmsStudyMasterDTO.vSubmission);
                ht.Add(clsParameters.vPhase, string.IsNullOrEmpty(ObjPmsStudyMasterDTO.vPhase) ? "" : ObjPmsStudyMasterDTO.vPhase);
                ht.Add(clsParameters.vOtherDetails, string.IsNullOrEmpty(ObjPmsStudyMasterDTO.vOtherDetails) ? "" : ObjPmsStudyMasterDTO.vOtherDetails);
                ht.Add(clsParameters.vStudySiteType, "Study");
                ht.Add(clsParameters.nParentStudyNo, string.IsNullOrEmpty(ObjPmsStudyMasterDTO.nParentStudyNo) ? "0" : ObjPmsStudyMasterDTO.nParentStudyNo);
                ht.Add(clsParameters.vPIName, string.IsNullOrEmpty(ObjPmsStudyMasterDTO.vPIName) ? "" : ObjPmsStudyMasterDTO.vPIName);
                ht.Add(clsParameters.vSiteName, string.IsNullOrEmpty(ObjPmsStudyMasterDTO.vSiteName) ? "" : ObjPmsStudyMasterDTO.vSiteName);
                ht.Add(clsParameters.vSiteAddress, string.IsNullOrEmpty(ObjPmsStudyMasterDTO.vSiteAddress) ? "" : ObjPmsStudyMasterDTO.vSiteAddress);

                objDataSet = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_StudyMst, ht);
                // When the procedure returns any table, the Column1 text of its first row is
                // returned as is. An empty first table makes Rows[0] throw.
                if (objDataSet.Tables.Count > 0)
                    return objDataSet.Tables[0].Rows[0]["Column1"].ToString();
                else
                {
                    // Without a result set, the message comes from the mode: "1" saved, "2"
                    // updated, "3" active/inactive. Any other mode, including an empty one,
                    // returns an empty string.
                    if (ObjPmsStudyMasterDTO.DATAOPMODE == "1")
                    {
                        str = "Study details saved successfully.";
                    }
                    else if (ObjPmsStudyMasterDTO.DATAOPMODE == "2")
                    {
                        str = "Study details updated successfully.";
                    }
                    else if (ObjPmsStudyMasterDTO.DATAOPMODE == "3")
                    {
                        str = "Study details active/inactive successfully.";
                    }
                    return str;
                }
            }
            catch (Exception)
            {
                // Rethrows with the original stack trace kept.
                throw;
            }
        }
    }
}
