-- STAND-IN for the production SQL Server database (see run.sh): study products, product batches,
-- the workspaces' study codes and sites, the general lookups and the generic table procedures.

-- Shared tables: the columns these jobs write and read.
ALTER TABLE StudyProductMst ADD COLUMN IF NOT EXISTS cProductKitIndication VARCHAR(200);
ALTER TABLE StudyProductMst ADD COLUMN IF NOT EXISTS nProductTypeID INT;
ALTER TABLE StudyProductMst ADD COLUMN IF NOT EXISTS vProductName VARCHAR(200);
ALTER TABLE StudyProductMst ADD COLUMN IF NOT EXISTS vProductForm VARCHAR(200);
ALTER TABLE StudyProductMst ADD COLUMN IF NOT EXISTS vProductBrandName VARCHAR(200);
ALTER TABLE StudyProductMst ADD COLUMN IF NOT EXISTS vProductKitId VARCHAR(200);
ALTER TABLE StudyProductMst ADD COLUMN IF NOT EXISTS vActiveIngredient VARCHAR(200);
ALTER TABLE StudyProductMst ADD COLUMN IF NOT EXISTS vProductStrength VARCHAR(200);
ALTER TABLE StudyProductMst ADD COLUMN IF NOT EXISTS vProductMinTemp VARCHAR(200);
ALTER TABLE StudyProductMst ADD COLUMN IF NOT EXISTS vProductMaxTemp VARCHAR(200);
ALTER TABLE StudyProductMst ADD COLUMN IF NOT EXISTS vProductMinHumidity VARCHAR(200);
ALTER TABLE StudyProductMst ADD COLUMN IF NOT EXISTS vProductMaxHumidity VARCHAR(200);
ALTER TABLE StudyProductMst ADD COLUMN IF NOT EXISTS dIECApprovalDate DATETIME;
ALTER TABLE StudyProductMst ADD COLUMN IF NOT EXISTS dTlDate DATETIME;
ALTER TABLE StudyProductMst ADD COLUMN IF NOT EXISTS iRetentionPeriod INT;
ALTER TABLE StudyProductMst ADD COLUMN IF NOT EXISTS vSubmission VARCHAR(200);
ALTER TABLE StudyProductMst ADD COLUMN IF NOT EXISTS vClientCode VARCHAR(200);
ALTER TABLE StudyProductMst ADD COLUMN IF NOT EXISTS vStorageCondition VARCHAR(200);
ALTER TABLE StudyProductMst ADD COLUMN IF NOT EXISTS cSaveContinueFlag VARCHAR(10);
ALTER TABLE StudyProductMst ADD COLUMN IF NOT EXISTS vRemark VARCHAR(200);
ALTER TABLE StudyProductMst ADD COLUMN IF NOT EXISTS iModifyBy INT;
ALTER TABLE StudyProductMst ADD COLUMN IF NOT EXISTS dModifyOn DATETIME;
ALTER TABLE StudyProductMst ADD COLUMN IF NOT EXISTS cStatusIndi VARCHAR(10);

ALTER TABLE StudyProductBatchMst ADD COLUMN IF NOT EXISTS nProductNo INT;
ALTER TABLE StudyProductBatchMst ADD COLUMN IF NOT EXISTS vWorkSpaceId VARCHAR(50);
ALTER TABLE StudyProductBatchMst ADD COLUMN IF NOT EXISTS cBatchLotType VARCHAR(10);
ALTER TABLE StudyProductBatchMst ADD COLUMN IF NOT EXISTS vBatchLotNo VARCHAR(200);
ALTER TABLE StudyProductBatchMst ADD COLUMN IF NOT EXISTS dMfgDate DATETIME;
ALTER TABLE StudyProductBatchMst ADD COLUMN IF NOT EXISTS dExpDate DATETIME;
ALTER TABLE StudyProductBatchMst ADD COLUMN IF NOT EXISTS cIsMfgDate VARCHAR(10);
ALTER TABLE StudyProductBatchMst ADD COLUMN IF NOT EXISTS cIsExpDate VARCHAR(10);
ALTER TABLE StudyProductBatchMst ADD COLUMN IF NOT EXISTS vDescription VARCHAR(200);
ALTER TABLE StudyProductBatchMst ADD COLUMN IF NOT EXISTS vLabelClaim VARCHAR(200);
ALTER TABLE StudyProductBatchMst ADD COLUMN IF NOT EXISTS vManufacturedBy VARCHAR(200);
ALTER TABLE StudyProductBatchMst ADD COLUMN IF NOT EXISTS vMenufacturedFor VARCHAR(200);
ALTER TABLE StudyProductBatchMst ADD COLUMN IF NOT EXISTS vMarketedBy VARCHAR(200);
ALTER TABLE StudyProductBatchMst ADD COLUMN IF NOT EXISTS vDistributedBy VARCHAR(200);
ALTER TABLE StudyProductBatchMst ADD COLUMN IF NOT EXISTS vMarketAuthorization VARCHAR(200);
ALTER TABLE StudyProductBatchMst ADD COLUMN IF NOT EXISTS vDescriptionOnPack VARCHAR(200);
ALTER TABLE StudyProductBatchMst ADD COLUMN IF NOT EXISTS vAdditionalRemark VARCHAR(200);
ALTER TABLE StudyProductBatchMst ADD COLUMN IF NOT EXISTS vRemarks VARCHAR(200);
ALTER TABLE StudyProductBatchMst ADD COLUMN IF NOT EXISTS iRetentionPeriod INT;
ALTER TABLE StudyProductBatchMst ADD COLUMN IF NOT EXISTS iRetentionQty INT;
ALTER TABLE StudyProductBatchMst ADD COLUMN IF NOT EXISTS iVerificationQty INT;
ALTER TABLE StudyProductBatchMst ADD COLUMN IF NOT EXISTS dRetentionDate VARCHAR(50);
ALTER TABLE StudyProductBatchMst ADD COLUMN IF NOT EXISTS cAssayVerified VARCHAR(10);
ALTER TABLE StudyProductBatchMst ADD COLUMN IF NOT EXISTS cRetQtyConfirmed VARCHAR(10);
ALTER TABLE StudyProductBatchMst ADD COLUMN IF NOT EXISTS cSodVapVerification VARCHAR(10);
ALTER TABLE StudyProductBatchMst ADD COLUMN IF NOT EXISTS cProductCheck VARCHAR(10);
ALTER TABLE StudyProductBatchMst ADD COLUMN IF NOT EXISTS cReTestDate VARCHAR(50);
ALTER TABLE StudyProductBatchMst ADD COLUMN IF NOT EXISTS cSaveContinueFlag VARCHAR(10);
ALTER TABLE StudyProductBatchMst ADD COLUMN IF NOT EXISTS iModifyBy INT;
ALTER TABLE StudyProductBatchMst ADD COLUMN IF NOT EXISTS dModifyOn DATETIME;
ALTER TABLE StudyProductBatchMst ADD COLUMN IF NOT EXISTS cStatusIndi VARCHAR(10);

