-- STAND-IN for the production SQL Server database (see run.sh): randomization, subjects and
-- visits, study design, dosing, treatment mapping, and the project and investigator reads
-- (PmsRecordSaveRepository, PmsRecordFetchRepository).

-- ---------------------------------------------------------------------------------------------
-- Shared and other groups' tables: the columns read here.
ALTER TABLE WorkSpaceMst ADD COLUMN IF NOT EXISTS vPIName VARCHAR(200);
ALTER TABLE WorkSpaceMst ADD COLUMN IF NOT EXISTS cParentChildIndi VARCHAR(200);

-- ---------------------------------------------------------------------------------------------
-- Randomization: a study's randomization schedule, a row a randomization number and subject with
-- its treatment (formulation type), each treatment mapped later to the product type that carries it.
CREATE TABLE RandomizationDetail (
    nRandomizationDetailNo INT AUTO_INCREMENT PRIMARY KEY,
    vWorkSpaceId VARCHAR(50),
    vRandomizationNo VARCHAR(200),
    vSubjectID VARCHAR(200),
    vFormulationType VARCHAR(200),
    nProductTypeID INT,
    dModifyOn DATETIME
);

-- The dosing plan: one row a subject, period, dose and product type, under its randomization code.
CREATE TABLE DosingDetail (
    nDosingDetailNo INT AUTO_INCREMENT PRIMARY KEY,
    vWorkSpaceId VARCHAR(50),
    iPeriod INT,
    iMySubjectNo INT,
    iDoseNo INT,
    iDayNo INT,
    vdosageform VARCHAR(200),
    vDosingBarCode VARCHAR(200),
    iDosingSupervisor INT,
    vWaterAdministered VARCHAR(200),
    vRandomizationcode VARCHAR(200),
    iDispenseQtyPerSubject INT,
    nProductTypeID INT,
    cDispenseStatus VARCHAR(200),
    vRemark VARCHAR(200),
    iModifyBy INT,
    cStatusIndi VARCHAR(200),
    dModifyOn DATETIME
);

-- Called by PmsRecordSaveRepository.Save_RandomizationDetail through SqlHelper.SaveInDb, once per
-- row of the table it is given (columns vWorkSpaceId, vRandomizationNo, vSubjectID,
-- vFormulationType, nProductTypeID: 0 until mapped, DataopMode: 1), and by
-- Update_RandomizationDetailProductType. Any other column of that table is ignored here.
--   DataopMode 1: stores the row.
--   DataopMode 2: maps the workspace's rows of that formulation type to the product type.
DELIMITER //
CREATE OR REPLACE PROCEDURE Insert_RandomizationDetail(IN DataopMode INT, IN vWorkSpaceId VARCHAR(50),
    IN vRandomizationNo VARCHAR(200), IN vSubjectID VARCHAR(200), IN nProductTypeID INT,
    IN vFormulationType VARCHAR(200))
BEGIN
    IF DataopMode = 1 THEN
        INSERT INTO RandomizationDetail (vWorkSpaceId, vRandomizationNo, vSubjectID, vFormulationType,
            nProductTypeID, dModifyOn)
        VALUES (vWorkSpaceId, vRandomizationNo, vSubjectID, vFormulationType, nProductTypeID, NOW());
    ELSEIF DataopMode = 2 THEN
        UPDATE RandomizationDetail r SET r.nProductTypeID = nProductTypeID, r.dModifyOn = NOW()
        WHERE r.vWorkSpaceId = vWorkSpaceId AND r.vFormulationType = vFormulationType;
    END IF;
END //

CREATE OR REPLACE PROCEDURE Proc_GetRandomizationDetailData(IN vWorkSpaceId VARCHAR(50))
BEGIN
    SELECT r.* FROM RandomizationDetail r
    WHERE r.vWorkSpaceId = vWorkSpaceId
    ORDER BY r.nRandomizationDetailNo;
END //

-- Save_DosingDetail. DataopMode 1 stores a dosing row; 2 updates the row of the same workspace,
-- period, subject, dose and product type.
CREATE OR REPLACE PROCEDURE Insert_DosingDetail(IN vWorkSpaceId VARCHAR(50), IN iPeriod INT,
    IN iMySubjectNo INT, IN iDoseNo INT, IN iDayNo INT, IN vdosageform VARCHAR(200),
    IN vDosingBarCode VARCHAR(200), IN iDosingSupervisor INT, IN vWaterAdministered VARCHAR(200),
    IN vRandomizationcode VARCHAR(200), IN iDispenseQtyPerSubject INT, IN nProductTypeID INT,
    IN cDispenseStatus VARCHAR(200), IN vRemark VARCHAR(200), IN iModifyBy INT, IN DataopMode INT,
    IN cStatusIndi VARCHAR(200))
