/*
 * Records a QA review on one product return detail line. It sends transaction, review, stage and
 * user fields to one stored procedure and turns the procedure's scalar reply into a status word.
 */
using BusinessDTO_ELROLIA;
using DatabaseOperation.DBContracts;
using System;
using System.Collections;
using Utility_ELROLIA;

namespace DatabaseOperation_ELROLIA.Contract
{
    public class PmsProductReturnRepository
    {

        private SqlHelper objSqlHelper = new SqlHelper();
        /// <summary>
        /// Each DTO property is passed as it is, with no null or empty defaults. The reply "1"
        /// becomes "success". Any other reply, including an empty one, becomes "error", so callers
        /// only ever see these two words unless the call throws.
        /// </summary>
        public string InsertPmsProductReturnDtlQA(ProductReceiptSelectioNData ProductReceiptSelectioNData)
        {
            string result = "";
            try
            {

                Hashtable htParameter = new Hashtable();
                htParameter.Add(clsParameters.nTransactionNo, ProductReceiptSelectioNData.nTransactionNo);
                htParameter.Add(clsParameters.nTransactionDtlNo, ProductReceiptSelectioNData.nTransactionDtlNo);
                htParameter.Add(clsParameters.vQARemarks, ProductReceiptSelectioNData.vQARemarks);
                htParameter.Add(clsParameters.cIsQAReview, ProductReceiptSelectioNData.cIsQAReview);
                htParameter.Add(clsParameters.vDocTypeCode, ProductReceiptSelectioNData.vDocTypeCode);
                htParameter.Add(clsParameters.cTransferIndi, ProductReceiptSelectioNData.cTransferIndi);
                htParameter.Add(clsParameters.iUserId, ProductReceiptSelectioNData.iUserId);
                htParameter.Add(clsParameters.DataopMode, ProductReceiptSelectioNData.DataopMode);
                htParameter.Add(clsParameters.iStageCode, ProductReceiptSelectioNData.iStageCode);
                result = objSqlHelper.ExecuteProcedure(clsprocedurename.Insert_ProductReturnStockDataQA, htParameter);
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
            catch (Exception ex)
            {
                // Errors from the helper propagate to the caller rather than being reported as
                // "error".
                throw ex;
            }
        }
    }
}
