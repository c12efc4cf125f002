-- STAND-IN for the production SQL Server database (see run.sh): stock quantities and reports,
-- computed from the stored transactions (40_receipts.sql): their lines
-- (View_StudyProductTransactionLines), the stock ledger StudyProductBatchStockMst (signed
-- quantities, rows marked 'D' left out), and the unused IMP entries (UnusedIMPDtl).
--
-- A line brings stock in when it has no destination (nToStorageLocationNo) and cAddSub is not
-- 'S'; it takes stock out when cAddSub is 'S'; a line with a destination moves stock inside the
-- workspace. Date parameters arrive as text ('14-Dec-2026', '2026-12-14', with or without a
-- time); a range compares days and is open at a blank end. A line is dated by its header's
-- receipt date (dReceiptDate of the lines view).

-- The day a date text names, NULL for a blank one.
CREATE OR REPLACE FUNCTION Report_Day(v VARCHAR(50)) RETURNS DATE
RETURN COALESCE(STR_TO_DATE(NULLIF(v, ''), '%d-%b-%Y'), DATE(NULLIF(v, '')));

DELIMITER //

-- ---- Stock quantities (PmsGeneralRepository) ----

-- One row a product batch of the workspace that is in both comma lists (',1,2,'): its stock
-- summed over the ledger rows of transfer indicator cIndi (of any, when blank) and its unused
-- IMP entries (of status cUnUsedStatus, when given).
--   iSalableClStockQty        salable stock
--   ActualStockQty            stock (iStockQty)
--   ActualStockReturnArchive  what can be returned, archived or destroyed: salable and
--                             non-salable stock
--   UnUsedQty                 unused IMP given back
--   ArchiveQty                archived quantity
CREATE OR REPLACE PROCEDURE Report_BatchQuantities(
    IN vWorkSpaceId VARCHAR(50), IN vProducts VARCHAR(4000), IN vBatches VARCHAR(4000),
    IN cUnUsedStatus VARCHAR(200), IN cIndi VARCHAR(200))
BEGIN
    SELECT k.nProductNo, p.vProductName, k.nStudyProductBatchNo, b.vBatchLotNo, b.dExpDate,
        IFNULL(s.iSalableClStockQty, 0) AS iSalableClStockQty, IFNULL(s.iStockQty, 0) AS ActualStockQty,
        IFNULL(s.iSalableClStockQty, 0) + IFNULL(s.iNonSalableClStockQty, 0) AS ActualStockReturnArchive,
        IFNULL(u.iUnUsedQty, 0) AS UnUsedQty, IFNULL(s.iArchiveQty, 0) AS ArchiveQty
    FROM (SELECT x.nProductNo, x.nStudyProductBatchNo FROM StudyProductBatchStockMst x
          WHERE x.vWorkSpaceId = vWorkSpaceId AND IFNULL(x.cStatusIndi, '') <> 'D'
            AND (cIndi = '' OR x.cTransferIndi = cIndi)
          UNION
          SELECT y.nProductNo, y.nStudyProductBatchNo FROM UnusedIMPDtl y
          WHERE y.vWorkSpaceId = vWorkSpaceId AND IFNULL(y.cStatusIndi, '') <> 'D'
            AND (IFNULL(cUnUsedStatus, '') = '' OR y.cUnUsedStatus = cUnUsedStatus)) k
    LEFT JOIN (SELECT x.nProductNo, x.nStudyProductBatchNo, SUM(x.iStockQty) AS iStockQty,
            SUM(x.iSalableClStockQty) AS iSalableClStockQty, SUM(x.iNonSalableClStockQty) AS iNonSalableClStockQty,
            SUM(x.iArchiveQty) AS iArchiveQty
          FROM StudyProductBatchStockMst x
          WHERE x.vWorkSpaceId = vWorkSpaceId AND IFNULL(x.cStatusIndi, '') <> 'D'
            AND (cIndi = '' OR x.cTransferIndi = cIndi)
          GROUP BY x.nProductNo, x.nStudyProductBatchNo) s
        ON s.nProductNo = k.nProductNo AND s.nStudyProductBatchNo = k.nStudyProductBatchNo
    LEFT JOIN (SELECT y.nProductNo, y.nStudyProductBatchNo, SUM(y.iUnUsedQty) AS iUnUsedQty
          FROM UnusedIMPDtl y
          WHERE y.vWorkSpaceId = vWorkSpaceId AND IFNULL(y.cStatusIndi, '') <> 'D'
            AND (IFNULL(cUnUsedStatus, '') = '' OR y.cUnUsedStatus = cUnUsedStatus)
          GROUP BY y.nProductNo, y.nStudyProductBatchNo) u
        ON u.nProductNo = k.nProductNo AND u.nStudyProductBatchNo = k.nStudyProductBatchNo
    LEFT JOIN StudyProductMst p ON p.nProductNo = k.nProductNo
    LEFT JOIN StudyProductBatchMst b ON b.nStudyProductBatchNo = k.nStudyProductBatchNo
    WHERE INSTR(vProducts, CONCAT(',', k.nProductNo, ',')) > 0
      AND INSTR(vBatches, CONCAT(',', k.nStudyProductBatchNo, ',')) > 0
    ORDER BY k.nProductNo, k.nStudyProductBatchNo;