-- A workspace is a study, or a site under its study (ParentWorkspaceId); vProjectNo is its code
-- and nStudyNo its row in the study master. No job of this library writes workspaces.
ALTER TABLE WorkSpaceMst ADD COLUMN IF NOT EXISTS vWorkSpaceDesc VARCHAR(200);
ALTER TABLE WorkSpaceMst ADD COLUMN IF NOT EXISTS ParentWorkspaceId VARCHAR(50);
ALTER TABLE WorkSpaceMst ADD COLUMN IF NOT EXISTS nStudyNo INT;
ALTER TABLE WorkSpaceMst ADD COLUMN IF NOT EXISTS cStatusIndi VARCHAR(10);

ALTER TABLE StudyProductTransactionHdr ADD COLUMN IF NOT EXISTS vWorkSpaceId VARCHAR(50);
ALTER TABLE StudyProductTransactionHdr ADD COLUMN IF NOT EXISTS cTransferIndi VARCHAR(10);
ALTER TABLE StudyProductBatchStockMst ADD COLUMN IF NOT EXISTS vWorkSpaceId VARCHAR(50);
ALTER TABLE StudyProductBatchStockMst ADD COLUMN IF NOT EXISTS nProductNo INT;
ALTER TABLE StudyProductBatchStockMst ADD COLUMN IF NOT EXISTS nStudyProductBatchNo INT;
ALTER TABLE StudyProductBatchStockMst ADD COLUMN IF NOT EXISTS cTransferIndi VARCHAR(10);
ALTER TABLE StudyProductBatchStockMst ADD COLUMN IF NOT EXISTS iSalableClStockQty INT;

-- This group's own tables. The audit tables get one row a write: the row as it stands after it.
CREATE TABLE StudyProductMstAudit (nAuditNo INT AUTO_INCREMENT PRIMARY KEY, nProductNo INT,
    vWorkSpaceId VARCHAR(50), cProductKitIndication VARCHAR(200), nProductTypeID INT, vProductName VARCHAR(200),
    vProductForm VARCHAR(200), vProductBrandName VARCHAR(200), vProductKitId VARCHAR(200),
    vActiveIngredient VARCHAR(200), vProductStrength VARCHAR(200), vProductMinTemp VARCHAR(200),
    vProductMaxTemp VARCHAR(200), vProductMinHumidity VARCHAR(200), vProductMaxHumidity VARCHAR(200),
    dIECApprovalDate DATETIME, dTlDate DATETIME, iRetentionPeriod INT, vSubmission VARCHAR(200),
    vClientCode VARCHAR(200), vStorageCondition VARCHAR(200), vRemark VARCHAR(200), iModifyBy INT,
    dModifyOn DATETIME, cStatusIndi VARCHAR(10), DataopMode VARCHAR(10));
CREATE TABLE StudyProductBatchMstAudit (nAuditNo INT AUTO_INCREMENT PRIMARY KEY, nStudyProductBatchNo INT,
    nProductNo INT, vWorkSpaceId VARCHAR(50), cBatchLotType VARCHAR(10), vBatchLotNo VARCHAR(200),
    dMfgDate DATETIME, dExpDate DATETIME, cIsMfgDate VARCHAR(10), cIsExpDate VARCHAR(10),
    vDescription VARCHAR(200), vLabelClaim VARCHAR(200), vManufacturedBy VARCHAR(200),
    vMenufacturedFor VARCHAR(200), vMarketedBy VARCHAR(200), vDistributedBy VARCHAR(200),
    vMarketAuthorization VARCHAR(200), vDescriptionOnPack VARCHAR(200), vAdditionalRemark VARCHAR(200),
    vRemarks VARCHAR(200), iRetentionPeriod INT, iRetentionQty INT, iVerificationQty INT,
    dRetentionDate VARCHAR(50), cAssayVerified VARCHAR(10), cRetQtyConfirmed VARCHAR(10),
    cSodVapVerification VARCHAR(10), cProductCheck VARCHAR(10), cReTestDate VARCHAR(50),
    cSaveContinueFlag VARCHAR(10), iModifyBy INT, dModifyOn DATETIME, cStatusIndi VARCHAR(10),
    DataopMode VARCHAR(10));
