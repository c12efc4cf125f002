/*
 * Writes document-upload metadata through one stored procedure and reads the uploaded files for a
 * workspace and user through another. Both methods build a parameter Hashtable and call
 * SqlHelper.ExecuteProcudereWithParams. The upload discards the procedure's result and reports a
 * fixed message, while the lookup returns the first result table.
 */
using System;
using System.Data;
using DatabaseOperation.DBContracts;
using BusinessDTO_ELROLIA;
using System.Collections;
using System.Data.Sql;
using System.Data.SqlClient;
using Utility_ELROLIA;


namespace DatabaseOperation_ELROLIA.Contract
{
    public class PmsDocumentRepository
    {
        SqlHelper objSqlHelper = new SqlHelper();
        public string FileUploadRepo(GeneralDTO ObjGeneralDTO)
        {
            try
            {
                DataSet Sql_DsTbl = new DataSet();
                objSqlHelper = new SqlHelper();
                Hashtable ht = new Hashtable();

                // Every field is sent as a string, including numeric-looking ones such as nFileNo
                // and iModifyBy, with an empty string in place of null or empty.
                ht.Add(clsParameters.nFileNo, string.IsNullOrEmpty(ObjGeneralDTO.nFileNo) ? "" : ObjGeneralDTO.nFileNo);
                ht.Add(clsParameters.vWorkSpaceId, string.IsNullOrEmpty(ObjGeneralDTO.vWorkSpaceId) ? "" : ObjGeneralDTO.vWorkSpaceId);
                ht.Add(clsParameters.vOperationCode, string.IsNullOrEmpty(ObjGeneralDTO.vOperationCode) ? "" : ObjGeneralDTO.vOperationCode);
                ht.Add(clsParameters.vRefNo, string.IsNullOrEmpty(ObjGeneralDTO.vRefNo) ? "" : ObjGeneralDTO.vRefNo);
                ht.Add(clsParameters.vDescription, string.IsNullOrEmpty(ObjGeneralDTO.vDescription) ? "" : ObjGeneralDTO.vDescription);
                ht.Add(clsParameters.vRemark, string.IsNullOrEmpty(ObjGeneralDTO.vRemark) ? "" : ObjGeneralDTO.vRemark);
                ht.Add(clsParameters.vFilePath, string.IsNullOrEmpty(ObjGeneralDTO.vFilePath) ? "" : ObjGeneralDTO.vFilePath);
                ht.Add(clsParameters.iModifyBy, string.IsNullOrEmpty(ObjGeneralDTO.iModifyBy) ? "" : ObjGeneralDTO.iModifyBy);
                ht.Add(clsParameters.cStatusIndi, string.IsNullOrEmpty(ObjGeneralDTO.cStatusIndi) ? "" : ObjGeneralDTO.cStatusIndi);
                // The modification time comes from the local clock of the machine running this
                // code, formatted to minutes, not from the DTO.
                ht.Add(clsParameters.dModifyOn, DateTime.Now.ToString("dd-MMM-yyyy HH:mm"));
                ht.Add(clsParameters.DataopMode, string.IsNullOrEmpty(ObjGeneralDTO.DATAOPMODE) ? "" : ObjGeneralDTO.DATAOPMODE);

                Sql_DsTbl = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_Documentsmst, ht);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            // This message is returned whenever the procedure call does not throw, and nothing
            // from its result is checked.
            return "Data Saved Successfully";
        }

        /// <summary>
        /// The id argument is sent as the workspace id and UserId as the user id, both passed as
        /// given with no empty-string defaults.
        /// </summary>
        public DataTable GetFileNameProjectWise(string id, string UserId)
        {
            DataSet dsDetails = new DataSet();
            try
            {
                Hashtable ht = new Hashtable();
                ht.Add(clsParameters.iUserId, UserId);
                ht.Add(clsParameters.vWorkSpaceId, id);

                dsDetails = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_FileUploadDataProjectWise, ht);
            }

            catch (Exception ex)
            {
                throw ex;
            }

            return dsDetails.Tables[0];
        }
    }
}
