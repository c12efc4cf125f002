-- STAND-IN for the production SQL Server database (see run.sh): dispensing (periods, activities,
-- dispensed barcodes and their QA approval, blinded-study authorization, combinational entries
-- with their audit) and line clearance (checklists by accordion section, with their audit).

-- Shared tables: the columns that these jobs read.
ALTER TABLE WorkSpaceMst ADD COLUMN IF NOT EXISTS iNoOfPeriods INT;

-- The activities (nodes) of a study's periods, with the day and dose they dose on.
CREATE TABLE WorkSpaceNodeDetail (
    vWorkSpaceId VARCHAR(50),
    iNodeId INT,
    iPeriod INT,
    vNodeDisplayName VARCHAR(200),
    iDayNo INT,
    iDoseNo INT,
    PRIMARY KEY (vWorkSpaceId, iNodeId)
);

-- The barcodes dispensed for a dose, and their QA approval.
CREATE TABLE StudyProductDispenseDtl (
    nDispenseNo INT AUTO_INCREMENT PRIMARY KEY,
    vWorkSpaceId VARCHAR(50),
    nProductTypeID INT,
    nProductNo INT,
    nBatchNo INT,
    iPeriod INT,
    iDayNo INT,
    iDoseNo INT,
    vBarcode VARCHAR(200),
    dDispenseOn DATETIME DEFAULT NOW(),
    cIsQAReview VARCHAR(200),
    vQARemarks VARCHAR(200),
    vDocTypeCode VARCHAR(200),
    iQAReviewBy INT,
    dQAReviewOn DATETIME
);

-- Which user types may dispense in a blinded study.
CREATE TABLE DispenseAuthorizationForBlindedStudy (
    vWorkSpaceId VARCHAR(50),
    vUserTypeCode VARCHAR(200),
    cIsAuthorized VARCHAR(200),
    PRIMARY KEY (vWorkSpaceId, vUserTypeCode)
);

-- The combinational quantity of a kit of a product batch, and its changes.
CREATE TABLE CombinationalMst (
    nCombinationalMst INT AUTO_INCREMENT PRIMARY KEY,
    vWorkSpaceId VARCHAR(50),
    nProductTypeID INT,
    nProductNo INT,
    nStudyProductBatchNo INT,
    nKitNo INT,
    iCombinationalQty INT,
    iModifyBy INT,
    dModifyOn DATETIME
);

CREATE TABLE CombinationalMstAudit (
    nAuditNo INT AUTO_INCREMENT PRIMARY KEY,
    nCombinationalMst INT,
    vWorkSpaceId VARCHAR(50),
    nProductTypeID INT,
    nProductNo INT,
    nStudyProductBatchNo INT,
    nKitNo INT,
    iCombinationalQty INT,
    iModifyBy INT,
    dModifyOn DATETIME,
    DataopMode INT
);

-- The line-clearance checklist rows of a product batch's dose, one accordion section each, and
-- their changes.
CREATE TABLE StudyProductLineClearanceDtl (
    nLineClearanceDtlNo INT AUTO_INCREMENT PRIMARY KEY,
    vWorkSpaceId VARCHAR(50),
    nProductTypeID INT,
    nProductNo INT,
    nStudyProductBatchNo INT,
    iPeriod INT,
    iDayNo INT,
    iDoseNo INT,
    iTypeOfAccordian INT,
    vCheckPoint VARCHAR(200),
    cStatus VARCHAR(200),
    vRemarks VARCHAR(200),
    cIsQAReview VARCHAR(200),
    vRemarksForQA VARCHAR(200),
    iModifyBy INT,
    dModifyOn DATETIME
);

CREATE TABLE StudyProductLineClearanceDtlAudit (
    nAuditNo INT AUTO_INCREMENT PRIMARY KEY,
    nLineClearanceDtlNo INT,
    vWorkSpaceId VARCHAR(50),
    nProductTypeID INT,
    nProductNo INT,
    nStudyProductBatchNo INT,
    iPeriod INT,
    iDayNo INT,
    iDoseNo INT,
    iTypeOfAccordian INT,
    vCheckPoint VARCHAR(200),
    cStatus VARCHAR(200),
    vRemarks VARCHAR(200),
    cIsQAReview VARCHAR(200),
    vRemarksForQA VARCHAR(200),
    iModifyBy INT,
    dModifyOn DATETIME,
    DataopMode INT
);