END //

-- GetQtyDetailRepocitory, QuantityAllocationRepository, ArchiveQuantityRepository: the
-- quantities above over all the stock (vRefModule, and vDocTypeCode that
-- QuantityAllocationRepository alone sends, name the asking screen: they filter nothing).
CREATE OR REPLACE PROCEDURE Proc_GetDispenceDtl(
    IN vWorkSpaceId VARCHAR(50), IN nProductNo VARCHAR(4000), IN nStudyProductBatchNo VARCHAR(4000),
    IN vRefModule VARCHAR(200), IN cUnUsedStatus VARCHAR(200), IN vDocTypeCode VARCHAR(200))
BEGIN
    CALL Report_BatchQuantities(vWorkSpaceId, nProductNo, nStudyProductBatchNo, cUnUsedStatus, '');
END //

-- GetQtyDetailRepocitoryForProductTransfer: the same over the product stock only (transfer
-- indicator 'P'), leaving out the kit ('K') and label ('L') stock rows, which count kits and labels.
CREATE OR REPLACE PROCEDURE Proc_GetDispenceDtlForProductTransfer(
    IN vWorkSpaceId VARCHAR(50), IN nProductNo VARCHAR(4000), IN nStudyProductBatchNo VARCHAR(4000),
    IN vRefModule VARCHAR(200), IN cUnUsedStatus VARCHAR(200))
BEGIN
    CALL Report_BatchQuantities(vWorkSpaceId, nProductNo, nStudyProductBatchNo, cUnUsedStatus, 'P');
END //

-- Proc_GetTransferQtyForReceipt: the lines that other workspaces sent to this one, of products
-- of that type (of any, when 0 or blank), with the quantity sent, until a receipt header of this
-- workspace names their transaction as its reference document (nRefDocNo).
CREATE OR REPLACE PROCEDURE Proc_GetTransferQtyForReceipt(IN vWorkSpaceId VARCHAR(50), IN nProductTypeID VARCHAR(50))
BEGIN
    SELECT l.nTransactionNo, l.nTransactionDtlNo, l.vWorkSpaceId AS vFromWorkSpaceId, l.vDocTypeCode,
        l.vDocumentNo, l.dTransactionDate, l.nProductNo, l.vProductName, p.nProductTypeID, l.nStudyProductBatchNo,
        l.vBatchLotNo, l.dExpiryDate, l.vUnit, l.iSalableClStockQty AS iTransferQty
    FROM View_StudyProductTransactionLines l
    LEFT JOIN StudyProductMst p ON p.nProductNo = l.nProductNo
    WHERE l.vToWorkSpaceId = vWorkSpaceId AND IFNULL(l.cStatusIndi, '') <> 'D'
      AND (IFNULL(nProductTypeID, '') IN ('', '0') OR p.nProductTypeID = CAST(nProductTypeID AS INT))
      AND NOT EXISTS (SELECT 1 FROM StudyProductTransactionHdr r WHERE r.vWorkSpaceId = vWorkSpaceId
                      AND r.nRefDocNo = l.nTransactionNo AND IFNULL(r.cStatusIndi, '') <> 'D')
    ORDER BY l.nTransactionNo, l.nTransactionDtlNo;
END //