BEGIN
    IF DataopMode = 1 THEN
        INSERT INTO DosingDetail (vWorkSpaceId, iPeriod, iMySubjectNo, iDoseNo, iDayNo, vdosageform,
            vDosingBarCode, iDosingSupervisor, vWaterAdministered, vRandomizationcode,
            iDispenseQtyPerSubject, nProductTypeID, cDispenseStatus, vRemark, iModifyBy, cStatusIndi, dModifyOn)
        VALUES (vWorkSpaceId, iPeriod, iMySubjectNo, iDoseNo, iDayNo, vdosageform,
            vDosingBarCode, iDosingSupervisor, vWaterAdministered, vRandomizationcode,
            iDispenseQtyPerSubject, nProductTypeID, cDispenseStatus, vRemark, iModifyBy, cStatusIndi, NOW());
    ELSEIF DataopMode = 2 THEN
        UPDATE DosingDetail d SET d.iDayNo = iDayNo, d.vdosageform = vdosageform,
            d.vDosingBarCode = vDosingBarCode, d.iDosingSupervisor = iDosingSupervisor,
            d.vWaterAdministered = vWaterAdministered, d.vRandomizationcode = vRandomizationcode,
            d.iDispenseQtyPerSubject = iDispenseQtyPerSubject, d.cDispenseStatus = cDispenseStatus,
            d.vRemark = vRemark, d.iModifyBy = iModifyBy, d.cStatusIndi = cStatusIndi, d.dModifyOn = NOW()
        WHERE d.vWorkSpaceId = vWorkSpaceId AND d.iPeriod = iPeriod AND d.iMySubjectNo = iMySubjectNo
          AND d.iDoseNo = iDoseNo AND d.nProductTypeID = nProductTypeID;
    END IF;
END //

-- The number of product types dosed under one randomization code (more than one in a
-- double-dummy design).
CREATE OR REPLACE PROCEDURE Proc_GetDoubleBlindedCOUNT(IN vWorkSpaceId VARCHAR(50), IN vRandomizationcode VARCHAR(200))
BEGIN
    SELECT COUNT(DISTINCT d.nProductTypeID) AS iProductTypeCount
    FROM DosingDetail d
    WHERE d.vWorkSpaceId = vWorkSpaceId AND d.vRandomizationcode = vRandomizationcode;
END //

-- The labels to print: the dosing rows of a period whose randomization codes lie from ... to
-- (compared as text); with cDoseFlag 'Y' only those of dose iDose.
CREATE OR REPLACE PROCEDURE Proc_GetGenrateIPLabelMatrix(IN vWorkSpaceId VARCHAR(50), IN iPeriod VARCHAR(50),
    IN vRandomizationFromCode VARCHAR(200), IN vRandomizationToCode VARCHAR(200), IN iDose VARCHAR(50),
    IN cDoseFlag VARCHAR(10))
BEGIN
    SELECT d.vRandomizationcode, d.iMySubjectNo, d.iPeriod, d.iDoseNo, d.iDayNo, d.nProductTypeID,
        d.vdosageform, d.vDosingBarCode, d.iDispenseQtyPerSubject
    FROM DosingDetail d
    WHERE d.vWorkSpaceId = vWorkSpaceId AND d.iPeriod = CAST(iPeriod AS SIGNED)
      AND d.vRandomizationcode BETWEEN vRandomizationFromCode AND vRandomizationToCode
      AND (IFNULL(cDoseFlag, '') <> 'Y' OR d.iDoseNo = CAST(iDose AS SIGNED))
    ORDER BY d.vRandomizationcode, d.iDoseNo, d.nProductTypeID;
END //

-- Unblinds a dispensed unit, with the treatment (formulation type) that its product type carries.
-- A kit dispensed to a subject (cDispenseType 'K'): the kit's dispensing row, not cancelled, with
-- the subject and the randomization number it was dispensed under, the product type of the
-- kit's lines (the kits group's StudyProductKitDispensingDtl and StudyProductKitCreationDtl),
-- and the treatment of that randomization number's row. Any other type: the dosing rows whose bar
-- code is the given kit number.
CREATE OR REPLACE PROCEDURE Proc_GetCodeUnblindData(IN vWorkSpaceId VARCHAR(50), IN vKitNo VARCHAR(200),
    IN cDispenseType VARCHAR(10))
