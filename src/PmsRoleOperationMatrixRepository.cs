/*
 * Saves one role-to-operation mapping by copying a DTO's fields into a parameter Hashtable and
 * running the Insert_RoleOperationMatrix procedure through the SqlHelper held by the repository.
 * Empty fields are replaced with fixed defaults before the call, and the procedure's result is not
 * read.
 */
using System;
using System.Collections;
using System.Data;
using BusinessDTO_ELROLIA;
using DatabaseOperation.DBContracts;
using Utility_ELROLIA;

namespace DatabaseOperation_ELROLIA.Contract { public  class PmsRoleOperationMatrixRepository
    {
        /// <summary>
        /// Created once per repository instance and reused by every call, since
        /// save_RoleOperationMatrix never replaces it.
        /// </summary>
        SqlHelper objSqlHelper = new SqlHelper();
        public string save_RoleOperationMatrix(PmsRoleOperationMatrixDTO objRoleOperationMatrix)
        {
            try
            {
                DataSet dsResult = new DataSet();
                Hashtable htIn = new Hashtable();
                // Null or empty values become the string "0"; status defaults to "N" and active
                // flag to "Y". For example, a DTO with an empty vOperationCode and null
                // cActiveFlag sends "0" and "Y".
                htIn.Add(clsParameters.nRoleOperationNo, string.IsNullOrEmpty(objRoleOperationMatrix.nRoleOperationNo) ? "0" : objRoleOperationMatrix.nRoleOperationNo);
                htIn.Add(clsParameters.vUserTypeCode, string.IsNullOrEmpty(objRoleOperationMatrix.vUserTypeCode) ? "0" : objRoleOperationMatrix.vUserTypeCode);
                htIn.Add(clsParameters.vOperationCode, string.IsNullOrEmpty(objRoleOperationMatrix.vOperationCode) ? "0" : objRoleOperationMatrix.vOperationCode);
                htIn.Add(clsParameters.cStatusIndi, string.IsNullOrEmpty(objRoleOperationMatrix.cStatusIndi) ? "N": objRoleOperationMatrix.cStatusIndi);
                htIn.Add(clsParameters.cActiveFlag, string.IsNullOrEmpty(objRoleOperationMatrix.cActiveFlag) ? "Y" : objRoleOperationMatrix.cActiveFlag);
                htIn.Add(clsParameters.iModifyBy, string.IsNullOrEmpty(objRoleOperationMatrix.iModifyBy) ? "0" : objRoleOperationMatrix.iModifyBy);
                // The returned DataSet is assigned but never inspected.
                dsResult = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_RoleOperationMatrix, htIn);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            // Success is reported only as an empty string, and failures surface only as
            // exceptions.
            return "";
        }
      
    } }
