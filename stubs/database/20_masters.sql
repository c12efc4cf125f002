-- STAND-IN for the production SQL Server database (see run.sh): the master-data jobs' tables,
-- views and procedures: clients, sponsors, studies and sites, product types, units and status of
-- stock, storage types, areas and locations, user rights on storage locations, transporters,
-- reasons, periods and documents. Each save keeps a copy of the changed row in an audit table
-- that the audit-trail reads list.

CREATE OR REPLACE VIEW View_GetOperationCode AS
SELECT o.vOperationCode, o.vOperationName FROM OperationMst o WHERE IFNULL(o.cStatusIndi, '') <> 'D';

-- 1. Clients and sponsors: DataopMode 1 inserts, 2 updates the row of the code, 3 marks it 'D';
-- the message comes back as Column1.
CREATE TABLE ClientMst (nClientNo INT AUTO_INCREMENT PRIMARY KEY, vClientCode VARCHAR(200),
    vClientName VARCHAR(200), vRemark VARCHAR(200), iModifyBy INT, dModifyOn DATETIME, cStatusIndi VARCHAR(10));
CREATE TABLE SponserMst (nSponserNo INT AUTO_INCREMENT PRIMARY KEY, vSponserCode VARCHAR(200),
    vSponserName VARCHAR(200), vRemark VARCHAR(200), iModifyBy INT, dModifyOn DATETIME, cStatusIndi VARCHAR(10));

DELIMITER //
CREATE OR REPLACE PROCEDURE Insert_clientmst(IN vClientCode VARCHAR(200), IN vClientName VARCHAR(200),
    IN vRemark VARCHAR(200), IN iModifyBy VARCHAR(50), IN DataopMode VARCHAR(10), IN cStatusIndi VARCHAR(10))
BEGIN
    IF DataopMode = '1' THEN
        INSERT INTO ClientMst (vClientCode, vClientName, vRemark, iModifyBy, dModifyOn, cStatusIndi)
        VALUES (vClientCode, vClientName, vRemark, iModifyBy, NOW(), cStatusIndi);
        SELECT 'Client details saved successfully.' AS Column1;
    ELSEIF DataopMode = '2' THEN
        UPDATE ClientMst c SET c.vClientName = vClientName, c.vRemark = vRemark, c.iModifyBy = iModifyBy,
            c.dModifyOn = NOW(), c.cStatusIndi = cStatusIndi
        WHERE c.vClientCode = vClientCode;
        SELECT 'Client details updated successfully.' AS Column1;
    ELSE
        UPDATE ClientMst c SET c.cStatusIndi = 'D', c.iModifyBy = iModifyBy, c.dModifyOn = NOW()
        WHERE c.vClientCode = vClientCode;
        SELECT 'Client details inactive successfully.' AS Column1;
    END IF;
END //

CREATE OR REPLACE PROCEDURE Insert_Sponsermst(IN vSponserCode VARCHAR(200), IN vSponserName VARCHAR(200),
    IN vRemark VARCHAR(200), IN iModifyBy VARCHAR(50), IN DataopMode VARCHAR(10), IN cStatusIndi VARCHAR(10))
BEGIN
    IF DataopMode = '1' THEN
        INSERT INTO SponserMst (vSponserCode, vSponserName, vRemark, iModifyBy, dModifyOn, cStatusIndi)
        VALUES (vSponserCode, vSponserName, vRemark, iModifyBy, NOW(), cStatusIndi);
        SELECT 'Sponsor details saved successfully.' AS Column1;
    ELSEIF DataopMode = '2' THEN
        UPDATE SponserMst s SET s.vSponserName = vSponserName, s.vRemark = vRemark, s.iModifyBy = iModifyBy,
            s.dModifyOn = NOW(), s.cStatusIndi = cStatusIndi
        WHERE s.vSponserCode = vSponserCode;
        SELECT 'Sponsor details updated successfully.' AS Column1;
    ELSE
        UPDATE SponserMst s SET s.cStatusIndi = 'D', s.iModifyBy = iModifyBy, s.dModifyOn = NOW()
        WHERE s.vSponserCode = vSponserCode;
        SELECT 'Sponsor details inactive successfully.' AS Column1;
    END IF;
END //
DELIMITER ;

-- 2. Studies and sites share one table, told apart by vStudySiteType; a site's nParentStudyNo is
-- its study. A study has its submission, phase and other details, a site its contact.
CREATE TABLE StudyMst (nStudyNo INT AUTO_INCREMENT PRIMARY KEY, vStudyCode VARCHAR(200),
    vStudyName VARCHAR(200), nClientNo INT, vSponserName VARCHAR(200), vStudySiteType VARCHAR(20),
    nParentStudyNo INT, vPIName VARCHAR(200), vSiteName VARCHAR(200), vSiteAddress VARCHAR(500),
    vSubmission VARCHAR(200), vPhase VARCHAR(200), vOtherDetails VARCHAR(500), ContactPerson VARCHAR(200),
    ContactNumber VARCHAR(200), EmailAddress VARCHAR(200),
    vRemark VARCHAR(200), iModifyBy INT, dModifyOn DATETIME, cStatusIndi VARCHAR(10));

-- The sites, each under its study's number (nStudyNo), its own number as nSiteNo.
CREATE OR REPLACE VIEW View_SiteMst AS
SELECT s.nStudyNo AS nSiteNo, s.nParentStudyNo AS nStudyNo, p.vStudyCode, s.vStudyCode AS vSiteNumber,
    s.vSponserName, s.nClientNo, s.vPIName, s.vSiteName, s.vSiteAddress, s.ContactPerson, s.ContactNumber,
    s.EmailAddress, s.vRemark, s.iModifyBy,
    s.dModifyOn, s.cStatusIndi
FROM StudyMst s LEFT JOIN StudyMst p ON p.nStudyNo = s.nParentStudyNo
WHERE s.vStudySiteType = 'Site';

-- save_StudyMaster and save_SiteMaster (each sends its own details): DataopMode 1 inserts, 2
-- updates the row nStudyNo, 3 makes it inactive ('D'), 4 active ('N').
DELIMITER //
CREATE OR REPLACE PROCEDURE Insert_StudyMst(IN nStudyNo VARCHAR(50), IN vStudyCode VARCHAR(200),
    IN vStudyName VARCHAR(200), IN nClientNo VARCHAR(50), IN iModifyBy VARCHAR(50), IN vRemark VARCHAR(200),
    IN cStatusIndi VARCHAR(10), IN vSponserName VARCHAR(200), IN DataopMode VARCHAR(10),
    IN vStudySiteType VARCHAR(20), IN nParentStudyNo VARCHAR(50), IN vPIName VARCHAR(200),
    IN vSiteName VARCHAR(200), IN vSiteAddress VARCHAR(500), IN vSubmission VARCHAR(200), IN vPhase VARCHAR(200),
    IN vOtherDetails VARCHAR(500), IN ContactPerson VARCHAR(200), IN ContactNumber VARCHAR(200),
    IN EmailAddress VARCHAR(200))