BEGIN
    IF cDispenseType = 'K' THEN
        SELECT DISTINCT d.vKitNo, d.vRandomizationNo AS vRandomizationcode, d.vSubjectID, d.iPeriod, d.vVisit,
            k.nProductTypeID,
            (SELECT MAX(r.vFormulationType) FROM RandomizationDetail r
             WHERE r.vWorkSpaceId = d.vWorkSpaceId AND r.vRandomizationNo = d.vRandomizationNo) AS vFormulationType
        FROM StudyProductKitDispensingDtl d
        JOIN StudyProductKitCreationDtl k ON k.vWorkSpaceId = d.vWorkSpaceId AND k.vKitNo = d.vKitNo
            AND IFNULL(k.cStatusIndi, '') <> 'D'
        WHERE d.vWorkSpaceId = vWorkSpaceId AND d.vKitNo = vKitNo AND IFNULL(d.cStatusIndi, '') <> 'D';
    ELSE
        SELECT d.vDosingBarCode AS vKitNo, d.vRandomizationcode, d.iMySubjectNo, d.iPeriod, d.iDoseNo,
            d.nProductTypeID,
            (SELECT MAX(r.vFormulationType) FROM RandomizationDetail r
             WHERE r.vWorkSpaceId = d.vWorkSpaceId AND r.nProductTypeID = d.nProductTypeID) AS vFormulationType
        FROM DosingDetail d
        WHERE d.vWorkSpaceId = vWorkSpaceId AND d.vDosingBarCode = vKitNo;
    END IF;
END //
DELIMITER ;

-- ---------------------------------------------------------------------------------------------
-- Subjects and their visits.
CREATE TABLE SubjectMst (
    nSubjectNo INT AUTO_INCREMENT PRIMARY KEY,
    vWorkSpaceId VARCHAR(50),
    vSubjectID VARCHAR(200),
    vFirstName VARCHAR(200),
    vMiddleName VARCHAR(200),
    vSurName VARCHAR(200),
    vInitials VARCHAR(200),
    vLocationCode VARCHAR(200),
    dBirthDate VARCHAR(50),
    dPatientRegistrationDate VARCHAR(50),
    vSiteNo VARCHAR(200),
    iTreatementArm VARCHAR(200),
    vMySubjectNoNew VARCHAR(200),
    vRemark VARCHAR(200),
    cStatusIndi VARCHAR(200),
    iModifyBy INT,
    dModifyOn DATETIME
);

-- Every stored version of a subject row, with the mode that wrote it.
CREATE TABLE SubjectMstHistory (
    nHistoryNo INT AUTO_INCREMENT PRIMARY KEY,
    nSubjectNo INT,
    vWorkSpaceId VARCHAR(50),
    vSubjectID VARCHAR(200),
    vFirstName VARCHAR(200),
    vMiddleName VARCHAR(200),
    vSurName VARCHAR(200),
    vInitials VARCHAR(200),
    vLocationCode VARCHAR(200),
    dBirthDate VARCHAR(50),
    dPatientRegistrationDate VARCHAR(50),
    vSiteNo VARCHAR(200),
    iTreatementArm VARCHAR(200),
    vMySubjectNoNew VARCHAR(200),
    vRemark VARCHAR(200),
    cStatusIndi VARCHAR(200),
    iModifyBy INT,
    dModifyOn DATETIME,
    DataopMode INT
);

-- A subject's visits, numbered in order; cStatusIndi 'C' once cancelled.
CREATE TABLE SubjectVisitDtl (
    nSubjectVisitNo INT AUTO_INCREMENT PRIMARY KEY,
    vWorkSpaceId VARCHAR(50),
    vSubjectID VARCHAR(200),
    vRandomizationNo VARCHAR(200),
    iVisitNo INT,
    vVisit VARCHAR(200),
    cStatusIndi VARCHAR(200),
    vRemark VARCHAR(200),
    iModifyBy INT,
    dModifyOn DATETIME
);

