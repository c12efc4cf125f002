/*
 * Reads, saves and audits line clearance records for a study product batch. Each method puts DTO
 * values into a Hashtable of named parameters and runs a stored procedure through the SqlHelper
 * held by the repository instance. The read takes the procedure's first result set and splits it
 * by iTypeOfAccordian into four tables. Both save methods call the same insert procedure with the
 * DTO's Table collection converted to a DataTable. They differ in data mode and the QA review
 * fields, and each reduces the procedure's reply to "success" or "error". The audit read returns
 * the first result set as it is.
 */
using DatabaseOperation.DBContracts;
using BusinessDTO_ELROLIA;
using System;
using System.Collections;
using System.Data;

namespace DatabaseOperation_ELROLIA.Contract
{
    public class PmsLineClearanceRepository
    {
        /// <summary>
        /// Every method of this class uses this one instance, and none of them replaces it.
        /// </summary>
        SqlHelper objSqlHelper = new SqlHelper();
        /// <summary>
        /// Returns a DataSet of exactly four tables named Accordian1 to Accordian4, in that order,
        /// one for each iTypeOfAccordian value from 1 to 4. A value with no rows still gives an
        /// empty table with the same columns, so callers can index Tables[0] to Tables[3] without
        /// checking. Rows with any other iTypeOfAccordian value are dropped.
        /// </summary>
        public DataSet GetLineClearanceData(PmsLineClearanceDTO objpms)
        {
            DataTable dt1 = new DataTable();
            DataTable dt2 = new DataTable();
            DataTable dt3 = new DataTable();
            DataTable dt4 = new DataTable();
            DataSet objDs = new DataSet();
            DataSet objds = new DataSet();
            try
            {
                Hashtable objht = new Hashtable();

                // The DTO values go to the procedure unchanged here, with no defaulting of null or
                // empty strings. The batch number is sent under nStudyProductBatchNo, while the
                // save methods send it as nBatchNo.
                objht.Add(Utility_ELROLIA.clsParameters.vWorkSpaceId, objpms.vWorkSpaceId);
                objht.Add(Utility_ELROLIA.clsParameters.nProductTypeID, objpms.nProductTypeID);
                objht.Add(Utility_ELROLIA.clsParameters.nProductNo, objpms.nProductNo);
                objht.Add(Utility_ELROLIA.clsParameters.nStudyProductBatchNo, objpms.nBatchNo);
                objht.Add(Utility_ELROLIA.clsParameters.iPeriod, objpms.iPeriod);
                objht.Add(Utility_ELROLIA.clsParameters.iDayNo, objpms.iDayNo);
                objht.Add(Utility_ELROLIA.clsParameters.iDoseNo, objpms.iDoseNo);
                objht.Add(Utility_ELROLIA.clsParameters.Mode, objpms.Mode);
                objht.Add(Utility_ELROLIA.clsParameters.iTypeOfAccordian, objpms.iTypeOfAccordian);

                objds = objSqlHelper.ExecuteProcudereWithParams(Utility_ELROLIA.clsprocedurename.Proc_LineClearanceData, objht);

                DataTable AllView = new DataTable();
                // The code assumes the procedure returns at least one result set; with none,
                // indexing Tables[0] throws and the exception reaches the caller.
                AllView = objds.Tables[0];
                DataView dvView = new DataView(AllView);

                // The filter needs an iTypeOfAccordian column in the first result set. One
                // DataView is reused, and each new RowFilter replaces the one before it.
                dvView.RowFilter = "iTypeOfAccordian = 1";
                // ToTable copies the filtered rows into a new table that belongs to no DataSet, so
                // it can be added to objDs below. AllView already belongs to objds and could not
                // be added.
                dt1 = dvView.ToTable();
                dt1.TableName = "Accordian1";

                dvView.RowFilter = "iTypeOfAccordian = 2";
                dt2 = dvView.ToTable();
                dt2.TableName = "Accordian2";

                dvView.RowFilter = "iTypeOfAccordian = 3";
                dt3 = dvView.ToTable();
                dt3.TableName = "Accordian3";

                dvView.RowFilter = "iTypeOfAccordian = 4";
                dt4 = dvView.ToTable();
                dt4.TableName = "Accordian4";


                // The order of these calls sets each table's index in the result.
                objDs.Tables.Add(dt1);
                objDs.Tables.Add(dt2);
                objDs.Tables.Add(dt3);
                objDs.Tables.Add(dt4);
                return objDs;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Saves line clearance rows in Save mode. Numeric key fields arrive as strings; null or
        /// empty becomes "0" before Convert.ToInt32. For example, iPeriod "" is sent as 0 and "2"
        /// as 2, while a non-numeric value such as "2a" throws FormatException to the caller.
        /// </summary>
        public string InsertPmsLineClearance(PmsLineClearanceDTO objpms)
        {
            try
            {
                Hashtable objht;
                string result = "";
                DataTable dt = new DataTable();
                // The DTO's Table collection becomes a DataTable sent as the Table parameter, so
                // all rows to save go in one procedure call.
                dt = Utility_ELROLIA.Utilities.ToDataTable(objpms.Table);
                
                objht = new Hashtable();
                objht.Add(Utility_ELROLIA.clsParameters.vWorkSpaceId, string.IsNullOrEmpty(objpms.vWorkSpaceId) ? "" : objpms.vWorkSpaceId);
                objht.Add(Utility_ELROLIA.clsParameters.nProductTypeID, Convert.ToInt32(string.IsNullOrEmpty(objpms.nProductTypeID) ? "0" : objpms.nProductTypeID));
                objht.Add(Utility_ELROLIA.clsParameters.nBatchNo, Convert.ToInt32(string.IsNullOrEmpty(objpms.nBatchNo) ? "0" : objpms.nBatchNo));
                objht.Add(Utility_ELROLIA.clsParameters.nProductNo, Convert.ToInt32(string.IsNullOrEmpty(objpms.nProductNo) ? "0" : objpms.nProductNo));
                objht.Add(Utility_ELROLIA.clsParameters.iPeriod, Convert.ToInt32(string.IsNullOrEmpty(objpms.iPeriod) ? "0" : objpms.iPeriod));
                objht.Add(Utility_ELROLIA.clsParameters.iDoseNo, Convert.ToInt32(string.IsNullOrEmpty(objpms.iDoseNo) ? "0" : objpms.iDoseNo));
                objht.Add(Utility_ELROLIA.clsParameters.iDayNo, Convert.ToInt32(string.IsNullOrEmpty(objpms.iDayNo) ? "0" : objpms.iDayNo));
                objht.Add(Utility_ELROLIA.clsParameters.iModifyBy, Convert.ToInt32(string.IsNullOrEmpty(objpms.iModifyBy) ? "0" : objpms.iModifyBy));
                // The Save enum member is sent as the text of its integer value, not as its name.
                objht.Add(Utility_ELROLIA.clsParameters.DataopMode, Convert.ToString(Convert.ToInt32(Utility_ELROLIA.Utilities.DataObjOpenSaveModeEnum.Save)));
                objht.Add(Utility_ELROLIA.clsParameters.Table, dt);
                objht.Add(Utility_ELROLIA.clsParameters.iTypeOfAccordian, Convert.ToInt32(string.IsNullOrEmpty(objpms.iTypeOfAccordian) ? "0": objpms.iTypeOfAccordian));
                result = objSqlHelper.ExecuteProcedure(Utility_ELROLIA.clsprocedurename.Insert_StudyProductLineClearanceData, objht);
                // Only the exact reply "1" counts as success; any other reply, including an empty
                // one, becomes "error".
                if (result == "1")
                {
                    result = "success";
                }
                else
                {
                    result = "error";
                }
                return result;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Calls the same insert procedure as InsertPmsLineClearance, but in Edit mode and with two
        /// extra parameters: the QA review flag and the remarks. Key fields are defaulted and
        /// converted by the same rules, and the reply maps to "success" or "error" the same way.
        /// </summary>
        public string InsertPmsLineClearanceForQA(PmsLineClearanceDTO objpms)
        {
            try
            {
                Hashtable objht;
                string result = "";
                DataTable dt = new DataTable();
                dt = Utility_ELROLIA.Utilities.ToDataTable(objpms.Table);
                objht = new Hashtable();
                objht.Add(Utility_ELROLIA.clsParameters.vWorkSpaceId, string.IsNullOrEmpty(objpms.vWorkSpaceId) ? "" : objpms.vWorkSpaceId);
                objht.Add(Utility_ELROLIA.clsParameters.nProductTypeID, Convert.ToInt32(string.IsNullOrEmpty(objpms.nProductTypeID) ? "0" : objpms.nProductTypeID));
                objht.Add(Utility_ELROLIA.clsParameters.nBatchNo, Convert.ToInt32(string.IsNullOrEmpty(objpms.nBatchNo) ? "0" : objpms.nBatchNo));
                objht.Add(Utility_ELROLIA.clsParameters.nProductNo, Convert.ToInt32(string.IsNullOrEmpty(objpms.nProductNo) ? "0" : objpms.nProductNo));
                objht.Add(Utility_ELROLIA.clsParameters.iPeriod, Convert.ToInt32(string.IsNullOrEmpty(objpms.iPeriod) ? "0" : objpms.iPeriod));
                objht.Add(Utility_ELROLIA.clsParameters.iDoseNo, Convert.ToInt32(string.IsNullOrEmpty(objpms.iDoseNo) ? "0" : objpms.iDoseNo));
                objht.Add(Utility_ELROLIA.clsParameters.iDayNo, Convert.ToInt32(string.IsNullOrEmpty(objpms.iDayNo) ? "0" : objpms.iDayNo));
                objht.Add(Utility_ELROLIA.clsParameters.iModifyBy, Convert.ToInt32(string.IsNullOrEmpty(objpms.iModifyBy) ? "0" : objpms.iModifyBy));
                objht.Add(Utility_ELROLIA.clsParameters.cIsQAReview, string.IsNullOrEmpty(objpms.cIsQAReview) ? "" : objpms.cIsQAReview);
                objht.Add(Utility_ELROLIA.clsParameters.DataopMode, Convert.ToString(Convert.ToInt32(Utility_ELROLIA.Utilities.DataObjOpenSaveModeEnum.Edit)));
                // The DTO's vRemarks value is sent under the vRemarksForQA parameter name.
                objht.Add(Utility_ELROLIA.clsParameters.vRemarksForQA, string.IsNullOrEmpty(objpms.vRemarks) ? "" : objpms.vRemarks);
                objht.Add(Utility_ELROLIA.clsParameters.iTypeOfAccordian, Convert.ToInt32(string.IsNullOrEmpty(objpms.iTypeOfAccordian) ? "0" : objpms.iTypeOfAccordian));
                objht.Add(Utility_ELROLIA.clsParameters.Table, dt);
               result = objSqlHelper.ExecuteProcedure(Utility_ELROLIA.clsprocedurename.Insert_StudyProductLineClearanceData, objht);
                if (result == "1")
                {
                    result = "success";
                }
                else
                {
                    result = "error";
                }
                return result;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Returns the first result set of the audit procedure for one line clearance detail. The
        /// detail is found by the read's key fields plus nLineClearanceDtlNo, with empty numeric
        /// strings sent as 0 as in the saves.
        /// </summary>
        public DataTable LineClearanceAuditData(PmsLineClearanceDTO objpms)
        {
            DataSet dataSet = new DataSet();
            try
            {
                Hashtable objht = new Hashtable();
                objht.Add(Utility_ELROLIA.clsParameters.vWorkSpaceId, string.IsNullOrEmpty(objpms.vWorkSpaceId) ? "" : objpms.vWorkSpaceId);
                objht.Add(Utility_ELROLIA.clsParameters.nProductTypeID, Convert.ToInt32(string.IsNullOrEmpty(objpms.nProductTypeID) ? "0" : objpms.nProductTypeID));
                objht.Add(Utility_ELROLIA.clsParameters.nProductNo, Convert.ToInt32(string.IsNullOrEmpty(objpms.nProductNo) ? "0" : objpms.nProductNo));
                objht.Add(Utility_ELROLIA.clsParameters.nStudyProductBatchNo, Convert.ToInt32(string.IsNullOrEmpty(objpms.nBatchNo) ? "0" : objpms.nBatchNo));
                objht.Add(Utility_ELROLIA.clsParameters.iPeriod, Convert.ToInt32(string.IsNullOrEmpty(objpms.iPeriod) ? "0" : objpms.iPeriod));
                objht.Add(Utility_ELROLIA.clsParameters.iDayNo, Convert.ToInt32(string.IsNullOrEmpty(objpms.iDayNo) ? "0" : objpms.iDayNo));
                objht.Add(Utility_ELROLIA.clsParameters.iDoseNo, Convert.ToInt32(string.IsNullOrEmpty(objpms.iDoseNo) ? "0" : objpms.iDoseNo));
                objht.Add(Utility_ELROLIA.clsParameters.nLineClearanceDtlNo, Convert.ToInt32(string.IsNullOrEmpty(objpms.nLineClearanceDtlNo) ? "0" : objpms.nLineClearanceDtlNo));
                // iTypeOfAccordian is not converted here, unlike the other key fields, so its
                // string value goes to the procedure as it is.
                objht.Add(Utility_ELROLIA.clsParameters.iTypeOfAccordian, objpms.iTypeOfAccordian);

                dataSet = objSqlHelper.ExecuteProcudereWithParams(Utility_ELROLIA.clsprocedurename.Proc_LineClearanceDataAudit, objht);

                DataTable dt = new DataTable();
                // As in the read, at least one result set is assumed.
                dt = dataSet.Tables[0];
                return dt;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

    }
}