BEGIN
    IF DataopMode = '1' THEN
        INSERT INTO StudyMst (vStudyCode, vStudyName, nClientNo, vSponserName, vStudySiteType, nParentStudyNo,
            vPIName, vSiteName, vSiteAddress, vSubmission, vPhase, vOtherDetails, ContactPerson, ContactNumber,
            EmailAddress, vRemark, iModifyBy, dModifyOn, cStatusIndi)
        VALUES (vStudyCode, vStudyName, nClientNo, vSponserName, vStudySiteType, nParentStudyNo,
            vPIName, vSiteName, vSiteAddress, vSubmission, vPhase, vOtherDetails, ContactPerson, ContactNumber,
            EmailAddress, vRemark, iModifyBy, NOW(), cStatusIndi);
        SELECT vStudySiteType || ' details saved successfully.' AS Column1;
    ELSEIF DataopMode = '2' THEN
        UPDATE StudyMst s SET s.vStudyCode = vStudyCode, s.vStudyName = vStudyName, s.nClientNo = nClientNo,
            s.vSponserName = vSponserName, s.nParentStudyNo = nParentStudyNo, s.vPIName = vPIName,
            s.vSiteName = vSiteName, s.vSiteAddress = vSiteAddress, s.vSubmission = vSubmission,
            s.vPhase = vPhase, s.vOtherDetails = vOtherDetails, s.ContactPerson = ContactPerson,
            s.ContactNumber = ContactNumber, s.EmailAddress = EmailAddress, s.vRemark = vRemark,
            s.iModifyBy = iModifyBy, s.dModifyOn = NOW(), s.cStatusIndi = cStatusIndi
        WHERE s.nStudyNo = nStudyNo;
        SELECT vStudySiteType || ' details updated successfully.' AS Column1;
    ELSE
        UPDATE StudyMst s SET s.cStatusIndi = CASE WHEN DataopMode = '4' THEN 'N' ELSE 'D' END,
            s.vRemark = vRemark, s.iModifyBy = iModifyBy, s.dModifyOn = NOW()
        WHERE s.nStudyNo = nStudyNo;
        SELECT vStudySiteType || CASE WHEN DataopMode = '4' THEN ' details active successfully.'
            ELSE ' details inactive successfully.' END AS Column1;
    END IF;
END //
DELIMITER ;

-- 3. Product types, units of stock and status of stock, per location code: DataopMode 1 inserts,
-- 2 updates the row of the id, 3 marks it 'D'.
CREATE TABLE ProductTypeMst (nProductTypeId INT AUTO_INCREMENT PRIMARY KEY, vProductType VARCHAR(200),
    vRemark VARCHAR(200), vLocationCode VARCHAR(200), iModifyBy INT, dModifyOn DATETIME, cStatusIndi VARCHAR(10));
CREATE TABLE ProductTypeMstAudit (nAuditNo INT AUTO_INCREMENT PRIMARY KEY, nProductTypeId INT,
    vProductType VARCHAR(200), vRemark VARCHAR(200), vLocationCode VARCHAR(200), iModifyBy INT,
    dModifyOn DATETIME, cStatusIndi VARCHAR(10), DataopMode VARCHAR(10));
CREATE TABLE UnitofStockMst (nUnitofStockID INT AUTO_INCREMENT PRIMARY KEY, vUnitofStock VARCHAR(200),
    vRemark VARCHAR(200), vLocationCode VARCHAR(200), iModifyBy INT, dModifyOn DATETIME, cStatusIndi VARCHAR(10));
CREATE TABLE UnitofStockMstAudit (nAuditNo INT AUTO_INCREMENT PRIMARY KEY, nUnitofStockID INT,
    vUnitofStock VARCHAR(200), vRemark VARCHAR(200), vLocationCode VARCHAR(200), iModifyBy INT,
    dModifyOn DATETIME, cStatusIndi VARCHAR(10), DataopMode VARCHAR(10));
CREATE TABLE StatusOfStockMst (nStatusofStockID INT AUTO_INCREMENT PRIMARY KEY, vStatusofStock VARCHAR(200),
    vRemark VARCHAR(200), vLocationCode VARCHAR(200), iModifyBy INT, dModifyOn DATETIME, cStatusIndi VARCHAR(10));
CREATE TABLE StatusOfStockMstAudit (nAuditNo INT AUTO_INCREMENT PRIMARY KEY, nStatusofStockID INT,
    vStatusofStock VARCHAR(200), vRemark VARCHAR(200), vLocationCode VARCHAR(200), iModifyBy INT,
    dModifyOn DATETIME, cStatusIndi VARCHAR(10), DataopMode VARCHAR(10));

DELIMITER //
CREATE OR REPLACE PROCEDURE Insert_ProductTypeMst(IN nProductTypeID VARCHAR(50), IN vProductType VARCHAR(200),
    IN vRemark VARCHAR(200), IN iModifyBy VARCHAR(50), IN dModifyOn VARCHAR(50), IN cStatusIndi VARCHAR(10),
    IN DataopMode VARCHAR(10), IN vLocationCode VARCHAR(200))
BEGIN
    DECLARE nId INT DEFAULT nProductTypeID;
    IF DataopMode = '1' THEN
        INSERT INTO ProductTypeMst (vProductType, vRemark, vLocationCode, iModifyBy, dModifyOn, cStatusIndi)
        VALUES (vProductType, vRemark, vLocationCode, iModifyBy, NOW(), cStatusIndi);
        SET nId = LAST_INSERT_ID();
    ELSEIF DataopMode = '2' THEN
        UPDATE ProductTypeMst t SET t.vProductType = vProductType, t.vRemark = vRemark, t.vLocationCode = vLocationCode,
            t.iModifyBy = iModifyBy, t.dModifyOn = NOW(), t.cStatusIndi = cStatusIndi
        WHERE t.nProductTypeId = nId;
    ELSE
        UPDATE ProductTypeMst t SET t.cStatusIndi = 'D', t.vRemark = vRemark, t.iModifyBy = iModifyBy, t.dModifyOn = NOW()
        WHERE t.nProductTypeId = nId;
    END IF;
    INSERT INTO ProductTypeMstAudit (nProductTypeId, vProductType, vRemark, vLocationCode, iModifyBy, dModifyOn, cStatusIndi, DataopMode)
    SELECT t.nProductTypeId, t.vProductType, t.vRemark, t.vLocationCode, t.iModifyBy, t.dModifyOn, t.cStatusIndi, DataopMode
    FROM ProductTypeMst t WHERE t.nProductTypeId = nId;