-- The changes of a subject's visits: 1 visit opened, 3 visit cancelled (with its request number).
CREATE TABLE SubjectVisitAudit (
    nAuditNo INT AUTO_INCREMENT PRIMARY KEY,
    vWorkSpaceId VARCHAR(50),
    vSubjectID VARCHAR(200),
    vVisit VARCHAR(200),
    DataopMode INT,
    nRequestNo INT,
    cStatusIndi VARCHAR(200),
    vRemark VARCHAR(200),
    iModifyBy INT,
    dModifyOn DATETIME
);

-- The visit cancellation requests; their number is what Proc_CancelPatientVisit answers.
CREATE TABLE VisitCancelRequest (
    nRequestNo INT AUTO_INCREMENT PRIMARY KEY,
    vWorkSpaceId VARCHAR(50),
    vSubjectID VARCHAR(200),
    vVisit VARCHAR(200),
    vRemark VARCHAR(200),
    iModifyBy INT,
    dModifyOn DATETIME
);

DELIMITER //
-- Save_SubjectMaster. DataopMode 1 enrolls the subject, 2 edits the workspace's row of that
-- subject id; each write is kept in SubjectMstHistory. Answers the stored row.
CREATE OR REPLACE PROCEDURE Insert_SubjectEnrollment(IN vWorkSpaceId VARCHAR(50), IN vSubjectID VARCHAR(200),
    IN vFirstName VARCHAR(200), IN vMiddleName VARCHAR(200), IN vLocationCode VARCHAR(200),
    IN vSurName VARCHAR(200), IN vInitials VARCHAR(200), IN dBirthDate VARCHAR(50),
    IN dPatientRegistrationDate VARCHAR(50), IN iModifyBy VARCHAR(50), IN cStatusIndi VARCHAR(200),
    IN vSiteNo VARCHAR(200), IN vRemark VARCHAR(200), IN DataopMode INT, IN iTreatementArm VARCHAR(200),
    IN vMySubjectNoNew VARCHAR(200))
BEGIN
    IF DataopMode = 1 THEN
        INSERT INTO SubjectMst (vWorkSpaceId, vSubjectID, vFirstName, vMiddleName, vSurName, vInitials,
            vLocationCode, dBirthDate, dPatientRegistrationDate, vSiteNo, iTreatementArm, vMySubjectNoNew,
            vRemark, cStatusIndi, iModifyBy, dModifyOn)
        VALUES (vWorkSpaceId, vSubjectID, vFirstName, vMiddleName, vSurName, vInitials,
            vLocationCode, dBirthDate, dPatientRegistrationDate, vSiteNo, iTreatementArm, vMySubjectNoNew,
            vRemark, cStatusIndi, iModifyBy, NOW());
    ELSEIF DataopMode = 2 THEN
        UPDATE SubjectMst s SET s.vFirstName = vFirstName, s.vMiddleName = vMiddleName, s.vSurName = vSurName,
            s.vInitials = vInitials, s.vLocationCode = vLocationCode, s.dBirthDate = dBirthDate,
            s.dPatientRegistrationDate = dPatientRegistrationDate, s.vSiteNo = vSiteNo,
            s.iTreatementArm = iTreatementArm, s.vMySubjectNoNew = vMySubjectNoNew, s.vRemark = vRemark,
            s.cStatusIndi = cStatusIndi, s.iModifyBy = iModifyBy, s.dModifyOn = NOW()
        WHERE s.vWorkSpaceId = vWorkSpaceId AND s.vSubjectID = vSubjectID;
    END IF;
    IF DataopMode IN (1, 2) THEN
        INSERT INTO SubjectMstHistory (nSubjectNo, vWorkSpaceId, vSubjectID, vFirstName, vMiddleName, vSurName,
            vInitials, vLocationCode, dBirthDate, dPatientRegistrationDate, vSiteNo, iTreatementArm,
            vMySubjectNoNew, vRemark, cStatusIndi, iModifyBy, dModifyOn, DataopMode)
        SELECT s.nSubjectNo, s.vWorkSpaceId, s.vSubjectID, s.vFirstName, s.vMiddleName, s.vSurName,
            s.vInitials, s.vLocationCode, s.dBirthDate, s.dPatientRegistrationDate, s.vSiteNo, s.iTreatementArm,
            s.vMySubjectNoNew, s.vRemark, s.cStatusIndi, s.iModifyBy, s.dModifyOn, DataopMode
        FROM SubjectMst s WHERE s.vWorkSpaceId = vWorkSpaceId AND s.vSubjectID = vSubjectID;
    END IF;
    SELECT s.* FROM SubjectMst s WHERE s.vWorkSpaceId = vWorkSpaceId AND s.vSubjectID = vSubjectID;
