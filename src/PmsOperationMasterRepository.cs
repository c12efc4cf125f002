/*
 * Saves an operation master record through one insert procedure and turns the outcome into a
 * message for the caller. Missing codes, sequence number and modifier are sent as "0", and missing
 * text fields as an empty string.
 */
using DatabaseOperation.DBContracts;
using BusinessDTO_ELROLIA;
using System;
using System.Collections;
using System.Data;
namespace DatabaseOperation_ELROLIA.Contract
{
    public class PmsOperationMasterRepository
    {

        SqlHelper objSqlHelper = new SqlHelper();
        /// <summary>
        /// A message from the procedure wins: when it returns any result set, the first row's
        /// Column1 text is returned as it is. Otherwise DATAOPMODE picks the message: "1" saved,
        /// "2" updated, "3" inactive. Any other value, including null, gives an empty string.
        /// </summary>
        public string save_OperationMaster(PmsOperationMasterDTO ObjPmsOperationMasterDTO)
        {
            DataSet objds;
            Hashtable objht;
            string result=string.Empty;
            try
            {
                objds = new DataSet();
                // A new SqlHelper replaces the field on every call.
                objSqlHelper = new SqlHelper();
                objht = new Hashtable();
                objht.Add(Utility_ELROLIA.clsParameters.vOperationCode, string.IsNullOrEmpty(ObjPmsOperationMasterDTO.vOperationCode) ? "0" : ObjPmsOperationMasterDTO.vOperationCode);
                objht.Add(Utility_ELROLIA.clsParameters.vOperationName, string.IsNullOrEmpty(ObjPmsOperationMasterDTO.vOperationName) ? "" : ObjPmsOperationMasterDTO.vOperationName);
                objht.Add(Utility_ELROLIA.clsParameters.vOperationPath, string.IsNullOrEmpty(ObjPmsOperationMasterDTO.vOperationPath) ? "" : ObjPmsOperationMasterDTO.vOperationPath);
                objht.Add(Utility_ELROLIA.clsParameters.vParentOperationCode, string.IsNullOrEmpty(ObjPmsOperationMasterDTO.vParentOperationCode) ? "0" : ObjPmsOperationMasterDTO.vParentOperationCode);
                objht.Add(Utility_ELROLIA.clsParameters.iSeqNo, string.IsNullOrEmpty(ObjPmsOperationMasterDTO.iSeqNo) ? "0" : ObjPmsOperationMasterDTO.iSeqNo);
                objht.Add(Utility_ELROLIA.clsParameters.cStatusIndi, string.IsNullOrEmpty(ObjPmsOperationMasterDTO.cStatusIndi) ? "" : ObjPmsOperationMasterDTO.cStatusIndi);
                objht.Add(Utility_ELROLIA.clsParameters.iModifyBy, string.IsNullOrEmpty(ObjPmsOperationMasterDTO.iModifyBy) ? "0" : ObjPmsOperationMasterDTO.iModifyBy);              
                objht.Add(Utility_ELROLIA.clsParameters.DataopMode, string.IsNullOrEmpty(ObjPmsOperationMasterDTO.DATAOPMODE) ? "" : ObjPmsOperationMasterDTO.DATAOPMODE);
                
                objds = objSqlHelper.ExecuteProcudereWithParams(Utility_ELROLIA.clsprocedurename.Insert_OperationMst, objht);
                if (objds.Tables.Count > 0)
                    return objds.Tables[0].Rows[0]["Column1"].ToString();                
                if (ObjPmsOperationMasterDTO.DATAOPMODE == "1")
                {
                    result = "Operation details saved successfully.";
                }
                else if (ObjPmsOperationMasterDTO.DATAOPMODE == "2")
                {
                    result = "Operation details updated successfully.";
                }
                else if (ObjPmsOperationMasterDTO.DATAOPMODE == "3")
                {
                    result = "Operation details inactive successfully.";
                }
                return result;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