END //

CREATE OR REPLACE PROCEDURE Proc_GetProductTypeAuditTrailData(IN iUserId VARCHAR(50), IN nProductTypeID VARCHAR(50))
BEGIN
    SELECT a.* FROM ProductTypeMstAudit a WHERE a.nProductTypeId = nProductTypeID ORDER BY a.nAuditNo;
END //

CREATE OR REPLACE PROCEDURE Insert_UnitofStockMst(IN nUnitofStockID VARCHAR(50), IN vUnitofStock VARCHAR(200),
    IN vRemark VARCHAR(200), IN iModifyBy VARCHAR(50), IN dModifyOn VARCHAR(50), IN cStatusIndi VARCHAR(10),
    IN DataopMode VARCHAR(10), IN vLocationCode VARCHAR(200))
BEGIN
    DECLARE nId INT DEFAULT nUnitofStockID;
    IF DataopMode = '1' THEN
        INSERT INTO UnitofStockMst (vUnitofStock, vRemark, vLocationCode, iModifyBy, dModifyOn, cStatusIndi)
        VALUES (vUnitofStock, vRemark, vLocationCode, iModifyBy, NOW(), cStatusIndi);
        SET nId = LAST_INSERT_ID();
    ELSEIF DataopMode = '2' THEN
        UPDATE UnitofStockMst u SET u.vUnitofStock = vUnitofStock, u.vRemark = vRemark, u.vLocationCode = vLocationCode,
            u.iModifyBy = iModifyBy, u.dModifyOn = NOW(), u.cStatusIndi = cStatusIndi
        WHERE u.nUnitofStockID = nId;
    ELSE
        UPDATE UnitofStockMst u SET u.cStatusIndi = 'D', u.vRemark = vRemark, u.iModifyBy = iModifyBy, u.dModifyOn = NOW()
        WHERE u.nUnitofStockID = nId;
    END IF;
    INSERT INTO UnitofStockMstAudit (nUnitofStockID, vUnitofStock, vRemark, vLocationCode, iModifyBy, dModifyOn, cStatusIndi, DataopMode)
    SELECT u.nUnitofStockID, u.vUnitofStock, u.vRemark, u.vLocationCode, u.iModifyBy, u.dModifyOn, u.cStatusIndi, DataopMode
    FROM UnitofStockMst u WHERE u.nUnitofStockID = nId;
END //

CREATE OR REPLACE PROCEDURE Proc_GetUnitofStockAuditTrailData(IN iUserId VARCHAR(50), IN nUnitofStockID VARCHAR(50))
BEGIN
    SELECT a.* FROM UnitofStockMstAudit a WHERE a.nUnitofStockID = nUnitofStockID ORDER BY a.nAuditNo;
END //

CREATE OR REPLACE PROCEDURE Insert_StatusOfStockMst(IN nStatusofStockID VARCHAR(50), IN vStatusofStock VARCHAR(200),
    IN vRemark VARCHAR(200), IN iModifyBy VARCHAR(50), IN dModifyOn VARCHAR(50), IN cStatusIndi VARCHAR(10),
    IN DataopMode VARCHAR(10), IN vLocationCode VARCHAR(200))
BEGIN
    DECLARE nId INT DEFAULT nStatusofStockID;
    IF DataopMode = '1' THEN
        INSERT INTO StatusOfStockMst (vStatusofStock, vRemark, vLocationCode, iModifyBy, dModifyOn, cStatusIndi)
        VALUES (vStatusofStock, vRemark, vLocationCode, iModifyBy, NOW(), cStatusIndi);
        SET nId = LAST_INSERT_ID();
    ELSEIF DataopMode = '2' THEN
        UPDATE StatusOfStockMst s SET s.vStatusofStock = vStatusofStock, s.vRemark = vRemark, s.vLocationCode = vLocationCode,
            s.iModifyBy = iModifyBy, s.dModifyOn = NOW(), s.cStatusIndi = cStatusIndi
        WHERE s.nStatusofStockID = nId;
    ELSE
        UPDATE StatusOfStockMst s SET s.cStatusIndi = 'D', s.vRemark = vRemark, s.iModifyBy = iModifyBy, s.dModifyOn = NOW()
        WHERE s.nStatusofStockID = nId;
    END IF;
    INSERT INTO StatusOfStockMstAudit (nStatusofStockID, vStatusofStock, vRemark, vLocationCode, iModifyBy, dModifyOn, cStatusIndi, DataopMode)
    SELECT s.nStatusofStockID, s.vStatusofStock, s.vRemark, s.vLocationCode, s.iModifyBy, s.dModifyOn, s.cStatusIndi, DataopMode
    FROM StatusOfStockMst s WHERE s.nStatusofStockID = nId;
END //

CREATE OR REPLACE PROCEDURE Proc_GetStatusofStockAuditTrailData(IN iUserId VARCHAR(50), IN nStatusofStockID VARCHAR(50))
BEGIN
    SELECT a.* FROM StatusOfStockMstAudit a WHERE a.nStatusofStockID = nStatusofStockID ORDER BY a.nAuditNo;
END //
DELIMITER ;

-- 4. Storage types and storage areas, per location code: DataopMode 1 inserts, 2 updates the
-- row of the id, 3 marks it 'D'.
CREATE TABLE StorageTypeMst (nStorageTypeId INT AUTO_INCREMENT PRIMARY KEY, vStorageType VARCHAR(200),
    vRemark VARCHAR(200), vLocationCode VARCHAR(200), iModifyBy INT, dModifyOn DATETIME, cStatusIndi VARCHAR(10));
CREATE TABLE StorageTypeMstAudit (nAuditNo INT AUTO_INCREMENT PRIMARY KEY, nStorageTypeId INT,
    vStorageType VARCHAR(200), vRemark VARCHAR(200), vLocationCode VARCHAR(200), iModifyBy INT,
    dModifyOn DATETIME, cStatusIndi VARCHAR(10), DataopMode VARCHAR(10));
CREATE TABLE StorageAreaMst (nStorageAreaNo INT AUTO_INCREMENT PRIMARY KEY, nStorageLocationNo INT,
    nStorageTypeId INT, vStorageAreaName VARCHAR(200), vCompartmentName VARCHAR(200), vRackName VARCHAR(200),
    vRemark VARCHAR(200), vLocationCode VARCHAR(200), iModifyBy INT, dModifyOn DATETIME, cStatusIndi VARCHAR(10));