END //

-- GetScreeningAuditTrail: the stored versions of a subject's row, oldest first.
CREATE OR REPLACE PROCEDURE Proc_GetSubjectMasterHistory(IN vSubjectID VARCHAR(200))
BEGIN
    SELECT h.* FROM SubjectMstHistory h WHERE h.vSubjectID = vSubjectID ORDER BY h.nHistoryNo;
END //

-- The visit an enrolled subject comes to next: 'Visit n', n being one more than the number of
-- the subject's highest visit not cancelled. With cIsAllowNextVisit 'Y' the subject is moved on
-- to it: the visit is stored under the given randomization code. No row for a subject not enrolled.
CREATE OR REPLACE PROCEDURE Proc_GetNextVisitName(IN vWorkSpaceId VARCHAR(50), IN vSubjectID VARCHAR(200),
    IN vRandomizationcode VARCHAR(200), IN cIsAllowNextVisit VARCHAR(10))
BEGIN
    DECLARE n INT;
    SELECT IFNULL(MAX(v.iVisitNo), 0) + 1 INTO n FROM SubjectVisitDtl v
    WHERE v.vWorkSpaceId = vWorkSpaceId AND v.vSubjectID = vSubjectID AND v.cStatusIndi <> 'C';
    IF cIsAllowNextVisit = 'Y' THEN
        INSERT INTO SubjectVisitDtl (vWorkSpaceId, vSubjectID, vRandomizationNo, iVisitNo, vVisit, cStatusIndi, dModifyOn)
        SELECT s.vWorkSpaceId, s.vSubjectID, vRandomizationcode, n, 'Visit ' || n, 'N', NOW()
        FROM SubjectMst s WHERE s.vWorkSpaceId = vWorkSpaceId AND s.vSubjectID = vSubjectID;
        INSERT INTO SubjectVisitAudit (vWorkSpaceId, vSubjectID, vVisit, DataopMode, cStatusIndi, dModifyOn)
        SELECT s.vWorkSpaceId, s.vSubjectID, 'Visit ' || n, 1, 'N', NOW()
        FROM SubjectMst s WHERE s.vWorkSpaceId = vWorkSpaceId AND s.vSubjectID = vSubjectID;
    END IF;
    SELECT s.vSubjectID, 'Visit ' || n AS vVisit, n AS iVisitNo
    FROM SubjectMst s WHERE s.vWorkSpaceId = vWorkSpaceId AND s.vSubjectID = vSubjectID;
END //

-- A subject's visits, cancelled ones too, in order.
CREATE OR REPLACE PROCEDURE Proc_GetPreviousVisitData(IN vWorkSpaceId VARCHAR(50), IN vSubjectID VARCHAR(200))
BEGIN
    SELECT v.* FROM SubjectVisitDtl v
    WHERE v.vWorkSpaceId = vWorkSpaceId AND v.vSubjectID = vSubjectID
    ORDER BY v.iVisitNo, v.nSubjectVisitNo;
END //

-- Cancels the subject's open visit of that name: marks it 'C', stores a cancellation request and
-- the change in SubjectVisitAudit, and answers the request number. No row when no such visit is open.
CREATE OR REPLACE PROCEDURE Proc_CancelPatientVisit(IN vWorkspaceId VARCHAR(50), IN vSubjectId VARCHAR(200),
    IN vRemark VARCHAR(200), IN iModifyBy VARCHAR(50), IN vVisit VARCHAR(200))
BEGIN
    DECLARE nReq INT;
    UPDATE SubjectVisitDtl v SET v.cStatusIndi = 'C', v.vRemark = vRemark, v.iModifyBy = iModifyBy, v.dModifyOn = NOW()
    WHERE v.vWorkSpaceId = vWorkspaceId AND v.vSubjectID = vSubjectId AND v.vVisit = vVisit AND v.cStatusIndi <> 'C';
    IF ROW_COUNT() > 0 THEN
        INSERT INTO VisitCancelRequest (vWorkSpaceId, vSubjectID, vVisit, vRemark, iModifyBy, dModifyOn)
        VALUES (vWorkspaceId, vSubjectId, vVisit, vRemark, iModifyBy, NOW());
        SET nReq = LAST_INSERT_ID();
        INSERT INTO SubjectVisitAudit (vWorkSpaceId, vSubjectID, vVisit, DataopMode, nRequestNo, cStatusIndi, vRemark, iModifyBy, dModifyOn)
        VALUES (vWorkspaceId, vSubjectId, vVisit, 3, nReq, 'C', vRemark, iModifyBy, NOW());
    END IF;
    SELECT nReq AS nRequestNo FROM DUAL WHERE nReq IS NOT NULL;
