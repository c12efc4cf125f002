-- STAND-IN for the production SQL Server database (see run.sh): kit types and their visit
-- mapping, minimum inventory, kit creation, kit stock, allocation and dispensing, product labels,
-- kit activation with its audit, and the IMP outer label read.

-- Shared tables: the columns these jobs read and write.
ALTER TABLE StudyProductBatchStockMst ADD COLUMN IF NOT EXISTS nKitTypeNo INT;
ALTER TABLE StudyProductBatchStockMst ADD COLUMN IF NOT EXISTS nKitCreationNo INT;
ALTER TABLE StudyProductBatchStockMst ADD COLUMN IF NOT EXISTS nStudyProductLabelCreationDtl INT;

-- This group's tables.
CREATE TABLE StudyProductKitTypeMst (
    nKitTypeNo INT AUTO_INCREMENT PRIMARY KEY, vWorkSpaceId VARCHAR(50), nProductTypeID INT,
    iDoseQty INT, vKitTypeDesc VARCHAR(200), vApplicableVisit VARCHAR(200), vRemark VARCHAR(200),
    iModifyBy INT, dModifyOn DATETIME, cStatusIndi VARCHAR(200), vTreatmentType VARCHAR(200));

CREATE TABLE StudyProductKitTypeMapping (
    nKitTypeMappingNo INT AUTO_INCREMENT PRIMARY KEY, vWorkSpaceId VARCHAR(50),
    vApplicableVisit VARCHAR(200), vActivityName VARCHAR(200), vRemark VARCHAR(200), iModifyBy INT,
    dModifyOn DATETIME, cStatusIndi VARCHAR(200), cIsNonDispensingVisit VARCHAR(200));

CREATE TABLE StudyProductMinInventoryDtl (
    nStudyProductMinInventoryDtlNo INT AUTO_INCREMENT PRIMARY KEY, vWorkSpaceId VARCHAR(50),
    vCWorkSpaceID VARCHAR(50), nKitTypeNo INT, iQty INT, vRemark VARCHAR(200),
    cStatusIndi VARCHAR(200), iModifyBy INT, dModifyOn DATETIME);

-- One row a kit line: kit vKitNo holds iDoseQty of product nProductNo from batch
-- nStudyProductBatchNo; cActiveFlag turns 'Y' when the kit is activated.
CREATE TABLE StudyProductKitCreationDtl (
    nKitCreationNo INT AUTO_INCREMENT PRIMARY KEY, vKitNo VARCHAR(200), vWorkSpaceId VARCHAR(50),
    nKitTypeNo INT, iDoseQty INT, nProductNo INT, nStudyProductBatchNo INT, iNoOfKit INT,
    vStorageArea VARCHAR(200), vRemark VARCHAR(200), iModifyBy INT, dModifyOn DATETIME,
    cStatusIndi VARCHAR(200), nTransactionNo INT, cExtraKit VARCHAR(200), iKitNo INT,
    nProductTypeID INT, cActiveFlag VARCHAR(1) DEFAULT 'N', dExpiryDate DATETIME);

CREATE TABLE StudyProductKitAllocationDtl (
    nKitAllocationNo INT AUTO_INCREMENT PRIMARY KEY, vWorkSpaceId VARCHAR(50), vSubjectID VARCHAR(200),
    nProductTypeId INT, nProductNo INT, vKitNo VARCHAR(200), iQty INT, vVisit VARCHAR(200),
    iModifyBy INT, dModifyOn DATETIME, cStatusIndi VARCHAR(200));

CREATE TABLE StudyProductKitDispensingDtl (
    nKitDispensingDtlNo INT AUTO_INCREMENT PRIMARY KEY, vWorkSpaceId VARCHAR(50), vKitNo VARCHAR(200),
    iPeriod INT, vSubjectID VARCHAR(200), vRandomizationNo VARCHAR(200), vRemark VARCHAR(200),
    iModifyBy INT, dModifyOn DATETIME, cUnblind VARCHAR(200), vVisit VARCHAR(200),
    cStatusIndi VARCHAR(200), cDispenseType VARCHAR(200));

-- cAddSub 'A' adds iNoofLabel labels to the stock, 'S' takes them off.
CREATE TABLE StudyProductLabelCreationDtl (
    nStudyProductLabelCreationDtl INT AUTO_INCREMENT PRIMARY KEY, vWorkSpaceId VARCHAR(50),
    vProjectNo VARCHAR(200), iNoofTablet INT, iNoofLabel INT, nProductTypeID INT, nProductNo INT,
    nStudyProductBatchNo INT, vStorageArea VARCHAR(200), vStudyProductLabelNo VARCHAR(200),
    vRemark VARCHAR(200), cStatusIndi VARCHAR(200), iModifyBy INT, dModifyOn DATETIME,
    nTransactionNo INT, cAddSub VARCHAR(200), iTotalQty INT);

CREATE TABLE KitActivationAudit (
    nKitActivationAuditNo INT AUTO_INCREMENT PRIMARY KEY, vWorkSpaceId VARCHAR(50), nProductNo INT,
    vKitNo VARCHAR(200), nKitBatchNo INT, dExpiryDate DATETIME, vRemark VARCHAR(200), iModifyBy INT,
    dModifyOn DATETIME);

DELIMITER //

-- ---- Kit types and mapping (PmsRecordSaveRepository, PmsRecordFetchRepository) ----

CREATE OR REPLACE PROCEDURE Insert_StudyProductKitTypeMst(
    IN nKitTypeNo INT, IN vWorkSpaceId VARCHAR(50), IN nProductTypeID INT, IN iDoseQty INT,
    IN vKitTypeDesc VARCHAR(200), IN vApplicableVisit VARCHAR(200), IN vRemark VARCHAR(200),
    IN iModifyBy INT, IN cStatusIndi VARCHAR(200), IN DataopMode INT, IN vTreatmentType VARCHAR(200))
