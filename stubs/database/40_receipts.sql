-- STAND-IN for the production SQL Server database (see run.sh): receipts and their review and QA,
-- returns, dispatch, inter-storage transfer, quality check and unused IMP.
--
-- How a receipt is kept (the stock reports read these):
--   StudyProductTransactionHdr  one row a transaction (receipt, dispatch, transfer, kit creation...).
--   StudyProductTransactionDtl  one row a line of a transaction, with everything the line's save
--                               sends (quantities as given, never signed), its QA and review marks.
--   StudyProductBatchStockMst   the stock ledger: one row a movement of one line at one storage
--                               location (nStorageLocationNo, a storage type number), quantities
--                               signed: + into the location, - out of it (the archived quantity,
--                               a count, unsigned). A line with nToStorageLocationNo moves its
--                               quantity out of nStorageLocationNo and into nToStorageLocationNo
--                               (two rows); any other line adds its quantity at nStorageLocationNo,
--                               or takes it away when cAddSub = 'S'. The stock of a batch at a
--                               location is the SUM of its rows whose cStatusIndi is not 'D'.
--                               Kit creation and labels (70_kits.sql) add rows of their own:
--                               kits ('K') and labels ('L') counted, and the product they take
--                               out of the batch's product stock ('P').

-- Shared tables (00_shared.sql): the columns these jobs write and read.
ALTER TABLE StudyProductTransactionHdr ADD COLUMN IF NOT EXISTS vDocTypeCode VARCHAR(200);
ALTER TABLE StudyProductTransactionHdr ADD COLUMN IF NOT EXISTS vRemark VARCHAR(200);
ALTER TABLE StudyProductTransactionHdr ADD COLUMN IF NOT EXISTS iModifyBy INT;
ALTER TABLE StudyProductTransactionHdr ADD COLUMN IF NOT EXISTS dModifyOn DATETIME;
ALTER TABLE StudyProductTransactionHdr ADD COLUMN IF NOT EXISTS cStatusIndi VARCHAR(200);
ALTER TABLE StudyProductTransactionHdr ADD COLUMN IF NOT EXISTS cSaveContinueFlag VARCHAR(200);
ALTER TABLE StudyProductTransactionHdr ADD COLUMN IF NOT EXISTS nProductTypeID INT;
ALTER TABLE StudyProductTransactionHdr ADD COLUMN IF NOT EXISTS dTransactionDate DATETIME;

-- What the receipt header save sends besides (free-text dates kept as given).
ALTER TABLE StudyProductTransactionHdr ADD COLUMN IF NOT EXISTS nStorageLocationNo INT,
    ADD COLUMN IF NOT EXISTS vReceivedFrom VARCHAR(200), ADD COLUMN IF NOT EXISTS vShipmentNo VARCHAR(200),
    ADD COLUMN IF NOT EXISTS nRefDocNo INT, ADD COLUMN IF NOT EXISTS cTransactionType VARCHAR(200),
    ADD COLUMN IF NOT EXISTS vSendReceivedName VARCHAR(200), ADD COLUMN IF NOT EXISTS dReceiptDate DATETIME,
    ADD COLUMN IF NOT EXISTS vDiscrepanciesNoted VARCHAR(500), ADD COLUMN IF NOT EXISTS iPeriod INT,
    ADD COLUMN IF NOT EXISTS vOtherTransportName VARCHAR(200), ADD COLUMN IF NOT EXISTS nTransporterNo INT,
    ADD COLUMN IF NOT EXISTS vSendTo VARCHAR(200), ADD COLUMN IF NOT EXISTS vToWorkSpaceId VARCHAR(50),
    ADD COLUMN IF NOT EXISTS nCarton INT, ADD COLUMN IF NOT EXISTS vDocumentNo VARCHAR(200),
    ADD COLUMN IF NOT EXISTS vLrNo VARCHAR(200), ADD COLUMN IF NOT EXISTS dLrDate VARCHAR(50),
    ADD COLUMN IF NOT EXISTS vDispatchDocNo VARCHAR(200), ADD COLUMN IF NOT EXISTS dDispatchDocDate VARCHAR(50),
    ADD COLUMN IF NOT EXISTS vConditionofPackRecd VARCHAR(500), ADD COLUMN IF NOT EXISTS vRemark1 VARCHAR(200),
    ADD COLUMN IF NOT EXISTS vReceiptRefNo VARCHAR(200), ADD COLUMN IF NOT EXISTS nKitTypeNo INT,
    ADD COLUMN IF NOT EXISTS cReceiptType VARCHAR(200), ADD COLUMN IF NOT EXISTS cImpProductType VARCHAR(200),
    ADD COLUMN IF NOT EXISTS ActualRecdDate VARCHAR(50), ADD COLUMN IF NOT EXISTS MinMax_Temp VARCHAR(200),
    ADD COLUMN IF NOT EXISTS vTempRequirement VARCHAR(200), ADD COLUMN IF NOT EXISTS vPlanedDate DATETIME,
    ADD COLUMN IF NOT EXISTS vSiteStaffMember VARCHAR(200), ADD COLUMN IF NOT EXISTS vContactPersonName VARCHAR(200),
    ADD COLUMN IF NOT EXISTS vContactPersonNumber VARCHAR(200),
    ADD COLUMN IF NOT EXISTS vDeclarationOfConfirmation VARCHAR(500), ADD COLUMN IF NOT EXISTS vEmailAddress VARCHAR(200),
    ADD COLUMN IF NOT EXISTS vDataLoggerId VARCHAR(200), ADD COLUMN IF NOT EXISTS vDataloggerStartTime DATETIME,
    ADD COLUMN IF NOT EXISTS vTemperaturestartData VARCHAR(200), ADD COLUMN IF NOT EXISTS vStorageCondition VARCHAR(200),
    ADD COLUMN IF NOT EXISTS vSpecificinstruction VARCHAR(500), ADD COLUMN IF NOT EXISTS vStoredtemperature VARCHAR(200);

-- Each save of a header, as it then stood, with its DataopMode.
CREATE TABLE StudyProductTransactionHdrAudit AS
    SELECT h.*, 0 AS DataopMode FROM StudyProductTransactionHdr h WHERE 1 = 0;