END //

-- The changes of a subject's visits, oldest first: of one visit when vVisit is given, of one mode
-- when DataopMode is not 0.
CREATE OR REPLACE PROCEDURE Proc_AuditTrailOfSubject(IN vWorkSpaceId VARCHAR(50), IN vSubjectID VARCHAR(200),
    IN vVisit VARCHAR(200), IN DataopMode INT)
BEGIN
    SELECT a.* FROM SubjectVisitAudit a
    WHERE a.vWorkSpaceId = vWorkSpaceId AND a.vSubjectID = vSubjectID
      AND (vVisit = '' OR a.vVisit = vVisit)
      AND (IFNULL(DataopMode, 0) = 0 OR a.DataopMode = DataopMode)
    ORDER BY a.nAuditNo;
END //
DELIMITER ;

-- ---------------------------------------------------------------------------------------------
-- Study design, treatment mapping, and who views a master.
CREATE TABLE StudyProductDesignMst (
    nStudyProductDesignMstNo INT AUTO_INCREMENT PRIMARY KEY,
    vWorkSpaceId VARCHAR(50),
    vRandomizationRatio VARCHAR(200),
    cApplyBalanceOn VARCHAR(200),
    vProjectTypeCode VARCHAR(200),
    vSubmission VARCHAR(200),
    vDrugCode VARCHAR(200),
    iExpiryDays INT,
    vRemarks VARCHAR(200),
    cDoseType VARCHAR(200),
    iProjectManagerID INT,
    vInstruction VARCHAR(200),
    vRouteAdmin VARCHAR(200),
    cRandomizationType VARCHAR(200),
    vFormulationType VARCHAR(200),
    iModifyBy INT,
    dModifyOn DATETIME
);

-- A formulation type (treatment) of a study mapped to its product type and quantity.
CREATE TABLE TreatmentTypeMapping (
    nTreatmentTypeNo INT AUTO_INCREMENT PRIMARY KEY,
    vWorkSpaceId VARCHAR(50),
    nProductTypeID INT,
    iQty INT,
    cEditFlag VARCHAR(200),
    vFormulationType VARCHAR(200),
    vRemark VARCHAR(200),
    iModifyBy INT,
    dModifyOn DATETIME
);

CREATE TABLE TreatmentTypeMappingAudit (
    nAuditNo INT AUTO_INCREMENT PRIMARY KEY,
    nTreatmentTypeNo INT,
    vWorkSpaceId VARCHAR(50),
    nProductTypeID INT,
    iQty INT,
    cEditFlag VARCHAR(200),
    vFormulationType VARCHAR(200),
    vRemark VARCHAR(200),
    iModifyBy INT,
    dModifyOn DATETIME,
    DataopMode INT
);

-- Which user types see a master (vDescription names it) read-only, and which get its e-mails.
CREATE TABLE StudyProductViewUserTypeDtl (
    nViewUserTypeDtlNo INT AUTO_INCREMENT PRIMARY KEY,
    vUserTypeCodeReadOnly VARCHAR(200),
    vUserTypeCodeEmail VARCHAR(200),
    vDescription VARCHAR(200),
    cActiveFlag VARCHAR(200),
    iModifyBy INT,
    dModifyOn DATETIME
);

DELIMITER //
-- Save_StudyProductDesign. DataopMode 1 stores a design, 2 edits the design of that number.
-- Answers the design's number.
CREATE OR REPLACE PROCEDURE Insert_StudyProductDesignMst(IN nStudyProductDesignMstNo INT, IN vWorkSpaceId VARCHAR(50),
    IN vRandomizationRatio VARCHAR(200), IN cApplyBalanceOn VARCHAR(200), IN vProjectTypeCode VARCHAR(200),
    IN vSubmission VARCHAR(200), IN vDrugCode VARCHAR(200), IN iExpiryDays INT, IN vRemarks VARCHAR(200),
    IN iModifyBy INT, IN DataopMode INT, IN cDoseType VARCHAR(200), IN iProjectManagerID INT,
    IN vInstruction VARCHAR(200), IN vRouteAdmin VARCHAR(200), IN cRandomizationType VARCHAR(200),
    IN vFormulationType VARCHAR(200))
