/*
 * Stores a changed password by encrypting the confirmed new password with
 * Utilities.EncryptPassword. It passes that, with the user id, modifier and status, to a stored
 * procedure and returns the procedure's whole DataSet.
 */
using System;
using System.Data;
using System.Collections;
using DatabaseOperation.DBContracts;
using BusinessDTO_ELROLIA;
using Utility_ELROLIA;

namespace DatabaseOperation_ELROLIA.Contract
{
    public class PmsChangePwd
    {
        DataSet Sql_DsTbl;
        SqlHelper objSqlHelper = new SqlHelper();
        Hashtable ht;

        public PmsChangePwd()
        {
            Sql_DsTbl = new DataSet();
            ht = new Hashtable();
        }

        public DataSet Insert_ChangePassword(ChangePasswordData _PmsChangePasswordDatatDTO)
        {
            try
            {
                ht = new Hashtable();

                ht.Add(clsParameters.iUserId, _PmsChangePasswordDatatDTO.iUserId);
                // Only ConfirmNewPassword is read here, and no other password field of the DTO is
                // sent.
                ht.Add(clsParameters.vLoginPass, Utilities.EncryptPassword(_PmsChangePasswordDatatDTO.ConfirmNewPassword));
                ht.Add(clsParameters.iModifyBy, _PmsChangePasswordDatatDTO.iModifyBy);
                ht.Add(clsParameters.cStatusIndi, _PmsChangePasswordDatatDTO.cStatusIndi);

                // This local hides the Sql_DsTbl field, which keeps the empty DataSet created in
                // the constructor.
                DataSet Sql_DsTbl = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_ChangePassword, ht);

                    return Sql_DsTbl;
            }

            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
