/*
 * Saves a client master record through a stored procedure and returns the text in the first cell
 * of its first result table. Empty or null DTO fields are replaced by defaults before sending. A
 * new SqlHelper is created on each call and replaces the field's instance.
 */
using System;
using System.Data;
using System.Collections;
using DatabaseOperation.DBContracts;
using BusinessDTO_ELROLIA;
using Utility_ELROLIA;


namespace DatabaseOperation_ELROLIA.Contract
{
    public class PmsClientMasterRepository
    {
        SqlHelper objSqlHelper = new SqlHelper();
        public string InsertDataClientMaster(PmsClientMasterDTO ObjPmsClientMasterDTO)
        {
            try
            {
                DataSet Sql_DsTbl = new DataSet();
                objSqlHelper = new SqlHelper();
                Hashtable ht = new Hashtable();
                DataTable dtDuplicateChk = new DataTable();
                
                ht.Add(clsParameters.vClientCode, string.IsNullOrEmpty(ObjPmsClientMasterDTO.vClientCode) ? "" : ObjPmsClientMasterDTO.vClientCode);
                ht.Add(clsParameters.vClientName, string.IsNullOrEmpty(ObjPmsClientMasterDTO.vClientName) ? "" : ObjPmsClientMasterDTO.vClientName);
                ht.Add(clsParameters.vRemark, string.IsNullOrEmpty(ObjPmsClientMasterDTO.vRemark) ? "" : ObjPmsClientMasterDTO.vRemark);
                // The modifier id defaults to "0" and is kept as a string, the status defaults to
                // "N", and all other fields default to an empty string.
                ht.Add(clsParameters.iModifyBy, string.IsNullOrEmpty(ObjPmsClientMasterDTO.iModifyBy) ? "0" : ObjPmsClientMasterDTO.iModifyBy);

                ht.Add(clsParameters.DataopMode, string.IsNullOrEmpty(ObjPmsClientMasterDTO.DATAOPMODE) ? "" : ObjPmsClientMasterDTO.DATAOPMODE);
                ht.Add(clsParameters.cStatusIndi, string.IsNullOrEmpty(ObjPmsClientMasterDTO.cStatusIndi) ? "N" : ObjPmsClientMasterDTO.cStatusIndi);

                Sql_DsTbl = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_clientmst, ht);
                dtDuplicateChk = Sql_DsTbl.Tables[0];
                // The result is read from a column named Column1 in row zero, so if the procedure
                // returns no rows, Rows[0] throws and the exception is rethrown unchanged.
                return dtDuplicateChk.Rows[0]["Column1"].ToString();
            }
            catch (Exception)
            {
                throw;
            }
        }

       
    }
}
