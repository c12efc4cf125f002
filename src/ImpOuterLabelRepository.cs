/*
 * Fetches outer-label details for one study product batch by sending the batch number, workspace
 * id, product number and product type id to a stored procedure and returning its first result
 * table.
 */
using System;
using System.Data;
using DatabaseOperation.DBContracts;
using BusinessDTO;
using BusinessDTO_ELROLIA;
using System.Collections;
using Utility_ELROLIA;

namespace DatabaseOperation_ELROLIA.Contract
{
    public class ImpOuterLabelRepository
    {
        SqlHelper objSqlHelper = new SqlHelper();

        public DataTable ImpOuterLabelDetail(IMPOuterLabel objIMPOuterLabel)
        {
            DataSet dsDetails = new DataSet();
            try
            {
                Hashtable ht = new Hashtable();
                // Values go in exactly as the DTO holds them, with none of the empty-string or
                // zero substitution that the other repositories here apply.
                ht.Add(clsParameters.nStudyProductBatchNo, objIMPOuterLabel.nStudyProductBatchNo);
                ht.Add(clsParameters.vWorkSpaceId, objIMPOuterLabel.vWorkSpaceId);
                ht.Add(clsParameters.nProductNo,objIMPOuterLabel.nProductNo);
                ht.Add(clsParameters.nProductTypeID, objIMPOuterLabel.nProductTypeID);

                dsDetails = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetIMPOuterLabel, ht);
            }

            catch (Exception ex)
            {
                throw ex;
            }

            return dsDetails.Tables[0];
        }

    }
}
