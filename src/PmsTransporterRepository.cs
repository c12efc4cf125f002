/*
 * Saves transporter master records and reads them back. One save method chooses the mode from the
 * DTO: an empty transporter number means add, a number with no status means edit, and a number
 * with a status means cancel. It calls a single procedure, then stores the matching message in the
 * public alert field and returns it. The readers filter the transporter table by location or by
 * number, with single quotes doubled, and the audit trail comes from its own procedure.
 */
using System;
using System.Collections;
using System.Data;
using Utility_ELROLIA;
using BusinessDTO_ELROLIA;
using DatabaseOperation.DBContracts;
using DatabaseOperation_ELROLIA.Contract;

namespace DatabaseOperation_ELROLIA.Contract
{
    public class PmsTransporterRepository
    {
        /// <summary>
        /// Holds the message of the last successful save on this instance; a save that throws
        /// leaves it at its previous value, which is null before any save.
        /// </summary>
        public string alert;
        SqlHelper objSqlHelper = new SqlHelper();
        public string InsertDataPmsTransporter(PmsTransporterDTO ObjPmsTransporter)
        {
            try
            {
                DataSet ds = new DataSet();
                objSqlHelper = new SqlHelper();
                Hashtable htcommon = new Hashtable();
                htcommon.Add(clsParameters.vTransporterName, ObjPmsTransporter.vTransporterName);
                htcommon.Add(clsParameters.vTransportType, ObjPmsTransporter.vTransportType);
                htcommon.Add(clsParameters.vOfficeAddr1, ObjPmsTransporter.vOfficeAddr1);
                htcommon.Add(clsParameters.vOfficeAddr2, ObjPmsTransporter.vOfficeAddr2);
                htcommon.Add(clsParameters.vOfficePlace, ObjPmsTransporter.vOfficePlace);
                htcommon.Add(clsParameters.vPinCode, ObjPmsTransporter.vPinCode);
                htcommon.Add(clsParameters.vOfficePhone, ObjPmsTransporter.vOfficePhone);
                htcommon.Add(clsParameters.vMobilePhone, ObjPmsTransporter.vMobilePhone);
                htcommon.Add(clsParameters.vEmailId, ObjPmsTransporter.vEmailId);
                htcommon.Add(clsParameters.vPermitNo, ObjPmsTransporter.vPermitNo);
                htcommon.Add(clsParameters.vFaxPhone, ObjPmsTransporter.vFaxPhone);
                htcommon.Add(clsParameters.vContactPerson, ObjPmsTransporter.vContactPerson);
                htcommon.Add(clsParameters.vUserCode, ObjPmsTransporter.vUserCode);
                htcommon.Add(clsParameters.iModifyBy, ObjPmsTransporter.iModifyBy);
                // The modification time comes from the server clock here, as day, abbreviated
                // month name, four-digit year and 24-hour time, rather than from the DTO.
                htcommon.Add(clsParameters.dModifyOn, DateTime.Now.ToString("dd-MMM-yyyy HH:mm"));
                htcommon.Add(clsParameters.vLocationCode, string.IsNullOrEmpty(ObjPmsTransporter.vLocationCode) ? "" : ObjPmsTransporter.vLocationCode);

                // New record: status and remarks are sent as a single space, the number as 1 and
                // the code as an empty string.
                if (ObjPmsTransporter.nTransporterNo == null || ObjPmsTransporter.nTransporterNo == "")
                {
                    htcommon.Add(clsParameters.cStatusIndi, " ");
                    htcommon.Add(clsParameters.vRemarks, " ");
                    htcommon.Add(clsParameters.nTransporterNo, 1);
                    htcommon.Add(clsParameters.DataopMode, Utilities.DataObjOpenSaveModeEnum._Add);
                    htcommon.Add(clsParameters.vTransporterCode, "");
                }
                else
                {
                    // Existing record with no status: edit mode, keeping the DTO's code and remark
                    // and sending a single space as status.
                    if (ObjPmsTransporter.cStatusIndi == null || ObjPmsTransporter.cStatusIndi==""){
                        htcommon.Add(clsParameters.vRemarks, ObjPmsTransporter.vRemark);
                        htcommon.Add(clsParameters.nTransporterNo, ObjPmsTransporter.nTransporterNo);
                        htcommon.Add(clsParameters.DataopMode, Utilities.DataObjOpenSaveModeEnum._Edit);
                        htcommon.Add(clsParameters.cStatusIndi, " ");
                        htcommon.Add(clsParameters.vTransporterCode, ObjPmsTransporter.vTransporterCode);
                    }
                    else
                    {
                        // A status is present: cancel mode with that status and the remark, while
                        // the code is sent empty.
                        htcommon.Add(clsParameters.vRemarks, ObjPmsTransporter.vRemark);
                        htcommon.Add(clsParameters.nTransporterNo, ObjPmsTransporter.nTransporterNo);
                        htcommon.Add(clsParameters.DataopMode, Utilities.DataObjOpenSaveModeEnum._Cancel);
                        htcommon.Add(clsParameters.cStatusIndi, ObjPmsTransporter.cStatusIndi);
                        htcommon.Add(clsParameters.vTransporterCode, "");
                    }
                   
                }

                ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_TransporterMst, htcommon);
                // string.IsNullOrEmpty matches the same null-or-"" tests used to pick the mode, so
                // the message always agrees with the mode that was sent.
                if (string.IsNullOrEmpty(ObjPmsTransporter.nTransporterNo))
                {
                    alert = "Transporter saved Successfully";
                }
                else
                {
                    if (ObjPmsTransporter.cStatusIndi == null || ObjPmsTransporter.cStatusIndi == "")
                    {
                        alert = "Transporter updated Successfully";
                    }
                    else
                    {
                        alert = "Transporter inactivated Successfully";
                    }
                   
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }

            // Returned only after the procedure call succeeded; a failure is rethrown above, so
            // the caller never receives a stale message.
            return alert;
        }

        /// <summary>
        /// Returns the transporters for the DTO's location; a null or empty location becomes
        /// vLocationCode = '' and matches only rows with an empty code.
        /// </summary>
        public DataTable GetTransporterRepo(PmsTransporterDTO ObjPmsTransporter)
        {
            try

            {
                String tableName = clsTableName.Online_TransporterMst;
                string whereCondition = "vLocationCode = '" + (string.IsNullOrEmpty(ObjPmsTransporter.vLocationCode) ? "" : ObjPmsTransporter.vLocationCode.Replace("'", "''")) + "'";

                DataTable dtData = objSqlHelper.GetDataTable(tableName, whereCondition, Utilities.DataRetrievalModeEnum.Table);

                return dtData;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DataTable GetTransporterDataRepo(string transportid)
        {
            try

            {
                String tableName = clsTableName.Online_TransporterMst;
                // A null id is treated as an empty string, and the number is compared as a quoted
                // literal with its single quotes doubled.
                string whereCondition = "nTransporterNo = '" + (transportid ?? "").Replace("'", "''") + "'";

                DataTable dtData = objSqlHelper.GetDataTable(tableName, whereCondition, Utilities.DataRetrievalModeEnum.Table);

                return dtData;

            }

            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Runs the transporter audit procedure for one id and returns its first table; since
        /// failures are rethrown, ds.Tables[0] is read only after a successful call.
        /// </summary>
        public DataTable GetAuditTrailRepo(string id)
        {
            DataSet ds = new DataSet();
            try
            {
                Hashtable htcommon = new Hashtable();
                htcommon.Add(clsParameters.nTransporterNo, id);
                ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GETTransportAuditTrail, htcommon);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds.Tables[0];

        }
    }

}
