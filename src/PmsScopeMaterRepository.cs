/*
 * Writes and reads scope master data through stored procedures. Insert_UpdateScopeMaster and
 * UpdateScopeWiseProject both call Insert_ScopeMst with the same eight parameters and the same
 * defaults. They differ in what they return: the first returns the Column1 value of the first row,
 * the second returns the whole first table. GetScopeWiseProject runs Proc_GetScopeValues with no
 * parameters. Insert_UpdateScopeMaster replaces the shared objSqlHelper with a new instance on
 * each call, while the other two use whatever instance the field holds.
 */
using System;
using System.Collections;
using System.Data;
using BusinessDTO_ELROLIA;
using DatabaseOperation.DBContracts;
using Utility_ELROLIA;

namespace DatabaseOperation_ELROLIA.Contract { public class PmsScopeMaterRepository
    {
        SqlHelper objSqlHelper = new SqlHelper();
        public string Insert_UpdateScopeMaster(PmsScopeMasterDTO ObjPmsScopeMasterDTO)
        {
            try
            {
                DataSet dsResult = new DataSet();
                objSqlHelper = new SqlHelper();
                Hashtable htIn = new Hashtable();
                DataTable dtTable = new DataTable();
               // nScopeNo defaults to an empty string rather than "0", and vScopeName defaults to
               // "1". For example, a DTO with null vScopeName sends "1" as the name.
               htIn.Add(clsParameters.nScopeNo, string.IsNullOrEmpty(ObjPmsScopeMasterDTO.nScopeNo) ? "" : ObjPmsScopeMasterDTO.nScopeNo);
                htIn.Add(clsParameters.vScopeName, string.IsNullOrEmpty(ObjPmsScopeMasterDTO.vScopeName) ? "1" : ObjPmsScopeMasterDTO.vScopeName);
                htIn.Add(clsParameters.vScopeValues, string.IsNullOrEmpty(ObjPmsScopeMasterDTO.vScopeValues) ? "" : ObjPmsScopeMasterDTO.vScopeValues);
                htIn.Add(clsParameters.vScopeValuesText, string.IsNullOrEmpty(ObjPmsScopeMasterDTO.vScopeValuesText) ? "" : ObjPmsScopeMasterDTO.vScopeValuesText);
                htIn.Add(clsParameters.iModifyBy, string.IsNullOrEmpty(ObjPmsScopeMasterDTO.iModifyBy) ? "0" : ObjPmsScopeMasterDTO.iModifyBy);
                htIn.Add(clsParameters.cStatusIndi, string.IsNullOrEmpty(ObjPmsScopeMasterDTO.cStatusIndi) ? "N" : ObjPmsScopeMasterDTO.cStatusIndi);
                htIn.Add(clsParameters.DataopMode, string.IsNullOrEmpty(ObjPmsScopeMasterDTO.DATAOPMODE) ? "" : ObjPmsScopeMasterDTO.DATAOPMODE);
                htIn.Add(clsParameters.vRemark, string.IsNullOrEmpty(ObjPmsScopeMasterDTO.vRemark) ? "" : ObjPmsScopeMasterDTO.vRemark);
                dsResult = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_ScopeMst, htIn);
                // Tables[0] and Rows[0] are read without checks, so a call that returns no table
                // or no row throws; throw; below passes that exception on unchanged.
                dtTable = dsResult.Tables[0];
                return dtTable.Rows[0]["Column1"].ToString();
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        /// <summary>
        /// There is no try block, and Tables[0] throws if the procedure returns no result set.
        /// </summary>
        public DataTable GetScopeWiseProject()
        {          
                DataSet dsResult = null;
                dsResult = objSqlHelper.ExecuteProcudereWithOutParams(clsprocedurename.Proc_GetScopeValues);
                return dsResult.Tables[0];          
        }

        /// <summary>
        /// Adds the same keys and defaults as Insert_UpdateScopeMaster; Hashtable order does not
        /// matter. It returns the first table unread, and exceptions propagate directly because
        /// there is no handler.
        /// </summary>
        public DataTable UpdateScopeWiseProject(PmsScopeMasterDTO ObjPmsScopeMasterDTO)
        {
            DataSet dsResult = null;
            Hashtable htIn = new Hashtable();
            htIn.Add(clsParameters.nScopeNo, string.IsNullOrEmpty(ObjPmsScopeMasterDTO.nScopeNo) ? "" : ObjPmsScopeMasterDTO.nScopeNo);
            htIn.Add(clsParameters.cStatusIndi, string.IsNullOrEmpty(ObjPmsScopeMasterDTO.cStatusIndi) ? "N" : ObjPmsScopeMasterDTO.cStatusIndi);
            htIn.Add(clsParameters.DataopMode, string.IsNullOrEmpty(ObjPmsScopeMasterDTO.DATAOPMODE) ? "" : ObjPmsScopeMasterDTO.DATAOPMODE);
            htIn.Add(clsParameters.vScopeName, string.IsNullOrEmpty(ObjPmsScopeMasterDTO.vScopeName) ? "1" : ObjPmsScopeMasterDTO.vScopeName);
            htIn.Add(clsParameters.vScopeValues, string.IsNullOrEmpty(ObjPmsScopeMasterDTO.vScopeValues) ? "" : ObjPmsScopeMasterDTO.vScopeValues);
            htIn.Add(clsParameters.vScopeValuesText, string.IsNullOrEmpty(ObjPmsScopeMasterDTO.vScopeValuesText) ? "" : ObjPmsScopeMasterDTO.vScopeValuesText);
            htIn.Add(clsParameters.iModifyBy, string.IsNullOrEmpty(ObjPmsScopeMasterDTO.iModifyBy) ? "0" : ObjPmsScopeMasterDTO.iModifyBy);
            htIn.Add(clsParameters.vRemark, string.IsNullOrEmpty(ObjPmsScopeMasterDTO.vRemark) ? "" : ObjPmsScopeMasterDTO.vRemark);
            dsResult = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_ScopeMst, htIn);
            return dsResult.Tables[0];
        }
        
    } }