CREATE TABLE StorageAreaMstAudit (nAuditNo INT AUTO_INCREMENT PRIMARY KEY, nStorageAreaNo INT,
    nStorageLocationNo INT, nStorageTypeId INT, vStorageAreaName VARCHAR(200), vCompartmentName VARCHAR(200),
    vRackName VARCHAR(200), vRemark VARCHAR(200), vLocationCode VARCHAR(200), iModifyBy INT,
    dModifyOn DATETIME, cStatusIndi VARCHAR(10), DataopMode VARCHAR(10));

DELIMITER //
CREATE OR REPLACE PROCEDURE Insert_StorageTypeMst(IN nStorageTypeID VARCHAR(50), IN vLocationCode VARCHAR(200),
    IN vStorageType VARCHAR(200), IN vRemark VARCHAR(200), IN iModifyBy VARCHAR(50), IN dModifyOn VARCHAR(50),
    IN cStatusIndi VARCHAR(10), IN DataopMode VARCHAR(10))
BEGIN
    DECLARE nId INT DEFAULT nStorageTypeID;
    IF DataopMode = '1' THEN
        INSERT INTO StorageTypeMst (vStorageType, vRemark, vLocationCode, iModifyBy, dModifyOn, cStatusIndi)
        VALUES (vStorageType, vRemark, vLocationCode, iModifyBy, NOW(), cStatusIndi);
        SET nId = LAST_INSERT_ID();
    ELSEIF DataopMode = '2' THEN
        UPDATE StorageTypeMst t SET t.vStorageType = vStorageType, t.vRemark = vRemark, t.vLocationCode = vLocationCode,
            t.iModifyBy = iModifyBy, t.dModifyOn = NOW(), t.cStatusIndi = cStatusIndi
        WHERE t.nStorageTypeId = nId;
    ELSE
        UPDATE StorageTypeMst t SET t.cStatusIndi = 'D', t.vRemark = vRemark, t.iModifyBy = iModifyBy, t.dModifyOn = NOW()
        WHERE t.nStorageTypeId = nId;
    END IF;
    INSERT INTO StorageTypeMstAudit (nStorageTypeId, vStorageType, vRemark, vLocationCode, iModifyBy, dModifyOn, cStatusIndi, DataopMode)
    SELECT t.nStorageTypeId, t.vStorageType, t.vRemark, t.vLocationCode, t.iModifyBy, t.dModifyOn, t.cStatusIndi, DataopMode
    FROM StorageTypeMst t WHERE t.nStorageTypeId = nId;
END //

CREATE OR REPLACE PROCEDURE Proc_GetStorageTypeAuditTrailData(IN iUserId VARCHAR(50), IN nStorageTypeID VARCHAR(50))
BEGIN
    SELECT a.* FROM StorageTypeMstAudit a WHERE a.nStorageTypeId = nStorageTypeID ORDER BY a.nAuditNo;
END //

CREATE OR REPLACE PROCEDURE Insert_StorageAreaMst(IN nStorageAreaNo VARCHAR(50), IN nStorageLocationNo VARCHAR(50),
    IN nStorageTypeId VARCHAR(50), IN vStorageAreaName VARCHAR(200), IN vCompartmentName VARCHAR(200),
    IN vRackName VARCHAR(200), IN vRemark VARCHAR(200), IN iModifyBy VARCHAR(50), IN dModifyOn VARCHAR(50),
    IN cStatusIndi VARCHAR(10), IN DataopMode VARCHAR(10), IN vLocationCode VARCHAR(200))
BEGIN
    DECLARE nId INT DEFAULT nStorageAreaNo;
    IF DataopMode = '1' THEN
        INSERT INTO StorageAreaMst (nStorageLocationNo, nStorageTypeId, vStorageAreaName, vCompartmentName, vRackName,
            vRemark, vLocationCode, iModifyBy, dModifyOn, cStatusIndi)
        VALUES (nStorageLocationNo, nStorageTypeId, vStorageAreaName, vCompartmentName, vRackName,
            vRemark, vLocationCode, iModifyBy, NOW(), cStatusIndi);
        SET nId = LAST_INSERT_ID();
    ELSEIF DataopMode = '2' THEN
        UPDATE StorageAreaMst a SET a.nStorageLocationNo = nStorageLocationNo, a.nStorageTypeId = nStorageTypeId,
            a.vStorageAreaName = vStorageAreaName, a.vCompartmentName = vCompartmentName, a.vRackName = vRackName,
            a.vRemark = vRemark, a.vLocationCode = vLocationCode, a.iModifyBy = iModifyBy, a.dModifyOn = NOW(),
            a.cStatusIndi = cStatusIndi
        WHERE a.nStorageAreaNo = nId;
    ELSE
        UPDATE StorageAreaMst a SET a.cStatusIndi = 'D', a.vRemark = vRemark, a.iModifyBy = iModifyBy, a.dModifyOn = NOW()
        WHERE a.nStorageAreaNo = nId;
    END IF;
    INSERT INTO StorageAreaMstAudit (nStorageAreaNo, nStorageLocationNo, nStorageTypeId, vStorageAreaName,
        vCompartmentName, vRackName, vRemark, vLocationCode, iModifyBy, dModifyOn, cStatusIndi, DataopMode)
    SELECT a.nStorageAreaNo, a.nStorageLocationNo, a.nStorageTypeId, a.vStorageAreaName, a.vCompartmentName,
        a.vRackName, a.vRemark, a.vLocationCode, a.iModifyBy, a.dModifyOn, a.cStatusIndi, DataopMode
    FROM StorageAreaMst a WHERE a.nStorageAreaNo = nId;
END //

-- The storage areas of a location code that are not marked 'D', with their type and location names.
CREATE OR REPLACE PROCEDURE Proc_GetStorageArea(IN vLocationCode VARCHAR(200))
BEGIN
    SELECT a.*, t.vStorageType, l.vStorageLocationName
    FROM StorageAreaMst a
    LEFT JOIN StorageTypeMst t ON t.nStorageTypeId = a.nStorageTypeId
    LEFT JOIN StorageLocationMST l ON l.nStorageLocationNo = a.nStorageLocationNo
    WHERE a.vLocationCode = vLocationCode AND IFNULL(a.cStatusIndi, '') <> 'D'
    ORDER BY a.nStorageAreaNo;
END //

CREATE OR REPLACE PROCEDURE Proc_GetStorageAreaAuditTrailData(IN iUserId VARCHAR(50), IN iStorageAreaNo VARCHAR(50))
BEGIN
    SELECT a.* FROM StorageAreaMstAudit a WHERE a.nStorageAreaNo = iStorageAreaNo ORDER BY a.nAuditNo;
END //
DELIMITER ;