-- The protocol (project number) of each workspace, read whole by the project number lookups.
CREATE TABLE workspaceprotocoldetail (vWorkSpaceId VARCHAR(50) PRIMARY KEY, vProjectNo VARCHAR(200));
CREATE TABLE FormulationMst (nFormulationNo INT AUTO_INCREMENT PRIMARY KEY, vFormulationName VARCHAR(200),
    vRemark VARCHAR(200), cStatusIndi VARCHAR(10));

-- 1. Study products. DataopMode 1 inserts (the procedure picks the key), 2 updates the row
-- nProductNo; a blank status is stored as 'N' on insert and 'E' on edit. The IEC approval and TL
-- dates are stored as dates: d-M-yyyy text read day first (as SQL Server under a day-month date
-- format), ISO text as it is, a blank one as NULL. Each write appends the row to
-- StudyProductMstAudit. Returns the product's number.
DELIMITER //
CREATE OR REPLACE PROCEDURE Insert_StudyProductMst(IN nProductNo VARCHAR(50), IN vWorkSpaceId VARCHAR(50),
    IN cProductKitIndication VARCHAR(200), IN nProductTypeID VARCHAR(50), IN vProductName VARCHAR(200),
    IN vProductForm VARCHAR(200), IN vProductBrandName VARCHAR(200), IN vProductKitId VARCHAR(200),
    IN vActiveIngredient VARCHAR(200), IN vProductStrength VARCHAR(200), IN vProductMinTemp VARCHAR(200),
    IN vProductMaxTemp VARCHAR(200), IN vProductMinHumidity VARCHAR(200), IN vProductMaxHumidity VARCHAR(200),
    IN dIECApprovalDate VARCHAR(50), IN dTlDate VARCHAR(50), IN vSubmission VARCHAR(200),
    IN vClientCode VARCHAR(200), IN vStorageCondition VARCHAR(200), IN vRemark VARCHAR(200),
    IN iModifyBy VARCHAR(50), IN dModifyOn VARCHAR(50), IN cStatusIndi VARCHAR(10), IN DataopMode VARCHAR(10))
BEGIN
    DECLARE nId INT DEFAULT nProductNo;
    DECLARE dIEC DATETIME DEFAULT COALESCE(STR_TO_DATE(NULLIF(dIECApprovalDate, ''), '%d-%m-%Y'),
        CAST(NULLIF(dIECApprovalDate, '') AS DATETIME));
    DECLARE dTl DATETIME DEFAULT COALESCE(STR_TO_DATE(NULLIF(dTlDate, ''), '%d-%m-%Y'),
        CAST(NULLIF(dTlDate, '') AS DATETIME));
    IF DataopMode = '1' THEN
        INSERT INTO StudyProductMst (vWorkSpaceId, cProductKitIndication, nProductTypeID, vProductName,
            vProductForm, vProductBrandName, vProductKitId, vActiveIngredient, vProductStrength, vProductMinTemp,
            vProductMaxTemp, vProductMinHumidity, vProductMaxHumidity, dIECApprovalDate, dTlDate, vSubmission,
            vClientCode, vStorageCondition, vRemark, iModifyBy, dModifyOn, cStatusIndi)
        VALUES (vWorkSpaceId, cProductKitIndication, nProductTypeID, vProductName, vProductForm,
            vProductBrandName, vProductKitId, vActiveIngredient, vProductStrength, vProductMinTemp, vProductMaxTemp,
            vProductMinHumidity, vProductMaxHumidity, dIEC, dTl, vSubmission, vClientCode,
            vStorageCondition, vRemark, iModifyBy, NOW(), IFNULL(NULLIF(TRIM(cStatusIndi), ''), 'N'));
        SET nId = LAST_INSERT_ID();
    ELSEIF DataopMode = '2' THEN
        UPDATE StudyProductMst p SET p.vWorkSpaceId = vWorkSpaceId, p.cProductKitIndication = cProductKitIndication,
            p.nProductTypeID = nProductTypeID, p.vProductName = vProductName, p.vProductForm = vProductForm,
            p.vProductBrandName = vProductBrandName, p.vProductKitId = vProductKitId,
            p.vActiveIngredient = vActiveIngredient, p.vProductStrength = vProductStrength,
            p.vProductMinTemp = vProductMinTemp, p.vProductMaxTemp = vProductMaxTemp,
            p.vProductMinHumidity = vProductMinHumidity, p.vProductMaxHumidity = vProductMaxHumidity,
            p.dIECApprovalDate = dIEC, p.dTlDate = dTl, p.vSubmission = vSubmission,
            p.vClientCode = vClientCode, p.vStorageCondition = vStorageCondition, p.vRemark = vRemark,
            p.iModifyBy = iModifyBy, p.dModifyOn = NOW(), p.cStatusIndi = IFNULL(NULLIF(TRIM(cStatusIndi), ''), 'E')
        WHERE p.nProductNo = nId;
    END IF;
    INSERT INTO StudyProductMstAudit (nProductNo, vWorkSpaceId, cProductKitIndication, nProductTypeID, vProductName,
        vProductForm, vProductBrandName, vProductKitId, vActiveIngredient, vProductStrength, vProductMinTemp,
        vProductMaxTemp, vProductMinHumidity, vProductMaxHumidity, dIECApprovalDate, dTlDate, iRetentionPeriod,
        vSubmission, vClientCode, vStorageCondition, vRemark, iModifyBy, dModifyOn, cStatusIndi, DataopMode)
    SELECT p.nProductNo, p.vWorkSpaceId, p.cProductKitIndication, p.nProductTypeID, p.vProductName, p.vProductForm,
        p.vProductBrandName, p.vProductKitId, p.vActiveIngredient, p.vProductStrength, p.vProductMinTemp,
        p.vProductMaxTemp, p.vProductMinHumidity, p.vProductMaxHumidity, p.dIECApprovalDate, p.dTlDate,
        p.iRetentionPeriod, p.vSubmission, p.vClientCode, p.vStorageCondition, p.vRemark, p.iModifyBy,
        p.dModifyOn, p.cStatusIndi, DataopMode
    FROM StudyProductMst p WHERE p.nProductNo = nId;
    SELECT nId AS nProductNo;