ALTER TABLE StudyProductTransactionHdrAudit ADD COLUMN nAuditNo INT AUTO_INCREMENT PRIMARY KEY FIRST;

ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS nTransactionNo INT;
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS nSrNo INT;
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS vWorkSpaceId VARCHAR(50);
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS vToWorkSpaceId VARCHAR(50);
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS vDocTypeCode VARCHAR(200);
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS cTransferIndi VARCHAR(200);
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS cAddSub VARCHAR(200);
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS nProductNo INT;
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS nStudyProductBatchNo INT;
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS nStorageLocationNo INT;
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS nToStorageLocationNo INT;
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS vStorageArea VARCHAR(200);
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS vStorageType VARCHAR(200);
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS nLocationNo INT;
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS cLocationIndicator VARCHAR(200);
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS iReceivedQty INT;
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS iStockQty INT;
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS iSalableClStockQty INT;
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS iNonSalableClStockQty INT;
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS iRetentionQty INT;
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS iVerificationQty INT;
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS iArchiveQty INT;
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS iNoOfBoxes INT;
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS iNoOfQtyBox INT;
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS iNoOfContainers INT;
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS vUnit VARCHAR(200);
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS dExpiryDate DATETIME;
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS cBatchLotType VARCHAR(200);
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS cBatchHold VARCHAR(200);
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS vGRNNO VARCHAR(200);
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS dGRNDate DATETIME;
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS dDispenseDate DATETIME;
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS nReasonNo INT;
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS vRemark VARCHAR(200);
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS iSubjectNo INT;
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS iDayNo INT;
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS iDoseNo INT;
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS iPeriodNo INT;
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS vBarcode VARCHAR(200);
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS cProductFlag VARCHAR(200);
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS vPathName VARCHAR(200);
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS vRefModule VARCHAR(200);
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS cConditionProducts VARCHAR(200);
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS cSaveContinueFlag VARCHAR(200);
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS vKitNo VARCHAR(200);
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS cKitReceivedStatus VARCHAR(200);
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS cDamageKit VARCHAR(200);
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS vStudyProductLabelNo VARCHAR(200);
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS cIsTempRecd VARCHAR(200);
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS cIsCOARecd VARCHAR(200);
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS cIsGMPRecd VARCHAR(200);
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS dCOAdate DATETIME;
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS dGMPdate DATETIME;
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS vPurpose VARCHAR(200);
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS nTempNumber INT;
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS nTempDataLoggerCount INT;
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS vTempRequirement VARCHAR(200);
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS vPlanedDate DATETIME;
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS vSiteStaffMember VARCHAR(200);
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS vContactPersonName VARCHAR(200);
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS vContactPersonNumber VARCHAR(200);
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS vDeclarationOfConfirmation VARCHAR(200);
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS vEmailAddress VARCHAR(200);
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS vShipmentDate DATETIME;
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS iStageCode VARCHAR(50);
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS cIsQAReview VARCHAR(200);
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS vQARemarks VARCHAR(200);
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS dQAReviewOn DATETIME;
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS iQAReviewBy INT;
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS cIsReviewed VARCHAR(200);
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS vReviewRemarks VARCHAR(200);
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS iReviewBy INT;
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS iModifyBy INT;
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS dModifyOn DATETIME;
ALTER TABLE StudyProductTransactionDtl ADD COLUMN IF NOT EXISTS cStatusIndi VARCHAR(200);

ALTER TABLE StudyProductBatchStockMst ADD COLUMN IF NOT EXISTS nTransactionNo INT;
ALTER TABLE StudyProductBatchStockMst ADD COLUMN IF NOT EXISTS nTransactionDtlNo INT;
ALTER TABLE StudyProductBatchStockMst ADD COLUMN IF NOT EXISTS vDocTypeCode VARCHAR(200);
ALTER TABLE StudyProductBatchStockMst ADD COLUMN IF NOT EXISTS cAddSub VARCHAR(200);
ALTER TABLE StudyProductBatchStockMst ADD COLUMN IF NOT EXISTS nStorageLocationNo INT;
ALTER TABLE StudyProductBatchStockMst ADD COLUMN IF NOT EXISTS vStorageArea VARCHAR(200);
ALTER TABLE StudyProductBatchStockMst ADD COLUMN IF NOT EXISTS cLocationIndicator VARCHAR(200);
ALTER TABLE StudyProductBatchStockMst ADD COLUMN IF NOT EXISTS iStockQty INT;
ALTER TABLE StudyProductBatchStockMst ADD COLUMN IF NOT EXISTS iNonSalableClStockQty INT;
ALTER TABLE StudyProductBatchStockMst ADD COLUMN IF NOT EXISTS iRetentionQty INT;
ALTER TABLE StudyProductBatchStockMst ADD COLUMN IF NOT EXISTS iVerificationQty INT;
ALTER TABLE StudyProductBatchStockMst ADD COLUMN IF NOT EXISTS iArchiveQty INT;
ALTER TABLE StudyProductBatchStockMst ADD COLUMN IF NOT EXISTS dExpiryDate DATETIME;
ALTER TABLE StudyProductBatchStockMst ADD COLUMN IF NOT EXISTS cBatchHold VARCHAR(200);
ALTER TABLE StudyProductBatchStockMst ADD COLUMN IF NOT EXISTS vKitNo VARCHAR(200);
ALTER TABLE StudyProductBatchStockMst ADD COLUMN IF NOT EXISTS vStudyProductLabelNo VARCHAR(200);
ALTER TABLE StudyProductBatchStockMst ADD COLUMN IF NOT EXISTS vUnit VARCHAR(200);
ALTER TABLE StudyProductBatchStockMst ADD COLUMN IF NOT EXISTS iModifyBy INT;
ALTER TABLE StudyProductBatchStockMst ADD COLUMN IF NOT EXISTS dModifyOn DATETIME;
ALTER TABLE StudyProductBatchStockMst ADD COLUMN IF NOT EXISTS cStatusIndi VARCHAR(200);

-- Read by PmsProductReceiptRepository.GetBatchLotNoRepo (whose T-SQL CONVERT MariaDB rejects).
CREATE OR REPLACE VIEW View_StudyProductBatchMst AS
    SELECT b.nStudyProductBatchNo, b.vWorkSpaceId, b.nProductNo, p.vProductName, b.vBatchLotNo,
        b.dExpDate, b.cSaveContinueFlag, b.cStatusIndi
    FROM StudyProductBatchMst b LEFT JOIN StudyProductMst p ON p.nProductNo = b.nProductNo;

-- Document types (dispatch, and the transaction report).
CREATE TABLE IF NOT EXISTS DocTypeMst (vDocTypeCode VARCHAR(50) PRIMARY KEY);
ALTER TABLE DocTypeMst ADD COLUMN IF NOT EXISTS vDocTypeName VARCHAR(200);
ALTER TABLE DocTypeMst ADD COLUMN IF NOT EXISTS cStatusIndi VARCHAR(10);

-- The stages of a document type's workflow that a user type may act on.
CREATE TABLE WorkflowWiseRights (nWorkflowRightsNo INT AUTO_INCREMENT PRIMARY KEY, vDocTypeCode VARCHAR(50),
    vUserTypeCode VARCHAR(50), iStageCode VARCHAR(50), vStageName VARCHAR(200), cStatusIndi VARCHAR(10));

-- Documents uploaded with a receipt line.
CREATE TABLE ProductReceiptDocuments (nDocNo INT AUTO_INCREMENT PRIMARY KEY, vDocId VARCHAR(200),
    nTransactionDtlNo INT, vWorkSpaceId VARCHAR(50), vDocType VARCHAR(200), vDocName VARCHAR(200),
    vAttachment VARCHAR(500), vRemark VARCHAR(200), iModifyBy INT, dModifyOn DATETIME, cStatusIndi VARCHAR(10));

-- Unused IMP given back from a subject or a site.
CREATE TABLE UnusedIMPDtl (nUnusedIMPNo INT AUTO_INCREMENT PRIMARY KEY, vWorkSpaceId VARCHAR(50),
    nProductTypeID INT, nProductNo INT, nStudyProductBatchNo INT, vStorageArea VARCHAR(200), iUnUsedQty INT,
    cLocationIndicator VARCHAR(200), vRemark VARCHAR(200), vSubjectNo VARCHAR(200), cUnUsedStatus VARCHAR(200),
    cTransferIndi VARCHAR(200), vKitNo VARCHAR(200), vStudyProductLabelNo VARCHAR(200),
    iNoOfContainers VARCHAR(50), vUnit VARCHAR(200), iModifyBy INT, dModifyOn DATETIME, cStatusIndi VARCHAR(10));

-- The lines of the transactions with their header's date, remark, addressee and document number
-- and the product and batch names: what the line lists below select from. A line's day
-- (dReceiptDate) is its header's receipt date, or the save time when it has none; a header
-- without a document number goes by its transaction number.
CREATE OR REPLACE VIEW View_StudyProductTransactionLines AS
    SELECT d.*, h.dTransactionDate, IFNULL(h.dReceiptDate, h.dTransactionDate) AS dReceiptDate,
        h.vRemark AS vHdrRemark, h.vSendTo,
        IFNULL(NULLIF(h.vDocumentNo, ''), CAST(h.nTransactionNo AS CHAR)) AS vDocumentNo, p.vProductName, b.vBatchLotNo
    FROM StudyProductTransactionDtl d
    LEFT JOIN StudyProductTransactionHdr h ON h.nTransactionNo = d.nTransactionNo
    LEFT JOIN StudyProductMst p ON p.nProductNo = d.nProductNo
    LEFT JOIN StudyProductBatchMst b ON b.nStudyProductBatchNo = d.nStudyProductBatchNo;

