/*
 * Reads lookup lists and writes study product receipt records, all through one shared SqlHelper
 * field. Lookups build a WHERE-style filter string, escaping quoted text with EscapeSql and
 * reducing product lists with ToNumberList, and return one table. Writes copy the DTO's string
 * properties into a Hashtable of named parameters, replacing empty values with defaults such as
 * "", 0, a 1900-01-01 date or a one-letter flag, and then run a stored procedure. The header
 * insert returns nTransactionNo, which the detail inserts read back from the DTO. The stock detail
 * insert returns nTransactionDtlNo, which keys uploaded documents and the selection and QA calls.
 */
using BusinessDTO_ELROLIA;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Utility_ELROLIA;

namespace DatabaseOperation_ELROLIA.Contract
{
    public class PmsProductReceiptRepository
    {
        /// <summary>
        /// Every method of the instance uses this helper. InsertDataProductTransactionDtl assigns a
        /// new SqlHelper to it, so every later call on the same instance goes through that
        /// replacement.
        /// </summary>
        private DatabaseOperation.DBContracts.SqlHelper objSqlHelper = new DatabaseOperation.DBContracts.SqlHelper();

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' literal of a filter
        /// string: a'b becomes a''b, which SQL reads back as a'b. A null value stays null, and
        /// string concatenation then writes it as nothing, giving ''.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Reduces a comma-separated list to plain integers for an IN (...) clause. Each part is
        /// trimmed of spaces, then of single quotes, and parsed as a long; parts that fail to parse
        /// are dropped. For example, " '12', 7 ,x" becomes "12,7". A null or empty input is
        /// returned unchanged, and an input where no part parses gives an empty string.
        /// </summary>
        private static string ToNumberList(string values)
        {
            if (string.IsNullOrEmpty(values)) return values;
            List<string> numbers = new List<string>();
            foreach (string part in values.Split(','))
            {
                long number;
                // The list gets number.ToString() rather than the part itself, so "007" goes in as
                // "7" and only digits and a leading minus sign reach the SQL text.
                if (long.TryParse(part.Trim().Trim('\''), out number)) numbers.Add(number.ToString());
            }
            return string.Join(",", numbers);
        }

