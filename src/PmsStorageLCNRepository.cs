/*
 * Reads and writes storage-location records and per-user access rights for those locations. Each
 * method packs named parameters into a Hashtable and hands them to one shared SqlHelper, either
 * through a stored procedure or through a table read with a text filter. Lookups return the raw
 * DataTable, usually the first result set. The save methods return a fixed or mode-dependent
 * success message. Each save first replaces the helper field with a new instance, so later calls
 * on the same repository use that newer helper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using DatabaseOperation.DBContracts;
using BusinessDTO_ELROLIA;
using Utility_ELROLIA;

namespace DatabaseOperation_ELROLIA.Contract
{
    public class PmsStorageLCNRepository
    {
        /// <summary>
        /// Shared by every method here; the save methods overwrite it with a fresh helper before
        /// building their parameters.
        /// </summary>
        private SqlHelper objSqlHelper = new SqlHelper();
        /// <summary>
        /// Holds the message picked by the last InsertDataPmsStorageLocation call. It is written
        /// before the procedure runs, so it changes even when that call then throws.
        /// </summary>
        public string alertmessage;
        /// <summary>
        /// Looks up locations filtered by location code and modifier. A null code or modifier goes
        /// to the procedure as an empty string, and only the first result set is returned.
        /// </summary>
        public DataTable GetAllStorageLocation(PmsStorageLocationDTO ObjPmsStorageLocation)
        {
            DataSet dsPmsStrgLoctn = new DataSet();
            try
            {

                Hashtable ht = new Hashtable();
                ht.Add(clsParameters.vLocationCode, (string.IsNullOrEmpty(ObjPmsStorageLocation.vLocationCode) ? "" : ObjPmsStorageLocation.vLocationCode));
                ht.Add(clsParameters.iModifyBy, (string.IsNullOrEmpty(ObjPmsStorageLocation.ModifyBy) ? "" : ObjPmsStorageLocation.ModifyBy));
                dsPmsStrgLoctn = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetStorageLocationData, ht);
            }
            catch (Exception edb)
            {
                throw edb;
            }
            // Indexing Tables[0] throws if the procedure returned no result set.
            return dsPmsStrgLoctn.Tables[0];
        }

        /// <summary>
        /// Fetches one location by number. The user id parameter is always sent as 1, and id is
        /// passed through unchanged, including null.
        /// </summary>
        public DataTable GetSelectStorageLocation(string id)
        {
            DataSet dsPmsStrgLoctn = new DataSet();
            try
            {
                Hashtable ht = new Hashtable();
                ht.Add(clsParameters.iUserId, 1);
                ht.Add(clsParameters.nStorageLocationNo, id);
                dsPmsStrgLoctn = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetStorageLocationData_IDWise, ht);
            }
            catch (Exception edb)
            {
                throw edb;
            }
            return dsPmsStrgLoctn.Tables[0];
        }

        /// <summary>
        /// Sends the same parameter pair as GetSelectStorageLocation, but to the storage-location
        /// audit-trail procedure, and returns its first table.
        /// </summary>
        public DataTable GetSelectAuditDataMaster(string id)
        {
            DataSet dsPmsStrgLoctn = new DataSet();
            try
            {
                Hashtable ht = new Hashtable();
                ht.Add(clsParameters.iUserId, 1);
                ht.Add(clsParameters.nStorageLocationNo, id);
                dsPmsStrgLoctn = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetStorageLocationAuditTrailData, ht);
            }
            catch (Exception edb)
            {
                throw edb;
            }
            return dsPmsStrgLoctn.Tables[0];
        }

        /// <summary>
        /// Chooses the mode from the DTO. No LocationNo means insert mode. A LocationNo with an
        /// empty cStatusIndi means edit mode. A LocationNo with a status means delete mode, which
        /// the message reports as inactivation. Example: LocationNo "7" with cStatusIndi "D" sends
        /// DeleteMode, status "D" and number "7".
        /// </summary>
        public string InsertDataPmsStorageLocation(PmsStorageLocationDTO ObjPmsStorageLocation)
        {
            try
            {
                DataSet dsPmsStorageLctn = new DataSet();
                objSqlHelper = new SqlHelper();
                Hashtable ht = new Hashtable();
                ht.Add(clsParameters.vStorageLocationName, ObjPmsStorageLocation.LocationName);
                ht.Add(clsParameters.cStorageLocationType, ObjPmsStorageLocation.LocationType);
                // The id, workspace, address, contact, pharmacist, description and condition
                // fields are always sent empty. Only name, type, temperature and humidity limits,
                // modifier and code come from the DTO.
                ht.Add(clsParameters.vStorageLocationId, "");
                ht.Add(clsParameters.vWorkSpaceId, "");
                ht.Add(clsParameters.vStorageLocAddr1, "");
                ht.Add(clsParameters.vStorageLocAddr2, "");
                ht.Add(clsParameters.vStorageLocCity, "");
                ht.Add(clsParameters.vStorageLocCountry, "");
                ht.Add(clsParameters.vStorageLocPinZipCode, "");
                ht.Add(clsParameters.vStorageLocContPerson, "");
                ht.Add(clsParameters.vStorageLocPharmacist, "");
                ht.Add(clsParameters.vStorageLocDesc, "");
                ht.Add(clsParameters.vStorageLocCondControl, "");
                ht.Add(clsParameters.vStorageLocMinTemp, ObjPmsStorageLocation.LocationMinTemp);
                ht.Add(clsParameters.vStorageLocMaxTemp, ObjPmsStorageLocation.LocationMaxTemp);
                ht.Add(clsParameters.vStorageLocMinHunidity, ObjPmsStorageLocation.LocationMinHumidity);
                ht.Add(clsParameters.vStorageLocMaxHunidity, ObjPmsStorageLocation.LocationMaxHumidity);
                ht.Add(clsParameters.iModifyBy, ObjPmsStorageLocation.ModifyBy);
                // The timestamp is formatted with the current culture, so the month abbreviation
                // follows the thread's culture settings.
                ht.Add(clsParameters.dModifyOn, System.DateTime.Now.ToString("dd-MMM-yyyy HH:mm"));
                ht.Add(clsParameters.vLocationCode, (string.IsNullOrEmpty(ObjPmsStorageLocation.vLocationCode) ? "" : ObjPmsStorageLocation.vLocationCode));
                // Each branch adds the same four keys: status, remarks, number and mode.
                // Hashtable.Add throws on a repeated key, so none of them may also be added above.
                if (ObjPmsStorageLocation.LocationNo == null || ObjPmsStorageLocation.LocationNo == "")
                {
                    ht.Add(clsParameters.cStatusIndi, " ");
                    ht.Add(clsParameters.vRemarks, " ");
                    // A new location is sent with number 1 and single-space status and remarks
                    // rather than values from the DTO.
                    ht.Add(clsParameters.nStorageLocationNo, 1);
                    ht.Add(clsParameters.DataopMode, Utilities.DataObjOpenSaveModeEnum.InsertMode);
                    alertmessage = "Storage Location saved Successfully.";
                }
                else
                {
                    if (ObjPmsStorageLocation.cStatusIndi == null || ObjPmsStorageLocation.cStatusIndi == "")
                    {
                        ht.Add(clsParameters.vRemarks, ObjPmsStorageLocation.Remarks);
                        ht.Add(clsParameters.nStorageLocationNo, ObjPmsStorageLocation.LocationNo);
                        ht.Add(clsParameters.DataopMode, Utilities.DataObjOpenSaveModeEnum.EditMode);
                        ht.Add(clsParameters.cStatusIndi, " ");
                        alertmessage = "Storage Location updated Successfully.";
                    }
                    else
                    {
                        ht.Add(clsParameters.vRemarks, ObjPmsStorageLocation.Remarks);
                        ht.Add(clsParameters.nStorageLocationNo, ObjPmsStorageLocation.LocationNo);
                        ht.Add(clsParameters.DataopMode, Utilities.DataObjOpenSaveModeEnum.DeleteMode);
                        ht.Add(clsParameters.cStatusIndi, ObjPmsStorageLocation.cStatusIndi);
                        alertmessage = "Storage Location inactivated Successfully.";
                    }
                }
                // Success is judged only by this call not throwing; the message returned is the
                // one chosen above.
                dsPmsStorageLctn = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_StorageLocationMst, ht);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return alertmessage;
        }

        /// <summary>
        /// Lists users from the user procedure, with the user id fixed at 1, as name and id pairs.
        /// There is no try block, so errors reach the caller directly. An empty table gives an
        /// empty list.
        /// </summary>
        public List<UserList> UserListData()
        {
            Hashtable ht = new Hashtable();
            ht.Add(clsParameters.iUserId, 1);
            DataSet ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GethUser, ht);
            DataTable dt = ds.Tables[0];
            List<UserList> ModUserList = new List<UserList>();
            if (dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Convert.ToInt32 throws FormatException if iUserId holds non-integer text,
                    // including a DBNull that ToString turns into an empty string.
                    ModUserList.Add(new UserList()
                    {
                        vUserName = dt.Rows[i]["vUserName"].ToString(),
                        iUserId = Convert.ToInt32(dt.Rows[i]["iUserId"].ToString())
                    });
                }
            }
            return ModUserList;
        }

        /// <summary>
        /// Grants rights for a user on a location in insert mode. The given date is always the
        /// current time, and the DTO's withdrawn date is changed in place.
        /// </summary>
        public string InsertDataPmsUserRights(UserRights ObjUserRights)
        {
            try
            {
                DataSet dsPmsStorageLctn = new DataSet();
                objSqlHelper = new SqlHelper();
                Hashtable ht = new Hashtable();
                // A null withdrawn date becomes a single space, which matches neither test below,
                // so it is sent as a space. Only an empty string or the literal itself is sent as
                // the literal.
                if (ObjUserRights.dAccessWithdrawnDate == null)
                {
                    ObjUserRights.dAccessWithdrawnDate = " ";
                }
                ht.Add(clsParameters.nStorageLocationNo, ObjUserRights.vStorageLocationNo);
                ht.Add(clsParameters.iUserNo, ObjUserRights.iUserNo);
                ht.Add(clsParameters.cActiveFlag, ObjUserRights.vActiveFlag);
                ht.Add(clsParameters.bReadAccess, ObjUserRights.bREadAccess);
                ht.Add(clsParameters.bWriteAccess, ObjUserRights.bWriteAccess);
                ht.Add(clsParameters.dAccessGivenDate, System.DateTime.Now.ToString("dd-MMM-yyyy HH:mm"));
                if (ObjUserRights.dAccessWithdrawnDate == "1900-01-01 00:00:00.000" || ObjUserRights.dAccessWithdrawnDate == "")
                {
                    ObjUserRights.dAccessWithdrawnDate = "1900-01-01 00:00:00.000";
                    ht.Add(clsParameters.dAccessWithdrawnDate, ObjUserRights.dAccessWithdrawnDate);
                }
                else
                {
                    ht.Add(clsParameters.dAccessWithdrawnDate, ObjUserRights.dAccessWithdrawnDate);
                }
                ht.Add(clsParameters.iModifyBy, ObjUserRights.ModifyBy);
                ht.Add(clsParameters.dModifyOn, System.DateTime.Now.ToString("dd-MMM-yyyy HH:mm"));
                ht.Add(clsParameters.cStatusIndi, " ");
                ht.Add(clsParameters.DataopMode, Utilities.DataObjOpenSaveModeEnum.InsertMode);
                dsPmsStorageLctn = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_UserAccessRights, ht);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return "Data Saved Successfully";
        }
        /// <summary>
        /// Uses the same parameters and procedure as InsertDataPmsUserRights, but in edit mode and
        /// without mapping an empty withdrawn date to the literal. The given date is still reset to
        /// the current time.
        /// </summary>
        public string EditDataPmsUserRights(UserRights ObjUserRights)
        {
            try
            {
                DataSet dsPmsStorageLctn = new DataSet();
                objSqlHelper = new SqlHelper();
                Hashtable ht = new Hashtable();
                if (ObjUserRights.dAccessWithdrawnDate == null)
                {
                    ObjUserRights.dAccessWithdrawnDate = " ";
                }
                ht.Add(clsParameters.nStorageLocationNo, ObjUserRights.vStorageLocationNo);
                ht.Add(clsParameters.iUserNo, ObjUserRights.iUserNo);
                ht.Add(clsParameters.cActiveFlag, ObjUserRights.vActiveFlag);
                ht.Add(clsParameters.bReadAccess, ObjUserRights.bREadAccess);
                ht.Add(clsParameters.bWriteAccess, ObjUserRights.bWriteAccess);
                ht.Add(clsParameters.dAccessGivenDate, System.DateTime.Now.ToString("dd-MMM-yyyy HH:mm"));
                ht.Add(clsParameters.dAccessWithdrawnDate, ObjUserRights.dAccessWithdrawnDate);
                ht.Add(clsParameters.iModifyBy, ObjUserRights.ModifyBy);
                ht.Add(clsParameters.dModifyOn, System.DateTime.Now.ToString("dd-MMM-yyyy HH:mm"));
                ht.Add(clsParameters.cStatusIndi, " ");
                ht.Add(clsParameters.DataopMode, Utilities.DataObjOpenSaveModeEnum.EditMode);
                dsPmsStorageLctn = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_UserAccessRights, ht);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return "Data Saved Successfully";
        }

        /// <summary>
        /// Returns the first result set of the rights procedure for a location and user number.
        /// </summary>
        public DataTable GetRightsListByLctnNo(string StorageLctnNo, int iUserNo)
        {
            List<UserRights> objlistPmsStorageLocation = new List<UserRights>();
            DataTable dt;
            try
            {
                Hashtable ht = new Hashtable();
                ht.Add(clsParameters.nStorageLocationNo, StorageLctnNo);
                ht.Add(clsParameters.iUserNo, iUserNo);
                DataSet ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetUserRightsByStorageLctnNo, ht);
                dt = ds.Tables[0];
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Each row must have the nAceessId, nStorageLocationNo, UserName, Read,
                        // Write, ActivatedDate and InactivatedDate columns, because the DataRow
                        // indexer throws ArgumentException for a missing name.
                        objlistPmsStorageLocation.Add(new UserRights()
                        {
                            vAceessId = dt.Rows[i]["nAceessId"].ToString(),
                            vStorageLocationNo = dt.Rows[i]["nStorageLocationNo"].ToString(),
                            UserName = dt.Rows[i]["UserName"].ToString(),
                            bREadAccess = dt.Rows[i]["Read"].ToString(),
                            bWriteAccess = dt.Rows[i]["Write"].ToString(),

                            dAccessGivenDate = dt.Rows[i]["ActivatedDate"].ToString(),
                            dAccessWithdrawnDate = dt.Rows[i]["InactivatedDate"].ToString()

                        });
                    }
                }
            }
            catch (Exception edb)
            {
                throw edb;
            }

            return dt;
        }

        /// <summary>
        /// Calls the same procedure with the same parameters as GetRightsListByLctnNo, but returns
        /// the second result set. The procedure must therefore return at least two tables, or
        /// Tables[1] throws.
        /// </summary>
        public DataTable GetRightsofUserByLctnNo(string StorageLctnNo, int iUserNo)
        {
            DataTable dt = null;
            List<UserRights> ObjUserRights = new List<UserRights>();
            try
            {
                Hashtable ht = new Hashtable();
                ht.Add(clsParameters.nStorageLocationNo, StorageLctnNo);
                ht.Add(clsParameters.iUserNo, iUserNo);

                DataSet ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetUserRightsByStorageLctnNo, ht);
                dt = ds.Tables[1];
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        ObjUserRights.Add(new UserRights()
                        {
                            UserName = dt.Rows[i]["UserName"].ToString(),
                            vAceessId = dt.Rows[i]["nAceessId"].ToString(),
                            bREadAccess = dt.Rows[i]["Read"].ToString(),
                            bWriteAccess = dt.Rows[i]["Write"].ToString(),

                            dAccessGivenDate = dt.Rows[i]["ActivatedDate"].ToString(),
                            dAccessWithdrawnDate = dt.Rows[i]["InactivatedDate"].ToString()

                        });
                    }
                }
            }
            catch (Exception edb)
            {
                throw edb;
            }

            return dt;
        }

        /// <summary>
        /// Reads LocationMst rows whose type is 'L' and whose status is not 'D', through a text
        /// filter passed to GetDataTable.
        /// </summary>
        public DataTable GetAllStorageLocationMst()
        {
            try
            {
                string tableName = clsTableName.LocationMst;
                string where = "cLocationType = 'L' and cStatusIndi <> 'D'";
                DataTable dt = objSqlHelper.GetDataTable(tableName, where, Utilities.DataRetrievalModeEnum.Text);
                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Builds the menu for a user-type code. Quotes in id are doubled and null becomes empty,
        /// so a'b is matched as 'a''b'. Only PM operations whose active flag is not 'D' are kept,
        /// and the order by clause rides at the end of the filter text.
        /// </summary>
        public System.Data.DataTable GetProfileWiseMenu(string id)
        {
            DataTable dtMenu = new DataTable();
            try
            {
                dtMenu = objSqlHelper.GetDataTable(Utility_ELROLIA.clsViewName.View_Menu, "cActiveFlag<>'D' AND cOperationType='PM' AND vUserTypeCode='" + (id ?? "").Replace("'", "''") + "' order by ParentID,iSeqNo", Utilities.DataRetrievalModeEnum.Text);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dtMenu;
        }
        /// <summary>
        /// Returns rows with status 'D' from StorageLocationMST, a different table constant from
        /// the one GetAllStorageLocationMst reads.
        /// </summary>
        public DataTable GetInActiveLocationRepository()
        {
            try
            {
                string tableName = clsTableName.StorageLocationMST;
                string where = "cStatusIndi = 'D'";
                DataTable dt = objSqlHelper.GetDataTable(tableName, where, Utilities.DataRetrievalModeEnum.Text);
                return dt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }

}