BEGIN
    IF DataopMode = 1 THEN
        INSERT INTO StudyProductKitTypeMst (vWorkSpaceId, nProductTypeID, iDoseQty, vKitTypeDesc,
            vApplicableVisit, vRemark, iModifyBy, dModifyOn, cStatusIndi, vTreatmentType)
        VALUES (vWorkSpaceId, nProductTypeID, iDoseQty, vKitTypeDesc, vApplicableVisit, vRemark,
            iModifyBy, NOW(), cStatusIndi, vTreatmentType);
        SELECT LAST_INSERT_ID() AS nKitTypeNo;
    ELSEIF DataopMode = 2 THEN
        UPDATE StudyProductKitTypeMst k SET k.nProductTypeID = nProductTypeID, k.iDoseQty = iDoseQty,
            k.vKitTypeDesc = vKitTypeDesc, k.vApplicableVisit = vApplicableVisit, k.vRemark = vRemark,
            k.iModifyBy = iModifyBy, k.dModifyOn = NOW(), k.cStatusIndi = cStatusIndi,
            k.vTreatmentType = vTreatmentType
        WHERE k.nKitTypeNo = nKitTypeNo;
        SELECT nKitTypeNo AS nKitTypeNo;
    ELSE
        UPDATE StudyProductKitTypeMst k SET k.cStatusIndi = 'D', k.vRemark = vRemark,
            k.iModifyBy = iModifyBy, k.dModifyOn = NOW()
        WHERE k.nKitTypeNo = nKitTypeNo;
        SELECT nKitTypeNo AS nKitTypeNo;
    END IF;
END //

-- The workspace's kit types (not deleted), narrowed by treatment type and description when given.
CREATE OR REPLACE PROCEDURE Proc_GetKitTypeWithouMapping(
    IN vWorkSpaceId VARCHAR(50), IN vTreatmentType VARCHAR(200), IN vKitTypeDesc VARCHAR(200))
BEGIN
    SELECT k.* FROM StudyProductKitTypeMst k
    WHERE k.vWorkSpaceId = vWorkSpaceId AND IFNULL(k.cStatusIndi, '') <> 'D'
      AND (IFNULL(vTreatmentType, '') = '' OR k.vTreatmentType = vTreatmentType)
      AND (IFNULL(vKitTypeDesc, '') = '' OR k.vKitTypeDesc = vKitTypeDesc)
    ORDER BY k.nKitTypeNo;
END //

CREATE OR REPLACE PROCEDURE Insert_StudyProductKitTypeMapping(
    IN nKitTypeMappingNo VARCHAR(50), IN vWorkSpaceId VARCHAR(50), IN vApplicableVisit VARCHAR(200),
    IN vActivityName VARCHAR(200), IN vRemark VARCHAR(200), IN iModifyBy VARCHAR(50),
    IN cStatusIndi VARCHAR(200), IN DataopMode INT, IN cIsNonDispensingVisit VARCHAR(200))
BEGIN
    IF DataopMode = 1 THEN
        INSERT INTO StudyProductKitTypeMapping (vWorkSpaceId, vApplicableVisit, vActivityName, vRemark,
            iModifyBy, dModifyOn, cStatusIndi, cIsNonDispensingVisit)
        VALUES (vWorkSpaceId, vApplicableVisit, vActivityName, vRemark, CAST(iModifyBy AS SIGNED), NOW(),
            cStatusIndi, cIsNonDispensingVisit);
        SELECT LAST_INSERT_ID() AS nKitTypeMappingNo;
    ELSEIF DataopMode = 2 THEN
        UPDATE StudyProductKitTypeMapping m SET m.vApplicableVisit = vApplicableVisit,
            m.vActivityName = vActivityName, m.vRemark = vRemark, m.iModifyBy = CAST(iModifyBy AS SIGNED),
            m.dModifyOn = NOW(), m.cStatusIndi = cStatusIndi, m.cIsNonDispensingVisit = cIsNonDispensingVisit
        WHERE m.nKitTypeMappingNo = CAST(nKitTypeMappingNo AS SIGNED);
        SELECT nKitTypeMappingNo AS nKitTypeMappingNo;
    ELSEIF DataopMode = 3 THEN
        UPDATE StudyProductKitTypeMapping m SET m.cStatusIndi = 'D', m.iModifyBy = CAST(iModifyBy AS SIGNED),
            m.dModifyOn = NOW()
        WHERE m.nKitTypeMappingNo = CAST(nKitTypeMappingNo AS SIGNED);
        SELECT nKitTypeMappingNo AS nKitTypeMappingNo;
    END IF;
END //

CREATE OR REPLACE PROCEDURE Proc_GetStudyProductVisitMapping(IN vWorkSpaceId VARCHAR(50))
BEGIN
    SELECT m.* FROM StudyProductKitTypeMapping m
    WHERE m.vWorkSpaceId = vWorkSpaceId AND IFNULL(m.cStatusIndi, '') <> 'D'
    ORDER BY m.nKitTypeMappingNo;
END //

CREATE OR REPLACE PROCEDURE Insert_StudyProductMinInventoryDtl(
    IN nStudyProductMinInventoryDtlNo VARCHAR(50), IN vWorkSpaceId VARCHAR(50), IN vCWorkSpaceID VARCHAR(50),
    IN nKitTypeNo VARCHAR(50), IN iQty VARCHAR(50), IN vRemark VARCHAR(200), IN cStatusIndi VARCHAR(200),
    IN iModifyBy VARCHAR(50), IN DataopMode INT)