-- Read by GetProductDetailByProject: a workspace and the parent workspace that holds its products.
CREATE OR REPLACE VIEW View_Myprojects AS
SELECT w.vWorkSpaceId, w.ParentWorkspaceId
FROM WorkSpaceMst w;

-- Read by GetProductDetailByProject: the stock of each product batch, a row per workspace, batch
-- and location indicator (the stock ledger's rows summed, those of cancelled lines, 'D', left out).
CREATE OR REPLACE VIEW View_GetProductDetailForDispense AS
SELECT s.vWorkSpaceId, p.nProductTypeID, b.nProductNo, p.vProductName,
       b.nStudyProductBatchNo AS nBatchNo, b.vBatchLotNo, b.dExpDate,
       s.cLocationIndicator, SUM(s.iSalableClStockQty) AS iSalableClStockQty
FROM StudyProductBatchStockMst s
JOIN StudyProductBatchMst b ON b.nStudyProductBatchNo = s.nStudyProductBatchNo
JOIN StudyProductMst p ON p.nProductNo = b.nProductNo
WHERE IFNULL(s.cStatusIndi, '') <> 'D'
GROUP BY s.vWorkSpaceId, p.nProductTypeID, b.nProductNo, p.vProductName, b.nStudyProductBatchNo,
         b.vBatchLotNo, b.dExpDate, s.cLocationIndicator;

DELIMITER //

-- GetNoOfPeriodsByProjectNo: the study's period count.
CREATE OR REPLACE PROCEDURE Proc_GetNoOfPeriods(IN vWorkSpaceId VARCHAR(50))
BEGIN
    SELECT w.vWorkSpaceId, w.iNoOfPeriods
    FROM WorkSpaceMst w
    WHERE w.vWorkSpaceId = vWorkSpaceId;
END //

-- GetActivityListRepocitory (empty node id: every activity of the period) and GetDosingDetail
-- (one node).
CREATE OR REPLACE PROCEDURE Proc_GetActivityList(IN iPeriod VARCHAR(50), IN vWorkSpaceId VARCHAR(50),
    IN iNodeId VARCHAR(50))
BEGIN
    SELECT n.iNodeId, n.vNodeDisplayName, n.iPeriod, n.iDayNo, n.iDoseNo, n.vWorkSpaceId
    FROM WorkSpaceNodeDetail n
    WHERE n.vWorkSpaceId = vWorkSpaceId AND n.iPeriod = iPeriod
      AND (IFNULL(iNodeId, '') = '' OR n.iNodeId = iNodeId)
    ORDER BY n.iNodeId;
END //

-- GetDispenseDetail and GetDispenseDetailForBarcodePrint: the barcodes dispensed for a dose, of
-- the product type (by number or name), product and batch that the barcode print names (a blank
-- or 0 one: any; iModifyBy is the asking user).
CREATE OR REPLACE PROCEDURE Proc_GetProductDispenseDetail(IN vWorkSpaceId VARCHAR(50),
    IN iPeriod VARCHAR(50), IN iDayNo VARCHAR(50), IN iDoseNo VARCHAR(50), IN iModifyBy VARCHAR(50),
    IN vProductType VARCHAR(200), IN nProductTypeID VARCHAR(50), IN nProductNo VARCHAR(50), IN nBatchNo VARCHAR(50))
BEGIN
    SELECT d.nDispenseNo, d.vWorkSpaceId, d.iPeriod, d.iDayNo, d.iDoseNo, d.nProductTypeID,
           d.nProductNo, p.vProductName, d.nBatchNo, b.vBatchLotNo, d.vBarcode, d.dDispenseOn,
           d.cIsQAReview, d.vQARemarks, d.vDocTypeCode, d.iQAReviewBy, d.dQAReviewOn
    FROM StudyProductDispenseDtl d
    LEFT JOIN StudyProductMst p ON p.nProductNo = d.nProductNo
    LEFT JOIN StudyProductBatchMst b ON b.nStudyProductBatchNo = d.nBatchNo
    LEFT JOIN ProductTypeMst t ON t.nProductTypeId = d.nProductTypeID
    WHERE d.vWorkSpaceId = vWorkSpaceId AND d.iPeriod = iPeriod AND d.iDayNo = iDayNo
      AND d.iDoseNo = iDoseNo AND (IFNULL(vProductType, '') = '' OR t.vProductType = vProductType)
      AND (IFNULL(nProductTypeID, '') IN ('', '0') OR d.nProductTypeID = nProductTypeID)
      AND (IFNULL(nProductNo, '') IN ('', '0') OR d.nProductNo = nProductNo)
      AND (IFNULL(nBatchNo, '') IN ('', '0') OR d.nBatchNo = nBatchNo)
    ORDER BY d.nDispenseNo;
END //

-- DispenseAuthorizationforBlindedStudy.
CREATE OR REPLACE PROCEDURE Proc_GetDispenseAuthorizationForBlindedStudy(IN vWorkSpaceId VARCHAR(50),
    IN vUserTypeCode VARCHAR(200))
BEGIN
    SELECT a.vWorkSpaceId, a.vUserTypeCode, a.cIsAuthorized
    FROM DispenseAuthorizationForBlindedStudy a
    WHERE a.vWorkSpaceId = vWorkSpaceId AND a.vUserTypeCode = vUserTypeCode;
END //

-- PmsProductDuringDispense: stores a barcode dispensed for a dose and returns the stored row.
CREATE OR REPLACE PROCEDURE Insert_ProductDuringDispenseQAApprove(IN vWorkSpaceId VARCHAR(50),
    IN nProductNo VARCHAR(50), IN iPeriod VARCHAR(50), IN iDayNo VARCHAR(50), IN iDoseNo VARCHAR(50),
    IN nProductTypeID VARCHAR(50), IN nBatchNo VARCHAR(50), IN vBarcode VARCHAR(200))
BEGIN
    INSERT INTO StudyProductDispenseDtl (vWorkSpaceId, nProductNo, iPeriod, iDayNo, iDoseNo,
        nProductTypeID, nBatchNo, vBarcode, dDispenseOn)
    VALUES (vWorkSpaceId, nProductNo, iPeriod, iDayNo, iDoseNo, nProductTypeID, nBatchNo, vBarcode, NOW());
    SELECT d.* FROM StudyProductDispenseDtl d WHERE d.nDispenseNo = LAST_INSERT_ID();
END //

-- Insert_ProductDispenseQAApprove: records the QA review of a dispensed barcode; 1 when the
-- barcode was dispensed, 0 when it is unknown. Every DataopMode records the review.
CREATE OR REPLACE PROCEDURE Insert_ProductDispenseQAApprove(IN barcode VARCHAR(200),
    IN vQARemarks VARCHAR(200), IN cIsQAReview VARCHAR(200), IN vDocTypeCode VARCHAR(200),
    IN DataopMode VARCHAR(50), IN iUserId VARCHAR(50))
BEGIN
    IF EXISTS (SELECT 1 FROM StudyProductDispenseDtl d WHERE d.vBarcode = barcode) THEN
        UPDATE StudyProductDispenseDtl d
        SET d.cIsQAReview = cIsQAReview, d.vQARemarks = vQARemarks, d.vDocTypeCode = vDocTypeCode,
            d.iQAReviewBy = iUserId, d.dQAReviewOn = NOW()
        WHERE d.vBarcode = barcode;
        SELECT 1;
    ELSE
        SELECT 0;
    END IF;
END //

-- GetInfoFromOuterBarcode: the product and batch that an outer label names.
CREATE OR REPLACE PROCEDURE Proc_GetInfoFromOuterLabel(IN vWorkSpaceId VARCHAR(50),
    IN nProductNo VARCHAR(50), IN nProductTypeID VARCHAR(50), IN nBatchNo VARCHAR(50))
BEGIN
    SELECT p.vWorkSpaceId, p.nProductTypeID, p.nProductNo, p.vProductName,
           b.nStudyProductBatchNo AS nBatchNo, b.vBatchLotNo, b.dExpDate
    FROM StudyProductMst p
    JOIN StudyProductBatchMst b ON b.nProductNo = p.nProductNo
    WHERE p.vWorkSpaceId = vWorkSpaceId AND p.nProductNo = nProductNo
      AND p.nProductTypeID = nProductTypeID AND b.nStudyProductBatchNo = nBatchNo;
END //

-- PmsGetInfoForCombinational: the product batch that a combinational entry is made for, as the
-- outer label read gives it.
CREATE OR REPLACE PROCEDURE Proc_GetInfoForCombinational(IN vWorkSpaceId VARCHAR(50),
    IN nProductNo VARCHAR(50), IN nProductTypeID VARCHAR(50), IN nBatchNo VARCHAR(50))
BEGIN
    CALL Proc_GetInfoFromOuterLabel(vWorkSpaceId, nProductNo, nProductTypeID, nBatchNo);
END //

-- InsertCombinationalInfo: stores a kit's combinational quantity (insert), or changes the one
-- stored for that kit of the product batch (update); each change goes to the audit table.
CREATE OR REPLACE PROCEDURE Insert_CombinationalMst(IN nProductTypeID VARCHAR(50),
    IN nProductNo VARCHAR(50), IN nKitNo VARCHAR(50), IN nStudyProductBatchNo VARCHAR(50),
    IN vWorkSpaceId VARCHAR(50), IN iUserId VARCHAR(50), IN iCombinationalQty VARCHAR(50))
BEGIN
    DECLARE nMst INT DEFAULT NULL;
    DECLARE nMode INT DEFAULT 1;
    SELECT c.nCombinationalMst INTO nMst FROM CombinationalMst c
    WHERE c.vWorkSpaceId = vWorkSpaceId AND c.nProductNo = nProductNo
      AND c.nStudyProductBatchNo = nStudyProductBatchNo AND c.nKitNo = nKitNo
    LIMIT 1;
    IF nMst IS NULL THEN
        INSERT INTO CombinationalMst (vWorkSpaceId, nProductTypeID, nProductNo, nStudyProductBatchNo,
            nKitNo, iCombinationalQty, iModifyBy, dModifyOn)
        VALUES (vWorkSpaceId, nProductTypeID, nProductNo, nStudyProductBatchNo, nKitNo,
            iCombinationalQty, iUserId, NOW());
        SET nMst = LAST_INSERT_ID();
    ELSE
        UPDATE CombinationalMst c
        SET c.nProductTypeID = nProductTypeID, c.iCombinationalQty = iCombinationalQty,
            c.iModifyBy = iUserId, c.dModifyOn = NOW()
        WHERE c.nCombinationalMst = nMst;
        SET nMode = 2;
    END IF;
    INSERT INTO CombinationalMstAudit (nCombinationalMst, vWorkSpaceId, nProductTypeID, nProductNo,
        nStudyProductBatchNo, nKitNo, iCombinationalQty, iModifyBy, dModifyOn, DataopMode)
    SELECT c.nCombinationalMst, c.vWorkSpaceId, c.nProductTypeID, c.nProductNo,
           c.nStudyProductBatchNo, c.nKitNo, c.iCombinationalQty, c.iModifyBy, c.dModifyOn, nMode
    FROM CombinationalMst c WHERE c.nCombinationalMst = nMst;
    SELECT 1;
END //

-- CombinationalInfo: a workspace's combinational entries.
CREATE OR REPLACE PROCEDURE Proc_CombinationalData(IN vWorkSpaceId VARCHAR(50))
BEGIN
    SELECT c.nCombinationalMst, c.vWorkSpaceId, c.nProductTypeID, c.nProductNo, p.vProductName,
           c.nStudyProductBatchNo, b.vBatchLotNo, c.nKitNo, c.iCombinationalQty, c.iModifyBy,
           c.dModifyOn
    FROM CombinationalMst c
    LEFT JOIN StudyProductMst p ON p.nProductNo = c.nProductNo
    LEFT JOIN StudyProductBatchMst b ON b.nStudyProductBatchNo = c.nStudyProductBatchNo
    WHERE c.vWorkSpaceId = vWorkSpaceId
    ORDER BY c.nCombinationalMst;
END //

-- AuditTrail: the stored changes of one combinational entry.
CREATE OR REPLACE PROCEDURE Proc_CombinationalAuditData(IN nCombinationalMst VARCHAR(50))
BEGIN
    SELECT a.* FROM CombinationalMstAudit a
    WHERE a.nCombinationalMst = nCombinationalMst
    ORDER BY a.nAuditNo;
END //

-- InsertPmsLineClearance (mode 1: stores the checklist rows of one accordion section) and
-- InsertPmsLineClearanceForQA (mode 2: the QA review, which updates the stored rows of the
-- section by check point with its decision cIsQAReview and remarks vRemarksForQA). The rows come
-- as the JSON text of the Table parameter. Each stored or changed row goes to the audit table.
-- 1 when rows were written, 0 when none were.
CREATE OR REPLACE PROCEDURE Insert_StudyProductLineClearanceData(IN vWorkSpaceId VARCHAR(50),
    IN nProductTypeID VARCHAR(50), IN nBatchNo VARCHAR(50), IN nProductNo VARCHAR(50),
    IN iPeriod VARCHAR(50), IN iDoseNo VARCHAR(50), IN iDayNo VARCHAR(50), IN iModifyBy VARCHAR(50),
    IN DataopMode VARCHAR(50), IN "Table" LONGTEXT, IN iTypeOfAccordian VARCHAR(50),
    IN cIsQAReview VARCHAR(200), IN vRemarksForQA VARCHAR(200))
BEGIN
    DECLARE nRows INT DEFAULT 0;
    IF DataopMode = '1' THEN
        INSERT INTO StudyProductLineClearanceDtl (vWorkSpaceId, nProductTypeID, nProductNo,
            nStudyProductBatchNo, iPeriod, iDayNo, iDoseNo, iTypeOfAccordian, vCheckPoint, cStatus,
            vRemarks, cIsQAReview, iModifyBy, dModifyOn)
        SELECT vWorkSpaceId, nProductTypeID, nProductNo, nBatchNo, iPeriod, iDayNo, iDoseNo,
               iTypeOfAccordian, j.vCheckPoint, j.cStatus, j.vRemarks, 'N', iModifyBy, NOW()
        FROM JSON_TABLE("Table", '$[*]' COLUMNS (vCheckPoint VARCHAR(200) PATH '$.vCheckPoint',
            cStatus VARCHAR(200) PATH '$.cStatus', vRemarks VARCHAR(200) PATH '$.vRemarks')) j;
        SET nRows = ROW_COUNT();
        -- The section's rows that have no audit row yet are the ones just stored.
        INSERT INTO StudyProductLineClearanceDtlAudit (nLineClearanceDtlNo, vWorkSpaceId,
            nProductTypeID, nProductNo, nStudyProductBatchNo, iPeriod, iDayNo, iDoseNo,
            iTypeOfAccordian, vCheckPoint, cStatus, vRemarks, cIsQAReview, iModifyBy, dModifyOn,
            DataopMode)
        SELECT d.nLineClearanceDtlNo, d.vWorkSpaceId, d.nProductTypeID, d.nProductNo,
               d.nStudyProductBatchNo, d.iPeriod, d.iDayNo, d.iDoseNo, d.iTypeOfAccordian,
               d.vCheckPoint, d.cStatus, d.vRemarks, d.cIsQAReview, d.iModifyBy, d.dModifyOn, 1
        FROM StudyProductLineClearanceDtl d
        WHERE d.vWorkSpaceId = vWorkSpaceId AND d.nProductTypeID = nProductTypeID
          AND d.nProductNo = nProductNo AND d.nStudyProductBatchNo = nBatchNo AND d.iPeriod = iPeriod
          AND d.iDayNo = iDayNo AND d.iDoseNo = iDoseNo AND d.iTypeOfAccordian = iTypeOfAccordian
          AND NOT EXISTS (SELECT 1 FROM StudyProductLineClearanceDtlAudit a
                          WHERE a.nLineClearanceDtlNo = d.nLineClearanceDtlNo);
    ELSEIF DataopMode = '2' THEN
        CREATE OR REPLACE TEMPORARY TABLE LineClearanceQARows AS
        SELECT d.nLineClearanceDtlNo, j.cStatus, j.vRemarks
        FROM StudyProductLineClearanceDtl d
        JOIN JSON_TABLE("Table", '$[*]' COLUMNS (vCheckPoint VARCHAR(200) PATH '$.vCheckPoint',
            cStatus VARCHAR(200) PATH '$.cStatus', vRemarks VARCHAR(200) PATH '$.vRemarks')) j
            ON j.vCheckPoint = d.vCheckPoint
        WHERE d.vWorkSpaceId = vWorkSpaceId AND d.nProductTypeID = nProductTypeID
          AND d.nProductNo = nProductNo AND d.nStudyProductBatchNo = nBatchNo AND d.iPeriod = iPeriod
          AND d.iDayNo = iDayNo AND d.iDoseNo = iDoseNo AND d.iTypeOfAccordian = iTypeOfAccordian;
        SELECT COUNT(*) INTO nRows FROM LineClearanceQARows;
        UPDATE StudyProductLineClearanceDtl d
        JOIN LineClearanceQARows q ON q.nLineClearanceDtlNo = d.nLineClearanceDtlNo
        SET d.cStatus = q.cStatus, d.vRemarks = q.vRemarks, d.cIsQAReview = cIsQAReview,
            d.vRemarksForQA = vRemarksForQA, d.iModifyBy = iModifyBy, d.dModifyOn = NOW();
        INSERT INTO StudyProductLineClearanceDtlAudit (nLineClearanceDtlNo, vWorkSpaceId,
            nProductTypeID, nProductNo, nStudyProductBatchNo, iPeriod, iDayNo, iDoseNo,
            iTypeOfAccordian, vCheckPoint, cStatus, vRemarks, cIsQAReview, vRemarksForQA, iModifyBy,
            dModifyOn, DataopMode)
        SELECT d.nLineClearanceDtlNo, d.vWorkSpaceId, d.nProductTypeID, d.nProductNo,
               d.nStudyProductBatchNo, d.iPeriod, d.iDayNo, d.iDoseNo, d.iTypeOfAccordian,
               d.vCheckPoint, d.cStatus, d.vRemarks, d.cIsQAReview, d.vRemarksForQA, d.iModifyBy,
               d.dModifyOn, 2
        FROM StudyProductLineClearanceDtl d
        JOIN LineClearanceQARows q ON q.nLineClearanceDtlNo = d.nLineClearanceDtlNo;
        DROP TEMPORARY TABLE LineClearanceQARows;
    END IF;
    SELECT CASE WHEN nRows > 0 THEN 1 ELSE 0 END;
END //

-- GetLineClearanceData: the checklist rows of a product batch's dose, of one accordion section
-- or (none given) of all four. Values come as the DTO holds them: a blank or missing number
-- matches 0, as the saves store it. Mode is taken but filters nothing here.
CREATE OR REPLACE PROCEDURE Proc_LineClearanceData(IN vWorkSpaceId VARCHAR(50),
    IN nProductTypeID VARCHAR(50), IN nProductNo VARCHAR(50), IN nStudyProductBatchNo VARCHAR(50),
    IN iPeriod VARCHAR(50), IN iDayNo VARCHAR(50), IN iDoseNo VARCHAR(50), IN Mode VARCHAR(50),
    IN iTypeOfAccordian VARCHAR(50))
BEGIN
    SELECT d.nLineClearanceDtlNo, d.iTypeOfAccordian, d.vCheckPoint, d.cStatus, d.vRemarks,
           d.cIsQAReview, d.vRemarksForQA, d.iModifyBy, d.dModifyOn
    FROM StudyProductLineClearanceDtl d
    WHERE d.vWorkSpaceId = IFNULL(vWorkSpaceId, '') AND d.nProductTypeID = IFNULL(nProductTypeID, 0)
      AND d.nProductNo = IFNULL(nProductNo, 0) AND d.nStudyProductBatchNo = IFNULL(nStudyProductBatchNo, 0)
      AND d.iPeriod = IFNULL(iPeriod, 0) AND d.iDayNo = IFNULL(iDayNo, 0) AND d.iDoseNo = IFNULL(iDoseNo, 0)
      AND (IFNULL(iTypeOfAccordian, '') IN ('', '0') OR d.iTypeOfAccordian = iTypeOfAccordian)
    ORDER BY d.iTypeOfAccordian, d.nLineClearanceDtlNo;
END //

-- LineClearanceAuditData: the stored changes of one checklist row.
CREATE OR REPLACE PROCEDURE Proc_LineClearanceDataAudit(IN vWorkSpaceId VARCHAR(50),
    IN nProductTypeID VARCHAR(50), IN nProductNo VARCHAR(50), IN nStudyProductBatchNo VARCHAR(50),
    IN iPeriod VARCHAR(50), IN iDayNo VARCHAR(50), IN iDoseNo VARCHAR(50),
    IN nLineClearanceDtlNo VARCHAR(50), IN iTypeOfAccordian VARCHAR(50))
BEGIN
    SELECT a.* FROM StudyProductLineClearanceDtlAudit a
    WHERE a.nLineClearanceDtlNo = nLineClearanceDtlNo AND a.vWorkSpaceId = vWorkSpaceId
      AND a.nProductTypeID = nProductTypeID AND a.nProductNo = nProductNo
      AND a.nStudyProductBatchNo = nStudyProductBatchNo AND a.iPeriod = iPeriod
      AND a.iDayNo = iDayNo AND a.iDoseNo = iDoseNo
      AND (IFNULL(iTypeOfAccordian, '') IN ('', '0') OR a.iTypeOfAccordian = iTypeOfAccordian)
    ORDER BY a.nAuditNo;
END //

DELIMITER ;