DELIMITER //

-- Called by PmsProductReceiptRepository.InsertDataPmsStudyProductHeader and by
-- PmsRecordSaveRepository.Save_StudyProductKitCreationDtl and Save_StudyProductLabelCreationDtl
-- (which send only some of these): mode 1, or any mode without a header number (the kit and label
-- saves), stores a new header, mode 2 writes header nTransactionNo anew, mode 3 marks it 'D'; each
-- save is kept in the audit. Returns the header's nTransactionNo.
CREATE OR REPLACE PROCEDURE Insert_StudyProductTransactionHdr(
    IN vWorkSpaceId VARCHAR(50), IN nStorageLocationNo INT, IN vReceivedFrom VARCHAR(200),
    IN vShipmentNo VARCHAR(200), IN nRefDocNo INT, IN cTransactionType VARCHAR(200),
    IN vSendReceivedName VARCHAR(200), IN dReceiptDate VARCHAR(50), IN nTransactionNo INT,
    IN dTransactionDate VARCHAR(50), IN vDiscrepanciesNoted VARCHAR(500), IN vDocTypeCode VARCHAR(200),
    IN iPeriod INT, IN vRemark VARCHAR(200), IN iModifyBy VARCHAR(50), IN dModifyOn VARCHAR(50),
    IN cStatusIndi VARCHAR(200), IN vOtherTransportName VARCHAR(200), IN nTransporterNo INT,
    IN nProductTypeID VARCHAR(50), IN vSendTo VARCHAR(200), IN vToWorkSpaceId VARCHAR(50), IN nCarton INT,
    IN vDocumentNo VARCHAR(200), IN vLrNo VARCHAR(200), IN dLrDate VARCHAR(50), IN vDispatchDocNo VARCHAR(200),
    IN dDispatchDocDate VARCHAR(50), IN DataopMode INT, IN cSaveContinueFlag VARCHAR(200),
    IN vConditionofPackRecd VARCHAR(500), IN vRemark1 VARCHAR(200), IN vReceiptRefNo VARCHAR(200),
    IN cTransferIndi VARCHAR(200), IN nKitTypeNo INT, IN cReceiptType VARCHAR(200),
    IN cImpProductType VARCHAR(200), IN ActualRecdDate VARCHAR(50), IN MinMax_Temp VARCHAR(200),
    IN vTempRequirement VARCHAR(200), IN vPlanedDate DATETIME, IN vSiteStaffMember VARCHAR(200),
    IN vContactPersonName VARCHAR(200), IN vContactPersonNumber VARCHAR(200),
    IN vDeclarationOfConfirmation VARCHAR(500), IN vEmailAddress VARCHAR(200), IN vDataLoggerId VARCHAR(200),
    IN vDataloggerStartTime DATETIME, IN vTemperaturestartData VARCHAR(200), IN vStorageCondition VARCHAR(200),
    IN vSpecificinstruction VARCHAR(500), IN vStoredtemperature VARCHAR(200))
BEGIN
    DECLARE nNo INT DEFAULT IF(DataopMode = 1, NULL, NULLIF(nTransactionNo, 0));
    IF DataopMode >= 3 AND nNo IS NOT NULL THEN
        UPDATE StudyProductTransactionHdr h SET h.cStatusIndi = 'D', h.iModifyBy = CAST(iModifyBy AS INT),
            h.dModifyOn = NOW()
        WHERE h.nTransactionNo = nNo;
    ELSE
        -- REPLACE: a new row (mode 1, key NULL), or row nTransactionNo written anew (mode 2).
        REPLACE INTO StudyProductTransactionHdr (nTransactionNo, vWorkSpaceId, nStorageLocationNo, vReceivedFrom,
            vShipmentNo, nRefDocNo, cTransactionType, vSendReceivedName, dReceiptDate, dTransactionDate,
            vDiscrepanciesNoted, vDocTypeCode, iPeriod, vRemark, iModifyBy, dModifyOn, cStatusIndi,
            vOtherTransportName, nTransporterNo, nProductTypeID, vSendTo, vToWorkSpaceId, nCarton, vDocumentNo,
            vLrNo, dLrDate, vDispatchDocNo, dDispatchDocDate, cSaveContinueFlag, vConditionofPackRecd, vRemark1,
            vReceiptRefNo, cTransferIndi, nKitTypeNo, cReceiptType, cImpProductType, ActualRecdDate,
            MinMax_Temp, vTempRequirement, vPlanedDate, vSiteStaffMember, vContactPersonName,
            vContactPersonNumber, vDeclarationOfConfirmation, vEmailAddress, vDataLoggerId,
            vDataloggerStartTime, vTemperaturestartData, vStorageCondition, vSpecificinstruction,
            vStoredtemperature)
        VALUES (nNo, vWorkSpaceId, nStorageLocationNo, vReceivedFrom, vShipmentNo, nRefDocNo, cTransactionType,
            vSendReceivedName, COALESCE(STR_TO_DATE(dReceiptDate, '%d-%b-%Y %H:%i'), CAST(dReceiptDate AS DATETIME)),
            NOW(), vDiscrepanciesNoted, vDocTypeCode, iPeriod, vRemark, CAST(iModifyBy AS INT), NOW(),
            IFNULL(cStatusIndi, ''), vOtherTransportName, nTransporterNo, CAST(nProductTypeID AS INT), vSendTo,
            vToWorkSpaceId, nCarton, vDocumentNo, vLrNo, dLrDate, vDispatchDocNo, dDispatchDocDate,
            cSaveContinueFlag, vConditionofPackRecd, vRemark1, vReceiptRefNo, cTransferIndi, nKitTypeNo,
            cReceiptType, cImpProductType, ActualRecdDate, MinMax_Temp, vTempRequirement, vPlanedDate,
            vSiteStaffMember, vContactPersonName, vContactPersonNumber, vDeclarationOfConfirmation, vEmailAddress,
            vDataLoggerId, vDataloggerStartTime, vTemperaturestartData, vStorageCondition, vSpecificinstruction,
            vStoredtemperature);
        SET nNo = IFNULL(nNo, LAST_INSERT_ID());
    END IF;
    INSERT INTO StudyProductTransactionHdrAudit SELECT NULL, h.*, DataopMode
    FROM StudyProductTransactionHdr h WHERE h.nTransactionNo = nNo;
    SELECT nNo AS nTransactionNo;
END //

-- PmsProductReceiptRepository.GetProductReceiptAuditRepository: the stored changes of a header.
CREATE OR REPLACE PROCEDURE Proc_GetProductReceiptHdrAuditTrial(IN nTransactionNo VARCHAR(50))
BEGIN
    SELECT a.* FROM StudyProductTransactionHdrAudit a
    WHERE a.nTransactionNo = nTransactionNo
    ORDER BY a.nAuditNo;
END //