BEGIN
    IF DataopMode = 1 THEN
        INSERT INTO StudyProductMinInventoryDtl (vWorkSpaceId, vCWorkSpaceID, nKitTypeNo, iQty, vRemark,
            cStatusIndi, iModifyBy, dModifyOn)
        VALUES (vWorkSpaceId, vCWorkSpaceID, CAST(nKitTypeNo AS SIGNED), CAST(iQty AS SIGNED), vRemark,
            cStatusIndi, CAST(iModifyBy AS SIGNED), NOW());
        SELECT LAST_INSERT_ID() AS nStudyProductMinInventoryDtlNo;
    ELSEIF DataopMode = 2 THEN
        UPDATE StudyProductMinInventoryDtl i SET i.vCWorkSpaceID = vCWorkSpaceID,
            i.nKitTypeNo = CAST(nKitTypeNo AS SIGNED), i.iQty = CAST(iQty AS SIGNED), i.vRemark = vRemark,
            i.cStatusIndi = cStatusIndi, i.iModifyBy = CAST(iModifyBy AS SIGNED), i.dModifyOn = NOW()
        WHERE i.nStudyProductMinInventoryDtlNo = CAST(nStudyProductMinInventoryDtlNo AS SIGNED);
        SELECT nStudyProductMinInventoryDtlNo AS nStudyProductMinInventoryDtlNo;
    ELSE
        UPDATE StudyProductMinInventoryDtl i SET i.cStatusIndi = 'D', i.iModifyBy = CAST(iModifyBy AS SIGNED),
            i.dModifyOn = NOW()
        WHERE i.nStudyProductMinInventoryDtlNo = CAST(nStudyProductMinInventoryDtlNo AS SIGNED);
        SELECT nStudyProductMinInventoryDtlNo AS nStudyProductMinInventoryDtlNo;
    END IF;
END //

-- The product types of the workspace's study products, for kit creation.
CREATE OR REPLACE PROCEDURE Proc_GetProductTypeforKitCreationOther(IN vWorkSpaceId VARCHAR(50))
BEGIN
    SELECT DISTINCT p.nProductTypeID FROM StudyProductMst p
    WHERE p.vWorkSpaceId = vWorkSpaceId AND p.nProductTypeID IS NOT NULL
    ORDER BY p.nProductTypeID;
END //

-- ---- Kit creation, stock, allocation and dispensing ----

-- The kit lines come as JSON text (the table-valued parameter): mode 1 stores each line, 2 updates
-- a line, 3 cancels it (marked 'D'). A stored line has two stock ledger rows, written anew on
-- each change and none once cancelled, with vDocTypeCode of its transaction header: its kits
-- ('K', the kit count as salable stock) and the product they take out of the batch's product
-- stock ('P', iDoseQty x iNoOfKit, negative).
CREATE OR REPLACE PROCEDURE Insert_StudyProductKitCreationDtl(IN TTStudyProductKitCreationDtl LONGTEXT)
BEGIN
    DROP TEMPORARY TABLE IF EXISTS KitLines;
    CREATE TEMPORARY TABLE KitLines AS
    SELECT t.* FROM JSON_TABLE(TTStudyProductKitCreationDtl, '$[*]' COLUMNS (
        nKitCreationNo DECIMAL(18,0) PATH '$.nKitCreationNo', vKitNo VARCHAR(200) PATH '$.vKitNo',
        vWorkSpaceId VARCHAR(50) PATH '$.vWorkSpaceId', nKitTypeNo INT PATH '$.nKitTypeNo',
        iDoseQty INT PATH '$.iDoseQty', nProductNo INT PATH '$.nProductNo',
        nStudyProductBatchNo INT PATH '$.nStudyProductBatchNo', iNoOfKit INT PATH '$.iNoOfKit',
        vStorageArea VARCHAR(200) PATH '$.vStorageArea', vRemark VARCHAR(200) PATH '$.vRemark',
        iModifyBy INT PATH '$.iModifyBy', cStatusIndi VARCHAR(200) PATH '$.cStatusIndi',
        DataopMode INT PATH '$.DATAOPMODE', nTransactionNo INT PATH '$.nTransactionNo',
        cExtraKit VARCHAR(200) PATH '$.cExtraKit', iKitNo INT PATH '$.iKitNo',
        nProductTypeID INT PATH '$.nProductTypeID')) t;

    INSERT INTO StudyProductKitCreationDtl (vKitNo, vWorkSpaceId, nKitTypeNo, iDoseQty, nProductNo,
        nStudyProductBatchNo, iNoOfKit, vStorageArea, vRemark, iModifyBy, dModifyOn, cStatusIndi,
        nTransactionNo, cExtraKit, iKitNo, nProductTypeID)
    SELECT l.vKitNo, l.vWorkSpaceId, l.nKitTypeNo, l.iDoseQty, l.nProductNo, l.nStudyProductBatchNo,
        l.iNoOfKit, l.vStorageArea, l.vRemark, l.iModifyBy, NOW(), l.cStatusIndi, l.nTransactionNo,
        l.cExtraKit, l.iKitNo, l.nProductTypeID
    FROM KitLines l WHERE l.DataopMode = 1;

    UPDATE StudyProductKitCreationDtl k
    JOIN KitLines l ON l.nKitCreationNo = k.nKitCreationNo AND l.DataopMode = 2
    SET k.vKitNo = l.vKitNo, k.nKitTypeNo = l.nKitTypeNo, k.iDoseQty = l.iDoseQty,
        k.nProductNo = l.nProductNo, k.nStudyProductBatchNo = l.nStudyProductBatchNo,
        k.iNoOfKit = l.iNoOfKit, k.vStorageArea = l.vStorageArea, k.vRemark = l.vRemark,
        k.iModifyBy = l.iModifyBy, k.dModifyOn = NOW(), k.cStatusIndi = l.cStatusIndi,
        k.cExtraKit = l.cExtraKit, k.iKitNo = l.iKitNo, k.nProductTypeID = l.nProductTypeID;

    UPDATE StudyProductKitCreationDtl k
    JOIN KitLines l ON l.nKitCreationNo = k.nKitCreationNo AND l.DataopMode >= 3
    SET k.cStatusIndi = 'D', k.iModifyBy = l.iModifyBy, k.dModifyOn = NOW();

    DELETE s FROM StudyProductBatchStockMst s
    JOIN KitLines l ON l.nKitCreationNo = s.nKitCreationNo AND l.DataopMode >= 2;

    INSERT INTO StudyProductBatchStockMst (vWorkSpaceId, nTransactionNo, vDocTypeCode, cTransferIndi,
        nProductNo, nStudyProductBatchNo, vKitNo, nKitTypeNo, nKitCreationNo, iStockQty,
        iSalableClStockQty, vStorageArea, iModifyBy, dModifyOn, cStatusIndi)
    SELECT k.vWorkSpaceId, k.nTransactionNo, h.vDocTypeCode, r.cIndi, k.nProductNo,
        k.nStudyProductBatchNo, k.vKitNo, k.nKitTypeNo, k.nKitCreationNo,
        IF(r.cIndi = 'K', k.iNoOfKit, -k.iDoseQty * k.iNoOfKit),
        IF(r.cIndi = 'K', k.iNoOfKit, -k.iDoseQty * k.iNoOfKit), k.vStorageArea, k.iModifyBy, NOW(), k.cStatusIndi
    FROM StudyProductKitCreationDtl k
    JOIN (SELECT 'K' AS cIndi UNION ALL SELECT 'P') r
    LEFT JOIN StudyProductTransactionHdr h ON h.nTransactionNo = k.nTransactionNo
    WHERE IFNULL(k.cStatusIndi, '') <> 'D'
      AND EXISTS (SELECT 1 FROM KitLines l WHERE (l.DataopMode = 2 AND l.nKitCreationNo = k.nKitCreationNo)
                  OR (l.DataopMode = 1 AND l.vWorkSpaceId = k.vWorkSpaceId AND l.vKitNo = k.vKitNo
                      AND l.nProductNo = k.nProductNo AND l.nTransactionNo = k.nTransactionNo))
      AND NOT EXISTS (SELECT 1 FROM StudyProductBatchStockMst s WHERE s.nKitCreationNo = k.nKitCreationNo);

    DROP TEMPORARY TABLE KitLines;
    SELECT 1;