-- GetRefDocumentNo: the documents (transactions) of that type (of any, when blank) that sent
-- stock to the workspace, with their document numbers.
CREATE OR REPLACE PROCEDURE Proc_GetRefDocumentNo(IN vToWorkSpaceId VARCHAR(50), IN vDocTypeCode VARCHAR(200))
BEGIN
    SELECT l.nTransactionNo, MAX(l.vDocumentNo) AS vDocumentNo, MAX(l.vWorkSpaceId) AS vWorkSpaceId,
        MAX(l.vDocTypeCode) AS vDocTypeCode, MAX(l.dTransactionDate) AS dTransactionDate
    FROM View_StudyProductTransactionLines l
    WHERE l.vToWorkSpaceId = vToWorkSpaceId AND IFNULL(l.cStatusIndi, '') <> 'D'
      AND (IFNULL(vDocTypeCode, '') = '' OR l.vDocTypeCode = vDocTypeCode)
    GROUP BY l.nTransactionNo
    ORDER BY l.nTransactionNo;
END //

-- GetDispatchDetails: the lines of document vDocumentNo sent to the workspace, of one transfer
-- indicator when given.
CREATE OR REPLACE PROCEDURE Proc_GetDispatchDetails(
    IN vToWorkSpaceId VARCHAR(50), IN vDocumentNo VARCHAR(50), IN iUserId INT, IN cTransferIndi VARCHAR(200))
BEGIN
    SELECT l.* FROM View_StudyProductTransactionLines l
    WHERE l.vToWorkSpaceId = vToWorkSpaceId AND l.vDocumentNo = vDocumentNo
      AND IFNULL(l.cStatusIndi, '') <> 'D' AND (IFNULL(cTransferIndi, '') = '' OR l.cTransferIndi = cTransferIndi)
    ORDER BY l.nTransactionDtlNo;
END //

-- ---- Reports (PmsGeneralReportRepository, PmsStockReportRepository, PmsTransactionReportRepository) ----

-- GetStockReceiptReportDetail: the lines that brought stock into the workspace, dated on a day of
-- the range, of one product and batch when given.
CREATE OR REPLACE PROCEDURE Proc_GetStockReceiptReport_New(
    IN vWorkSpaceId VARCHAR(50), IN nProductNo VARCHAR(50), IN dFromDate VARCHAR(50), IN dToDate VARCHAR(50),
    IN nBatchNo VARCHAR(50))
BEGIN
    SELECT l.*, t.vStorageType AS vStorageTypeName
    FROM View_StudyProductTransactionLines l
    LEFT JOIN StorageTypeMst t ON t.nStorageTypeId = l.nStorageLocationNo
    WHERE l.vWorkSpaceId = vWorkSpaceId AND IFNULL(l.cStatusIndi, '') <> 'D'
      AND IFNULL(l.cAddSub, '') <> 'S' AND IFNULL(l.nToStorageLocationNo, 0) = 0
      AND (IFNULL(nProductNo, '') IN ('', '0') OR l.nProductNo = CAST(nProductNo AS INT))
      AND (IFNULL(nBatchNo, '') IN ('', '0') OR l.nStudyProductBatchNo = CAST(nBatchNo AS INT))
      AND (Report_Day(dFromDate) IS NULL OR DATE(l.dReceiptDate) >= Report_Day(dFromDate))
      AND (Report_Day(dToDate) IS NULL OR DATE(l.dReceiptDate) <= Report_Day(dToDate))
    ORDER BY l.dReceiptDate, l.nTransactionNo, l.nTransactionDtlNo;
END //

-- Both GetStockReportDetail: the workspace's stock a row per product, batch and storage location
-- (of one product and batch when given), from the movements dated in the range (PmsStockReportRepository
-- sends one; the other caller none): a movement is dated by its transaction's receipt date.
CREATE OR REPLACE PROCEDURE Proc_GetStockReport(
    IN vWorkSpaceId VARCHAR(50), IN nProductNo VARCHAR(50), IN nBatchNo VARCHAR(50), IN dFromDate VARCHAR(50),
    IN dToDate VARCHAR(50))