-- One stock ledger row of a line: its quantities at a storage location, signed (+1 in, -1 out),
-- with the line's location indicator. The archived quantity is a count of what the line archives,
-- not stock that moves: it goes unsigned, on one row of the line (the out row of a move).
CREATE OR REPLACE PROCEDURE Add_StockRow(IN nDtl INT, IN nLocation INT, IN nSign INT)
BEGIN
    INSERT INTO StudyProductBatchStockMst (nTransactionNo, nTransactionDtlNo, vWorkSpaceId, vDocTypeCode,
        cTransferIndi, cAddSub, nProductNo, nStudyProductBatchNo, nStorageLocationNo, vStorageArea,
        cLocationIndicator, iStockQty, iSalableClStockQty, iNonSalableClStockQty, iRetentionQty,
        iVerificationQty, iArchiveQty, dExpiryDate, cBatchHold, vKitNo, vStudyProductLabelNo, vUnit, iModifyBy,
        dModifyOn, cStatusIndi)
    SELECT d.nTransactionNo, d.nTransactionDtlNo, d.vWorkSpaceId, d.vDocTypeCode, d.cTransferIndi,
        IF(nSign > 0, 'A', 'S'), d.nProductNo, d.nStudyProductBatchNo, nLocation, d.vStorageArea,
        d.cLocationIndicator, nSign * IFNULL(d.iStockQty, 0), nSign * IFNULL(d.iSalableClStockQty, 0),
        nSign * IFNULL(d.iNonSalableClStockQty, 0), nSign * IFNULL(d.iRetentionQty, 0),
        nSign * IFNULL(d.iVerificationQty, 0),
        IF(nSign < 0 OR IFNULL(d.nToStorageLocationNo, 0) = 0, IFNULL(d.iArchiveQty, 0), 0), d.dExpiryDate,
        d.cBatchHold, d.vKitNo, d.vStudyProductLabelNo, d.vUnit, d.iModifyBy, d.dModifyOn, d.cStatusIndi
    FROM StudyProductTransactionDtl d WHERE d.nTransactionDtlNo = nDtl;
END //

-- The stock ledger rows of one line, written anew (see the top of this file): out of
-- nStorageLocationNo and into nToStorageLocationNo for a move, else in (out for cAddSub 'S') at
-- nStorageLocationNo.
CREATE OR REPLACE PROCEDURE Save_LineStock(IN nDtl INT)
BEGIN
    DECLARE nAt INT;
    DECLARE nTo INT;
    DECLARE vAddSub VARCHAR(200);
    DELETE FROM StudyProductBatchStockMst WHERE nTransactionDtlNo = nDtl;
    SELECT d.nStorageLocationNo, IFNULL(d.nToStorageLocationNo, 0), d.cAddSub INTO nAt, nTo, vAddSub
    FROM StudyProductTransactionDtl d WHERE d.nTransactionDtlNo = nDtl;
    IF nTo <> 0 THEN
        CALL Add_StockRow(nDtl, nAt, -1);
        CALL Add_StockRow(nDtl, nTo, 1);
    ELSE
        CALL Add_StockRow(nDtl, nAt, IF(vAddSub = 'S', -1, 1));
    END IF;
END //

-- PmsProductReceiptRepository.InsertDataProductTransactionDtl (always mode 1): stores one line of a
-- transaction and its stock movement, in the product stock (transfer indicator 'P').
CREATE OR REPLACE PROCEDURE Insert_StudyProductTransactionDtl(
    IN nTransactionNo INT, IN nSrNo INT, IN vWorkSpaceId VARCHAR(50), IN nProductNo VARCHAR(50),
    IN nStudyProductBatchNo VARCHAR(50), IN iReceivedQty INT, IN cBatchLotType VARCHAR(200), IN iNoOfBoxes INT,
    IN iNoOfQtyBox INT, IN nReasonNo INT, IN vRemark1 VARCHAR(200), IN vStorageArea VARCHAR(200),
    IN iSubjectNo INT, IN iDayNo INT, IN iDoseNo INT, IN iPeriodNo INT, IN vBarcode VARCHAR(200),
    IN cProductFlag VARCHAR(200), IN vPathName VARCHAR(200), IN vRefModule VARCHAR(200),
    IN dDispenseDate VARCHAR(50), IN vDocTypeCode VARCHAR(200), IN dGRNDate VARCHAR(50), IN vGRNNO VARCHAR(200),
    IN iNonSalableClStockQty INT, IN cBatchHold VARCHAR(200), IN cLocationIndicator VARCHAR(200),
    IN nStorageLocationNo INT, IN nLocationNo INT, IN cAddSub VARCHAR(200), IN iModifyBy INT,
    IN dModifyOn VARCHAR(50), IN cStatusIndi VARCHAR(200), IN DataopMode INT)
BEGIN
    DECLARE nNew INT;
    INSERT INTO StudyProductTransactionDtl (nTransactionNo, nSrNo, vWorkSpaceId, nProductNo, nStudyProductBatchNo,
        iReceivedQty, iStockQty, iSalableClStockQty, iNonSalableClStockQty, cBatchLotType, iNoOfBoxes,
        iNoOfQtyBox, nReasonNo, vRemark, vStorageArea, iSubjectNo, iDayNo, iDoseNo, iPeriodNo, vBarcode,
        cProductFlag, vPathName, vRefModule, dDispenseDate, vDocTypeCode, dGRNDate, vGRNNO, cBatchHold,
        cLocationIndicator, nStorageLocationNo, nToStorageLocationNo, nLocationNo, cAddSub, iModifyBy,
        dModifyOn, cStatusIndi, cTransferIndi)
    VALUES (nTransactionNo, nSrNo, vWorkSpaceId, CAST(nProductNo AS INT), CAST(nStudyProductBatchNo AS INT),
        iReceivedQty, iReceivedQty, iReceivedQty, iNonSalableClStockQty, cBatchLotType, iNoOfBoxes,
        iNoOfQtyBox, nReasonNo, vRemark1, vStorageArea, iSubjectNo, iDayNo, iDoseNo, iPeriodNo, vBarcode,
        cProductFlag, vPathName, vRefModule, STR_TO_DATE(dDispenseDate, '%d-%b-%Y %H:%i'), vDocTypeCode,
        STR_TO_DATE(dGRNDate, '%d-%b-%Y %H:%i'), vGRNNO, cBatchHold, cLocationIndicator, nStorageLocationNo, 0,
        nLocationNo, cAddSub, iModifyBy, NOW(), cStatusIndi, 'P');
    SET nNew = LAST_INSERT_ID();
    CALL Save_LineStock(nNew);
    SELECT nNew AS nTransactionDtlNo;
END //