-- 5. Storage locations: DataopMode 1 inserts, 2 updates the row nStorageLocationNo, 3 stores the
-- status sent ('D' inactivates).
CREATE TABLE StorageLocationMST (nStorageLocationNo INT AUTO_INCREMENT PRIMARY KEY,
    vStorageLocationName VARCHAR(200), cStorageLocationType VARCHAR(200), vStorageLocationId VARCHAR(200),
    vWorkSpaceId VARCHAR(50), vStorageLocAddr1 VARCHAR(200), vStorageLocAddr2 VARCHAR(200),
    vStorageLocCity VARCHAR(200), vStorageLocCountry VARCHAR(200), vStorageLocPinZipCode VARCHAR(200),
    vStorageLocContPerson VARCHAR(200), vStorageLocPharmacist VARCHAR(200), vStorageLocDesc VARCHAR(200),
    vStorageLocCondControl VARCHAR(200), vStorageLocMinTemp VARCHAR(200), vStorageLocMaxTemp VARCHAR(200),
    vStorageLocMinHunidity VARCHAR(200), vStorageLocMaxHunidity VARCHAR(200), vRemarks VARCHAR(200),
    vLocationCode VARCHAR(200), iModifyBy INT, dModifyOn DATETIME, cStatusIndi VARCHAR(10));
CREATE TABLE StorageLocationMSTAudit (nAuditNo INT AUTO_INCREMENT PRIMARY KEY, nStorageLocationNo INT,
    vStorageLocationName VARCHAR(200), cStorageLocationType VARCHAR(200), vStorageLocMinTemp VARCHAR(200),
    vStorageLocMaxTemp VARCHAR(200), vStorageLocMinHunidity VARCHAR(200), vStorageLocMaxHunidity VARCHAR(200),
    vRemarks VARCHAR(200), vLocationCode VARCHAR(200), iModifyBy INT, dModifyOn DATETIME, cStatusIndi VARCHAR(10),
    DataopMode VARCHAR(10));

-- The rights of users on storage locations.
CREATE TABLE UserAccessRights (nAceessId INT AUTO_INCREMENT PRIMARY KEY, nStorageLocationNo INT, iUserNo INT,
    cActiveFlag VARCHAR(10), bReadAccess VARCHAR(10), bWriteAccess VARCHAR(10), dAccessGivenDate VARCHAR(50),
    dAccessWithdrawnDate VARCHAR(50), iModifyBy INT, dModifyOn DATETIME, cStatusIndi VARCHAR(10));

DELIMITER //
CREATE OR REPLACE PROCEDURE Insert_StorageLocationMst(IN vStorageLocationName VARCHAR(200),
    IN cStorageLocationType VARCHAR(200), IN vStorageLocationId VARCHAR(200), IN vWorkSpaceId VARCHAR(50),
    IN vStorageLocAddr1 VARCHAR(200), IN vStorageLocAddr2 VARCHAR(200), IN vStorageLocCity VARCHAR(200),
    IN vStorageLocCountry VARCHAR(200), IN vStorageLocPinZipCode VARCHAR(200), IN vStorageLocContPerson VARCHAR(200),
    IN vStorageLocPharmacist VARCHAR(200), IN vStorageLocDesc VARCHAR(200), IN vStorageLocCondControl VARCHAR(200),
    IN vStorageLocMinTemp VARCHAR(200), IN vStorageLocMaxTemp VARCHAR(200), IN vStorageLocMinHunidity VARCHAR(200),
    IN vStorageLocMaxHunidity VARCHAR(200), IN iModifyBy VARCHAR(50), IN dModifyOn VARCHAR(50),
    IN vLocationCode VARCHAR(200), IN cStatusIndi VARCHAR(10), IN vRemarks VARCHAR(200),
    IN nStorageLocationNo VARCHAR(50), IN DataopMode VARCHAR(10))
BEGIN
    DECLARE nId INT DEFAULT nStorageLocationNo;
    IF DataopMode = '1' THEN
        INSERT INTO StorageLocationMST (vStorageLocationName, cStorageLocationType, vStorageLocationId, vWorkSpaceId,
            vStorageLocAddr1, vStorageLocAddr2, vStorageLocCity, vStorageLocCountry, vStorageLocPinZipCode,
            vStorageLocContPerson, vStorageLocPharmacist, vStorageLocDesc, vStorageLocCondControl,
            vStorageLocMinTemp, vStorageLocMaxTemp, vStorageLocMinHunidity, vStorageLocMaxHunidity, vRemarks,
            vLocationCode, iModifyBy, dModifyOn, cStatusIndi)
        VALUES (vStorageLocationName, cStorageLocationType, vStorageLocationId, vWorkSpaceId,
            vStorageLocAddr1, vStorageLocAddr2, vStorageLocCity, vStorageLocCountry, vStorageLocPinZipCode,
            vStorageLocContPerson, vStorageLocPharmacist, vStorageLocDesc, vStorageLocCondControl,
            vStorageLocMinTemp, vStorageLocMaxTemp, vStorageLocMinHunidity, vStorageLocMaxHunidity, vRemarks,
            vLocationCode, iModifyBy, NOW(), cStatusIndi);
        SET nId = LAST_INSERT_ID();
    ELSEIF DataopMode = '2' THEN
        UPDATE StorageLocationMST l SET l.vStorageLocationName = vStorageLocationName,
            l.cStorageLocationType = cStorageLocationType, l.vStorageLocMinTemp = vStorageLocMinTemp,
            l.vStorageLocMaxTemp = vStorageLocMaxTemp, l.vStorageLocMinHunidity = vStorageLocMinHunidity,
            l.vStorageLocMaxHunidity = vStorageLocMaxHunidity, l.vRemarks = vRemarks, l.vLocationCode = vLocationCode,
            l.iModifyBy = iModifyBy, l.dModifyOn = NOW(), l.cStatusIndi = cStatusIndi
        WHERE l.nStorageLocationNo = nId;
    ELSE
        UPDATE StorageLocationMST l SET l.cStatusIndi = cStatusIndi, l.vRemarks = vRemarks, l.iModifyBy = iModifyBy,
            l.dModifyOn = NOW()
        WHERE l.nStorageLocationNo = nId;
    END IF;
    INSERT INTO StorageLocationMSTAudit (nStorageLocationNo, vStorageLocationName, cStorageLocationType,
        vStorageLocMinTemp, vStorageLocMaxTemp, vStorageLocMinHunidity, vStorageLocMaxHunidity, vRemarks,
        vLocationCode, iModifyBy, dModifyOn, cStatusIndi, DataopMode)
    SELECT l.nStorageLocationNo, l.vStorageLocationName, l.cStorageLocationType, l.vStorageLocMinTemp,
        l.vStorageLocMaxTemp, l.vStorageLocMinHunidity, l.vStorageLocMaxHunidity, l.vRemarks, l.vLocationCode,
        l.iModifyBy, l.dModifyOn, l.cStatusIndi, DataopMode
    FROM StorageLocationMST l WHERE l.nStorageLocationNo = nId;