        /// <summary>
        /// Reads workspaceprotocoldetail with an empty filter in AllFields mode. Unlike the other
        /// lookups here, no cStatusIndi condition is applied.
        /// </summary>
        public DataTable GetProjectNoRepo()
        {
            try
            {
                string str = clsTableName.workspaceprotocoldetail;
                string filter = "";
                DataTable dtable = objSqlHelper.GetDataTable(str, filter, Utilities.DataRetrievalModeEnum.AllFields);
                return dtable;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Reads transporter master rows whose cStatusIndi is not 'D', in ActiveData mode; most
        /// lookups in this class repeat the same cStatusIndi &lt;&gt; 'D' condition.
        /// </summary>
        public DataTable GetTransportModeRepo()
        {
            try
            {
                string str = clsTableName.Online_TransporterMst;
                string filter = "cStatusIndi <> 'D'";
                DataTable dtable = objSqlHelper.GetDataTable(str, filter, Utilities.DataRetrievalModeEnum.ActiveData);
                return dtable;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Lists the products of one workspace. projectno goes through EscapeSql because it is
        /// placed inside a quoted literal; a null projectno gives the condition vWorkSpaceId = ''.
        /// </summary>
        public DataTable GetProductNameRepo(string projectno)
        {
            try
            {
                string str = clsTableName.StudyProductMst;
                string filter = "vWorkSpaceId = '" + EscapeSql(projectno) + "' and cStatusIndi <> 'D'";
                DataTable dtable = objSqlHelper.GetDataTable(str, filter, Utilities.DataRetrievalModeEnum.ActiveData);
                return dtable;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Storage area master rows whose cStatusIndi is not 'D', read in ActiveData mode.
        /// </summary>
        public DataTable GetStorageAreaDataMaster()
        {
            try
            {
                string str = clsTableName.StorageAreaMst;
                string filter = "cStatusIndi <> 'D'";
                DataTable dtable = objSqlHelper.GetDataTable(str, filter, Utilities.DataRetrievalModeEnum.ActiveData);
                return dtable;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Batch and lot rows for one workspace and one or more products, limited to rows with
        /// cSaveContinueFlag 'S' and cStatusIndi not 'D'. productid may be a list such as "3,5" or
        /// "'3','5'"; ToNumberList turns either into 3,5 for the IN clause.
        /// </summary>
        public DataTable GetBatchLotNoRepo(string id, string productid)
        {
            DataSet ds = new DataSet();
            try
            {
                string str = clsTableName.View_StudyProductBatchMst;
                string filter = "vWorkSpaceID = '" + EscapeSql(id) + "' and nProductNo in (" + ToNumberList(productid) + ") and cStatusIndi <> 'D' and cSaveContinueFlag = 'S'";
                // The column list adds a text column ExpiryDate. CONVERT style 106 writes dExpDate
                // as "dd mon yyyy" in at most 11 characters, and Replace swaps the spaces for
                // hyphens to give "dd-mon-yyyy". Only the first table of the returned DataSet is
                // handed back.
                ds = objSqlHelper.ExecuteDataSet(str, filter, (int)Utilities.DataRetrievalModeEnum.ActiveData, "", " * ,Replace(CONVERT(VARCHAR(11),dExpDate,106),' ','-') As ExpiryDate ");
                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Storage types limited to vStorageType 'Quarantine' and cStatusIndi not 'D'.
        /// </summary>
        public DataTable GetStorageNameRepo()
        {
            try
            {
                string str = clsTableName.StorageTypeMst;
                string filter = "vStorageType = 'Quarantine' and cStatusIndi <> 'D'";
                DataTable dtable = objSqlHelper.GetDataTable(str, filter, Utilities.DataRetrievalModeEnum.ActiveData);
                return dtable;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Inserts one receipt header through Insert_StudyProductTransactionHdr and returns the
        /// nTransactionNo from the first row of the first result table. Each empty numeric field
        /// becomes "0" before Convert.ToInt32. A non-numeric value such as "12a" throws
        /// FormatException while the parameters are built, so the procedure is never called and the
        /// catch rethrows.
        /// </summary>
        public string InsertDataPmsStudyProductHeader(PmsStudyProductReceiptDTO ObjStudyProduct)
        {
            try
            {
                DataSet ds = new DataSet();
                Hashtable hshInput = new Hashtable();
                // Text fields that are null or empty are sent as "", so none of them reaches the
                // procedure as null.
                hshInput.Add(clsParameters.vWorkSpaceId, (string.IsNullOrEmpty(ObjStudyProduct.vWorkSpaceId) ? "" : ObjStudyProduct.vWorkSpaceId));
                hshInput.Add(clsParameters.nStorageLocationNo, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProduct.nStorageLocationNo) ? "0" : ObjStudyProduct.nStorageLocationNo));
                hshInput.Add(clsParameters.vReceivedFrom, (string.IsNullOrEmpty(ObjStudyProduct.vReceivedFrom) ? "" : ObjStudyProduct.vReceivedFrom));
                hshInput.Add(clsParameters.vShipmentNo, (string.IsNullOrEmpty(ObjStudyProduct.vShipmentNo) ? "" : ObjStudyProduct.vShipmentNo));
                hshInput.Add(clsParameters.nRefDocNo, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProduct.nRefDocNo) ? "0" : ObjStudyProduct.nRefDocNo));
                hshInput.Add(clsParameters.cTransactionType, (string.IsNullOrEmpty(ObjStudyProduct.cTransactionType) ? "" : ObjStudyProduct.cTransactionType));
                hshInput.Add(clsParameters.vSendReceivedName, (string.IsNullOrEmpty(ObjStudyProduct.vSendReceivedName) ? "" : ObjStudyProduct.vSendReceivedName));
                // An empty or null dReceiptDate is sent as the current time, as text in
                // "dd-MMM-yyyy HH:mm" form. Any other value is parsed by Convert.ToDateTime under
                // the current culture and sent as a DateTime, so text that does not parse throws
                // here.
                if (ObjStudyProduct.dReceiptDate == null || ObjStudyProduct.dReceiptDate == "")
                {
                    hshInput.Add(clsParameters.dReceiptDate, (string.IsNullOrEmpty(ObjStudyProduct.dReceiptDate) ? DateTime.Now.ToString("dd-MMM-yyyy HH:mm") : ObjStudyProduct.dReceiptDate));
                }
                else
                {
                    hshInput.Add(clsParameters.dReceiptDate, Convert.ToDateTime(string.IsNullOrEmpty(ObjStudyProduct.dReceiptDate) ? DateTime.Now.ToString("dd-MMM-yyyy HH:mm") : ObjStudyProduct.dReceiptDate));
                }
                // vRemark wins when it has text. When it is empty, vRemarks is used for the
                // vRemark parameter, and vRemarks is also sent on its own as vRemark1. If vRemark
                // is empty and vRemarks is null, the test vRemarks != "" holds and null is sent as
                // vRemark.
                string vremark = string.IsNullOrEmpty(ObjStudyProduct.vRemark) ? "" : ObjStudyProduct.vRemark;
                if (vremark == "" && ObjStudyProduct.vRemarks != "") vremark = ObjStudyProduct.vRemarks;
                hshInput.Add(clsParameters.nTransactionNo, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProduct.nTransactionNo) ? "0" : ObjStudyProduct.nTransactionNo));
                // The transaction date is always the current time; no DTO value is read for it.
                // dModifyOn below works the same way.
                hshInput.Add(clsParameters.dTransactionDate, (DateTime.Now.ToString("dd-MMM-yyyy HH:mm")));
                hshInput.Add(clsParameters.vDiscrepanciesNoted, (string.IsNullOrEmpty(ObjStudyProduct.vDiscrepanciesNoted) ? "" : ObjStudyProduct.vDiscrepanciesNoted));
                hshInput.Add(clsParameters.vDocTypeCode, (string.IsNullOrEmpty(ObjStudyProduct.vDocTypeCode) ? "" : ObjStudyProduct.vDocTypeCode));
                // The iPeriod parameter is filled from the DTO property named iPeridNo.
                hshInput.Add(clsParameters.iPeriod, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProduct.iPeridNo) ? "0" : ObjStudyProduct.iPeridNo));
                hshInput.Add(clsParameters.vRemark, (vremark));
                // iModifyBy is sent as text here, while both detail inserts convert it to an int.
                hshInput.Add(clsParameters.iModifyBy, (string.IsNullOrEmpty(ObjStudyProduct.iModifyBy) ? "" : ObjStudyProduct.iModifyBy));
                hshInput.Add(clsParameters.dModifyOn, (DateTime.Now.ToString("dd-MMM-yyyy HH:mm")));
                hshInput.Add(clsParameters.cStatusIndi, (string.IsNullOrEmpty(ObjStudyProduct.cStatusIndi) ? "" : ObjStudyProduct.cStatusIndi));
                hshInput.Add(clsParameters.vOtherTransportName, (string.IsNullOrEmpty(ObjStudyProduct.vOtherTransportName) ? "" : ObjStudyProduct.vOtherTransportName));
                hshInput.Add(clsParameters.nTransporterNo, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProduct.nTransporterNo) ? "0" : ObjStudyProduct.nTransporterNo));
                hshInput.Add(clsParameters.nProductTypeID, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProduct.nProductTypeID) ? "0" : ObjStudyProduct.nProductTypeID));
                hshInput.Add(clsParameters.vSendTo, (string.IsNullOrEmpty(ObjStudyProduct.vSendTo) ? "" : ObjStudyProduct.vSendTo));
                hshInput.Add(clsParameters.vToWorkSpaceId, (string.IsNullOrEmpty(ObjStudyProduct.vToWorkSpaceId) ? "" : ObjStudyProduct.vToWorkSpaceId));
                hshInput.Add(clsParameters.nCarton, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProduct.nCarton) ? "0" : ObjStudyProduct.nCarton));
                hshInput.Add(clsParameters.vDocumentNo, (string.IsNullOrEmpty(ObjStudyProduct.vDocumentNo) ? "" : ObjStudyProduct.vDocumentNo));
                hshInput.Add(clsParameters.vLrNo, (string.IsNullOrEmpty(ObjStudyProduct.vLrNo) ? "" : ObjStudyProduct.vLrNo));
                // dLrDate and dDispatchDocDate are sent as the raw strings, not converted, so
                // parsing them is left to the procedure.
                hshInput.Add(clsParameters.dLrDate, (string.IsNullOrEmpty(ObjStudyProduct.dLrDate) ? "" : ObjStudyProduct.dLrDate));
                hshInput.Add(clsParameters.vDispatchDocNo, (string.IsNullOrEmpty(ObjStudyProduct.vDispatchDocNo) ? "" : ObjStudyProduct.vDispatchDocNo));
                hshInput.Add(clsParameters.dDispatchDocDate, (string.IsNullOrEmpty(ObjStudyProduct.dDispatchDocDate) ? "" : ObjStudyProduct.dDispatchDocDate));
                // When DataOPMode is empty, the mode sent is 1.
                hshInput.Add(clsParameters.DataopMode, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProduct.DataOPMode) ? "1" : ObjStudyProduct.DataOPMode));
                // An empty cSaveContinueFlag defaults to "S", the same value the batch lookup
                // filters on.
                hshInput.Add(clsParameters.cSaveContinueFlag, (string.IsNullOrEmpty(ObjStudyProduct.cSaveContinueFlag) ? "S" : ObjStudyProduct.cSaveContinueFlag));
                hshInput.Add(clsParameters.vConditionofPackRecd, (string.IsNullOrEmpty(ObjStudyProduct.vConditionofPackRecd) ? "" : ObjStudyProduct.vConditionofPackRecd));
                hshInput.Add(clsParameters.vRemark1, (string.IsNullOrEmpty(ObjStudyProduct.vRemarks) ? "" : ObjStudyProduct.vRemarks));
                hshInput.Add(clsParameters.vReceiptRefNo, (string.IsNullOrEmpty(ObjStudyProduct.vReceiptRefNo) ? "" : ObjStudyProduct.vReceiptRefNo));
                // Empty cTransferIndi defaults to "P" and empty cReceiptType defaults to "D", a
                // few lines below.
                hshInput.Add(clsParameters.cTransferIndi, (string.IsNullOrEmpty(ObjStudyProduct.cTransferIndi) ? "P" : ObjStudyProduct.cTransferIndi));
                hshInput.Add(clsParameters.nKitTypeNo, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProduct.nKitTypeNo) ? "0" : ObjStudyProduct.nKitTypeNo));
                hshInput.Add(clsParameters.cReceiptType, (string.IsNullOrEmpty(ObjStudyProduct.cReceiptType) ? "D" : ObjStudyProduct.cReceiptType));
                hshInput.Add(clsParameters.cImpProductType, Convert.ToString(ObjStudyProduct.cImpProductType));
                hshInput.Add(clsParameters.ActualRecdDate, (string.IsNullOrEmpty(ObjStudyProduct.vdRecdDate) ? "" : ObjStudyProduct.vdRecdDate));
                hshInput.Add(clsParameters.MinMax_Temp, (string.IsNullOrEmpty(ObjStudyProduct.dMinMax) ? "" : ObjStudyProduct.dMinMax));
                hshInput.Add(clsParameters.vTempRequirement, (string.IsNullOrEmpty(ObjStudyProduct.vTempRequirement) ? "" : ObjStudyProduct.vTempRequirement));
                // An empty planned date is sent as the DateTime parsed from "1900-01-01
                // 00:00:00.000", not as null; vDataloggerStartTime below uses the same value.
                hshInput.Add(clsParameters.vPlanedDate, Convert.ToDateTime(string.IsNullOrEmpty(ObjStudyProduct.vPlanedDate) ? "1900-01-01 00:00:00.000" : ObjStudyProduct.vPlanedDate));
                hshInput.Add(clsParameters.vSiteStaffMember, (string.IsNullOrEmpty(ObjStudyProduct.vSiteStaffMember) ? "" : ObjStudyProduct.vSiteStaffMember));
                hshInput.Add(clsParameters.vContactPersonName, (string.IsNullOrEmpty(ObjStudyProduct.vContactPersonName) ? "" : ObjStudyProduct.vContactPersonName));
                hshInput.Add(clsParameters.vContactPersonNumber, (string.IsNullOrEmpty(ObjStudyProduct.vContactPersonNumber) ? "" : ObjStudyProduct.vContactPersonNumber));
                hshInput.Add(clsParameters.vDeclarationOfConfirmation, (string.IsNullOrEmpty(ObjStudyProduct.vDeclarationOfConfirmation) ? "" : ObjStudyProduct.vDeclarationOfConfirmation));
                hshInput.Add(clsParameters.vEmailAddress, (string.IsNullOrEmpty(ObjStudyProduct.vEmailAddress) ? "" : ObjStudyProduct.vEmailAddress));
                hshInput.Add(clsParameters.vDataLoggerId, (string.IsNullOrEmpty(ObjStudyProduct.vDataLoggerId) ? "" : ObjStudyProduct.vDataLoggerId));
                hshInput.Add(clsParameters.vDataloggerStartTime, Convert.ToDateTime(string.IsNullOrEmpty(ObjStudyProduct.vDataloggerStartTime) ? "1900-01-01 00:00:00.000" : ObjStudyProduct.vDataloggerStartTime));
                hshInput.Add(clsParameters.vTemperaturestartData, (string.IsNullOrEmpty(ObjStudyProduct.vTemperaturestartData) ? "" : ObjStudyProduct.vTemperaturestartData));
                hshInput.Add(clsParameters.vStorageCondition, (string.IsNullOrEmpty(ObjStudyProduct.vStorageCondition) ? "" : ObjStudyProduct.vStorageCondition));
                hshInput.Add(clsParameters.vSpecificinstruction, (string.IsNullOrEmpty(ObjStudyProduct.vSpecificinstruction) ? "" : ObjStudyProduct.vSpecificinstruction));
                hshInput.Add(clsParameters.vStoredtemperature, (string.IsNullOrEmpty(ObjStudyProduct.vStoredtemperature) ? "" : ObjStudyProduct.vStoredtemperature));
                // The detail inserts read nTransactionNo from the DTO, so the number returned here
                // is what ties their rows to this header.
                ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_StudyProductTransactionHdr, hshInput);
                // An empty first table returns "" instead of failing on Rows[0]. A result with no
                // table at all still throws when Tables[0] is read.
                if (ds.Tables[0].Rows.Count == 0) return "";
                return ds.Tables[0].Rows[0]["nTransactionNo"].ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Writes one transaction detail row through Insert_StudyProductTransactionDtl and returns
        /// a fixed message whenever the call does not throw. The DTO passed in is changed on the
        /// way, so the caller sees the new nStorageLocationNo afterwards.
        /// </summary>
        public string InsertDataProductTransactionDtl(PmsStudyProductReceiptDTO ObjStudyProduct)
        {
            try
            {
                string vWorkspaceid = ObjStudyProduct.vWorkSpaceId;
                string filter = "vWorkSpaceId = '" + vWorkspaceid + "'";
                string str1 = clsTableName.StorageTypeMst;
                // The storage type lookup filters only on vStorageType 'Prime'. When rows come
                // back, the first row's nStorageTypeID replaces nStorageLocationNo on the DTO.
                // With no rows, the caller's value is kept and sent.
                filter = "vStorageType='Prime'";
                DataTable dtable = objSqlHelper.GetDataTable(str1, filter, Utilities.DataRetrievalModeEnum.ActiveData);
                if (dtable.Rows.Count > 0)
                {
                    ObjStudyProduct.nStorageLocationNo = dtable.Rows[0]["nStorageTypeID"].ToString();
                }
                DataSet ds = new DataSet();

                // From here on the instance uses a new SqlHelper, for this call and for every
                // later call on the same instance.
                objSqlHelper = new DatabaseOperation.DBContracts.SqlHelper();

                Hashtable hshInput = new Hashtable();

                hshInput.Add(clsParameters.nTransactionNo, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProduct.nTransactionNo) ? "0" : ObjStudyProduct.nTransactionNo));
                hshInput.Add(clsParameters.nSrNo, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProduct.nSrNo) ? "0" : ObjStudyProduct.nSrNo));
                hshInput.Add(clsParameters.vWorkSpaceId, (string.IsNullOrEmpty(ObjStudyProduct.vWorkSpaceId) ? "" : ObjStudyProduct.vWorkSpaceId));
                // nProductNo and nStudyProductBatchNo are sent as the DTO holds them, with no
                // empty-string default or int conversion; the stock insert below does convert
                // them. cProductFlag is passed the same raw way.
                hshInput.Add(clsParameters.nProductNo, ObjStudyProduct.nProductNo);
                hshInput.Add(clsParameters.nStudyProductBatchNo, ObjStudyProduct.nStudyProductBatchNo);
                hshInput.Add(clsParameters.iReceivedQty, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProduct.iReceivedQty) ? "0" : ObjStudyProduct.iReceivedQty));
                hshInput.Add(clsParameters.cBatchLotType, (string.IsNullOrEmpty(ObjStudyProduct.cBatchLotType) ? "" : ObjStudyProduct.cBatchLotType));
                hshInput.Add(clsParameters.iNoOfBoxes, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProduct.iNoOfBoxes) ? "0" : ObjStudyProduct.iNoOfBoxes));
                hshInput.Add(clsParameters.iNoOfQtyBox, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProduct.iNoOfQtyBox) ? "0" : ObjStudyProduct.iNoOfQtyBox));
                hshInput.Add(clsParameters.nReasonNo, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProduct.nReasonNo) ? "0" : ObjStudyProduct.nReasonNo));
                hshInput.Add(clsParameters.vRemark1, (string.IsNullOrEmpty(ObjStudyProduct.vRemarks) ? "" : ObjStudyProduct.vRemarks));
                hshInput.Add(clsParameters.vStorageArea, (string.IsNullOrEmpty(ObjStudyProduct.vStorageArea) ? "" : ObjStudyProduct.vStorageArea));
                hshInput.Add(clsParameters.iSubjectNo, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProduct.iSubjectNo) ? "0" : ObjStudyProduct.iSubjectNo));
                hshInput.Add(clsParameters.iDayNo, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProduct.iDayNo) ? "0" : ObjStudyProduct.iDayNo));
                hshInput.Add(clsParameters.iDoseNo, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProduct.iDoseNo) ? "0" : ObjStudyProduct.iDoseNo));
                hshInput.Add(clsParameters.iPeriodNo, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProduct.iPeridNo) ? "0" : ObjStudyProduct.iPeridNo));
                hshInput.Add(clsParameters.vBarcode, (string.IsNullOrEmpty(ObjStudyProduct.vBarCode) ? "" : ObjStudyProduct.vBarCode));
                hshInput.Add(clsParameters.cProductFlag, ObjStudyProduct.cProductFlag);
                hshInput.Add(clsParameters.vPathName, (string.IsNullOrEmpty(ObjStudyProduct.vPathName) ? "" : ObjStudyProduct.vPathName));
                hshInput.Add(clsParameters.vRefModule, (string.IsNullOrEmpty(ObjStudyProduct.vRefModule) ? "" : ObjStudyProduct.vRefModule));
                // dDispenseDate, dGRNDate and dModifyOn all take the current time, formatted
                // "dd-MMM-yyyy HH:mm".
                hshInput.Add(clsParameters.dDispenseDate, (DateTime.Now.ToString("dd-MMM-yyyy HH:mm")));
                hshInput.Add(clsParameters.vDocTypeCode, (string.IsNullOrEmpty(ObjStudyProduct.vDocTypeCode) ? "" : ObjStudyProduct.vDocTypeCode));
                hshInput.Add(clsParameters.dGRNDate, (DateTime.Now.ToString("dd-MMM-yyyy HH:mm")));
                hshInput.Add(clsParameters.vGRNNO, (string.IsNullOrEmpty(ObjStudyProduct.vGRNNO) ? "" : ObjStudyProduct.vGRNNO));
                hshInput.Add(clsParameters.iNonSalableClStockQty, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProduct.iNonSalableClStockQty) ? "0" : ObjStudyProduct.iNonSalableClStockQty));
                hshInput.Add(clsParameters.cBatchHold, (string.IsNullOrEmpty(ObjStudyProduct.cBatchHold) ? "" : ObjStudyProduct.cBatchHold));
                hshInput.Add(clsParameters.cLocationIndicator, (string.IsNullOrEmpty(ObjStudyProduct.cLocationIndicator) ? "" : ObjStudyProduct.cLocationIndicator));
                // Sends the nStorageLocationNo that the Prime lookup set when it found a row; an
                // empty value becomes 0.
                hshInput.Add(clsParameters.nStorageLocationNo, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProduct.nStorageLocationNo) ? "0" : ObjStudyProduct.nStorageLocationNo));
                hshInput.Add(clsParameters.nLocationNo, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProduct.nLocationNo) ? "0" : ObjStudyProduct.nLocationNo));
                hshInput.Add(clsParameters.cAddSub, (string.IsNullOrEmpty(ObjStudyProduct.cAddSub) ? "" : ObjStudyProduct.cAddSub));
                // iModifyBy must be numeric text or empty here; other text throws FormatException
                // before the procedure runs.
                hshInput.Add(clsParameters.iModifyBy, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProduct.iModifyBy) ? "0" : ObjStudyProduct.iModifyBy));
                hshInput.Add(clsParameters.dModifyOn, (DateTime.Now.ToString("dd-MMM-yyyy HH:mm")));
                hshInput.Add(clsParameters.cStatusIndi, (string.IsNullOrEmpty(ObjStudyProduct.cStatusIndi) ? "" : ObjStudyProduct.cStatusIndi));
                // The mode is always InsertMode from the enum; the DTO's DataOPMode is not read
                // here.
                hshInput.Add(clsParameters.DataopMode, Utilities.DataObjOpenSaveModeEnum.InsertMode);

                ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_StudyProductTransactionDtl, hshInput);

                return ("Product Receipt saved successfully.");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Writes one stock detail row and returns its nTransactionDtlNo as text. The whole
        /// parameter set is built first, and only then does cKitReceivedStatus choose the
        /// procedure.
        /// </summary>
        public string InsertDataPmsStudyProductDetails(PmsStudyProductReceiptDTO ObjStudyProduct)
        {
            DataSet ds;
            DTOUploadFileData ObjUpload = new DTOUploadFileData();
            try
            {
                ds = new DataSet();
                Hashtable hshInput = new Hashtable();

                hshInput.Add(clsParameters.nTransactionNo, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProduct.nTransactionNo) ? "0" : ObjStudyProduct.nTransactionNo));
                hshInput.Add(clsParameters.nSrNo, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProduct.nSrNo) ? "0" : ObjStudyProduct.nSrNo));

                hshInput.Add(clsParameters.iReceivedQty, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProduct.iReceivedQty) ? "0" : ObjStudyProduct.iReceivedQty));
                hshInput.Add(clsParameters.iRetentionQty, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProduct.iRetentionQty) ? "0" : ObjStudyProduct.iRetentionQty));
                hshInput.Add(clsParameters.iVerificationQty, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProduct.iVerificationQty) ? "0" : ObjStudyProduct.iVerificationQty));
                hshInput.Add(clsParameters.iNonSalableClStockQty, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProduct.iNonSalableClStockQty) ? "0" : ObjStudyProduct.iNonSalableClStockQty));
                hshInput.Add(clsParameters.iNoOfBoxes, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProduct.iNoOfBoxes) ? "0" : ObjStudyProduct.iNoOfBoxes));
                hshInput.Add(clsParameters.iNoOfQtyBox, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProduct.iNoOfQtyBox) ? "0" : ObjStudyProduct.iNoOfQtyBox));
                // When cIsExpDate is "M", the expiry is parsed only for its month and year, and
                // the number of days in that month is put in front with a hyphen. A 30-day month
                // gets "30-" prepended, and February of a leap year gets "29-". The changed text
                // is written back into the DTO, so the caller sees it too.
                if (ObjStudyProduct.cIsExpDate == "M")
                {
                    int days = DateTime.DaysInMonth(Convert.ToDateTime(ObjStudyProduct.dExpiryDate).Year, Convert.ToDateTime(ObjStudyProduct.dExpiryDate).Month);
                    ObjStudyProduct.dExpiryDate = days + "-" + ObjStudyProduct.dExpiryDate;
                }
                // An empty expiry is sent as the DateTime parsed from "1990-01-01"; otherwise the
                // text, possibly with the prefix from above, must parse or the call throws.
                hshInput.Add(clsParameters.dExpiryDate, Convert.ToDateTime(string.IsNullOrEmpty(ObjStudyProduct.dExpiryDate) ? "1990-01-01" : ObjStudyProduct.dExpiryDate));
                hshInput.Add(clsParameters.nReasonNo, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProduct.nReasonNo) ? "0" : ObjStudyProduct.nReasonNo));
                hshInput.Add(clsParameters.vRemark1, (string.IsNullOrEmpty(ObjStudyProduct.vRemarks) ? "" : ObjStudyProduct.vRemarks));
                hshInput.Add(clsParameters.vStorageArea, (string.IsNullOrEmpty(ObjStudyProduct.vStorageArea) ? "" : ObjStudyProduct.vStorageArea));
                hshInput.Add(clsParameters.iSubjectNo, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProduct.iSubjectNo) ? "0" : ObjStudyProduct.iSubjectNo));
                hshInput.Add(clsParameters.iDayNo, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProduct.iDayNo) ? "0" : ObjStudyProduct.iDayNo));
                hshInput.Add(clsParameters.iDoseNo, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProduct.iDoseNo) ? "0" : ObjStudyProduct.iDoseNo));
                hshInput.Add(clsParameters.iPeriodNo, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProduct.iPeridNo) ? "0" : ObjStudyProduct.iPeridNo));
                hshInput.Add(clsParameters.vBarcode, (string.IsNullOrEmpty(ObjStudyProduct.vBarCode) ? "" : ObjStudyProduct.vBarCode));
                hshInput.Add(clsParameters.cProductFlag, (string.IsNullOrEmpty(ObjStudyProduct.cProductFlag) ? "" : ObjStudyProduct.cProductFlag));
                hshInput.Add(clsParameters.vPathName, (string.IsNullOrEmpty(ObjStudyProduct.vPathName) ? "" : ObjStudyProduct.vPathName));
                hshInput.Add(clsParameters.vWorkSpaceId, (string.IsNullOrEmpty(ObjStudyProduct.vWorkSpaceId) ? "" : ObjStudyProduct.vWorkSpaceId));
                hshInput.Add(clsParameters.vDocTypeCode, (string.IsNullOrEmpty(ObjStudyProduct.vDocTypeCode) ? "" : ObjStudyProduct.vDocTypeCode));
                hshInput.Add(clsParameters.vGRNNO, (string.IsNullOrEmpty(ObjStudyProduct.vGRNNO) ? "" : ObjStudyProduct.vGRNNO));
                hshInput.Add(clsParameters.dGRNDate, (DateTime.Now.ToString("dd-MMM-yyyy HH:mm")));
                // Here nProductNo and nStudyProductBatchNo are converted to int, and an empty
                // value becomes 0.
                hshInput.Add(clsParameters.nProductNo, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProduct.nProductNo) ? "0" : ObjStudyProduct.nProductNo));
                hshInput.Add(clsParameters.nStudyProductBatchNo, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProduct.nStudyProductBatchNo) ? "0" : ObjStudyProduct.nStudyProductBatchNo));
                // iStockQty and iSalableClStockQty are both filled from iReceivedQty, so a receipt
                // of 50 sends 50 as the received, stock and salable closing stock quantity.
                hshInput.Add(clsParameters.iStockQty, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProduct.iReceivedQty) ? "0" : ObjStudyProduct.iReceivedQty));
                hshInput.Add(clsParameters.nStorageLocationNo, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProduct.nStorageLocationNo) ? "0" : ObjStudyProduct.nStorageLocationNo));
                hshInput.Add(clsParameters.iSalableClStockQty, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProduct.iReceivedQty) ? "0" : ObjStudyProduct.iReceivedQty));
                hshInput.Add(clsParameters.cBatchHold, (string.IsNullOrEmpty(ObjStudyProduct.cBatchHold) ? "" : ObjStudyProduct.cBatchHold));
                hshInput.Add(clsParameters.cLocationIndicator, (string.IsNullOrEmpty(ObjStudyProduct.cLocationIndicator) ? "" : ObjStudyProduct.cLocationIndicator));
                hshInput.Add(clsParameters.nLocationNo, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProduct.nLocationNo) ? "0" : ObjStudyProduct.nLocationNo));
                hshInput.Add(clsParameters.iModifyBy, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProduct.iModifyBy) ? "0" : ObjStudyProduct.iModifyBy));
                hshInput.Add(clsParameters.dModifyOn, (DateTime.Now.ToString("dd-MMM-yyyy HH:mm")));
                hshInput.Add(clsParameters.cStatusIndi, (string.IsNullOrEmpty(ObjStudyProduct.cStatusIndi) ? "" : ObjStudyProduct.cStatusIndi));
                hshInput.Add(clsParameters.DataopMode, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProduct.DataOPMode) ? "1" : ObjStudyProduct.DataOPMode));
                // nTransactionDtlNo is sent under the nSPTransactionDtlNo parameter, and an empty
                // value becomes 0.
                hshInput.Add(clsParameters.nSPTransactionDtlNo, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProduct.nTransactionDtlNo) ? "0" : ObjStudyProduct.nTransactionDtlNo));
                hshInput.Add(clsParameters.vRefModule, (string.IsNullOrEmpty(ObjStudyProduct.vRefModule) ? "" : ObjStudyProduct.vRefModule));
                hshInput.Add(clsParameters.cConditionProducts, (string.IsNullOrEmpty(ObjStudyProduct.cConditionProducts) ? "" : ObjStudyProduct.cConditionProducts));
                hshInput.Add(clsParameters.vToWorkSpaceId, (string.IsNullOrEmpty(ObjStudyProduct.vToWorkSpaceId) ? "" : ObjStudyProduct.vToWorkSpaceId));
                hshInput.Add(clsParameters.cSaveContinueFlag, (string.IsNullOrEmpty(ObjStudyProduct.cSaveContinueFlag) ? "S" : ObjStudyProduct.cSaveContinueFlag));
                hshInput.Add(clsParameters.cAddSub, (string.IsNullOrEmpty(ObjStudyProduct.cAddSub) ? "" : ObjStudyProduct.cAddSub));
                hshInput.Add(clsParameters.iArchiveQty, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProduct.iArchiveQty) ? "0" : ObjStudyProduct.iArchiveQty));
                hshInput.Add(clsParameters.cTransferIndi, (string.IsNullOrEmpty(ObjStudyProduct.cTransferIndi) ? "P" : ObjStudyProduct.cTransferIndi));
                hshInput.Add(clsParameters.vKitNo, (string.IsNullOrEmpty(ObjStudyProduct.vKitNo) ? "" : ObjStudyProduct.vKitNo));
                hshInput.Add(clsParameters.vStudyProductLabelNo, (string.IsNullOrEmpty(ObjStudyProduct.vStudyProductLabelNo) ? "" : ObjStudyProduct.vStudyProductLabelNo));
                hshInput.Add(clsParameters.iNoOfContainers, Convert.ToInt32(string.IsNullOrEmpty(ObjStudyProduct.iNoOfContainers) ? "0" : ObjStudyProduct.iNoOfContainers));
                // The three received flags default to "Y" when empty, and the COA and GMP dates
                // default to the 1900-01-01 DateTime.
                hshInput.Add(clsParameters.cIsTempRecd, (string.IsNullOrEmpty(ObjStudyProduct.cIsTempRecd) ? "Y" : ObjStudyProduct.cIsTempRecd));
                hshInput.Add(clsParameters.cIsCOARecd, (string.IsNullOrEmpty(ObjStudyProduct.cIsCOARecd) ? "Y" : ObjStudyProduct.cIsCOARecd));
                hshInput.Add(clsParameters.cIsGMPRecd, (string.IsNullOrEmpty(ObjStudyProduct.cIsGMPRecd) ? "Y" : ObjStudyProduct.cIsGMPRecd));
                hshInput.Add(clsParameters.dCOAdate, Convert.ToDateTime(string.IsNullOrEmpty(ObjStudyProduct.dCOAdate) ? "1900-01-01 00:00:00.000" : ObjStudyProduct.dCOAdate));
                hshInput.Add(clsParameters.dGMPdate, Convert.ToDateTime(string.IsNullOrEmpty(ObjStudyProduct.dGMPdate) ? "1900-01-01 00:00:00.000" : ObjStudyProduct.dGMPdate));
                hshInput.Add(clsParameters.vPurpose, (string.IsNullOrEmpty(ObjStudyProduct.vPurpose) ? "" : ObjStudyProduct.vPurpose));
                // These two have no empty-string fallback before Convert.ToInt32, unlike the
                // numeric fields above.
                hshInput.Add(clsParameters.nTempNumber, Convert.ToInt32(ObjStudyProduct.nTempNumber));
                hshInput.Add(clsParameters.nTempDataLoggerCount, Convert.ToInt32(ObjStudyProduct.nTempDataLoggerCount));
                hshInput.Add(clsParameters.vUnit, (string.IsNullOrEmpty(ObjStudyProduct.vUnit) ? "" : ObjStudyProduct.vUnit));
                // nToStorageLocationNo and iStageCode stay text, "0" and "" when empty, and are
                // not converted to int.
                hshInput.Add(clsParameters.nToStorageLocationNo, (string.IsNullOrEmpty(ObjStudyProduct.nToStorageLocationNo) ? "0" : ObjStudyProduct.nToStorageLocationNo));
                hshInput.Add(clsParameters.vStorageType, (string.IsNullOrEmpty(ObjStudyProduct.vStorageType) ? "" : ObjStudyProduct.vStorageType));
                hshInput.Add(clsParameters.iStageCode, (string.IsNullOrEmpty(ObjStudyProduct.iStageCode) ? "" : ObjStudyProduct.iStageCode));
                hshInput.Add(clsParameters.vTempRequirement, (string.IsNullOrEmpty(ObjStudyProduct.vTempRequirement) ? "" : ObjStudyProduct.vTempRequirement));
                hshInput.Add(clsParameters.vPlanedDate, Convert.ToDateTime(string.IsNullOrEmpty(ObjStudyProduct.vPlanedDate) ? "1900-01-01 00:00:00.000" : ObjStudyProduct.vPlanedDate));
                hshInput.Add(clsParameters.vSiteStaffMember, (string.IsNullOrEmpty(ObjStudyProduct.vSiteStaffMember) ? "" : ObjStudyProduct.vSiteStaffMember));
                hshInput.Add(clsParameters.vContactPersonName, (string.IsNullOrEmpty(ObjStudyProduct.vContactPersonName) ? "" : ObjStudyProduct.vContactPersonName));
                hshInput.Add(clsParameters.vContactPersonNumber, (string.IsNullOrEmpty(ObjStudyProduct.vContactPersonNumber) ? "" : ObjStudyProduct.vContactPersonNumber));
                hshInput.Add(clsParameters.vDeclarationOfConfirmation, (string.IsNullOrEmpty(ObjStudyProduct.vDeclarationOfConfirmation) ? "" : ObjStudyProduct.vDeclarationOfConfirmation));
                hshInput.Add(clsParameters.vEmailAddress, (string.IsNullOrEmpty(ObjStudyProduct.vEmailAddress) ? "" : ObjStudyProduct.vEmailAddress));
                hshInput.Add(clsParameters.vShipmentDate, Convert.ToDateTime(string.IsNullOrEmpty(ObjStudyProduct.vShipmentDate) ? "1900-01-01 00:00:00.000" : ObjStudyProduct.vShipmentDate));

                // cDamageKit is added only when vKitNo is not the empty string; a null vKitNo also
                // passes this test. In that case an empty cDamageKit becomes "N". When vKitNo is
                // "", the parameter is left out entirely.
                if (ObjStudyProduct.vKitNo != "")
                {
                    hshInput.Add(clsParameters.cDamageKit, (string.IsNullOrEmpty(ObjStudyProduct.cDamageKit) ? "N" : ObjStudyProduct.cDamageKit));
                }
                hshInput.Add(clsParameters.cKitReceivedStatus, (string.IsNullOrEmpty(ObjStudyProduct.cKitReceivedStatus) ? "" : ObjStudyProduct.cKitReceivedStatus));
                // Status 'D' goes to the kit stock procedure. Status 'M' or null goes to the batch
                // stock procedure. For any other status, no procedure runs and "" is returned.
                if (ObjStudyProduct.cKitReceivedStatus == "D")
                {

                    ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_ProductStockDataForKit, hshInput);

                }
                else if (ObjStudyProduct.cKitReceivedStatus == "M" || ObjStudyProduct.cKitReceivedStatus == null)
                {
                    ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_StockDataDetailsbatchStock, hshInput);
                }
                // When no procedure ran, ds is still the empty DataSet created at the top and has
                // no tables, so the Tables.Count test catches that case before Tables[0] is read.
                if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0) return "";
                ObjUpload.nTransactionDtlNo = Convert.ToInt32(ds.Tables[0].Rows[0]["nTransactionDtlNo"]);
                // The number returned here is the key that uploaded documents store as
                // nTransactionDtlNo and that PmsDocumentsRepository reads by.
                return Convert.ToString(ds.Tables[0].Rows[0]["nTransactionDtlNo"]);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        /// <summary>
        /// Saves each uploaded document with one call to Insert_ProductReceiptDocuments. An empty
        /// list makes no call. If one item throws, the loop stops, and the items before it have
        /// already been sent. The return is "" whenever nothing throws.
        /// </summary>
        public string InsertProductReciptDocuments(List<DTOUploadFileData> ObjUploadFileData)
        {
            DataSet ds;
            Hashtable hshInput;
            try
            {
                ds = new DataSet();

                hshInput = new Hashtable();
                foreach (DTOUploadFileData item in ObjUploadFileData)
                {
                    hshInput.Add(clsParameters.vWorkspaceId, Convert.ToString(item.vWorkspaceId));
                    hshInput.Add(clsParameters.vDocType, Convert.ToString(item.vDocType));
                    // iModifyBy is the constant 111 for every item rather than a value from the
                    // item, and nDocNo is always 0.
                    hshInput.Add(clsParameters.iModifyBy, 111);
                    hshInput.Add(clsParameters.vAttachment, Convert.ToString(item.vAttachment));
                    hshInput.Add(clsParameters.vDocName, Convert.ToString(item.vDocName));
                    hshInput.Add(clsParameters.vDocId, Convert.ToString(item.vDocId));
                    hshInput.Add(clsParameters.nDocNo, 0);
                    // nTransactionDtlNo links the document to the stock detail row whose number
                    // InsertDataPmsStudyProductDetails returned.
                    hshInput.Add(clsParameters.nTransactionDtlNo, Convert.ToInt32(item.nTransactionDtlNo));
                    hshInput.Add(clsParameters.cSaveContinueFlag, Convert.ToChar(item.cSaveContinueFlag));
                    hshInput.Add(clsParameters.DATAOPMODE, Convert.ToInt32(item.DataOpMode));
                    ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_ProductReceiptDocuments, hshInput);
                    // One Hashtable is reused, so it must be cleared before the next item;
                    // Hashtable.Add throws ArgumentException on a key that is already present.
                    hshInput.Clear();
                }

                return "";
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Calls the same Insert_ProductReceiptDocuments procedure as the save path, with only four
        /// parameters: the fixed modifier 111, the document id, the DTO's DataOpMode and a remark.
        /// The mode sent decides how the procedure treats them. Returns "" when no exception
        /// occurs.
        /// </summary>
        public string DeleteProductReciptDocuments(DTOUploadFileData ObjUploadFileData)
        {
            DataSet ds;
            Hashtable hshInput;
            try
            {
                ds = new DataSet();

                hshInput = new Hashtable();

                hshInput.Add(clsParameters.iModifyBy, 111);
                hshInput.Add(clsParameters.vDocId, Convert.ToString(ObjUploadFileData.vDocId));
                hshInput.Add(clsParameters.DATAOPMODE, Convert.ToInt32(ObjUploadFileData.DataOpMode));
                hshInput.Add(clsParameters.vRemark, Convert.ToString(ObjUploadFileData.vRemark));
                ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Insert_ProductReceiptDocuments, hshInput);

                return "";
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Runs Proc_GetStudyProductReceiptData for a user, workspace and document type, plus an
        /// optional stage code, and returns the first result table. Tables[0] is read after the try
        /// block, so a result with no tables throws straight to the caller.
        /// </summary>
        public DataTable ProductReceiptDataRepository(ProjectDetailDTO ProjectDetailDTO)
        {
            DataSet ds = new DataSet();
            try
            {
                Hashtable hshInput = new Hashtable();
                hshInput.Add(clsParameters.iUserId, ProjectDetailDTO.iUserID);
                hshInput.Add(clsParameters.vWorkSpaceId, ProjectDetailDTO.vWorkSpaceId);
                hshInput.Add(clsParameters.vDocTypeCode, ProjectDetailDTO.vDocTypeCode);
                // An empty or null stage code is sent as "".
                hshInput.Add(clsParameters.iStageCode, (string.IsNullOrEmpty(ProjectDetailDTO.iStageCode) ? "" : ProjectDetailDTO.iStageCode));

                ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetStudyProductReceiptData, hshInput);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds.Tables[0];
        }
        /// <summary>
        /// Lists the documents saved for one detail row. Request.Data is passed as
        /// nTransactionDtlNo, the same key that InsertProductReciptDocuments stores.
        /// </summary>
        public DataTable PmsDocumentsRepository(Request ObjRequest)
        {
            DataSet ds = new DataSet();
            try
            {
                Hashtable hshInput = new Hashtable();
                hshInput.Add(clsParameters.nTransactionDtlNo, ObjRequest.Data);

                ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetProductReceiptDocuments, hshInput);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds.Tables[0];
        }
        /// <summary>
        /// Same shape as ProductReceiptDataRepository, but it calls Proc_GetStudyProductForArchive
        /// and sends no iStageCode.
        /// </summary>
        public DataTable ProductArchiveDataRepository(ProjectDetailDTO ProjectDetailDTO)
        {
            DataSet ds = new DataSet();
            try
            {
                Hashtable hshInput = new Hashtable();
                hshInput.Add(clsParameters.iUserId, ProjectDetailDTO.iUserID);
                hshInput.Add(clsParameters.vWorkSpaceId, ProjectDetailDTO.vWorkSpaceId);
                hshInput.Add(clsParameters.vDocTypeCode, ProjectDetailDTO.vDocTypeCode);

                ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetStudyProductForArchive, hshInput);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds.Tables[0];
        }

        /// <summary>
        /// Batch master rows for one workspace, batch and product. All three values are converted
        /// to text, escaped and compared as quoted literals, so even the numeric columns are
        /// matched against text such as '15'.
        /// </summary>
        public DataTable GetExpiryDateRepository(ProductBatchExpiryDate ProductBatchExpiryDate)
        {
            try
            {
                string str = clsTableName.StudyProductBatchMst;
                string filter = "vWorkSpaceID = '" + EscapeSql(Convert.ToString(ProductBatchExpiryDate.vWorkSpaceId)) + "' and nStudyProductBatchNo = '" + EscapeSql(Convert.ToString(ProductBatchExpiryDate.nStudyProductBatchNo)) + "' and nProductNo = '" + EscapeSql(Convert.ToString(ProductBatchExpiryDate.nProductNo)) + "'";
                DataTable dtable = objSqlHelper.GetDataTable(str, filter, Utilities.DataRetrievalModeEnum.ActiveData);
                return dtable;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Loads the data for one header and detail pair, nTransactionNo with nTransactionDtlNo,
        /// from Proc_GetStudyProductReceiptSelectionData and returns the first table.
        /// </summary>
        public DataTable StudyProductSelectionDataRepository(ProductReceiptSelectioNData ProductReceiptSelectioNData)
        {
            DataSet ds = new DataSet();
            try
            {

                Hashtable hshInput = new Hashtable();
                hshInput.Add(clsParameters.nTransactionNo, ProductReceiptSelectioNData.nTransactionNo);
                hshInput.Add(clsParameters.nTransactionDtlNo, ProductReceiptSelectioNData.nTransactionDtlNo);

                ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetStudyProductReceiptSelectionData, hshInput);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds.Tables[0];
        }
        /// <summary>
        /// Reads the header audit trail for one transaction number, sent as the text given, and
        /// returns the first table.
        /// </summary>
        public DataTable GetProductReceiptAuditRepository(string nTransactioNo)
        {
            DataSet dsproductlist;
            Hashtable hshInput;
            try
            {
                hshInput = new Hashtable();

                hshInput.Add(clsParameters.nTransactionNo, nTransactioNo);
                dsproductlist = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetProductReceiptHdrAuditTrial, hshInput);
                return dsproductlist.Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Sends remarks, the cIsQAReview flag, user and stage code to
        /// Insert_ProductReturnStockDataQA. ExecuteProcedure returns text: only "1" becomes
        /// "success", and every other value, including "" or "0", becomes "error".
        /// </summary>
        public string InsertPmsProductReceiptDtlQA(ProductReceiptSelectioNData ProductReceiptSelectioNData)
        {
            string result = "";
            try
            {
                Hashtable hshInput;
                hshInput = new Hashtable();
                hshInput.Add(clsParameters.nTransactionNo, ProductReceiptSelectioNData.nTransactionNo);
                hshInput.Add(clsParameters.nTransactionDtlNo, ProductReceiptSelectioNData.nTransactionDtlNo);
                hshInput.Add(clsParameters.vQARemarks, ProductReceiptSelectioNData.vQARemarks);
                hshInput.Add(clsParameters.cIsQAReview, ProductReceiptSelectioNData.cIsQAReview);
                hshInput.Add(clsParameters.vDocTypeCode, ProductReceiptSelectioNData.vDocTypeCode);
                hshInput.Add(clsParameters.cTransferIndi, ProductReceiptSelectioNData.cTransferIndi);
                hshInput.Add(clsParameters.iUserId, ProductReceiptSelectioNData.iUserId);
                hshInput.Add(clsParameters.DataopMode, ProductReceiptSelectioNData.DataopMode);
                hshInput.Add(clsParameters.iStageCode, ProductReceiptSelectioNData.iStageCode);
                result = objSqlHelper.ExecuteProcedure(clsprocedurename.Insert_ProductReturnStockDataQA, hshInput);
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
                throw ex;
            }
        }
        /// <summary>
        /// Calls the same procedure as the QA method. The review remarks and cIsReview flag go into
        /// the vQARemarks and cIsQAReview parameters, and no iStageCode is sent.
        /// </summary>
        public string InsertPmsProductReceiptDtlReview(ProductReceiptReviewData ObjProductReceiptReviewData)
        {
            string result = "";
            try
            {
                Hashtable hshInput;
                hshInput = new Hashtable();
                hshInput.Add(clsParameters.nTransactionNo, ObjProductReceiptReviewData.nTransactionNo);
                hshInput.Add(clsParameters.nTransactionDtlNo, ObjProductReceiptReviewData.nTransactionDtlNo);
                hshInput.Add(clsParameters.vQARemarks, ObjProductReceiptReviewData.vReviewRemarks);
                hshInput.Add(clsParameters.cIsQAReview, ObjProductReceiptReviewData.cIsReview);
                hshInput.Add(clsParameters.vDocTypeCode, ObjProductReceiptReviewData.vDocTypeCode);
                hshInput.Add(clsParameters.cTransferIndi, ObjProductReceiptReviewData.cTransferIndi);
                hshInput.Add(clsParameters.iUserId, ObjProductReceiptReviewData.iUserId);
                hshInput.Add(clsParameters.DataopMode, ObjProductReceiptReviewData.DataopMode);
                result = objSqlHelper.ExecuteProcedure(clsprocedurename.Insert_ProductReturnStockDataQA, hshInput);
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
                throw ex;
            }
        }
        /// <summary>
        /// Calls the same procedure again, but neither iUserId nor iStageCode is in the parameter
        /// set; the "1" to "success" mapping is unchanged.
        /// </summary>
        public string InsertPmsProductReceiptDtlQARejected(ProductReceiptSelectioNData ProductReceiptSelectioNData)
        {
            string result = "";
            try
            {
                Hashtable hshInput;
                hshInput = new Hashtable();
                hshInput.Add(clsParameters.nTransactionNo, ProductReceiptSelectioNData.nTransactionNo);
                hshInput.Add(clsParameters.nTransactionDtlNo, ProductReceiptSelectioNData.nTransactionDtlNo);
                hshInput.Add(clsParameters.vQARemarks, ProductReceiptSelectioNData.vQARemarks);
                hshInput.Add(clsParameters.cIsQAReview, ProductReceiptSelectioNData.cIsQAReview);
                hshInput.Add(clsParameters.vDocTypeCode, ProductReceiptSelectioNData.vDocTypeCode);
                hshInput.Add(clsParameters.cTransferIndi, ProductReceiptSelectioNData.cTransferIndi);
                hshInput.Add(clsParameters.DataopMode, ProductReceiptSelectioNData.DataopMode);
                result = objSqlHelper.ExecuteProcedure(clsprocedurename.Insert_ProductReturnStockDataQA, hshInput);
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
                throw ex;
            }
        }

        /// <summary>
        /// Reads the rights for one document type and user type from Proc_GetWorkflowWiseRights.
        /// When the first table has no rows, a new DataTable with no columns is returned instead,
        /// so a caller cannot rely on column names in that case.
        /// </summary>
        public DataTable GetPmsProductReceiptWorkflowRights(PmsStudyProductReceiptDTO ObjProductReceipt)
        {
            try
            {
                Hashtable hshInput;
                hshInput = new Hashtable();
                hshInput.Add(clsParameters.vDocTypeCode, ObjProductReceipt.vDocTypeCode);
                hshInput.Add(clsParameters.vUserTypeCode, ObjProductReceipt.vUserTypeCode);
                DataSet ds = objSqlHelper.ExecuteProcudereWithParams(clsprocedurename.Proc_GetWorkflowWiseRights, hshInput);
                if (ds.Tables[0].Rows.Count == 0) return new DataTable();
                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Sends the cIsQAReview flag, remarks, stage code and user to
        /// Insert_ReviewerApprovedRejected, the only decision method here that does not call
        /// Insert_ProductReturnStockDataQA. "1" maps to "success" and anything else to "error".
        /// </summary>
        public string InsertReviewerApprovedRejected(ProductReceiptSelectioNData ObjProductReceiptSelectioNData)
        {
            string result = "";
            try
            {
                Hashtable hshInput;
                hshInput = new Hashtable();
                hshInput.Add(clsParameters.nTransactionNo, ObjProductReceiptSelectioNData.nTransactionNo);
                hshInput.Add(clsParameters.nTransactionDtlNo, ObjProductReceiptSelectioNData.nTransactionDtlNo);
                hshInput.Add(clsParameters.vQARemarks, ObjProductReceiptSelectioNData.vQARemarks);
                hshInput.Add(clsParameters.cIsQAReview, ObjProductReceiptSelectioNData.cIsQAReview);
                hshInput.Add(clsParameters.DataopMode, ObjProductReceiptSelectioNData.DataopMode);
                hshInput.Add(clsParameters.iStageCode, ObjProductReceiptSelectioNData.iStageCode);
                hshInput.Add(clsParameters.iUserId, ObjProductReceiptSelectioNData.iUserId);
                result = objSqlHelper.ExecuteProcedure(clsprocedurename.Insert_ReviewerApprovedRejected, hshInput);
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
                throw ex;
            }
        }
    }
}