-- PmsProductReceiptRepository.InsertDataPmsStudyProductDetails when cKitReceivedStatus is 'M' or
-- not given (Insert_ProductStockDataForKit below when it is 'D'): mode 1 stores a new line and its
-- stock movement, mode 2 replaces line nSPTransactionDtlNo and its movement (its QA and review
-- marks start again), mode 3 cancels it (the line and its stock rows marked 'D').
-- Returns the line's nTransactionDtlNo.
CREATE OR REPLACE PROCEDURE Insert_StockDataDetailsbatchStock(
    IN nTransactionNo INT, IN nSrNo INT, IN iReceivedQty INT, IN iRetentionQty INT, IN iVerificationQty INT,
    IN iNonSalableClStockQty INT, IN iNoOfBoxes INT, IN iNoOfQtyBox INT, IN dExpiryDate DATETIME,
    IN nReasonNo INT, IN vRemark1 VARCHAR(200), IN vStorageArea VARCHAR(200), IN iSubjectNo INT, IN iDayNo INT,
    IN iDoseNo INT, IN iPeriodNo INT, IN vBarcode VARCHAR(200), IN cProductFlag VARCHAR(200),
    IN vPathName VARCHAR(200), IN vWorkSpaceId VARCHAR(50), IN vDocTypeCode VARCHAR(200), IN vGRNNO VARCHAR(200),
    IN dGRNDate VARCHAR(50), IN nProductNo INT, IN nStudyProductBatchNo INT, IN iStockQty INT,
    IN nStorageLocationNo INT, IN iSalableClStockQty INT, IN cBatchHold VARCHAR(200),
    IN cLocationIndicator VARCHAR(200), IN nLocationNo INT, IN iModifyBy INT, IN dModifyOn VARCHAR(50),
    IN cStatusIndi VARCHAR(200), IN DataopMode INT, IN nSPTransactionDtlNo INT, IN vRefModule VARCHAR(200),
    IN cConditionProducts VARCHAR(200), IN vToWorkSpaceId VARCHAR(50), IN cSaveContinueFlag VARCHAR(200),
    IN cAddSub VARCHAR(200), IN iArchiveQty INT, IN cTransferIndi VARCHAR(200), IN vKitNo VARCHAR(200),
    IN vStudyProductLabelNo VARCHAR(200), IN iNoOfContainers INT, IN cIsTempRecd VARCHAR(200),
    IN cIsCOARecd VARCHAR(200), IN cIsGMPRecd VARCHAR(200), IN dCOAdate DATETIME, IN dGMPdate DATETIME,
    IN vPurpose VARCHAR(200), IN nTempNumber INT, IN nTempDataLoggerCount INT, IN vUnit VARCHAR(200),
    IN nToStorageLocationNo VARCHAR(50), IN vStorageType VARCHAR(200), IN iStageCode VARCHAR(50),
    IN vTempRequirement VARCHAR(200), IN vPlanedDate DATETIME, IN vSiteStaffMember VARCHAR(200),
    IN vContactPersonName VARCHAR(200), IN vContactPersonNumber VARCHAR(200),
    IN vDeclarationOfConfirmation VARCHAR(200), IN vEmailAddress VARCHAR(200), IN vShipmentDate DATETIME,
    IN cKitReceivedStatus VARCHAR(200), IN cDamageKit VARCHAR(200))
BEGIN
    DECLARE nDtl INT;
    IF DataopMode >= 3 THEN
        SET nDtl = nSPTransactionDtlNo;
        UPDATE StudyProductTransactionDtl d SET d.cStatusIndi = 'D', d.iModifyBy = iModifyBy, d.dModifyOn = NOW()
        WHERE d.nTransactionDtlNo = nDtl;
        UPDATE StudyProductBatchStockMst s SET s.cStatusIndi = 'D' WHERE s.nTransactionDtlNo = nDtl;
    ELSE
        -- REPLACE: a new row (mode 1, key NULL), or row nSPTransactionDtlNo written anew (mode 2).
        REPLACE INTO StudyProductTransactionDtl (nTransactionDtlNo, nTransactionNo, nSrNo, iReceivedQty,
            iRetentionQty, iVerificationQty, iNonSalableClStockQty, iNoOfBoxes, iNoOfQtyBox, dExpiryDate,
            nReasonNo, vRemark, vStorageArea, iSubjectNo, iDayNo, iDoseNo, iPeriodNo, vBarcode, cProductFlag,
            vPathName, vWorkSpaceId, vDocTypeCode, vGRNNO, dGRNDate, nProductNo, nStudyProductBatchNo,
            iStockQty, nStorageLocationNo, iSalableClStockQty, cBatchHold, cLocationIndicator, nLocationNo,
            iModifyBy, dModifyOn, cStatusIndi, vRefModule, cConditionProducts, vToWorkSpaceId,
            cSaveContinueFlag, cAddSub, iArchiveQty, cTransferIndi, vKitNo, vStudyProductLabelNo,
            iNoOfContainers, cIsTempRecd, cIsCOARecd, cIsGMPRecd, dCOAdate, dGMPdate, vPurpose, nTempNumber,
            nTempDataLoggerCount, vUnit, nToStorageLocationNo, vStorageType, iStageCode, vTempRequirement,
            vPlanedDate, vSiteStaffMember, vContactPersonName, vContactPersonNumber,
            vDeclarationOfConfirmation, vEmailAddress, vShipmentDate, cKitReceivedStatus, cDamageKit)
        VALUES (IF(DataopMode = 2, nSPTransactionDtlNo, NULL), nTransactionNo, nSrNo, iReceivedQty,
            iRetentionQty, iVerificationQty, iNonSalableClStockQty, iNoOfBoxes, iNoOfQtyBox, dExpiryDate,
            nReasonNo, vRemark1, vStorageArea, iSubjectNo, iDayNo, iDoseNo, iPeriodNo, vBarcode, cProductFlag,
            vPathName, vWorkSpaceId, vDocTypeCode, vGRNNO, STR_TO_DATE(dGRNDate, '%d-%b-%Y %H:%i'), nProductNo,
            nStudyProductBatchNo, iStockQty, nStorageLocationNo, iSalableClStockQty, cBatchHold,
            cLocationIndicator, nLocationNo, iModifyBy, NOW(), cStatusIndi, vRefModule, cConditionProducts,
            vToWorkSpaceId, cSaveContinueFlag, cAddSub, iArchiveQty, cTransferIndi, vKitNo,
            vStudyProductLabelNo, iNoOfContainers, cIsTempRecd, cIsCOARecd, cIsGMPRecd, dCOAdate, dGMPdate,
            vPurpose, nTempNumber, nTempDataLoggerCount, vUnit, CAST(nToStorageLocationNo AS INT), vStorageType,
            iStageCode, vTempRequirement, vPlanedDate, vSiteStaffMember, vContactPersonName,
            vContactPersonNumber, vDeclarationOfConfirmation, vEmailAddress, vShipmentDate, cKitReceivedStatus,
            cDamageKit);
        SET nDtl = IF(DataopMode = 2, nSPTransactionDtlNo, LAST_INSERT_ID());
        CALL Save_LineStock(nDtl);
    END IF;
    SELECT nDtl AS nTransactionDtlNo;
END //

-- InsertDataPmsStudyProductDetails when cKitReceivedStatus is 'D' (kits received): the same line
-- and stock rows, the status stored on the line.
CREATE OR REPLACE PROCEDURE Insert_ProductStockDataForKit(
    IN nTransactionNo INT, IN nSrNo INT, IN iReceivedQty INT, IN iRetentionQty INT, IN iVerificationQty INT,
    IN iNonSalableClStockQty INT, IN iNoOfBoxes INT, IN iNoOfQtyBox INT, IN dExpiryDate DATETIME,
    IN nReasonNo INT, IN vRemark1 VARCHAR(200), IN vStorageArea VARCHAR(200), IN iSubjectNo INT, IN iDayNo INT,
    IN iDoseNo INT, IN iPeriodNo INT, IN vBarcode VARCHAR(200), IN cProductFlag VARCHAR(200),
    IN vPathName VARCHAR(200), IN vWorkSpaceId VARCHAR(50), IN vDocTypeCode VARCHAR(200), IN vGRNNO VARCHAR(200),
    IN dGRNDate VARCHAR(50), IN nProductNo INT, IN nStudyProductBatchNo INT, IN iStockQty INT,
    IN nStorageLocationNo INT, IN iSalableClStockQty INT, IN cBatchHold VARCHAR(200),
    IN cLocationIndicator VARCHAR(200), IN nLocationNo INT, IN iModifyBy INT, IN dModifyOn VARCHAR(50),
    IN cStatusIndi VARCHAR(200), IN DataopMode INT, IN nSPTransactionDtlNo INT, IN vRefModule VARCHAR(200),
    IN cConditionProducts VARCHAR(200), IN vToWorkSpaceId VARCHAR(50), IN cSaveContinueFlag VARCHAR(200),
    IN cAddSub VARCHAR(200), IN iArchiveQty INT, IN cTransferIndi VARCHAR(200), IN vKitNo VARCHAR(200),
    IN vStudyProductLabelNo VARCHAR(200), IN iNoOfContainers INT, IN cIsTempRecd VARCHAR(200),
    IN cIsCOARecd VARCHAR(200), IN cIsGMPRecd VARCHAR(200), IN dCOAdate DATETIME, IN dGMPdate DATETIME,
    IN vPurpose VARCHAR(200), IN nTempNumber INT, IN nTempDataLoggerCount INT, IN vUnit VARCHAR(200),
    IN nToStorageLocationNo VARCHAR(50), IN vStorageType VARCHAR(200), IN iStageCode VARCHAR(50),
    IN vTempRequirement VARCHAR(200), IN vPlanedDate DATETIME, IN vSiteStaffMember VARCHAR(200),
    IN vContactPersonName VARCHAR(200), IN vContactPersonNumber VARCHAR(200),
    IN vDeclarationOfConfirmation VARCHAR(200), IN vEmailAddress VARCHAR(200), IN vShipmentDate DATETIME,
    IN cKitReceivedStatus VARCHAR(200), IN cDamageKit VARCHAR(200))