END //

-- One product, for its edit form; nStudyNo is its workspace's study.
CREATE OR REPLACE PROCEDURE Proc_GetStudyProducWisetData(IN nProductNo VARCHAR(50))
BEGIN
    SELECT p.nProductNo, w.nStudyNo, p.cProductKitIndication, p.nProductTypeID, p.vProductName, p.vProductForm,
        p.vProductBrandName, p.vProductKitId, p.vActiveIngredient, p.vProductStrength, p.vProductMinTemp,
        p.vProductMaxTemp, p.vProductMinHumidity, p.vProductMaxHumidity, p.dIECApprovalDate, p.dTlDate,
        p.vSubmission, p.vRemark, p.iModifyBy, p.dModifyOn, p.cStatusIndi, p.vWorkSpaceId, p.cSaveContinueFlag,
        p.vClientCode, p.vStorageCondition
    FROM StudyProductMst p LEFT JOIN WorkSpaceMst w ON w.vWorkSpaceId = p.vWorkSpaceId
    WHERE p.nProductNo = nProductNo;
END //

-- The stored changes of one product, oldest first, with the type's and the modifier's names.
CREATE OR REPLACE PROCEDURE Proc_GetStudyProductAudittrailData(IN nProductNo VARCHAR(50))
BEGIN
    SELECT a.nProductNo, w.nStudyNo AS nProjectNo, a.cProductKitIndication, t.vProductType, a.vProductName,
        a.vProductForm, a.vProductBrandName, a.vProductKitId, a.vActiveIngredient, a.vProductStrength,
        a.vProductMinTemp, a.vProductMaxTemp, a.vProductMinHumidity, a.vProductMaxHumidity, a.dIECApprovalDate,
        a.iRetentionPeriod, a.dTlDate, a.vSubmission, a.vRemark,
        TRIM(CONCAT(IFNULL(u.vFirstName, ''), ' ', IFNULL(u.vLastName, ''))) AS vModifyBy, a.dModifyOn,
        a.cStatusIndi
    FROM StudyProductMstAudit a
    LEFT JOIN WorkSpaceMst w ON w.vWorkSpaceId = a.vWorkSpaceId
    LEFT JOIN ProductTypeMst t ON t.nProductTypeId = a.nProductTypeID
    LEFT JOIN USERMST u ON u.iUserId = a.iModifyBy
    WHERE a.nProductNo = nProductNo
    ORDER BY a.nAuditNo;
END //