BEGIN
    DECLARE nNo INT DEFAULT nStudyProductDesignMstNo;
    IF DataopMode = 1 THEN
        INSERT INTO StudyProductDesignMst (vWorkSpaceId, vRandomizationRatio, cApplyBalanceOn, vProjectTypeCode,
            vSubmission, vDrugCode, iExpiryDays, vRemarks, cDoseType, iProjectManagerID, vInstruction, vRouteAdmin,
            cRandomizationType, vFormulationType, iModifyBy, dModifyOn)
        VALUES (vWorkSpaceId, vRandomizationRatio, cApplyBalanceOn, vProjectTypeCode,
            vSubmission, vDrugCode, iExpiryDays, vRemarks, cDoseType, iProjectManagerID, vInstruction, vRouteAdmin,
            cRandomizationType, vFormulationType, iModifyBy, NOW());
        SET nNo = LAST_INSERT_ID();
    ELSEIF DataopMode = 2 THEN
        UPDATE StudyProductDesignMst d SET d.vWorkSpaceId = vWorkSpaceId, d.vRandomizationRatio = vRandomizationRatio,
            d.cApplyBalanceOn = cApplyBalanceOn, d.vProjectTypeCode = vProjectTypeCode, d.vSubmission = vSubmission,
            d.vDrugCode = vDrugCode, d.iExpiryDays = iExpiryDays, d.vRemarks = vRemarks, d.cDoseType = cDoseType,
            d.iProjectManagerID = iProjectManagerID, d.vInstruction = vInstruction, d.vRouteAdmin = vRouteAdmin,
            d.cRandomizationType = cRandomizationType, d.vFormulationType = vFormulationType,
            d.iModifyBy = iModifyBy, d.dModifyOn = NOW()
        WHERE d.nStudyProductDesignMstNo = nStudyProductDesignMstNo;
    END IF;
    SELECT nNo AS nStudyProductDesignMstNo;
END //

CREATE OR REPLACE PROCEDURE Proc_GetStudyProductDesignMst(IN vWorkSpaceId VARCHAR(50))
BEGIN
    SELECT d.* FROM StudyProductDesignMst d
    WHERE d.vWorkSpaceId = vWorkSpaceId
    ORDER BY d.nStudyProductDesignMstNo;
END //

-- The project type of a study, from its design.
CREATE OR REPLACE PROCEDURE Proc_GetProjectType(IN vWorkSpaceId VARCHAR(50))
BEGIN
    SELECT d.vWorkSpaceId, d.vProjectTypeCode, d.cRandomizationType, d.cDoseType
    FROM StudyProductDesignMst d
    WHERE d.vWorkSpaceId = vWorkSpaceId
    ORDER BY d.nStudyProductDesignMstNo;
END //

-- Save_TreatmentTypeMapping. DataopMode 1 stores a mapping, 2 edits the mapping of that number;
-- each write is kept in TreatmentTypeMappingAudit.
CREATE OR REPLACE PROCEDURE Insert_TreatmentTypeMapping(IN vWorkSpaceId VARCHAR(50), IN nProductTypeID INT,
    IN iQty INT, IN cEditFlag VARCHAR(200), IN vFormulationType VARCHAR(200), IN vRemark VARCHAR(200),
    IN iModifyBy INT, IN DataopMode INT, IN nTreatmentTypeNo INT)