BEGIN
    CALL Insert_StockDataDetailsbatchStock(nTransactionNo, nSrNo, iReceivedQty, iRetentionQty,
        iVerificationQty, iNonSalableClStockQty, iNoOfBoxes, iNoOfQtyBox, dExpiryDate, nReasonNo, vRemark1,
        vStorageArea, iSubjectNo, iDayNo, iDoseNo, iPeriodNo, vBarcode, cProductFlag, vPathName, vWorkSpaceId,
        vDocTypeCode, vGRNNO, dGRNDate, nProductNo, nStudyProductBatchNo, iStockQty, nStorageLocationNo,
        iSalableClStockQty, cBatchHold, cLocationIndicator, nLocationNo, iModifyBy, dModifyOn, cStatusIndi,
        DataopMode, nSPTransactionDtlNo, vRefModule, cConditionProducts, vToWorkSpaceId, cSaveContinueFlag,
        cAddSub, iArchiveQty, cTransferIndi, vKitNo, vStudyProductLabelNo, iNoOfContainers, cIsTempRecd,
        cIsCOARecd, cIsGMPRecd, dCOAdate, dGMPdate, vPurpose, nTempNumber, nTempDataLoggerCount, vUnit,
        nToStorageLocationNo, vStorageType, iStageCode, vTempRequirement, vPlanedDate, vSiteStaffMember,
        vContactPersonName, vContactPersonNumber, vDeclarationOfConfirmation, vEmailAddress, vShipmentDate,
        cKitReceivedStatus, cDamageKit);
END //

-- PmsRecordSaveRepository.Insert_ProductKitDataAfterGRN: gives the kit number to the lines (and
-- their stock rows) of a received transaction that have none yet.
CREATE OR REPLACE PROCEDURE Insert_ProductKitDataAfterGRN(
    IN vWorkSpaceId VARCHAR(50), IN nTransactionNo INT, IN vKitNo VARCHAR(200))
BEGIN
    UPDATE StudyProductTransactionDtl d SET d.vKitNo = vKitNo
    WHERE d.nTransactionNo = nTransactionNo AND d.vWorkSpaceId = vWorkSpaceId AND IFNULL(d.vKitNo, '') = '';
    UPDATE StudyProductBatchStockMst s SET s.vKitNo = vKitNo
    WHERE s.nTransactionNo = nTransactionNo AND s.vWorkSpaceId = vWorkSpaceId AND IFNULL(s.vKitNo, '') = '';
    SELECT 1;
END //

-- InsertProductReciptDocuments (mode 1: stores a document of a receipt line) and
-- DeleteProductReciptDocuments (mode 3, by vDocId: marks it 'D' with the remark).
CREATE OR REPLACE PROCEDURE Insert_ProductReceiptDocuments(
    IN vWorkSpaceId VARCHAR(50), IN vDocType VARCHAR(200), IN iModifyBy INT, IN vAttachment VARCHAR(500),
    IN vDocName VARCHAR(200), IN vDocId VARCHAR(200), IN nDocNo INT, IN nTransactionDtlNo INT,
    IN cSaveContinueFlag VARCHAR(10), IN vRemark VARCHAR(200), IN DataopMode INT)
BEGIN
    IF DataopMode = 1 THEN
        INSERT INTO ProductReceiptDocuments (vDocId, nTransactionDtlNo, vWorkSpaceId, vDocType, vDocName,
            vAttachment, iModifyBy, dModifyOn, cStatusIndi)
        VALUES (vDocId, nTransactionDtlNo, vWorkSpaceId, vDocType, vDocName, vAttachment, iModifyBy, NOW(), 'N');
    ELSE
        UPDATE ProductReceiptDocuments d SET d.cStatusIndi = IF(DataopMode >= 3, 'D', d.cStatusIndi),
            d.vRemark = vRemark, d.iModifyBy = iModifyBy, d.dModifyOn = NOW()
        WHERE d.vDocId = vDocId;
    END IF;
    SELECT 1;
END //

-- PmsProductReceiptRepository.PmsDocumentsRepository: the documents of a line.
CREATE OR REPLACE PROCEDURE Proc_GetProductReceiptDocuments(IN nTransactionDtlNo VARCHAR(50))
BEGIN
    SELECT d.* FROM ProductReceiptDocuments d
    WHERE d.nTransactionDtlNo = nTransactionDtlNo AND d.cStatusIndi <> 'D'
    ORDER BY d.nDocNo;
END //

-- ProductReceiptDataRepository: the lines of a workspace and document type, of one workflow stage
-- when a stage is given.
CREATE OR REPLACE PROCEDURE Proc_GetStudyProductReceiptData(
    IN iUserId VARCHAR(50), IN vWorkSpaceId VARCHAR(50), IN vDocTypeCode VARCHAR(200), IN iStageCode VARCHAR(50))
BEGIN
    SELECT l.* FROM View_StudyProductTransactionLines l
    WHERE l.vWorkSpaceId = vWorkSpaceId AND l.vDocTypeCode = vDocTypeCode AND IFNULL(l.cStatusIndi, '') <> 'D'
        AND (IFNULL(iStageCode, '') = '' OR l.iStageCode = iStageCode)
    ORDER BY l.nTransactionNo, l.nTransactionDtlNo;
END //

-- ProductArchiveDataRepository: what a workspace holds in stock to archive, by product, batch and
-- storage location (the document type is the asking screen's, not the stock's).
CREATE OR REPLACE PROCEDURE Proc_GetStudyProductForArchive(
    IN iUserId VARCHAR(50), IN vWorkSpaceId VARCHAR(50), IN vDocTypeCode VARCHAR(200))
BEGIN
    SELECT s.vWorkSpaceId, s.nProductNo, MAX(p.vProductName) AS vProductName, s.nStudyProductBatchNo,
        MAX(b.vBatchLotNo) AS vBatchLotNo, s.nStorageLocationNo, SUM(s.iSalableClStockQty) AS iSalableClStockQty,
        SUM(s.iArchiveQty) AS iArchiveQty
    FROM StudyProductBatchStockMst s
    LEFT JOIN StudyProductMst p ON p.nProductNo = s.nProductNo
    LEFT JOIN StudyProductBatchMst b ON b.nStudyProductBatchNo = s.nStudyProductBatchNo
    WHERE s.vWorkSpaceId = vWorkSpaceId AND IFNULL(s.cStatusIndi, '') <> 'D'
    GROUP BY s.vWorkSpaceId, s.nProductNo, s.nStudyProductBatchNo, s.nStorageLocationNo
    HAVING SUM(s.iSalableClStockQty) > 0
    ORDER BY s.nProductNo, s.nStudyProductBatchNo, s.nStorageLocationNo;
END //

-- StudyProductSelectionDataRepository: the lines of a transaction, or the one line asked for.
CREATE OR REPLACE PROCEDURE Proc_GetStudyProductReceiptSelectionData(
    IN nTransactionNo VARCHAR(50), IN nTransactionDtlNo VARCHAR(50))
