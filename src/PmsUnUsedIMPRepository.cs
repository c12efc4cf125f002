/*
 * Saves unused IMP entries and reads their details by calling stored procedures through SqlHelper.
 * The insert builds a Hashtable from parameter names to values. Null or empty DTO fields become ""
 * or "0", and the numeric ones are converted to int. It sends a fixed DataopMode and returns a set
 * success message, which is kept in the public alertmessage field. The detail read sends the
 * workspace and user ids and returns the first result table. Both methods share one SqlHelper
 * field, and the insert swaps in a new instance before each use.
 */
using System;
using System.Collections;
using System.Data;
using BusinessDTO_ELROLIA;
using DatabaseOperation.DBContracts;
using Utility_ELROLIA;

namespace DatabaseOperation_ELROLIA.Contract
{
    public class PmsUnUsedIMPRepository
    {
        /// <summary>
        /// Shared by both methods. InsertPMSUnsedIMPRepository replaces it on every call, while
        /// UnUsedIMPDetailsRepository uses whichever instance is current.
        /// </summary>
        private SqlHelper objSqlHelper = new SqlHelper();

        /// <summary>
        /// Assigned only after the insert procedure returns without an exception, and it stays on
        /// the instance between calls.
        /// </summary>
        public string alertmessage;

        public string InsertPMSUnsedIMPRepository(PmsUnUsedIMPDTO _PmsUnUsedIMPDTO)
        {
            try
            {
                DataSet ds = new DataSet();

                objSqlHelper = new SqlHelper();
                Hashtable objhshtble = new Hashtable();
                objhshtble.Add(clsParameters.vWorkSpaceId, string.IsNullOrEmpty(_PmsUnUsedIMPDTO.vWorkSpaceID) ? "" : _PmsUnUsedIMPDTO.vWorkSpaceID);
                // Numeric fields turn null or empty into "0" before Convert.ToInt32. For example,
                // "12" becomes 12 and "" becomes 0, while "abc" throws a FormatException that the
                // catch rethrows.
                objhshtble.Add(clsParameters.nProductTypeID, Convert.ToInt32(string.IsNullOrEmpty(_PmsUnUsedIMPDTO.nProductTypeID) ? "0" : _PmsUnUsedIMPDTO.nProductTypeID));
                objhshtble.Add(clsParameters.nProductNo, Convert.ToInt32(string.IsNullOrEmpty(_PmsUnUsedIMPDTO.nProductNo) ? "0" : _PmsUnUsedIMPDTO.nProductNo));
                objhshtble.Add(clsParameters.nStudyProductBatchNo, Convert.ToInt32(string.IsNullOrEmpty(_PmsUnUsedIMPDTO.nStudyProductBatchNo) ? "0" : _PmsUnUsedIMPDTO.nStudyProductBatchNo));
                // An empty storage area becomes the string "0" and is not converted to a number.
                objhshtble.Add(clsParameters.vStorageArea, string.IsNullOrEmpty(_PmsUnUsedIMPDTO.vStorageArea) ? "0" : _PmsUnUsedIMPDTO.vStorageArea);
                objhshtble.Add(clsParameters.iUnUsedQty, Convert.ToInt32(string.IsNullOrEmpty(_PmsUnUsedIMPDTO.iUnUsedQty) ? "0" : _PmsUnUsedIMPDTO.iUnUsedQty));
                objhshtble.Add(clsParameters.cLocationIndicator, string.IsNullOrEmpty(_PmsUnUsedIMPDTO.cLocationIndicator) ? "" : _PmsUnUsedIMPDTO.cLocationIndicator);
                objhshtble.Add(clsParameters.vRemark, string.IsNullOrEmpty(_PmsUnUsedIMPDTO.vRemark) ? "" : _PmsUnUsedIMPDTO.vRemark);
                objhshtble.Add(clsParameters.iModifyBy, Convert.ToInt32(string.IsNullOrEmpty(_PmsUnUsedIMPDTO.iModifyBy) ? "0" : _PmsUnUsedIMPDTO.iModifyBy));
                objhshtble.Add(clsParameters.vSubjectNo, string.IsNullOrEmpty(_PmsUnUsedIMPDTO.vSubjectNo) ? "" : _PmsUnUsedIMPDTO.vSubjectNo);
                objhshtble.Add(clsParameters.cUnUsedStatus, string.IsNullOrEmpty(_PmsUnUsedIMPDTO.cUnUsedStatus) ? "" : _PmsUnUsedIMPDTO.cUnUsedStatus);
                objhshtble.Add(clsParameters.cTransferIndi, string.IsNullOrEmpty(_PmsUnUsedIMPDTO.cTransferIndi) ? "" : _PmsUnUsedIMPDTO.cTransferIndi);
                objhshtble.Add(clsParameters.vKitNo, string.IsNullOrEmpty(_PmsUnUsedIMPDTO.vKitNo) ? "" : _PmsUnUsedIMPDTO.vKitNo);
                objhshtble.Add(clsParameters.vStudyProductLabelNo, string.IsNullOrEmpty(_PmsUnUsedIMPDTO.vStudyProductLabelNo) ? "" : _PmsUnUsedIMPDTO.vStudyProductLabelNo);
                // Despite the numeric-looking name, the container count is passed as a string, and
                // empty becomes "".
                objhshtble.Add(clsParameters.iNoOfContainers, string.IsNullOrEmpty(_PmsUnUsedIMPDTO.iNoOfContainers) ? "" : _PmsUnUsedIMPDTO.iNoOfContainers);
                objhshtble.Add(clsParameters.vUnit, string.IsNullOrEmpty(_PmsUnUsedIMPDTO.vUnit) ? "" : _PmsUnUsedIMPDTO.vUnit);
                // DataopMode is fixed at "1" for every call from this method.
                objhshtble.Add(clsParameters.DataopMode, "1");
                ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_UnusedIMPDtl, objhshtble);
                // Reached only if the procedure call did not throw, so a returned message always
                // follows a completed call.
                alertmessage = "Unused IMP Saved Successfully !";
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return alertmessage;
        }

        /// <summary>
        /// The workspace and user ids are passed exactly as given, with no empty-value defaults.
        /// </summary>
        public DataTable UnUsedIMPDetailsRepository(PmsUnusedIMPDashboard _PmsUnusedIMPDashboard)
        {
            DataSet ds = new DataSet();
            try
            {
                Hashtable objhshtble = new Hashtable();

                objhshtble.Add(clsParameters.vWorkSpaceId, _PmsUnusedIMPDashboard.vWorkSpaceID);
                objhshtble.Add(clsParameters.iUserId, _PmsUnusedIMPDashboard.iUserID);
                ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetUnUsedIMPDetail, objhshtble);

            }
            catch (Exception ex)
            {
                throw ex;
            }
            // This is outside the try, so a result with no tables throws here directly instead of
            // passing through the catch.
            return ds.Tables[0];
        }


    }
}