BEGIN
    DECLARE nNo INT DEFAULT nTreatmentTypeNo;
    IF DataopMode = 1 THEN
        INSERT INTO TreatmentTypeMapping (vWorkSpaceId, nProductTypeID, iQty, cEditFlag, vFormulationType, vRemark, iModifyBy, dModifyOn)
        VALUES (vWorkSpaceId, nProductTypeID, iQty, cEditFlag, vFormulationType, vRemark, iModifyBy, NOW());
        SET nNo = LAST_INSERT_ID();
    ELSEIF DataopMode = 2 THEN
        UPDATE TreatmentTypeMapping t SET t.nProductTypeID = nProductTypeID, t.iQty = iQty, t.cEditFlag = cEditFlag,
            t.vFormulationType = vFormulationType, t.vRemark = vRemark, t.iModifyBy = iModifyBy, t.dModifyOn = NOW()
        WHERE t.nTreatmentTypeNo = nTreatmentTypeNo;
    END IF;
    INSERT INTO TreatmentTypeMappingAudit (nTreatmentTypeNo, vWorkSpaceId, nProductTypeID, iQty, cEditFlag,
        vFormulationType, vRemark, iModifyBy, dModifyOn, DataopMode)
    SELECT t.nTreatmentTypeNo, t.vWorkSpaceId, t.nProductTypeID, t.iQty, t.cEditFlag,
        t.vFormulationType, t.vRemark, t.iModifyBy, t.dModifyOn, DataopMode
    FROM TreatmentTypeMapping t WHERE t.nTreatmentTypeNo = nNo AND DataopMode IN (1, 2);
    SELECT nNo AS nTreatmentTypeNo;
END //

CREATE OR REPLACE PROCEDURE Proc_GetTreatmentTypeMappingAuditTrail(IN vWorkSpaceId VARCHAR(50))
BEGIN
    SELECT a.* FROM TreatmentTypeMappingAudit a
    WHERE a.vWorkSpaceId = vWorkSpaceId
    ORDER BY a.nTreatmentTypeNo, a.nAuditNo;
END //

-- Save_StudyProductViewUserTypeDtl. DataopMode 1 stores a row, 2 edits the row of that number.
CREATE OR REPLACE PROCEDURE Insert_StudyProductViewUserTypeDtl(IN nViewUserTypeDtlNo INT,
    IN vUserTypeCodeReadOnly VARCHAR(200), IN vUserTypeCodeEmail VARCHAR(200), IN vDescription VARCHAR(200),
    IN cActiveFlag VARCHAR(200), IN iModifyBy INT, IN DataopMode INT)
BEGIN
    DECLARE nNo INT DEFAULT nViewUserTypeDtlNo;
    IF DataopMode = 1 THEN
        INSERT INTO StudyProductViewUserTypeDtl (vUserTypeCodeReadOnly, vUserTypeCodeEmail, vDescription, cActiveFlag, iModifyBy, dModifyOn)
        VALUES (vUserTypeCodeReadOnly, vUserTypeCodeEmail, vDescription, cActiveFlag, iModifyBy, NOW());
        SET nNo = LAST_INSERT_ID();
    ELSEIF DataopMode = 2 THEN
        UPDATE StudyProductViewUserTypeDtl u SET u.vUserTypeCodeReadOnly = vUserTypeCodeReadOnly,
            u.vUserTypeCodeEmail = vUserTypeCodeEmail, u.vDescription = vDescription, u.cActiveFlag = cActiveFlag,
            u.iModifyBy = iModifyBy, u.dModifyOn = NOW()
        WHERE u.nViewUserTypeDtlNo = nViewUserTypeDtlNo;
    END IF;
    SELECT nNo AS nViewUserTypeDtlNo;
END //

-- GetStudyProductViewUserTypeCode: the user type codes kept for the master of that name.
CREATE OR REPLACE PROCEDURE Proc_GetStudyProductViewUserTypeCode(IN vMasterTableName VARCHAR(200))
BEGIN
    SELECT u.* FROM StudyProductViewUserTypeDtl u
    WHERE u.vDescription = vMasterTableName
    ORDER BY u.nViewUserTypeDtlNo;
END //
DELIMITER ;

-- ---------------------------------------------------------------------------------------------
-- Projects and studies.
DELIMITER //
-- AllParentProject: the projects of that parent/child indicator, all of them when it is empty.
CREATE OR REPLACE PROCEDURE Proc_GetParentProjectList(IN cParentChildIndi VARCHAR(200))
BEGIN
    SELECT w.* FROM WorkSpaceMst w
    WHERE IFNULL(cParentChildIndi, '') = '' OR w.cParentChildIndi = cParentChildIndi
    ORDER BY w.vWorkSpaceId;
END //

-- The parent study of a study or site.
CREATE OR REPLACE PROCEDURE Proc_GetParentStudy(IN nStudyNo VARCHAR(50))
BEGIN
    SELECT p.* FROM StudyMst s JOIN StudyMst p ON p.nStudyNo = s.nParentStudyNo
    WHERE s.nStudyNo = CAST(nStudyNo AS SIGNED);
END //
DELIMITER ;
