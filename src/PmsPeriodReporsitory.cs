/*
 * Reads all periods and inserts new ones through stored procedures, using the repository's
 * SqlHelper field, which the insert replaces with a new instance.
 */
using DatabaseOperation.DBContracts;
using BusinessDTO_ELROLIA;
using System;
using System.Collections;
using System.Data;
using System.Collections.Generic;

namespace DatabaseOperation_ELROLIA.Contract
{
    public class PmsPeriodReporsitory
    {
        SqlHelper objSqlHelper = new SqlHelper();
        public DataTable GetAllPmsPeriod()
        {

            DataSet objds = new DataSet();

            try
            {
                ArrayList objarray = new ArrayList();
                // The select procedure takes no parameters, so it gets an empty ArrayList.
                objds = objSqlHelper.ExecuteSP_DataSet(Utility_ELROLIA.clsprocedurename.SelectPmsPeriodProc, objarray);
            }
            catch (Exception e)
            {
                throw e;
            }
            // This throws if the procedure returns no result set.
            return objds.Tables[0];

        }

        /// <summary>
        /// Inserts a period in data mode 1; an exception is rethrown to the caller.
        /// </summary>
        public void InsertDataPmsPeriod(PmsPeriodDTO ObjPmsPeriod)
        {
            try
            {
                DataSet objds = new DataSet();
                objSqlHelper = new SqlHelper();
                Hashtable objht = new Hashtable();
                // The period id is sent as the constant 1, not taken from the DTO.
                objht.Add(Utility_ELROLIA.clsParameters.nPmsPeriodId, 1);
                objht.Add(Utility_ELROLIA.clsParameters.vPmsPeriodName, ObjPmsPeriod.vPmsPeriodName);
                objht.Add(Utility_ELROLIA.clsParameters.dPeriodStartDate, ObjPmsPeriod.dPeriodStartDate);
                objht.Add(Utility_ELROLIA.clsParameters.dPeriodEndDate, ObjPmsPeriod.dPeriodEndDate);
                objht.Add(Utility_ELROLIA.clsParameters.dPeriodEvaluationStartDate, ObjPmsPeriod.dPeriodEvaluationStartDate);
                objht.Add(Utility_ELROLIA.clsParameters.dPeriodEvaluationEndDate, ObjPmsPeriod.dPeriodEvaluationEndDate);
                objht.Add(Utility_ELROLIA.clsParameters.cIsactive, ObjPmsPeriod.cIsactive);
                objht.Add(Utility_ELROLIA.clsParameters.cReplicaFlag, ObjPmsPeriod.cReplicaFlag);
                objht.Add(Utility_ELROLIA.clsParameters.nModifyBy, ObjPmsPeriod.nModifyBy);
                // The InsertMode enum member itself is sent here, not the text of its integer
                // value as in the line clearance saves.
                objht.Add(Utility_ELROLIA.clsParameters.DataopMode, Utility_ELROLIA.Utilities.DataObjOpenSaveModeEnum.InsertMode);
                objds = objSqlHelper.ExecuteProcudereWithParams(Utility_ELROLIA.clsprocedurename.InsertUpdatePmsPeriodProc, objht);
            }
            catch (Exception e)
            {
                throw e;
            }
        }      
    }
}