END //

-- The kits in stock at the workspace, a row per kit type, product and batch.
CREATE OR REPLACE PROCEDURE Proc_GetKitCreationHOandSiteWiseStock(IN vWorkSpaceId VARCHAR(50))
BEGIN
    SELECT s.nKitTypeNo, kt.vKitTypeDesc, s.nProductNo, p.vProductName, s.nStudyProductBatchNo,
        COUNT(DISTINCT s.vKitNo) AS iNoOfKit, SUM(s.iSalableClStockQty) AS iStockQty
    FROM StudyProductBatchStockMst s
    LEFT JOIN StudyProductKitTypeMst kt ON kt.nKitTypeNo = s.nKitTypeNo
    LEFT JOIN StudyProductMst p ON p.nProductNo = s.nProductNo
    WHERE s.vWorkSpaceId = vWorkSpaceId AND s.cTransferIndi = 'K' AND s.iSalableClStockQty > 0
    GROUP BY s.nKitTypeNo, kt.vKitTypeDesc, s.nProductNo, p.vProductName, s.nStudyProductBatchNo
    ORDER BY s.nKitTypeNo, s.nProductNo, s.nStudyProductBatchNo;
END //

-- Product stock of the workspace (by transfer indicator, product type and, when given, the kit
-- type's product type) a row per product batch that has some, with the number of kits of iDoseQty
-- it makes.
CREATE OR REPLACE PROCEDURE Proc_GetSiteWiseQtyForKit(
    IN vWorkSpaceId VARCHAR(50), IN iDoseQty VARCHAR(50), IN nKitTypeNo VARCHAR(50),
    IN cTransferIndi VARCHAR(200), IN nProductTypeID INT)
BEGIN
    SELECT s.nProductNo, p.vProductName, s.nStudyProductBatchNo, SUM(s.iSalableClStockQty) AS iQty,
        SUM(s.iSalableClStockQty) DIV NULLIF(CAST(iDoseQty AS SIGNED), 0) AS iNoOfKit
    FROM StudyProductBatchStockMst s
    JOIN StudyProductMst p ON p.nProductNo = s.nProductNo
    WHERE s.vWorkSpaceId = vWorkSpaceId AND s.cTransferIndi = cTransferIndi AND IFNULL(s.cStatusIndi, '') <> 'D'
      AND (nProductTypeID = 0 OR p.nProductTypeID = nProductTypeID)
      AND (IFNULL(nKitTypeNo, '') IN ('', '0') OR p.nProductTypeID =
           (SELECT kt.nProductTypeID FROM StudyProductKitTypeMst kt WHERE kt.nKitTypeNo = CAST(nKitTypeNo AS SIGNED)))
    GROUP BY s.nProductNo, p.vProductName, s.nStudyProductBatchNo
    HAVING SUM(s.iSalableClStockQty) > 0
    ORDER BY s.nProductNo, s.nStudyProductBatchNo;
END //

-- Kits in stock and not allocated to a subject; product type, document type and kit type narrow
-- the list when given.
CREATE OR REPLACE PROCEDURE Proc_GetAvailableKitNo(
    IN vWorkSpaceId VARCHAR(50), IN nProductTypeID VARCHAR(50), IN vDocTypeCode VARCHAR(200), IN nKitTypeNo INT)
BEGIN
    SELECT k.nKitCreationNo, k.vKitNo, k.iKitNo, k.nKitTypeNo, k.nProductTypeID, k.nProductNo,
        k.nStudyProductBatchNo, s.iSalableClStockQty
    FROM StudyProductKitCreationDtl k
    JOIN StudyProductBatchStockMst s ON s.nKitCreationNo = k.nKitCreationNo AND s.cTransferIndi = 'K'
    WHERE k.vWorkSpaceId = vWorkSpaceId AND s.iSalableClStockQty > 0
      AND (IFNULL(nProductTypeID, '') IN ('', '0') OR k.nProductTypeID = CAST(nProductTypeID AS SIGNED))
      AND (IFNULL(vDocTypeCode, '') = '' OR s.vDocTypeCode = vDocTypeCode)
      AND (nKitTypeNo = 0 OR k.nKitTypeNo = nKitTypeNo)
      AND NOT EXISTS (SELECT 1 FROM StudyProductKitAllocationDtl a WHERE a.vWorkSpaceId = k.vWorkSpaceId
                      AND a.vKitNo = k.vKitNo AND IFNULL(a.cStatusIndi, '') <> 'D')
    ORDER BY k.iKitNo, k.vKitNo, k.nKitCreationNo;
END //

CREATE OR REPLACE PROCEDURE Insert_KitAllocation(
    IN vWorkSpaceId VARCHAR(50), IN vSubjectID VARCHAR(200), IN nProductTypeId INT, IN nProductNo VARCHAR(50),
    IN vKitNo VARCHAR(200), IN iQty VARCHAR(50), IN vVisit VARCHAR(200), IN iModifyBy VARCHAR(50),
    IN cStatusIndi VARCHAR(200))
BEGIN
    INSERT INTO StudyProductKitAllocationDtl (vWorkSpaceId, vSubjectID, nProductTypeId, nProductNo, vKitNo,
        iQty, vVisit, iModifyBy, dModifyOn, cStatusIndi)
    VALUES (vWorkSpaceId, vSubjectID, nProductTypeId, CAST(nProductNo AS SIGNED), vKitNo, CAST(iQty AS SIGNED),
        vVisit, CAST(iModifyBy AS SIGNED), NOW(), cStatusIndi);
    SELECT LAST_INSERT_ID() AS nKitAllocationNo;
END //

-- Mode 1 stores the dispensing of a kit and takes the kit out of stock; 2 updates the kit's
-- dispensing row (unblinding, remark); 3 cancels it and puts the kit back in stock.
CREATE OR REPLACE PROCEDURE Insert_StudyProductKitDispensingDtl(
    IN vWorkSpaceId VARCHAR(50), IN vKitNo VARCHAR(200), IN iPeriod INT, IN vSubjectID VARCHAR(200),
    IN vRandomizationNo VARCHAR(200), IN vRemark VARCHAR(200), IN iModifyBy VARCHAR(50),
    IN cUnblind VARCHAR(200), IN vVisit VARCHAR(200), IN DataopMode INT, IN cStatusIndi VARCHAR(200),
    IN cDispenseType VARCHAR(200))
BEGIN
    IF DataopMode = 1 THEN
        INSERT INTO StudyProductKitDispensingDtl (vWorkSpaceId, vKitNo, iPeriod, vSubjectID, vRandomizationNo,
            vRemark, iModifyBy, dModifyOn, cUnblind, vVisit, cStatusIndi, cDispenseType)
        VALUES (vWorkSpaceId, vKitNo, iPeriod, vSubjectID, vRandomizationNo, vRemark, CAST(iModifyBy AS SIGNED),
            NOW(), cUnblind, vVisit, cStatusIndi, cDispenseType);
        UPDATE StudyProductBatchStockMst s SET s.iSalableClStockQty = 0, s.dModifyOn = NOW()
        WHERE s.vWorkSpaceId = vWorkSpaceId AND s.vKitNo = vKitNo AND s.cTransferIndi = 'K';
    ELSEIF DataopMode = 2 THEN
        UPDATE StudyProductKitDispensingDtl d SET d.cUnblind = cUnblind, d.vRemark = vRemark,
            d.iModifyBy = CAST(iModifyBy AS SIGNED), d.dModifyOn = NOW(), d.cStatusIndi = cStatusIndi
        WHERE d.vWorkSpaceId = vWorkSpaceId AND d.vKitNo = vKitNo AND d.vSubjectID = vSubjectID;
    ELSE
        UPDATE StudyProductKitDispensingDtl d SET d.cStatusIndi = 'D', d.iModifyBy = CAST(iModifyBy AS SIGNED),
            d.dModifyOn = NOW()
        WHERE d.vWorkSpaceId = vWorkSpaceId AND d.vKitNo = vKitNo AND d.vSubjectID = vSubjectID
          AND IFNULL(d.cStatusIndi, '') <> 'D';
        IF ROW_COUNT() > 0 THEN
            UPDATE StudyProductBatchStockMst s
            JOIN StudyProductKitCreationDtl k ON k.nKitCreationNo = s.nKitCreationNo
            SET s.iSalableClStockQty = k.iNoOfKit, s.dModifyOn = NOW()
            WHERE s.vWorkSpaceId = vWorkSpaceId AND s.vKitNo = vKitNo AND s.cTransferIndi = 'K';
        END IF;
    END IF;
    SELECT 1;
END //

CREATE OR REPLACE PROCEDURE Proc_GetStudyProductKitDispensingDtlVisitWise(IN vWorkSpaceId VARCHAR(50))
BEGIN
    SELECT d.* FROM StudyProductKitDispensingDtl d
    WHERE d.vWorkSpaceId = vWorkSpaceId AND IFNULL(d.cStatusIndi, '') <> 'D'
    ORDER BY d.vVisit, d.vSubjectID, d.vKitNo;
END //

-- ---- Labels ----

-- The two stock ledger rows of a label line, written anew (none once it is cancelled), with
-- vDocTypeCode of its transaction header: its labels into the label stock ('L', iNoofLabel) and
-- the quantity they label (iTotalQty) out of the batch's product stock ('P'); cAddSub 'S' (labels
-- taken off) the other way round.
CREATE OR REPLACE PROCEDURE Save_LabelStock(IN nLabel INT)
BEGIN
    DELETE FROM StudyProductBatchStockMst WHERE nStudyProductLabelCreationDtl = nLabel;
    INSERT INTO StudyProductBatchStockMst (vWorkSpaceId, nTransactionNo, vDocTypeCode, cTransferIndi,
        nProductNo, nStudyProductBatchNo, vStudyProductLabelNo, nStudyProductLabelCreationDtl, iStockQty,
        iSalableClStockQty, vStorageArea, iModifyBy, dModifyOn, cStatusIndi)
    SELECT l.vWorkSpaceId, l.nTransactionNo, h.vDocTypeCode, r.cIndi, l.nProductNo, l.nStudyProductBatchNo,
        l.vStudyProductLabelNo, l.nStudyProductLabelCreationDtl,
        IF(l.cAddSub = 'S', -1, 1) * IF(r.cIndi = 'L', IFNULL(l.iNoofLabel, 0), -IFNULL(l.iTotalQty, 0)),
        IF(l.cAddSub = 'S', -1, 1) * IF(r.cIndi = 'L', IFNULL(l.iNoofLabel, 0), -IFNULL(l.iTotalQty, 0)),
        l.vStorageArea, l.iModifyBy, NOW(), l.cStatusIndi
    FROM StudyProductLabelCreationDtl l
    JOIN (SELECT 'L' AS cIndi UNION ALL SELECT 'P') r
    LEFT JOIN StudyProductTransactionHdr h ON h.nTransactionNo = l.nTransactionNo
    WHERE l.nStudyProductLabelCreationDtl = nLabel AND IFNULL(l.cStatusIndi, '') <> 'D';