-- The audit rows of one product for the page that shows them in colour (the product page is the
-- only caller: its rows are the product's).
CREATE OR REPLACE PROCEDURE Proc_AuditData(IN nProductNo VARCHAR(50), IN vPageName VARCHAR(200))
BEGIN
    SELECT a.* FROM StudyProductMstAudit a WHERE a.nProductNo = nProductNo ORDER BY a.nAuditNo;
END //

-- The receipt headers of a workspace with the given transfer indicator (all when blank).
CREATE OR REPLACE PROCEDURE Proc_GetReceiptCheckForStudyProduct(IN vWorkSpaceId VARCHAR(50), IN charIndi VARCHAR(10))
BEGIN
    SELECT h.* FROM StudyProductTransactionHdr h
    WHERE h.vWorkSpaceId = vWorkSpaceId AND (charIndi = '' OR h.cTransferIndi = charIndi)
    ORDER BY h.nTransactionNo;
END //

-- The workspace's products of one type (all types when blank), for transfer.
CREATE OR REPLACE PROCEDURE Proc_GetStudyProductTranferData(IN vWorkSpaceId VARCHAR(50), IN nProductTypeID VARCHAR(50))
BEGIN
    SELECT p.* FROM StudyProductMst p
    WHERE p.vWorkSpaceId = vWorkSpaceId AND IFNULL(p.cStatusIndi, '') <> 'D'
        AND (IFNULL(nProductTypeID, '') IN ('', '0') OR p.nProductTypeID = nProductTypeID)
    ORDER BY p.nProductNo;
END //
DELIMITER ;

CREATE OR REPLACE VIEW View_SponserMst AS
SELECT s.nSponserNo, s.vSponserCode, s.vSponserName, s.cStatusIndi FROM SponserMst s;

-- 2. Product batches. DataopMode 1 inserts (the procedure picks the key), 2 updates the row
-- nStudyProductBatchNo; a blank status is stored as 'N' on insert and 'E' on edit; the modify
-- time is the server's. Each write appends the row to StudyProductBatchMstAudit.
DELIMITER //
CREATE OR REPLACE PROCEDURE Insert_StudyProductBatchMst(IN nProductNo VARCHAR(50), IN vWorkSpaceId VARCHAR(50),
    IN cBatchLotType VARCHAR(10), IN vBatchLotNo VARCHAR(200), IN dMfgDate DATETIME, IN dExpDate DATETIME,
    IN vDescription VARCHAR(200), IN vLabelClaim VARCHAR(200), IN vManufacturedBy VARCHAR(200),
    IN vMarketedBy VARCHAR(200), IN vDistributedBy VARCHAR(200), IN vMarketAuthorization VARCHAR(200),
    IN vDescriptionOnPack VARCHAR(200), IN vAdditionalRemark VARCHAR(200), IN iModifyBy VARCHAR(50),
    IN dModifyOn VARCHAR(50), IN cStatusIndi VARCHAR(10), IN vRemarks VARCHAR(200), IN iRetentionPeriod INT,
    IN iRetentionQty INT, IN iVerificationQty INT, IN dRetentionDate VARCHAR(50), IN cAssayVerified VARCHAR(10),
    IN cRetQtyConfirmed VARCHAR(10), IN cSodVapVerification VARCHAR(10), IN cProductCheck VARCHAR(10),
    IN cReTestDate VARCHAR(50), IN nStudyProductBatchNo VARCHAR(50), IN DataopMode VARCHAR(10),
    IN cSaveContinueFlag VARCHAR(10), IN vMenufacturedFor VARCHAR(200), IN cIsMfgDate VARCHAR(10),
    IN cIsExpDate VARCHAR(10))
BEGIN
    DECLARE nId INT DEFAULT nStudyProductBatchNo;
    IF DataopMode = '1' THEN
        INSERT INTO StudyProductBatchMst (nProductNo, vWorkSpaceId, cBatchLotType, vBatchLotNo, dMfgDate, dExpDate,
            cIsMfgDate, cIsExpDate, vDescription, vLabelClaim, vManufacturedBy, vMenufacturedFor, vMarketedBy,
            vDistributedBy, vMarketAuthorization, vDescriptionOnPack, vAdditionalRemark, vRemarks,
            iRetentionPeriod, iRetentionQty, iVerificationQty, dRetentionDate, cAssayVerified, cRetQtyConfirmed,
            cSodVapVerification, cProductCheck, cReTestDate, cSaveContinueFlag, iModifyBy, dModifyOn, cStatusIndi)
        VALUES (nProductNo, vWorkSpaceId, cBatchLotType, vBatchLotNo, dMfgDate, dExpDate, cIsMfgDate, cIsExpDate,
            vDescription, vLabelClaim, vManufacturedBy, vMenufacturedFor, vMarketedBy, vDistributedBy,
            vMarketAuthorization, vDescriptionOnPack, vAdditionalRemark, vRemarks, iRetentionPeriod,
            iRetentionQty, iVerificationQty, dRetentionDate, cAssayVerified, cRetQtyConfirmed,
            cSodVapVerification, cProductCheck, cReTestDate, cSaveContinueFlag, iModifyBy, NOW(),
            IFNULL(NULLIF(TRIM(cStatusIndi), ''), 'N'));
        SET nId = LAST_INSERT_ID();
    ELSEIF DataopMode = '2' THEN
        UPDATE StudyProductBatchMst b SET b.nProductNo = nProductNo, b.vWorkSpaceId = vWorkSpaceId,
            b.cBatchLotType = cBatchLotType, b.vBatchLotNo = vBatchLotNo, b.dMfgDate = dMfgDate,
            b.dExpDate = dExpDate, b.cIsMfgDate = cIsMfgDate, b.cIsExpDate = cIsExpDate,
            b.vDescription = vDescription, b.vLabelClaim = vLabelClaim, b.vManufacturedBy = vManufacturedBy,
            b.vMenufacturedFor = vMenufacturedFor, b.vMarketedBy = vMarketedBy, b.vDistributedBy = vDistributedBy,
            b.vMarketAuthorization = vMarketAuthorization, b.vDescriptionOnPack = vDescriptionOnPack,
            b.vAdditionalRemark = vAdditionalRemark, b.vRemarks = vRemarks, b.iRetentionPeriod = iRetentionPeriod,
            b.iRetentionQty = iRetentionQty, b.iVerificationQty = iVerificationQty,
            b.dRetentionDate = dRetentionDate, b.cAssayVerified = cAssayVerified,
            b.cRetQtyConfirmed = cRetQtyConfirmed, b.cSodVapVerification = cSodVapVerification,
            b.cProductCheck = cProductCheck, b.cReTestDate = cReTestDate, b.cSaveContinueFlag = cSaveContinueFlag,
            b.iModifyBy = iModifyBy, b.dModifyOn = NOW(), b.cStatusIndi = IFNULL(NULLIF(TRIM(cStatusIndi), ''), 'E')
        WHERE b.nStudyProductBatchNo = nId;
    END IF;
    INSERT INTO StudyProductBatchMstAudit (nStudyProductBatchNo, nProductNo, vWorkSpaceId, cBatchLotType, vBatchLotNo,
        dMfgDate, dExpDate, cIsMfgDate, cIsExpDate, vDescription, vLabelClaim, vManufacturedBy, vMenufacturedFor,
        vMarketedBy, vDistributedBy, vMarketAuthorization, vDescriptionOnPack, vAdditionalRemark, vRemarks,
        iRetentionPeriod, iRetentionQty, iVerificationQty, dRetentionDate, cAssayVerified, cRetQtyConfirmed,
        cSodVapVerification, cProductCheck, cReTestDate, cSaveContinueFlag, iModifyBy, dModifyOn, cStatusIndi,
        DataopMode)
    SELECT b.nStudyProductBatchNo, b.nProductNo, b.vWorkSpaceId, b.cBatchLotType, b.vBatchLotNo, b.dMfgDate,
        b.dExpDate, b.cIsMfgDate, b.cIsExpDate, b.vDescription, b.vLabelClaim, b.vManufacturedBy,
        b.vMenufacturedFor, b.vMarketedBy, b.vDistributedBy, b.vMarketAuthorization, b.vDescriptionOnPack,
        b.vAdditionalRemark, b.vRemarks, b.iRetentionPeriod, b.iRetentionQty, b.iVerificationQty,
        b.dRetentionDate, b.cAssayVerified, b.cRetQtyConfirmed, b.cSodVapVerification, b.cProductCheck,
        b.cReTestDate, b.cSaveContinueFlag, b.iModifyBy, b.dModifyOn, b.cStatusIndi, DataopMode
    FROM StudyProductBatchMst b WHERE b.nStudyProductBatchNo = nId;
    SELECT nId AS nStudyProductBatchNo;
END //

-- The workspace's batches with their products' names and types.
CREATE OR REPLACE PROCEDURE Proc_ProductBatchDashboard(IN iUserId VARCHAR(50), IN vWorkSpaceId VARCHAR(50))
BEGIN
    SELECT b.*, p.vProductName, p.nProductTypeID FROM StudyProductBatchMst b
    LEFT JOIN StudyProductMst p ON p.nProductNo = b.nProductNo
    WHERE b.vWorkSpaceId = vWorkSpaceId AND IFNULL(b.cStatusIndi, '') <> 'D'
    ORDER BY b.nStudyProductBatchNo;
END //

CREATE OR REPLACE PROCEDURE Proc_ProductBatchSelectionData(IN iUserId VARCHAR(50), IN nStudyProductBatchNo VARCHAR(50))
BEGIN
    SELECT b.*, p.vProductName, p.nProductTypeID FROM StudyProductBatchMst b
    LEFT JOIN StudyProductMst p ON p.nProductNo = b.nProductNo
    WHERE b.nStudyProductBatchNo = nStudyProductBatchNo;
END //

CREATE OR REPLACE PROCEDURE Proc_ProductBatchAuditTrial(IN nStudyProductBatchNo VARCHAR(50))
BEGIN
    SELECT a.*, p.vProductName,
        TRIM(CONCAT(IFNULL(u.vFirstName, ''), ' ', IFNULL(u.vLastName, ''))) AS vModifyBy
    FROM StudyProductBatchMstAudit a
    LEFT JOIN StudyProductMst p ON p.nProductNo = a.nProductNo
    LEFT JOIN USERMST u ON u.iUserId = a.iModifyBy
    WHERE a.nStudyProductBatchNo = nStudyProductBatchNo
    ORDER BY a.nAuditNo;
END //

-- The workspace's batches whose products are of one type (all types when blank), for transfer.
CREATE OR REPLACE PROCEDURE Proc_GetStudyProductBatchTranferData(IN vWorkSpaceId VARCHAR(50), IN nProductTypeID VARCHAR(50))
BEGIN
    SELECT b.*, p.vProductName, p.nProductTypeID FROM StudyProductBatchMst b
    JOIN StudyProductMst p ON p.nProductNo = b.nProductNo
    WHERE b.vWorkSpaceId = vWorkSpaceId AND IFNULL(b.cStatusIndi, '') <> 'D'
        AND (IFNULL(nProductTypeID, '') IN ('', '0') OR p.nProductTypeID = nProductTypeID)
    ORDER BY b.nStudyProductBatchNo;
END //
DELIMITER ;

-- The active workspaces by their code (vStudyCode); _ForStudy only the studies, not their sites.
CREATE OR REPLACE VIEW View_GetProjectNumber AS
SELECT w.vWorkSpaceId, w.vProjectNo AS vStudyCode, w.vProjectNo, w.vWorkSpaceDesc, w.ParentWorkspaceId, w.nStudyNo
FROM WorkSpaceMst w WHERE IFNULL(w.cStatusIndi, '') <> 'D';

CREATE OR REPLACE VIEW View_GetProjectNumber_ForStudy AS
SELECT w.vWorkSpaceId, w.vProjectNo AS vStudyCode, w.vProjectNo, w.vWorkSpaceDesc, w.nStudyNo
FROM WorkSpaceMst w WHERE IFNULL(w.cStatusIndi, '') <> 'D' AND IFNULL(w.ParentWorkspaceId, '') = '';

-- Each active workspace under its study's code: the study itself and each of its sites.
CREATE OR REPLACE VIEW View_GetStudyAndSiteNo AS
SELECT IFNULL(s.vProjectNo, w.vProjectNo) AS vStudyCode, IFNULL(s.vWorkSpaceId, w.vWorkSpaceId) AS vStudyWorkSpaceId,
    w.vWorkSpaceId, w.vProjectNo AS vSiteNo, w.vWorkSpaceDesc
FROM WorkSpaceMst w LEFT JOIN WorkSpaceMst s ON s.vWorkSpaceId = w.ParentWorkspaceId
WHERE IFNULL(w.cStatusIndi, '') <> 'D';

DELIMITER //
CREATE OR REPLACE PROCEDURE Proc_GetProtocolAndSite(IN vStudyCode VARCHAR(200))
BEGIN
    SELECT v.* FROM View_GetStudyAndSiteNo v WHERE v.vStudyCode = vStudyCode ORDER BY v.vSiteNo;
END //

-- 3. General lookups.
-- The study that a workspace belongs to (itself when it is a study).
CREATE OR REPLACE PROCEDURE GetParentStudyCode(IN vWorkSpaceId VARCHAR(50))
BEGIN
    SELECT s.vWorkSpaceId AS ParentWorkspaceId, s.vProjectNo AS vStudyCode, s.nStudyNo
    FROM WorkSpaceMst w JOIN WorkSpaceMst s ON s.vWorkSpaceId = IFNULL(NULLIF(w.ParentWorkspaceId, ''), w.vWorkSpaceId)
    WHERE w.vWorkSpaceId = vWorkSpaceId;
END //

-- The audit rows of a record: the rows of vTableName whose vIdName is vIdValue, oldest first; when
-- a master is named, the master's vMasterFieldName for the row's vFieldName (the master's column
-- of that name) comes along under vMasterFieldName. iUserId selects nothing.
CREATE OR REPLACE PROCEDURE Proc_GetAuditTrail(IN vTableName VARCHAR(200), IN vIdName VARCHAR(200),
    IN vIdValue VARCHAR(200), IN vFieldName VARCHAR(200), IN iUserId VARCHAR(50),
    IN vMasterFieldName VARCHAR(200), IN vMasterTableName VARCHAR(200))
BEGIN
    SET @sql = 'SELECT t.*' ||
        CASE WHEN vMasterTableName = '' THEN '' ELSE ', (SELECT m.' || vMasterFieldName || ' FROM ' ||
            vMasterTableName || ' m WHERE m.' || vFieldName || ' = t.' || vFieldName || ' LIMIT 1) AS ' ||
            vMasterFieldName END ||
        ' FROM ' || vTableName || ' t WHERE t.' || vIdName || ' = ?';
    SET @id = vIdValue;
    PREPARE stmt FROM @sql;
    EXECUTE stmt USING @id;
    DEALLOCATE PREPARE stmt;
END //

-- The same for a user master field: the rows of vTableName whose vAuditFieldName is
-- vAuditFieldValue, with the master's vMasterFieldName for the row's vFieldName matched on the
-- master's vJoinvMasterFieldName; with cCommaSeprate 'Y' the field holds a comma list, and the
-- masters' names come back as a comma list.
CREATE OR REPLACE PROCEDURE Proc_GetAuditTrail_UserMaster(IN vTableName VARCHAR(200), IN vFieldName VARCHAR(200),
    IN vAuditFieldName VARCHAR(200), IN vAuditFieldValue VARCHAR(200), IN vJoinvMasterFieldName VARCHAR(200),
    IN cCommaSeprate VARCHAR(10), IN vMasterFieldName VARCHAR(200), IN vMasterTableName VARCHAR(200))
BEGIN
    SET @sql = 'SELECT t.*' ||
        CASE WHEN vMasterTableName = '' THEN '' ELSE ', (SELECT GROUP_CONCAT(m.' || vMasterFieldName ||
            ' ORDER BY m.' || vMasterFieldName || ') FROM ' || vMasterTableName || ' m WHERE ' ||
            CASE WHEN cCommaSeprate = 'Y' THEN 'FIND_IN_SET(m.' || vJoinvMasterFieldName || ', t.' || vFieldName || ')'
                ELSE 'm.' || vJoinvMasterFieldName || ' = t.' || vFieldName END ||
            ') AS ' || vMasterFieldName END ||
        ' FROM ' || vTableName || ' t WHERE t.' || vAuditFieldName || ' = ?';
    SET @id = vAuditFieldValue;
    PREPARE stmt FROM @sql;
    EXECUTE stmt USING @id;
    DEALLOCATE PREPARE stmt;
END //

-- The workspace's active products of one type ("0" or blank: all); with a transfer indicator,
-- only those with stock of that indicator in the workspace.
CREATE OR REPLACE PROCEDURE Proc_GetProductNameTypeWise(IN vWorkSpaceId VARCHAR(50), IN nProductTypeID VARCHAR(50),
    IN cTransferIndi VARCHAR(10))
BEGIN
    SELECT p.nProductNo, p.vProductName, p.nProductTypeID, p.vWorkSpaceId FROM StudyProductMst p
    WHERE p.vWorkSpaceId = vWorkSpaceId AND IFNULL(p.cStatusIndi, '') <> 'D'
        AND (IFNULL(nProductTypeID, '') IN ('', '0') OR p.nProductTypeID = nProductTypeID)
        AND (IFNULL(cTransferIndi, '') = '' OR EXISTS (SELECT 1 FROM StudyProductBatchStockMst s
            WHERE s.vWorkSpaceId = p.vWorkSpaceId AND s.nProductNo = p.nProductNo AND s.cTransferIndi = cTransferIndi))
    ORDER BY p.nProductNo;
END //

-- The workspace's active batches of the products in the list (",1,2,").
CREATE OR REPLACE PROCEDURE Proc_GetBatchLotNo(IN vWorkSpaceId VARCHAR(50), IN nProductNo VARCHAR(4000))
BEGIN
    SELECT b.nStudyProductBatchNo, b.vBatchLotNo, b.nProductNo, b.dExpDate, b.dMfgDate FROM StudyProductBatchMst b
    WHERE b.vWorkSpaceId = vWorkSpaceId AND IFNULL(b.cStatusIndi, '') <> 'D'
        AND INSTR(nProductNo, ',' || b.nProductNo || ',') > 0
    ORDER BY b.nStudyProductBatchNo;
END //

-- The product types of the workspace's active products; _New only those of products with a batch.
CREATE OR REPLACE PROCEDURE Proc_GetProductType(IN vWorkSpaceId VARCHAR(50))
BEGIN
    SELECT DISTINCT p.nProductTypeID, t.vProductType FROM StudyProductMst p
    LEFT JOIN ProductTypeMst t ON t.nProductTypeId = p.nProductTypeID
    WHERE p.vWorkSpaceId = vWorkSpaceId AND IFNULL(p.cStatusIndi, '') <> 'D'
    ORDER BY p.nProductTypeID;
END //

CREATE OR REPLACE PROCEDURE Proc_GetProductType_New(IN vWorkSpaceId VARCHAR(50))
BEGIN
    SELECT DISTINCT p.nProductTypeID, t.vProductType FROM StudyProductMst p
    LEFT JOIN ProductTypeMst t ON t.nProductTypeId = p.nProductTypeID
    WHERE p.vWorkSpaceId = vWorkSpaceId AND IFNULL(p.cStatusIndi, '') <> 'D'
        AND EXISTS (SELECT 1 FROM StudyProductBatchMst b
            WHERE b.nProductNo = p.nProductNo AND IFNULL(b.cStatusIndi, '') <> 'D')
    ORDER BY p.nProductTypeID;
END //

-- Whether the batch's salable stock in the workspace (its stock rows of cancelled lines, 'D',
-- left out) covers the retention and verification quantities: one row, cQtyAvailable 'Y' or 'N'.
CREATE OR REPLACE PROCEDURE Proc_GetQuantityCheckForRetentionVerification(IN nProductNo VARCHAR(50),
    IN nStudyProductBatchNo VARCHAR(50), IN iRetentionQty INT, IN iVerificationQty INT, IN vWorkSpaceId VARCHAR(50))