BEGIN
    SELECT l.* FROM View_StudyProductTransactionLines l
    WHERE l.nTransactionNo = nTransactionNo
        AND (IFNULL(CAST(nTransactionDtlNo AS INT), 0) = 0 OR l.nTransactionDtlNo = nTransactionDtlNo)
    ORDER BY l.nTransactionDtlNo;
END //

-- InsertPmsProductReceiptDtlQA, InsertPmsProductReceiptDtlReview, InsertPmsProductReceiptDtlQARejected
-- and PmsProductReturnRepository.InsertPmsProductReturnDtlQA: stores the decision and its user on
-- the line, and moves it to stage iStageCode when one is given; 1, or 0 when no such line of that
-- transaction is stored.
CREATE OR REPLACE PROCEDURE Insert_ProductReturnStockDataQA(
    IN nTransactionNo VARCHAR(50), IN nTransactionDtlNo VARCHAR(50), IN vQARemarks VARCHAR(200),
    IN cIsQAReview VARCHAR(200), IN vDocTypeCode VARCHAR(200), IN cTransferIndi VARCHAR(200), IN DataopMode VARCHAR(50),
    IN iUserId VARCHAR(50), IN iStageCode VARCHAR(50))
BEGIN
    IF EXISTS (SELECT 1 FROM StudyProductTransactionDtl d WHERE d.nTransactionDtlNo = nTransactionDtlNo
            AND d.nTransactionNo = nTransactionNo AND IFNULL(d.cStatusIndi, '') <> 'D') THEN
        UPDATE StudyProductTransactionDtl d SET d.cIsQAReview = cIsQAReview, d.vQARemarks = vQARemarks,
            d.iQAReviewBy = CAST(iUserId AS INT), d.dQAReviewOn = NOW(),
            d.iStageCode = IFNULL(NULLIF(iStageCode, ''), d.iStageCode)
        WHERE d.nTransactionDtlNo = nTransactionDtlNo;
        SELECT 1;
    ELSE
        SELECT 0;
    END IF;
END //

-- InsertReviewerApprovedRejected: the reviewer's decision, by user, with the stage it moves the
-- line to; 1, or 0 when no such line of that transaction is stored.
CREATE OR REPLACE PROCEDURE Insert_ReviewerApprovedRejected(
    IN nTransactionNo VARCHAR(50), IN nTransactionDtlNo VARCHAR(50), IN vQARemarks VARCHAR(200),
    IN cIsQAReview VARCHAR(200), IN DataopMode VARCHAR(50), IN iStageCode VARCHAR(50), IN iUserId VARCHAR(50))
BEGIN
    IF EXISTS (SELECT 1 FROM StudyProductTransactionDtl d WHERE d.nTransactionDtlNo = nTransactionDtlNo
            AND d.nTransactionNo = nTransactionNo AND IFNULL(d.cStatusIndi, '') <> 'D') THEN
        UPDATE StudyProductTransactionDtl d SET d.cIsReviewed = cIsQAReview, d.vReviewRemarks = vQARemarks,
            d.iStageCode = iStageCode, d.iReviewBy = CAST(iUserId AS INT)
        WHERE d.nTransactionDtlNo = nTransactionDtlNo;
        SELECT 1;
    ELSE
        SELECT 0;
    END IF;
END //

-- GetPmsProductReceiptWorkflowRights: the stages a user type may act on for a document type.
CREATE OR REPLACE PROCEDURE Proc_GetWorkflowWiseRights(IN vDocTypeCode VARCHAR(50), IN vUserTypeCode VARCHAR(50))
BEGIN
    SELECT w.* FROM WorkflowWiseRights w
    WHERE w.vDocTypeCode = vDocTypeCode AND w.vUserTypeCode = vUserTypeCode AND IFNULL(w.cStatusIndi, '') <> 'D'
    ORDER BY w.iStageCode;
END //

-- PmsProductDispatchRepository.GetProductDispatchData: the dispatch lines of a workspace and
-- document type, to one workspace, of one transfer kind and sent to one addressee when given.
CREATE OR REPLACE PROCEDURE Proc_GetProductDispatchData(
    IN iUserId VARCHAR(50), IN vWorkSpaceId VARCHAR(50), IN vDocTypeCode VARCHAR(200),
    IN vToWorkSpaceId VARCHAR(50), IN cTransferIndi VARCHAR(200), IN vSendTo VARCHAR(200))
BEGIN
    SELECT l.* FROM View_StudyProductTransactionLines l
    WHERE l.vWorkSpaceId = vWorkSpaceId AND l.vDocTypeCode = vDocTypeCode AND IFNULL(l.cStatusIndi, '') <> 'D'
        AND (IFNULL(vToWorkSpaceId, '') = '' OR l.vToWorkSpaceId = vToWorkSpaceId)
        AND (IFNULL(cTransferIndi, '') = '' OR l.cTransferIndi = cTransferIndi)
        AND (IFNULL(vSendTo, '') = '' OR l.vSendTo = vSendTo)
    ORDER BY l.nTransactionNo, l.nTransactionDtlNo;
END //

-- GetToProjectNoRepository: the workspaces a workspace can dispatch to (all others, or the one given).
CREATE OR REPLACE PROCEDURE Proc_GetToDispatchProjectNo(IN vWorkSpaceId VARCHAR(50), IN vToWorkSpaceId VARCHAR(50))
BEGIN
    SELECT w.* FROM WorkSpaceMst w
    WHERE w.vWorkSpaceId <> vWorkSpaceId AND (IFNULL(vToWorkSpaceId, '') = '' OR w.vWorkSpaceId = vToWorkSpaceId)
    ORDER BY w.vWorkSpaceId;
END //

-- PmsProductInterStorageTransferRepository.ToStorageLocationMaster: the other storage types of a
-- location, where stock from type nStorageTypeId can go.
CREATE OR REPLACE PROCEDURE Proc_GetStorageType(IN nStorageTypeId VARCHAR(50), IN vLocationCode VARCHAR(200))
BEGIN
    SELECT t.* FROM StorageTypeMst t
    WHERE t.vLocationCode = vLocationCode AND t.nStorageTypeId <> nStorageTypeId AND IFNULL(t.cStatusIndi, '') <> 'D'
    ORDER BY t.nStorageTypeId;
END //

-- GetProductInterStorageTransferDataRepository: the moves (lines with a destination) of a workspace
-- and document type, of one workflow stage when a stage is given.
CREATE OR REPLACE PROCEDURE Proc_GetInterStockTansferData(
    IN vWorkSpaceId VARCHAR(50), IN iUserId VARCHAR(50), IN vDocTypeCode VARCHAR(200), IN iStageCode VARCHAR(50))
BEGIN
    SELECT l.* FROM View_StudyProductTransactionLines l
    WHERE l.vWorkSpaceId = vWorkSpaceId AND l.vDocTypeCode = vDocTypeCode AND IFNULL(l.cStatusIndi, '') <> 'D'
        AND IFNULL(l.nToStorageLocationNo, 0) <> 0 AND (IFNULL(iStageCode, '') = '' OR l.iStageCode = iStageCode)
    ORDER BY l.nTransactionNo, l.nTransactionDtlNo;
END //

-- PrintProductInterStorageTransferDataRepository: the same moves with their storage type names.
CREATE OR REPLACE PROCEDURE Proc_PrintInterStockTansferData(
    IN vWorkSpaceId VARCHAR(50), IN iUserId VARCHAR(50), IN vDocTypeCode VARCHAR(200))