END //

-- Mode 1 stores a label line, 2 updates it, 3 cancels it (marked 'D'); each writes the line's
-- stock rows anew (Save_LabelStock). Returns the line's number.
CREATE OR REPLACE PROCEDURE Insert_StudyProductLabelCreationDtl(
    IN nStudyProductLabelCreationDtl INT, IN vWorkSpaceId VARCHAR(50), IN vProjectNo VARCHAR(200),
    IN iNoofTablet VARCHAR(50), IN iNoofLabel VARCHAR(50), IN nProductTypeID VARCHAR(50),
    IN nProductNo VARCHAR(50), IN nStudyProductBatchNo VARCHAR(50), IN vStorageArea VARCHAR(200),
    IN vStudyProductLabelNo VARCHAR(200), IN vRemark VARCHAR(200), IN cStatusIndi VARCHAR(200),
    IN iModifyBy VARCHAR(50), IN DataopMode INT, IN nTransactionNo INT, IN cAddSub VARCHAR(200),
    IN iTotalQty INT)
BEGIN
    DECLARE nNew INT;
    IF DataopMode = 1 THEN
        INSERT INTO StudyProductLabelCreationDtl (vWorkSpaceId, vProjectNo, iNoofTablet, iNoofLabel,
            nProductTypeID, nProductNo, nStudyProductBatchNo, vStorageArea, vStudyProductLabelNo, vRemark,
            cStatusIndi, iModifyBy, dModifyOn, nTransactionNo, cAddSub, iTotalQty)
        VALUES (vWorkSpaceId, vProjectNo, CAST(iNoofTablet AS SIGNED), CAST(iNoofLabel AS SIGNED),
            CAST(nProductTypeID AS SIGNED), CAST(nProductNo AS SIGNED), CAST(nStudyProductBatchNo AS SIGNED),
            vStorageArea, vStudyProductLabelNo, vRemark, cStatusIndi, CAST(iModifyBy AS SIGNED), NOW(),
            nTransactionNo, cAddSub, iTotalQty);
        SET nNew = LAST_INSERT_ID();
        CALL Save_LabelStock(nNew);
        SELECT nNew AS nStudyProductLabelCreationDtl;
    ELSEIF DataopMode = 2 THEN
        UPDATE StudyProductLabelCreationDtl l SET l.vProjectNo = vProjectNo,
            l.iNoofTablet = CAST(iNoofTablet AS SIGNED), l.iNoofLabel = CAST(iNoofLabel AS SIGNED),
            l.nProductTypeID = CAST(nProductTypeID AS SIGNED), l.nProductNo = CAST(nProductNo AS SIGNED),
            l.nStudyProductBatchNo = CAST(nStudyProductBatchNo AS SIGNED), l.vStorageArea = vStorageArea,
            l.vStudyProductLabelNo = vStudyProductLabelNo, l.vRemark = vRemark, l.cStatusIndi = cStatusIndi,
            l.iModifyBy = CAST(iModifyBy AS SIGNED), l.dModifyOn = NOW(), l.cAddSub = cAddSub,
            l.iTotalQty = iTotalQty
        WHERE l.nStudyProductLabelCreationDtl = nStudyProductLabelCreationDtl;
        CALL Save_LabelStock(nStudyProductLabelCreationDtl);
        SELECT nStudyProductLabelCreationDtl AS nStudyProductLabelCreationDtl;
    ELSE
        UPDATE StudyProductLabelCreationDtl l SET l.cStatusIndi = 'D', l.iModifyBy = CAST(iModifyBy AS SIGNED),
            l.dModifyOn = NOW()
        WHERE l.nStudyProductLabelCreationDtl = nStudyProductLabelCreationDtl;
        CALL Save_LabelStock(nStudyProductLabelCreationDtl);
        SELECT nStudyProductLabelCreationDtl AS nStudyProductLabelCreationDtl;
    END IF;