BEGIN
    SELECT q.iStockQty, iRetentionQty + iVerificationQty AS iRequiredQty,
        CASE WHEN iRetentionQty + iVerificationQty <= q.iStockQty THEN 'Y' ELSE 'N' END AS cQtyAvailable
    FROM (SELECT IFNULL(SUM(s.iSalableClStockQty), 0) AS iStockQty FROM StudyProductBatchStockMst s
        WHERE s.vWorkSpaceId = vWorkSpaceId AND s.nProductNo = nProductNo
            AND s.nStudyProductBatchNo = nStudyProductBatchNo AND IFNULL(s.cStatusIndi, '') <> 'D') q;
END //

-- Whether the user who acts is the one who made the transaction: cSameUser 'Y' or 'N'.
CREATE OR REPLACE PROCEDURE Proc_CheckSameUserTransaction(IN iUserId VARCHAR(50), IN iUserIdTransaction VARCHAR(50))
BEGIN
    SELECT CASE WHEN iUserId = iUserIdTransaction THEN 'Y' ELSE 'N' END AS cSameUser;
END //

-- 4. Generic table calls: SET text and WHERE text (all rows when blank) as the caller gives them;
-- returns the number of rows changed as Column1.
CREATE OR REPLACE PROCEDURE Update_ParticularColumns(IN vTableName VARCHAR(200),
    IN vUpdateColumnNameWithValue VARCHAR(4000), IN vWhereCondition VARCHAR(4000))