END //

-- Called with iUserId alone (PmsStorageAreaRepository) and with vLocationCode and iModifyBy
-- (PmsStorageLCNRepository): the storage locations not marked 'D', of that location code when one
-- is given (the user is the asking one, and filters nothing).
CREATE OR REPLACE PROCEDURE Proc_GetStorageLocationData(IN iUserId VARCHAR(50), IN vLocationCode VARCHAR(200),
    IN iModifyBy VARCHAR(50))
BEGIN
    SELECT l.* FROM StorageLocationMST l
    WHERE IFNULL(l.cStatusIndi, '') <> 'D' AND (IFNULL(vLocationCode, '') = '' OR l.vLocationCode = vLocationCode)
    ORDER BY l.nStorageLocationNo;
END //

CREATE OR REPLACE PROCEDURE Proc_GetStorageLocationData_IDWise(IN iUserId VARCHAR(50), IN nStorageLocationNo VARCHAR(50))
BEGIN
    SELECT l.* FROM StorageLocationMST l WHERE l.nStorageLocationNo = nStorageLocationNo;
END //

CREATE OR REPLACE PROCEDURE Proc_GetStorageLocationAuditTrailData(IN iUserId VARCHAR(50), IN nStorageLocationNo VARCHAR(50))
BEGIN
    SELECT a.* FROM StorageLocationMSTAudit a WHERE a.nStorageLocationNo = nStorageLocationNo ORDER BY a.nAuditNo;
END //

-- DataopMode 1 gives a user rights on a storage location, 2 updates that user's rights there.
CREATE OR REPLACE PROCEDURE Insert_UserAccessRights(IN nStorageLocationNo VARCHAR(50), IN iUserNo VARCHAR(50),
    IN cActiveFlag VARCHAR(10), IN bReadAccess VARCHAR(10), IN bWriteAccess VARCHAR(10),
    IN dAccessGivenDate VARCHAR(50), IN dAccessWithdrawnDate VARCHAR(50), IN iModifyBy VARCHAR(50),
    IN dModifyOn VARCHAR(50), IN cStatusIndi VARCHAR(10), IN DataopMode VARCHAR(10))
BEGIN
    IF DataopMode = '1' THEN
        INSERT INTO UserAccessRights (nStorageLocationNo, iUserNo, cActiveFlag, bReadAccess, bWriteAccess,
            dAccessGivenDate, dAccessWithdrawnDate, iModifyBy, dModifyOn, cStatusIndi)
        VALUES (nStorageLocationNo, iUserNo, cActiveFlag, bReadAccess, bWriteAccess,
            dAccessGivenDate, dAccessWithdrawnDate, iModifyBy, NOW(), cStatusIndi);
    ELSE
        UPDATE UserAccessRights r SET r.cActiveFlag = cActiveFlag, r.bReadAccess = bReadAccess,
            r.bWriteAccess = bWriteAccess, r.dAccessGivenDate = dAccessGivenDate,
            r.dAccessWithdrawnDate = dAccessWithdrawnDate, r.iModifyBy = iModifyBy, r.dModifyOn = NOW(),
            r.cStatusIndi = cStatusIndi
        WHERE r.nStorageLocationNo = nStorageLocationNo AND r.iUserNo = iUserNo;
    END IF;
END //

-- Two result sets: the rights on the storage location, then those of the given user there.
CREATE OR REPLACE PROCEDURE Proc_GetUserRightsByStorageLctnNo(IN nStorageLocationNo VARCHAR(50), IN iUserNo VARCHAR(50))
BEGIN
    SELECT r.nAceessId, r.nStorageLocationNo, r.iUserNo, u.vUserName AS UserName, r.bReadAccess AS "Read",
        r.bWriteAccess AS "Write", r.cActiveFlag, r.dAccessGivenDate AS ActivatedDate,
        r.dAccessWithdrawnDate AS InactivatedDate
    FROM UserAccessRights r LEFT JOIN USERMST u ON u.iUserId = r.iUserNo
    WHERE r.nStorageLocationNo = nStorageLocationNo
    ORDER BY r.nAceessId;
    SELECT u.vUserName AS UserName, r.nAceessId, r.bReadAccess AS "Read", r.bWriteAccess AS "Write",
        r.cActiveFlag, r.dAccessGivenDate AS ActivatedDate, r.dAccessWithdrawnDate AS InactivatedDate
    FROM UserAccessRights r LEFT JOIN USERMST u ON u.iUserId = r.iUserNo
    WHERE r.nStorageLocationNo = nStorageLocationNo AND r.iUserNo = iUserNo
    ORDER BY r.nAceessId;
END //
DELIMITER ;

-- 6. Transporters: DataopMode 1 inserts and gives the code 'TR' and the number, 2 updates the
-- row nTransporterNo, 3 cancels it with the status sent.
CREATE TABLE Online_TransporterMst (nTransporterNo INT AUTO_INCREMENT PRIMARY KEY, vTransporterCode VARCHAR(200),
    vTransporterName VARCHAR(200), vTransportType VARCHAR(200), vOfficeAddr1 VARCHAR(200), vOfficeAddr2 VARCHAR(200),
    vOfficePlace VARCHAR(200), vPinCode VARCHAR(200), vOfficePhone VARCHAR(200), vMobilePhone VARCHAR(200),
    vEmailId VARCHAR(200), vPermitNo VARCHAR(200), vFaxPhone VARCHAR(200), vContactPerson VARCHAR(200),
    vUserCode VARCHAR(200), vRemarks VARCHAR(200), vLocationCode VARCHAR(200), iModifyBy INT, dModifyOn DATETIME,
    cStatusIndi VARCHAR(10));
CREATE TABLE Online_TransporterMstAudit (nAuditNo INT AUTO_INCREMENT PRIMARY KEY, nTransporterNo INT,
    vTransporterCode VARCHAR(200), vTransporterName VARCHAR(200), vTransportType VARCHAR(200),
    vContactPerson VARCHAR(200), vRemarks VARCHAR(200), vLocationCode VARCHAR(200), iModifyBy INT,
    dModifyOn DATETIME, cStatusIndi VARCHAR(10), DataopMode VARCHAR(10));