END //

-- Label stock of the workspace a row per product and batch: labels added less labels taken off.
CREATE OR REPLACE PROCEDURE Proc_StudyProductLabelStockHoAndSite(IN vWorkSpaceId VARCHAR(50))
BEGIN
    SELECT l.nProductTypeID, l.nProductNo, p.vProductName, l.nStudyProductBatchNo,
        SUM(IF(l.cAddSub = 'S', -1, 1) * l.iNoofLabel) AS iLabelStock,
        SUM(IF(l.cAddSub = 'S', -1, 1) * l.iTotalQty) AS iTotalQty
    FROM StudyProductLabelCreationDtl l
    LEFT JOIN StudyProductMst p ON p.nProductNo = l.nProductNo
    WHERE l.vWorkSpaceId = vWorkSpaceId AND IFNULL(l.cStatusIndi, '') <> 'D'
    GROUP BY l.nProductTypeID, l.nProductNo, p.vProductName, l.nStudyProductBatchNo
    ORDER BY l.nProductNo, l.nStudyProductBatchNo;
END //

-- Label numbers with labels left, by product type (when given) and the document type of the
-- labels' transaction header (when given).
CREATE OR REPLACE PROCEDURE Proc_GetAvailableProductLabelNo(
    IN vWorkSpaceId VARCHAR(50), IN nProductTypeID VARCHAR(50), IN vDocTypeCode VARCHAR(200))
