-- STAND-IN for the production SQL Server database (see run.sh): the transaction header write that
-- kit and label creation need (a copy, for the kits group, of the receipts group's procedure; the
-- receipts group's version replaces it at merge).

ALTER TABLE StudyProductTransactionHdr ADD COLUMN IF NOT EXISTS vWorkSpaceId VARCHAR(50);
ALTER TABLE StudyProductTransactionHdr ADD COLUMN IF NOT EXISTS vDocTypeCode VARCHAR(200);
ALTER TABLE StudyProductTransactionHdr ADD COLUMN IF NOT EXISTS vRemark VARCHAR(200);
ALTER TABLE StudyProductTransactionHdr ADD COLUMN IF NOT EXISTS iModifyBy INT;
ALTER TABLE StudyProductTransactionHdr ADD COLUMN IF NOT EXISTS dModifyOn DATETIME;
ALTER TABLE StudyProductTransactionHdr ADD COLUMN IF NOT EXISTS cStatusIndi VARCHAR(200);
ALTER TABLE StudyProductTransactionHdr ADD COLUMN IF NOT EXISTS cSaveContinueFlag VARCHAR(200);
ALTER TABLE StudyProductTransactionHdr ADD COLUMN IF NOT EXISTS cTransferIndi VARCHAR(200);
ALTER TABLE StudyProductTransactionHdr ADD COLUMN IF NOT EXISTS nProductTypeID INT;

-- Called by PmsProductReceiptRepository.InsertDataPmsStudyProductHeader and
-- PmsRecordSaveRepository.Save_StudyProductKitCreationDtl / Save_StudyProductLabelCreationDtl:
-- only the parameters that all three pass. Stores a new header and returns its nTransactionNo.
DELIMITER //
CREATE OR REPLACE PROCEDURE Insert_StudyProductTransactionHdr(
    IN vWorkSpaceId VARCHAR(50), IN vDocTypeCode VARCHAR(200), IN vRemark VARCHAR(200),
    IN iModifyBy VARCHAR(50), IN cStatusIndi VARCHAR(200), IN DataopMode INT,
    IN cSaveContinueFlag VARCHAR(200), IN cTransferIndi VARCHAR(200), IN nProductTypeID VARCHAR(50))
BEGIN
    INSERT INTO StudyProductTransactionHdr (vWorkSpaceId, vDocTypeCode, vRemark, iModifyBy, dModifyOn,
        cStatusIndi, cSaveContinueFlag, cTransferIndi, nProductTypeID)
    VALUES (vWorkSpaceId, vDocTypeCode, vRemark, CAST(iModifyBy AS SIGNED), NOW(), IFNULL(cStatusIndi, ''),
        cSaveContinueFlag, cTransferIndi, CAST(nProductTypeID AS SIGNED));
    SELECT LAST_INSERT_ID() AS nTransactionNo;
END //
DELIMITER ;