DELIMITER //
CREATE OR REPLACE PROCEDURE Insert_TransporterMst(IN vTransporterName VARCHAR(200), IN vTransportType VARCHAR(200),
    IN vOfficeAddr1 VARCHAR(200), IN vOfficeAddr2 VARCHAR(200), IN vOfficePlace VARCHAR(200), IN vPinCode VARCHAR(200),
    IN vOfficePhone VARCHAR(200), IN vMobilePhone VARCHAR(200), IN vEmailId VARCHAR(200), IN vPermitNo VARCHAR(200),
    IN vFaxPhone VARCHAR(200), IN vContactPerson VARCHAR(200), IN vUserCode VARCHAR(200), IN iModifyBy VARCHAR(50),
    IN dModifyOn VARCHAR(50), IN vLocationCode VARCHAR(200), IN cStatusIndi VARCHAR(10), IN vRemarks VARCHAR(200),
    IN nTransporterNo VARCHAR(50), IN DataopMode VARCHAR(10), IN vTransporterCode VARCHAR(200))
BEGIN
    DECLARE nId INT DEFAULT nTransporterNo;
    IF DataopMode = '1' THEN
        INSERT INTO Online_TransporterMst (vTransporterName, vTransportType, vOfficeAddr1, vOfficeAddr2, vOfficePlace,
            vPinCode, vOfficePhone, vMobilePhone, vEmailId, vPermitNo, vFaxPhone, vContactPerson, vUserCode, vRemarks,
            vLocationCode, iModifyBy, dModifyOn, cStatusIndi)
        VALUES (vTransporterName, vTransportType, vOfficeAddr1, vOfficeAddr2, vOfficePlace,
            vPinCode, vOfficePhone, vMobilePhone, vEmailId, vPermitNo, vFaxPhone, vContactPerson, vUserCode, vRemarks,
            vLocationCode, iModifyBy, NOW(), cStatusIndi);
        SET nId = LAST_INSERT_ID();
        UPDATE Online_TransporterMst t SET t.vTransporterCode = 'TR' || nId WHERE t.nTransporterNo = nId;
    ELSEIF DataopMode = '2' THEN
        UPDATE Online_TransporterMst t SET t.vTransporterCode = vTransporterCode, t.vTransporterName = vTransporterName,
            t.vTransportType = vTransportType, t.vOfficeAddr1 = vOfficeAddr1, t.vOfficeAddr2 = vOfficeAddr2,
            t.vOfficePlace = vOfficePlace, t.vPinCode = vPinCode, t.vOfficePhone = vOfficePhone,
            t.vMobilePhone = vMobilePhone, t.vEmailId = vEmailId, t.vPermitNo = vPermitNo, t.vFaxPhone = vFaxPhone,
            t.vContactPerson = vContactPerson, t.vUserCode = vUserCode, t.vRemarks = vRemarks,
            t.vLocationCode = vLocationCode, t.iModifyBy = iModifyBy, t.dModifyOn = NOW(), t.cStatusIndi = cStatusIndi
        WHERE t.nTransporterNo = nId;
    ELSE
        UPDATE Online_TransporterMst t SET t.cStatusIndi = cStatusIndi, t.vRemarks = vRemarks, t.iModifyBy = iModifyBy,
            t.dModifyOn = NOW()
        WHERE t.nTransporterNo = nId;
    END IF;
    INSERT INTO Online_TransporterMstAudit (nTransporterNo, vTransporterCode, vTransporterName, vTransportType,
        vContactPerson, vRemarks, vLocationCode, iModifyBy, dModifyOn, cStatusIndi, DataopMode)
    SELECT t.nTransporterNo, t.vTransporterCode, t.vTransporterName, t.vTransportType, t.vContactPerson, t.vRemarks,
        t.vLocationCode, t.iModifyBy, t.dModifyOn, t.cStatusIndi, DataopMode
    FROM Online_TransporterMst t WHERE t.nTransporterNo = nId;
END //

CREATE OR REPLACE PROCEDURE Proc_GETTransportAuditTrail(IN nTransporterNo VARCHAR(50))
BEGIN
    SELECT a.* FROM Online_TransporterMstAudit a WHERE a.nTransporterNo = nTransporterNo ORDER BY a.nAuditNo;
END //
DELIMITER ;

-- 7. Reasons, per operation code and location code: DataopMode 1 inserts, 2 updates the row
-- nReasonNo, 3 marks it 'D'; the status sent ('N', 'E', 'D') is stored.
CREATE TABLE ReasonMst (nReasonNo INT AUTO_INCREMENT PRIMARY KEY, vReasonDesc VARCHAR(200),
    vOperationCode VARCHAR(50), vRemarks VARCHAR(200), vLocationCode VARCHAR(200), iModifyBy INT,
    dModifyOn DATETIME, cStatusIndi VARCHAR(10));
CREATE TABLE ReasonMstAudit (nAuditNo INT AUTO_INCREMENT PRIMARY KEY, nReasonNo INT, vReasonDesc VARCHAR(200),
    vOperationCode VARCHAR(50), vRemarks VARCHAR(200), vLocationCode VARCHAR(200), iModifyBy INT,
    dModifyOn DATETIME, cStatusIndi VARCHAR(10), DataopMode VARCHAR(10));

DELIMITER //
CREATE OR REPLACE PROCEDURE Insert_ReasonMst(IN vReasonDesc VARCHAR(200), IN iModifyBy VARCHAR(50),
    IN dModifyOn VARCHAR(50), IN vOperationCode VARCHAR(50), IN vLocationCode VARCHAR(200),
    IN cStatusIndi VARCHAR(10), IN vRemarks VARCHAR(200), IN nReasonNo VARCHAR(50), IN DataopMode VARCHAR(10))
BEGIN
    DECLARE nId INT DEFAULT nReasonNo;
    IF DataopMode = '1' THEN
        INSERT INTO ReasonMst (vReasonDesc, vOperationCode, vRemarks, vLocationCode, iModifyBy, dModifyOn, cStatusIndi)
        VALUES (vReasonDesc, vOperationCode, vRemarks, vLocationCode, iModifyBy, NOW(), cStatusIndi);
        SET nId = LAST_INSERT_ID();
    ELSEIF DataopMode = '2' THEN
        UPDATE ReasonMst r SET r.vReasonDesc = vReasonDesc, r.vOperationCode = vOperationCode, r.vRemarks = vRemarks,
            r.vLocationCode = vLocationCode, r.iModifyBy = iModifyBy, r.dModifyOn = NOW(), r.cStatusIndi = cStatusIndi
        WHERE r.nReasonNo = nId;
    ELSE
        UPDATE ReasonMst r SET r.cStatusIndi = 'D', r.vRemarks = vRemarks, r.iModifyBy = iModifyBy, r.dModifyOn = NOW()
        WHERE r.nReasonNo = nId;
    END IF;
    INSERT INTO ReasonMstAudit (nReasonNo, vReasonDesc, vOperationCode, vRemarks, vLocationCode, iModifyBy, dModifyOn,
        cStatusIndi, DataopMode)
    SELECT r.nReasonNo, r.vReasonDesc, r.vOperationCode, r.vRemarks, r.vLocationCode, r.iModifyBy, r.dModifyOn,
        r.cStatusIndi, DataopMode
    FROM ReasonMst r WHERE r.nReasonNo = nId;
