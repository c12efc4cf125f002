/*
 * Inserts or edits a sponsor master record by passing six DTO fields to Insert_Sponsermst and
 * returning the Column1 value from the first row of the first table the procedure sends back.
 * Empty text fields become an empty string, iModifyBy becomes "0" and cStatusIndi becomes "N".
 * Each call replaces the shared objSqlHelper field with a new SqlHelper before use.
 */
using System;
using System.Collections;
using System.Data;
using BusinessDTO_ELROLIA;
using DatabaseOperation.DBContracts;
using Utility_ELROLIA;

namespace DatabaseOperation_ELROLIA.Contract { public class PmsSponserMasterRepository
    {
        SqlHelper objSqlHelper = new SqlHelper();

        public string InsertDataSponserMaster(PmsSponserMasterDTO ObjPmsSponserMasterDTO)
        {
            try
            {
                DataSet dsResult = new DataSet();
                objSqlHelper = new SqlHelper();
                Hashtable htIn = new Hashtable();
                DataTable dtTable = new DataTable();
              htIn.Add(clsParameters.vSponserCode, string.IsNullOrEmpty(ObjPmsSponserMasterDTO.vSponserCode) ? "" : ObjPmsSponserMasterDTO.vSponserCode);
                htIn.Add(clsParameters.vSponserName, string.IsNullOrEmpty(ObjPmsSponserMasterDTO.vSponserName) ? "" : ObjPmsSponserMasterDTO.vSponserName);
                htIn.Add(clsParameters.vRemark, string.IsNullOrEmpty(ObjPmsSponserMasterDTO.vRemark) ? "" : ObjPmsSponserMasterDTO.vRemark);
                htIn.Add(clsParameters.iModifyBy, string.IsNullOrEmpty(ObjPmsSponserMasterDTO.iModifyBy) ? "0" : ObjPmsSponserMasterDTO.iModifyBy);
                htIn.Add(clsParameters.DataopMode, string.IsNullOrEmpty(ObjPmsSponserMasterDTO.DATAOPMODE) ? "" : ObjPmsSponserMasterDTO.DATAOPMODE);
                htIn.Add(clsParameters.cStatusIndi, string.IsNullOrEmpty(ObjPmsSponserMasterDTO.cStatusIndi) ? "N" : ObjPmsSponserMasterDTO.cStatusIndi);            
                dsResult = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_Sponsermst, htIn);
                // There is no check on table or row count, so an empty result throws at Rows[0],
                // and throw; passes that exception on unchanged.
                dtTable = dsResult.Tables[0];
                return dtTable.Rows[0]["Column1"].ToString();
            }
            catch (Exception ex)
            {
                throw;
            }
        }      
    } }
