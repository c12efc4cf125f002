/*
 * Maintains the reason master. One method saves a new, edited or deleted reason depending on the
 * status code in the DTO. The others read reasons by location or by number, the audit trail for
 * one reason, and the list of operation codes. Writes and most reads go through stored procedures
 * on the shared SqlHelper, while the lookup by number uses a filtered table read with escaped
 * input.
 */
using BusinessDTO_ELROLIA;
using DatabaseOperation.DBContracts;
using System;
using System.Collections;
using System.Data;
using Utility_ELROLIA;

namespace DatabaseOperation_ELROLIA.Contract
{
    public class PmsReasonMstRepository
    {
        private SqlHelper objSqlHelper = new SqlHelper();
        public string InsertUpdateDataPmsReason(PmsReasonMstDTO ObjPmsReason)
        {

            try
            {

                DataSet ds = new DataSet();
                // The shared helper is replaced before each save, so later calls on this
                // repository use the new instance.
                objSqlHelper = new SqlHelper();
                Hashtable htblParameters = new Hashtable();
                htblParameters.Add(clsParameters.vReasonDesc, ObjPmsReason.vReasonDesc);
                htblParameters.Add(clsParameters.iModifyBy, ObjPmsReason.iModifyBy);
                htblParameters.Add(clsParameters.dModifyOn, DateTime.Now.ToString("dd-MMM-yyyy HH:mm"));
                htblParameters.Add(clsParameters.vOperationCode, ObjPmsReason.vOperationCode);
                htblParameters.Add(clsParameters.vLocationCode, string.IsNullOrEmpty(ObjPmsReason.vLocationCode) ? "" : ObjPmsReason.vLocationCode);


                // The status code picks the operation. "N" saves a new reason with a one-space
                // remark and reason number 1, while "E" edits and "D" deletes the given reason
                // number with the caller's remark. Any other code adds no status, remark, number
                // or mode parameters, and the procedure is still called with only the five common
                // ones.
                if (ObjPmsReason.cStatusIndi == "N")
                {
                    htblParameters.Add(clsParameters.cStatusIndi, ObjPmsReason.cStatusIndi);
                    htblParameters.Add(clsParameters.vRemarks, " ");
                    htblParameters.Add(clsParameters.nReasonNo, 1);
                    htblParameters.Add(clsParameters.DataopMode, Utilities.DataObjOpenSaveModeEnum.Save);
                }
                else if (ObjPmsReason.cStatusIndi == "E")
                {
                    htblParameters.Add(clsParameters.vRemarks, ObjPmsReason.vRemark);
                    htblParameters.Add(clsParameters.nReasonNo, ObjPmsReason.nReasonNo);
                    htblParameters.Add(clsParameters.DataopMode, Utilities.DataObjOpenSaveModeEnum.Edit);
                    htblParameters.Add(clsParameters.cStatusIndi, ObjPmsReason.cStatusIndi);
                }
                else if (ObjPmsReason.cStatusIndi == "D")
                {
                    htblParameters.Add(clsParameters.vRemarks, ObjPmsReason.vRemark);
                    htblParameters.Add(clsParameters.nReasonNo, ObjPmsReason.nReasonNo);
                    htblParameters.Add(clsParameters.DataopMode, Utilities.DataObjOpenSaveModeEnum.Delete);
                    htblParameters.Add(clsParameters.cStatusIndi, ObjPmsReason.cStatusIndi);
                }

                ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_ReasonMst, htblParameters);



            }
            catch (Exception ex)
            {
                throw ex;
            }
            // Returns the status code it received, not anything from the procedure. A caller
            // therefore gets back "N", "E" or "D" after any call that did not throw.
            return ObjPmsReason.cStatusIndi;
        }
        public DataTable GetAuditTrailRepo(string id)
        {
            DataSet dsTableValue = new DataSet();
            try
            {
                Hashtable htblParameters = new Hashtable();
                // The reason number is passed as the caller's string, without conversion.
                htblParameters.Add(clsParameters.nReasonNo, id);

                dsTableValue = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetReasonAuditTrailData, htblParameters);

            }
            catch (Exception ex)
            {
                throw ex;
            }
            // Only the first result table is returned.
            return dsTableValue.Tables[0];
        }
        public DataTable GetResonData(PmsReasonMstDTO ObjPmsReason)
        {
            DataSet dsTableValue = new DataSet();
            Hashtable htblParameters = new Hashtable();
            try
            {
                // A null location becomes an empty string before it reaches the procedure.
                htblParameters.Add(clsParameters.vLocationCode, string.IsNullOrEmpty(ObjPmsReason.vLocationCode) ? "" : ObjPmsReason.vLocationCode);
                dsTableValue = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetReasonMst, htblParameters);

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dsTableValue.Tables[0];
        }
        public DataTable GetOperationList()
        {
            DataTable dt = new DataTable();
            string ViewName = clsViewName.View_GetOperationCode;
            try
            {
                // An empty condition reads the whole view. This read uses ByView mode, while the
                // table reads use VIEW.
                dt = objSqlHelper.GetDataTable(ViewName, "", Utilities.DataRetrievalModeEnum.ByView);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dt;
        }
        public DataTable GetReasonDataRepo(string nReasonNo)
        {
            try
            {



                string TableName = clsTableName.ReasonMst;
                // The reason number is compared as a quoted literal, so a null number gives
                // nReasonNo = ''.
                string getCondition = "nReasonNo = '" + EscapeSqlValue(nReasonNo) + "'";
                DataTable dtTable = objSqlHelper.GetDataTable(TableName, getCondition, Utilities.DataRetrievalModeEnum.VIEW);

                return dtTable;

            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Doubles single quotes so caller text cannot end the literal early, and maps null to an
        /// empty string.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return (value ?? "").Replace("'", "''");
        }
    }
}