END //

CREATE OR REPLACE PROCEDURE Proc_GetReasonAuditTrailData(IN nReasonNo VARCHAR(50))
BEGIN
    SELECT a.* FROM ReasonMstAudit a WHERE a.nReasonNo = nReasonNo ORDER BY a.nAuditNo;
END //

-- The reasons of a location code that are not marked 'D', with their operation's name.
CREATE OR REPLACE PROCEDURE Proc_GetReasonMst(IN vLocationCode VARCHAR(200))
BEGIN
    SELECT r.*, o.vOperationName
    FROM ReasonMst r LEFT JOIN OperationMst o ON o.vOperationCode = r.vOperationCode
    WHERE r.vLocationCode = vLocationCode AND IFNULL(r.cStatusIndi, '') <> 'D'
    ORDER BY r.nReasonNo;
END //
DELIMITER ;

-- 8. Periods: DataopMode 1 inserts, 2 updates the row nPmsPeriodId. Dates are kept as the text sent.
CREATE TABLE PmsPeriodMst (nPmsPeriodId INT AUTO_INCREMENT PRIMARY KEY, vPmsPeriodName VARCHAR(200),
    dPeriodStartDate VARCHAR(50), dPeriodEndDate VARCHAR(50), dPeriodEvaluationStartDate VARCHAR(50),
    dPeriodEvaluationEndDate VARCHAR(50), cIsactive VARCHAR(10), cReplicaFlag VARCHAR(10), nModifyBy INT,
    dModifyOn DATETIME);

DELIMITER //
CREATE OR REPLACE PROCEDURE InsertUpdatePmsPeriodProc(IN nPmsPeriodId VARCHAR(50), IN vPmsPeriodName VARCHAR(200),
    IN dPeriodStartDate VARCHAR(50), IN dPeriodEndDate VARCHAR(50), IN dPeriodEvaluationStartDate VARCHAR(50),
    IN dPeriodEvaluationEndDate VARCHAR(50), IN cIsactive VARCHAR(10), IN cReplicaFlag VARCHAR(10),
    IN nModifyBy VARCHAR(50), IN DataopMode VARCHAR(10))
BEGIN
    IF DataopMode = '1' THEN
        INSERT INTO PmsPeriodMst (vPmsPeriodName, dPeriodStartDate, dPeriodEndDate, dPeriodEvaluationStartDate,
            dPeriodEvaluationEndDate, cIsactive, cReplicaFlag, nModifyBy, dModifyOn)
        VALUES (vPmsPeriodName, dPeriodStartDate, dPeriodEndDate, dPeriodEvaluationStartDate,
            dPeriodEvaluationEndDate, cIsactive, cReplicaFlag, nModifyBy, NOW());
    ELSE
        UPDATE PmsPeriodMst p SET p.vPmsPeriodName = vPmsPeriodName, p.dPeriodStartDate = dPeriodStartDate,
            p.dPeriodEndDate = dPeriodEndDate, p.dPeriodEvaluationStartDate = dPeriodEvaluationStartDate,
            p.dPeriodEvaluationEndDate = dPeriodEvaluationEndDate, p.cIsactive = cIsactive,
            p.cReplicaFlag = cReplicaFlag, p.nModifyBy = nModifyBy, p.dModifyOn = NOW()
        WHERE p.nPmsPeriodId = nPmsPeriodId;
    END IF;
END //

CREATE OR REPLACE PROCEDURE SelectPmsPeriodProc()
BEGIN
    SELECT p.* FROM PmsPeriodMst p ORDER BY p.nPmsPeriodId;
END //
DELIMITER ;

-- 9. Documents of a workspace: DataopMode 1 inserts, 2 updates the row nFileNo, 3 marks it 'D'.
CREATE TABLE Documentsmst (nFileNo INT AUTO_INCREMENT PRIMARY KEY, vWorkSpaceId VARCHAR(50),
    vOperationCode VARCHAR(50), vRefNo VARCHAR(200), vDescription VARCHAR(200), vRemark VARCHAR(200),
    vFilePath VARCHAR(500), iModifyBy INT, dModifyOn DATETIME, cStatusIndi VARCHAR(10));

DELIMITER //
CREATE OR REPLACE PROCEDURE Insert_Documentsmst(IN nFileNo VARCHAR(50), IN vWorkSpaceId VARCHAR(50),
    IN vOperationCode VARCHAR(50), IN vRefNo VARCHAR(200), IN vDescription VARCHAR(200), IN vRemark VARCHAR(200),
    IN vFilePath VARCHAR(500), IN iModifyBy VARCHAR(50), IN cStatusIndi VARCHAR(10), IN dModifyOn VARCHAR(50),
    IN DataopMode VARCHAR(10))
BEGIN
    IF DataopMode = '1' THEN
        INSERT INTO Documentsmst (vWorkSpaceId, vOperationCode, vRefNo, vDescription, vRemark, vFilePath, iModifyBy,
            dModifyOn, cStatusIndi)
        VALUES (vWorkSpaceId, vOperationCode, vRefNo, vDescription, vRemark, vFilePath, iModifyBy, NOW(), cStatusIndi);
    ELSEIF DataopMode = '2' THEN
        UPDATE Documentsmst d SET d.vWorkSpaceId = vWorkSpaceId, d.vOperationCode = vOperationCode, d.vRefNo = vRefNo,
            d.vDescription = vDescription, d.vRemark = vRemark, d.vFilePath = vFilePath, d.iModifyBy = iModifyBy,
            d.dModifyOn = NOW(), d.cStatusIndi = cStatusIndi
        WHERE d.nFileNo = nFileNo;
    ELSE
        UPDATE Documentsmst d SET d.cStatusIndi = 'D', d.iModifyBy = iModifyBy, d.dModifyOn = NOW()
        WHERE d.nFileNo = nFileNo;
    END IF;
END //

-- The documents of a workspace that are not marked 'D'.
CREATE OR REPLACE PROCEDURE Proc_FileUploadDataProjectWise(IN iUserId VARCHAR(50), IN vWorkSpaceId VARCHAR(50))
BEGIN
    SELECT d.* FROM Documentsmst d
    WHERE d.vWorkSpaceId = vWorkSpaceId AND IFNULL(d.cStatusIndi, '') <> 'D'
    ORDER BY d.nFileNo;
END //
DELIMITER ;