BEGIN
    SELECT s.nProductNo, MAX(p.vProductName) AS vProductName, s.nStudyProductBatchNo,
        MAX(b.vBatchLotNo) AS vBatchLotNo, MAX(b.dExpDate) AS dExpDate, s.nStorageLocationNo,
        MAX(t.vStorageType) AS vStorageType, SUM(s.iSalableClStockQty) AS iSalableClStockQty,
        SUM(s.iNonSalableClStockQty) AS iNonSalableClStockQty, SUM(s.iRetentionQty) AS iRetentionQty,
        SUM(s.iVerificationQty) AS iVerificationQty, SUM(s.iArchiveQty) AS iArchiveQty
    FROM StudyProductBatchStockMst s
    LEFT JOIN StudyProductTransactionHdr h ON h.nTransactionNo = s.nTransactionNo
    LEFT JOIN StudyProductMst p ON p.nProductNo = s.nProductNo
    LEFT JOIN StudyProductBatchMst b ON b.nStudyProductBatchNo = s.nStudyProductBatchNo
    LEFT JOIN StorageTypeMst t ON t.nStorageTypeId = s.nStorageLocationNo
    WHERE s.vWorkSpaceId = vWorkSpaceId AND IFNULL(s.cStatusIndi, '') <> 'D'
      AND (IFNULL(nProductNo, '') IN ('', '0') OR s.nProductNo = CAST(nProductNo AS INT))
      AND (IFNULL(nBatchNo, '') IN ('', '0') OR s.nStudyProductBatchNo = CAST(nBatchNo AS INT))
      AND (Report_Day(dFromDate) IS NULL OR DATE(COALESCE(h.dReceiptDate, h.dTransactionDate, s.dModifyOn)) >= Report_Day(dFromDate))
      AND (Report_Day(dToDate) IS NULL OR DATE(COALESCE(h.dReceiptDate, h.dTransactionDate, s.dModifyOn)) <= Report_Day(dToDate))
    GROUP BY s.nProductNo, s.nStudyProductBatchNo, s.nStorageLocationNo
    ORDER BY s.nProductNo, s.nStudyProductBatchNo, s.nStorageLocationNo;
END //

-- GetAccountabilityReportRepository: a row per product batch of the workspace: what its lines
-- brought in and took out, the balance, and the unused IMP given back.
CREATE OR REPLACE PROCEDURE Proc_GetAccountability(IN vWorkSpaceId VARCHAR(50))
BEGIN
    SELECT a.*, a.iReceivedQty - a.iIssuedQty AS iBalanceQty,
        (SELECT IFNULL(SUM(u.iUnUsedQty), 0) FROM UnusedIMPDtl u
         WHERE u.vWorkSpaceId = vWorkSpaceId AND u.nProductNo = a.nProductNo
           AND u.nStudyProductBatchNo = a.nStudyProductBatchNo AND IFNULL(u.cStatusIndi, '') <> 'D') AS iUnUsedQty
    FROM (SELECT l.nProductNo, MAX(l.vProductName) AS vProductName, l.nStudyProductBatchNo,
            MAX(l.vBatchLotNo) AS vBatchLotNo,
            SUM(IF(IFNULL(l.cAddSub, '') <> 'S' AND IFNULL(l.nToStorageLocationNo, 0) = 0, IFNULL(l.iSalableClStockQty, 0), 0)) AS iReceivedQty,
            SUM(IF(l.cAddSub = 'S' AND IFNULL(l.nToStorageLocationNo, 0) = 0, IFNULL(l.iSalableClStockQty, 0), 0)) AS iIssuedQty
          FROM View_StudyProductTransactionLines l
          WHERE l.vWorkSpaceId = vWorkSpaceId AND IFNULL(l.cStatusIndi, '') <> 'D'
          GROUP BY l.nProductNo, l.nStudyProductBatchNo) a
    ORDER BY a.nProductNo, a.nStudyProductBatchNo;
END //

-- ProductReceiptReportRepository: the lines of every workspace dated on a day of the range, of
-- one transfer indicator when given.
CREATE OR REPLACE PROCEDURE Proc_GetProductMovement(IN FromDate VARCHAR(50), IN ToDate VARCHAR(50), IN TranIndi VARCHAR(200))
BEGIN
    SELECT l.* FROM View_StudyProductTransactionLines l
    WHERE IFNULL(l.cStatusIndi, '') <> 'D' AND (IFNULL(TranIndi, '') = '' OR l.cTransferIndi = TranIndi)
      AND (Report_Day(FromDate) IS NULL OR DATE(l.dReceiptDate) >= Report_Day(FromDate))
      AND (Report_Day(ToDate) IS NULL OR DATE(l.dReceiptDate) <= Report_Day(ToDate))
    ORDER BY l.dReceiptDate, l.nTransactionNo, l.nTransactionDtlNo;