BEGIN
    SELECT l.vStudyProductLabelNo, l.nProductNo, l.nStudyProductBatchNo,
        SUM(IF(l.cAddSub = 'S', -1, 1) * l.iNoofLabel) AS iNoofLabel
    FROM StudyProductLabelCreationDtl l
    LEFT JOIN StudyProductTransactionHdr h ON h.nTransactionNo = l.nTransactionNo
    WHERE l.vWorkSpaceId = vWorkSpaceId AND IFNULL(l.cStatusIndi, '') <> 'D'
      AND (IFNULL(nProductTypeID, '') IN ('', '0') OR l.nProductTypeID = CAST(nProductTypeID AS SIGNED))
      AND (IFNULL(vDocTypeCode, '') = '' OR h.vDocTypeCode = vDocTypeCode)
    GROUP BY l.vStudyProductLabelNo, l.nProductNo, l.nStudyProductBatchNo
    HAVING SUM(IF(l.cAddSub = 'S', -1, 1) * l.iNoofLabel) > 0
    ORDER BY l.vStudyProductLabelNo;
END //

-- Label stock of the products in the kits dispensed to the randomization number at the visit.
CREATE OR REPLACE PROCEDURE Proc_GetProductLabelStock(
    IN vWorkSpaceId VARCHAR(50), IN vRandomizationNo VARCHAR(200), IN vVisit VARCHAR(200))
BEGIN
    SELECT l.nProductNo, l.nStudyProductBatchNo, SUM(IF(l.cAddSub = 'S', -1, 1) * l.iNoofLabel) AS iLabelStock
    FROM StudyProductLabelCreationDtl l
    WHERE l.vWorkSpaceId = vWorkSpaceId AND IFNULL(l.cStatusIndi, '') <> 'D'
      AND l.nProductNo IN (SELECT k.nProductNo FROM StudyProductKitDispensingDtl d
                           JOIN StudyProductKitCreationDtl k ON k.vWorkSpaceId = d.vWorkSpaceId AND k.vKitNo = d.vKitNo
                           WHERE d.vWorkSpaceId = vWorkSpaceId AND d.vRandomizationNo = vRandomizationNo
                             AND d.vVisit = vVisit AND IFNULL(d.cStatusIndi, '') <> 'D')
    GROUP BY l.nProductNo, l.nStudyProductBatchNo
    ORDER BY l.nProductNo, l.nStudyProductBatchNo;
END //

-- Stock of the workspace to label, by product type (when given) and transfer indicator (product
-- 'P', labels 'L'), a row per product batch that has some.
CREATE OR REPLACE PROCEDURE Proc_GetQuantityForGenerateIPLabel(
    IN vWorkSpaceId VARCHAR(50), IN nProductTypeID VARCHAR(50), IN cTransferIndi VARCHAR(200))
BEGIN
    SELECT s.nProductNo, p.vProductName, s.nStudyProductBatchNo, SUM(s.iSalableClStockQty) AS iQty
    FROM StudyProductBatchStockMst s
    JOIN StudyProductMst p ON p.nProductNo = s.nProductNo
    WHERE s.vWorkSpaceId = vWorkSpaceId AND s.cTransferIndi = cTransferIndi AND IFNULL(s.cStatusIndi, '') <> 'D'
      AND (IFNULL(nProductTypeID, '') IN ('', '0') OR p.nProductTypeID = CAST(nProductTypeID AS SIGNED))
    GROUP BY s.nProductNo, p.vProductName, s.nStudyProductBatchNo
    HAVING SUM(s.iSalableClStockQty) > 0
    ORDER BY s.nProductNo, s.nStudyProductBatchNo;
END //

-- What a label of a kit dispensed to the randomization number prints: kit, visit, product, batch.
CREATE OR REPLACE PROCEDURE Proc_GetDataForLabelPrint(IN vWorkSpaceId VARCHAR(50), IN vRandomizationNo VARCHAR(200))
BEGIN
    SELECT d.vRandomizationNo, d.vSubjectID, d.vVisit, d.vKitNo, k.nProductNo, p.vProductName,
        p.vProductStrength, k.iDoseQty, k.nStudyProductBatchNo, b.vBatchLotNo, b.dExpDate
    FROM StudyProductKitDispensingDtl d
    JOIN StudyProductKitCreationDtl k ON k.vWorkSpaceId = d.vWorkSpaceId AND k.vKitNo = d.vKitNo
    LEFT JOIN StudyProductMst p ON p.nProductNo = k.nProductNo
    LEFT JOIN StudyProductBatchMst b ON b.nStudyProductBatchNo = k.nStudyProductBatchNo
    WHERE d.vWorkSpaceId = vWorkSpaceId AND d.vRandomizationNo = vRandomizationNo
      AND IFNULL(d.cStatusIndi, '') <> 'D' AND IFNULL(k.cStatusIndi, '') <> 'D'
    ORDER BY d.vVisit, d.vKitNo, k.nProductNo;