BEGIN
    SELECT l.*, f.vStorageType AS vFromStorageType, t.vStorageType AS vToStorageType
    FROM View_StudyProductTransactionLines l
    LEFT JOIN StorageTypeMst f ON f.nStorageTypeId = l.nStorageLocationNo
    LEFT JOIN StorageTypeMst t ON t.nStorageTypeId = l.nToStorageLocationNo
    WHERE l.vWorkSpaceId = vWorkSpaceId AND l.vDocTypeCode = vDocTypeCode AND IFNULL(l.cStatusIndi, '') <> 'D'
        AND IFNULL(l.nToStorageLocationNo, 0) <> 0
    ORDER BY l.nTransactionNo, l.nTransactionDtlNo;
END //

-- PmsQualityCheckRepository.GetQualityMovementDataRepository: the quality movement lines (those of
-- its document type) of a workspace, of one workflow stage when a stage is given.
CREATE OR REPLACE PROCEDURE Proc_GetQualityMovementData(
    IN vWorkSpaceId VARCHAR(50), IN iUserId VARCHAR(50), IN vDocTypeCode VARCHAR(200), IN iStageCode VARCHAR(50))
BEGIN
    SELECT l.* FROM View_StudyProductTransactionLines l
    WHERE l.vWorkSpaceId = vWorkSpaceId AND l.vDocTypeCode = vDocTypeCode AND IFNULL(l.cStatusIndi, '') <> 'D'
        AND (IFNULL(iStageCode, '') = '' OR l.iStageCode = iStageCode)
    ORDER BY l.nTransactionNo, l.nTransactionDtlNo;
END //

-- CheckIsQAReviewDone (quality check and transfer): 1 when a product batch has stored incoming
-- lines in the workspace (no destination, cAddSub not 'S': the receipts, not its later transfers,
-- movements, dispatches or stock-outs) and QA has decided on each of them, else 0 (the document
-- type is the asking screen's).
CREATE OR REPLACE PROCEDURE Insert_CheckIsQAReviewCompleteForQM(
    IN vWorkSpaceId VARCHAR(50), IN vDocTypeCode VARCHAR(200), IN nProductNo INT, IN nStudyProductBatchNo INT)
BEGIN
    SELECT IF(COUNT(*) > 0 AND SUM(IFNULL(d.cIsQAReview, '') = '') = 0, 1, 0)
    FROM StudyProductTransactionDtl d
    WHERE d.vWorkSpaceId = vWorkSpaceId AND d.nProductNo = nProductNo
        AND d.nStudyProductBatchNo = nStudyProductBatchNo AND IFNULL(d.cStatusIndi, '') <> 'D'
        AND IFNULL(d.cAddSub, '') <> 'S' AND IFNULL(d.nToStorageLocationNo, 0) = 0;
END //

-- GetUnitDetailRepository (quality check and transfer): the unit a product batch was received in.
CREATE OR REPLACE PROCEDURE Proc_getUnitDetail(
    IN vWorkSpaceId VARCHAR(50), IN nProductNo VARCHAR(50), IN nStudyProductBatchNo VARCHAR(50),
    IN vDocTypeCode VARCHAR(200))
BEGIN
    SELECT d.vUnit FROM StudyProductTransactionDtl d
    WHERE d.vWorkSpaceId = vWorkSpaceId AND d.nProductNo = nProductNo
        AND d.nStudyProductBatchNo = nStudyProductBatchNo AND IFNULL(d.vUnit, '') <> ''
        AND IFNULL(d.cStatusIndi, '') <> 'D'
    ORDER BY d.nTransactionDtlNo
    LIMIT 1;
END //

-- CheckAvailableStock (transfer, and PmsRecordFetchRepository): a product batch's product stock
-- (transfer indicator 'P': not the kit and label rows, which count kits and labels) at a storage
-- location (at all, when none is given); its callers read the eighth column.
CREATE OR REPLACE PROCEDURE Proc_CheckAvailableStock(
    IN vWorkSpaceId VARCHAR(50), IN nProductNo VARCHAR(50), IN nStudyProductBatchNo VARCHAR(50),
    IN nStorageLocationNo VARCHAR(50))
BEGIN
    SELECT s.vWorkSpaceId, s.nProductNo, MAX(p.vProductName) AS vProductName, s.nStudyProductBatchNo,
        MAX(b.vBatchLotNo) AS vBatchLotNo, MAX(b.dExpDate) AS dExpDate,
        IFNULL(CAST(nStorageLocationNo AS INT), 0) AS nStorageLocationNo,
        SUM(s.iSalableClStockQty) AS iAvailableQty
    FROM StudyProductBatchStockMst s
    LEFT JOIN StudyProductMst p ON p.nProductNo = s.nProductNo
    LEFT JOIN StudyProductBatchMst b ON b.nStudyProductBatchNo = s.nStudyProductBatchNo
    WHERE s.vWorkSpaceId = vWorkSpaceId AND s.nProductNo = nProductNo AND s.nStudyProductBatchNo = nStudyProductBatchNo
        AND (IFNULL(CAST(nStorageLocationNo AS INT), 0) = 0 OR s.nStorageLocationNo = nStorageLocationNo)
        AND IFNULL(s.cStatusIndi, '') <> 'D' AND s.cTransferIndi = 'P'
    GROUP BY s.vWorkSpaceId, s.nProductNo, s.nStudyProductBatchNo;
END //

-- PmsUnUsedIMPRepository.InsertPMSUnsedIMPRepository (always mode 1): stores the entry.
CREATE OR REPLACE PROCEDURE Insert_UnusedIMPDtl(
    IN vWorkSpaceId VARCHAR(50), IN nProductTypeID INT, IN nProductNo INT, IN nStudyProductBatchNo INT,
    IN vStorageArea VARCHAR(200), IN iUnUsedQty INT, IN cLocationIndicator VARCHAR(200), IN vRemark VARCHAR(200),
    IN iModifyBy INT, IN vSubjectNo VARCHAR(200), IN cUnUsedStatus VARCHAR(200), IN cTransferIndi VARCHAR(200),
    IN vKitNo VARCHAR(200), IN vStudyProductLabelNo VARCHAR(200), IN iNoOfContainers VARCHAR(50),
    IN vUnit VARCHAR(200), IN DataopMode VARCHAR(50))
BEGIN
    INSERT INTO UnusedIMPDtl (vWorkSpaceId, nProductTypeID, nProductNo, nStudyProductBatchNo, vStorageArea,
        iUnUsedQty, cLocationIndicator, vRemark, vSubjectNo, cUnUsedStatus, cTransferIndi, vKitNo,
        vStudyProductLabelNo, iNoOfContainers, vUnit, iModifyBy, dModifyOn, cStatusIndi)
    VALUES (vWorkSpaceId, nProductTypeID, nProductNo, nStudyProductBatchNo, vStorageArea, iUnUsedQty,
        cLocationIndicator, vRemark, vSubjectNo, cUnUsedStatus, cTransferIndi, vKitNo, vStudyProductLabelNo,
        iNoOfContainers, vUnit, iModifyBy, NOW(), 'N');
    SELECT LAST_INSERT_ID() AS nUnusedIMPNo;
END //

-- UnUsedIMPDetailsRepository: a workspace's unused IMP entries with product and batch names.
CREATE OR REPLACE PROCEDURE Proc_GetUnUsedIMPDetail(IN vWorkSpaceId VARCHAR(50), IN iUserId VARCHAR(50))
BEGIN
    SELECT u.*, p.vProductName, b.vBatchLotNo
    FROM UnusedIMPDtl u
    LEFT JOIN StudyProductMst p ON p.nProductNo = u.nProductNo
    LEFT JOIN StudyProductBatchMst b ON b.nStudyProductBatchNo = u.nStudyProductBatchNo
    WHERE u.vWorkSpaceId = vWorkSpaceId AND u.cStatusIndi <> 'D'
    ORDER BY u.nUnusedIMPNo;
END //

DELIMITER ;