END //

-- RetentionReportRepository: the workspace's lines that keep retention samples, dated on a day of
-- the receipt range, of batches kept until a day of the retention range, in one storage area
-- when given.
CREATE OR REPLACE PROCEDURE Proc_GetProductRetentionDtl(
    IN dReceiptFromDate VARCHAR(50), IN dReceiptToDate VARCHAR(50), IN dRetentionFromDate VARCHAR(50),
    IN dRetentionToDate VARCHAR(50), IN nStorageArea VARCHAR(200), IN vWorkSpaceId VARCHAR(50))
BEGIN
    SELECT l.*, b.dRetentionDate
    FROM View_StudyProductTransactionLines l
    LEFT JOIN StudyProductBatchMst b ON b.nStudyProductBatchNo = l.nStudyProductBatchNo
    WHERE l.vWorkSpaceId = vWorkSpaceId AND IFNULL(l.cStatusIndi, '') <> 'D' AND l.iRetentionQty > 0
      AND (IFNULL(nStorageArea, '') IN ('', '0') OR l.vStorageArea = nStorageArea)
      AND (Report_Day(dReceiptFromDate) IS NULL OR DATE(l.dReceiptDate) >= Report_Day(dReceiptFromDate))
      AND (Report_Day(dReceiptToDate) IS NULL OR DATE(l.dReceiptDate) <= Report_Day(dReceiptToDate))
      AND (Report_Day(dRetentionFromDate) IS NULL OR Report_Day(b.dRetentionDate) >= Report_Day(dRetentionFromDate))
      AND (Report_Day(dRetentionToDate) IS NULL OR Report_Day(b.dRetentionDate) <= Report_Day(dRetentionToDate))
    ORDER BY l.dReceiptDate, l.nTransactionNo, l.nTransactionDtlNo;
END //

-- Proc_WeeklyPendingVisitWiseKit: a row per visit: the workspace's visits opened in the last
-- seven days, not cancelled, at which the subject has not been dispensed a kit yet (the subjects
-- group's SubjectVisitDtl, the kits group's StudyProductKitDispensingDtl).
CREATE OR REPLACE PROCEDURE Proc_WeeklyPendingVisitWiseKit(IN vWorkSpaceId VARCHAR(50))
BEGIN
    SELECT v.vVisit, COUNT(*) AS iPendingKit
    FROM SubjectVisitDtl v
    WHERE v.vWorkSpaceId = vWorkSpaceId AND IFNULL(v.cStatusIndi, '') <> 'C'
      AND v.dModifyOn >= NOW() - INTERVAL 7 DAY
      AND NOT EXISTS (SELECT 1 FROM StudyProductKitDispensingDtl d
                      WHERE d.vWorkSpaceId = v.vWorkSpaceId AND d.vSubjectID = v.vSubjectID
                        AND d.vVisit = v.vVisit AND IFNULL(d.cStatusIndi, '') <> 'D')
    GROUP BY v.vVisit
    ORDER BY MIN(v.iVisitNo), v.vVisit;
END //

-- ProductTransactionDataRepository: the lines of every workspace dated on a day of the range, with
-- the name of their document type.
CREATE OR REPLACE PROCEDURE Proc_GetAccountabilityDateWise(IN dFromDate VARCHAR(50), IN dToDate VARCHAR(50))
BEGIN
    SELECT l.*, t.vDocTypeName
    FROM View_StudyProductTransactionLines l
    LEFT JOIN DocTypeMst t ON t.vDocTypeCode = l.vDocTypeCode
    WHERE IFNULL(l.cStatusIndi, '') <> 'D'
      AND (Report_Day(dFromDate) IS NULL OR DATE(l.dReceiptDate) >= Report_Day(dFromDate))
      AND (Report_Day(dToDate) IS NULL OR DATE(l.dReceiptDate) <= Report_Day(dToDate))
    ORDER BY l.dReceiptDate, l.nTransactionNo, l.nTransactionDtlNo;
END //

DELIMITER ;