END //

-- ---- Kit activation (DatabaseOperation.Contract.PmsKitActivationRepository) ----

CREATE OR REPLACE PROCEDURE Proc_GetInActiveKitDtl(IN vWorkSpaceId VARCHAR(50), IN nProductNo INT)
BEGIN
    SELECT k.nKitCreationNo, k.vKitNo, k.iKitNo, k.nKitTypeNo, k.nProductNo, k.nStudyProductBatchNo,
        k.iDoseQty, k.dModifyOn
    FROM StudyProductKitCreationDtl k
    WHERE k.vWorkSpaceId = vWorkSpaceId AND k.nProductNo = nProductNo AND k.cActiveFlag = 'N'
      AND IFNULL(k.cStatusIndi, '') <> 'D'
    ORDER BY k.iKitNo, k.vKitNo;
END //

-- Activates the inactive kit lines of the product (the kit number and batch narrow them when
-- given), with their expiry date, and keeps an audit row for each.
CREATE OR REPLACE PROCEDURE Proc_Update_KitActivation(
    IN vWorkSpaceId VARCHAR(50), IN nProductNo INT, IN vKitNo VARCHAR(200), IN nKitBatchNo INT,
    IN iModifyBy INT, IN vRemark VARCHAR(200), IN dExpiryDate DATETIME)
BEGIN
    INSERT INTO KitActivationAudit (vWorkSpaceId, nProductNo, vKitNo, nKitBatchNo, dExpiryDate, vRemark,
        iModifyBy, dModifyOn)
    SELECT k.vWorkSpaceId, k.nProductNo, k.vKitNo, k.nStudyProductBatchNo, dExpiryDate, vRemark, iModifyBy, NOW()
    FROM StudyProductKitCreationDtl k
    WHERE k.vWorkSpaceId = vWorkSpaceId AND k.nProductNo = nProductNo AND k.cActiveFlag = 'N'
      AND IFNULL(k.cStatusIndi, '') <> 'D'
      AND (vKitNo = '' OR k.vKitNo = vKitNo) AND (nKitBatchNo = 0 OR k.nStudyProductBatchNo = nKitBatchNo);

    UPDATE StudyProductKitCreationDtl k SET k.cActiveFlag = 'Y', k.dExpiryDate = dExpiryDate,
        k.iModifyBy = iModifyBy, k.dModifyOn = NOW()
    WHERE k.vWorkSpaceId = vWorkSpaceId AND k.nProductNo = nProductNo AND k.cActiveFlag = 'N'
      AND IFNULL(k.cStatusIndi, '') <> 'D'
      AND (vKitNo = '' OR k.vKitNo = vKitNo) AND (nKitBatchNo = 0 OR k.nStudyProductBatchNo = nKitBatchNo);
    SELECT 1;
END //

-- The workspace's kit activations between the two dates (days, either end open when blank;
-- '14-Dec-2026' or '2026-12-14' text).
CREATE OR REPLACE PROCEDURE Proc_KitActivation_Audit(
    IN vWorkSpaceId VARCHAR(50), IN dFromDate VARCHAR(50), IN dToDate VARCHAR(50))
BEGIN
    DECLARE dFrom DATE DEFAULT COALESCE(STR_TO_DATE(NULLIF(dFromDate, ''), '%d-%b-%Y'), DATE(NULLIF(dFromDate, '')));
    DECLARE dTo DATE DEFAULT COALESCE(STR_TO_DATE(NULLIF(dToDate, ''), '%d-%b-%Y'), DATE(NULLIF(dToDate, '')));
    SELECT a.nKitActivationAuditNo, a.vWorkSpaceId, a.nProductNo, p.vProductName, a.vKitNo, a.nKitBatchNo,
        a.dExpiryDate, a.vRemark, a.iModifyBy, a.dModifyOn
    FROM KitActivationAudit a
    LEFT JOIN StudyProductMst p ON p.nProductNo = a.nProductNo
    WHERE a.vWorkSpaceId = vWorkSpaceId
      AND (dFrom IS NULL OR DATE(a.dModifyOn) >= dFrom) AND (dTo IS NULL OR DATE(a.dModifyOn) <= dTo)
    ORDER BY a.dModifyOn, a.nKitActivationAuditNo;
END //

-- ---- IMP outer label (ImpOuterLabelRepository) ----

-- The batch and its product as the outer label shows them; product and product type narrow
-- the read when given.
CREATE OR REPLACE PROCEDURE Proc_GetIMPOuterLabel(
    IN nStudyProductBatchNo VARCHAR(50), IN vWorkSpaceId VARCHAR(50), IN nProductNo VARCHAR(50),
    IN nProductTypeID VARCHAR(50))
BEGIN
    SELECT b.nStudyProductBatchNo, b.vBatchLotNo, b.dMfgDate, b.dExpDate, b.vLabelClaim, b.vManufacturedBy,
        b.vDescriptionOnPack, p.nProductNo, p.nProductTypeID, p.vProductName, p.vProductStrength,
        p.vProductForm, p.vStorageCondition
    FROM StudyProductBatchMst b
    JOIN StudyProductMst p ON p.nProductNo = b.nProductNo
    WHERE b.nStudyProductBatchNo = CAST(nStudyProductBatchNo AS SIGNED) AND p.vWorkSpaceId = vWorkSpaceId
      AND (IFNULL(nProductNo, '') IN ('', '0') OR p.nProductNo = CAST(nProductNo AS SIGNED))
      AND (IFNULL(nProductTypeID, '') IN ('', '0') OR p.nProductTypeID = CAST(nProductTypeID AS SIGNED));
END //

DELIMITER ;