BEGIN
    SET @sql = 'UPDATE ' || vTableName || ' SET ' || vUpdateColumnNameWithValue ||
        CASE WHEN vWhereCondition = '' THEN '' ELSE ' WHERE ' || vWhereCondition END;
    PREPARE stmt FROM @sql;
    EXECUTE stmt;
    SELECT ROW_COUNT() AS Column1;
    DEALLOCATE PREPARE stmt;
END //

-- The named table's columns, without rows.
CREATE OR REPLACE PROCEDURE Proc_GetTableStructure(IN vTableName VARCHAR(200))
BEGIN
    SET @sql = 'SELECT * FROM ' || vTableName || ' WHERE 1 = 0';
    PREPARE stmt FROM @sql;
    EXECUTE stmt;
    DEALLOCATE PREPARE stmt;
END //
DELIMITER ;

-- The active users, by name, each with its profile.
CREATE OR REPLACE VIEW View_ProjectManager AS
SELECT u.iUserId, TRIM(CONCAT(IFNULL(u.vFirstName, ''), ' ', IFNULL(u.vLastName, ''))) AS ProjectManager,
    CONCAT(TRIM(CONCAT(IFNULL(u.vFirstName, ''), ' ', IFNULL(u.vLastName, ''))), ' (',
        IFNULL(t.vUserTypeName, IFNULL(u.vUserTypeCode, '')), ')') AS ProjectManagerWithProfile
FROM USERMST u LEFT JOIN UserTypeMst t ON t.vUserTypeCode = u.vUserTypeCode
WHERE IFNULL(u.cStatusIndi, '') <> 'D';
