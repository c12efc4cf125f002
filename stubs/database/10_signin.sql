-- STAND-IN for the production SQL Server database (see run.sh): the sign-in, user, role and
-- e-mail jobs' tables, views and procedures: users and their profiles, sign-in and failed
-- sign-ins, login details, one-time codes, SMS settings, passwords, user activity, operations,
-- the role-operation matrix and menu, scopes, e-mail setup and the user's set project.

-- Shared tables: the columns these jobs read and write. USERMST holds one row a user and
-- profile (vUserTypeCode); vUserName is the login name, vUserNameMst the user's name.
ALTER TABLE USERMST ADD COLUMN IF NOT EXISTS vUserName VARCHAR(200);
ALTER TABLE USERMST ADD COLUMN IF NOT EXISTS vUserNameMst VARCHAR(200);
ALTER TABLE USERMST ADD COLUMN IF NOT EXISTS iUserGroupCode INT;
ALTER TABLE USERMST ADD COLUMN IF NOT EXISTS nScopeNo INT;
ALTER TABLE USERMST ADD COLUMN IF NOT EXISTS vFirstName VARCHAR(200);
ALTER TABLE USERMST ADD COLUMN IF NOT EXISTS vLastName VARCHAR(200);
ALTER TABLE USERMST ADD COLUMN IF NOT EXISTS vLoginPass VARCHAR(200);
ALTER TABLE USERMST ADD COLUMN IF NOT EXISTS vUserTypeCode VARCHAR(200);
ALTER TABLE USERMST ADD COLUMN IF NOT EXISTS vDeptCode VARCHAR(200);
ALTER TABLE USERMST ADD COLUMN IF NOT EXISTS vLocationCode VARCHAR(200);
ALTER TABLE USERMST ADD COLUMN IF NOT EXISTS vEmailId VARCHAR(200);
ALTER TABLE USERMST ADD COLUMN IF NOT EXISTS vPhoneNo VARCHAR(200);
ALTER TABLE USERMST ADD COLUMN IF NOT EXISTS vExtNo VARCHAR(200);
ALTER TABLE USERMST ADD COLUMN IF NOT EXISTS vRemark VARCHAR(200);
ALTER TABLE USERMST ADD COLUMN IF NOT EXISTS iModifyBy INT;
ALTER TABLE USERMST ADD COLUMN IF NOT EXISTS dModifyOn DATETIME;
ALTER TABLE USERMST ADD COLUMN IF NOT EXISTS dFromDate DATETIME;
ALTER TABLE USERMST ADD COLUMN IF NOT EXISTS dToDate DATETIME;
ALTER TABLE USERMST ADD COLUMN IF NOT EXISTS IsActive VARCHAR(200);
ALTER TABLE USERMST ADD COLUMN IF NOT EXISTS isMFA VARCHAR(200);
ALTER TABLE USERMST ADD COLUMN IF NOT EXISTS isMFAEmail VARCHAR(200);
ALTER TABLE USERMST ADD COLUMN IF NOT EXISTS isMFASms VARCHAR(200);
ALTER TABLE USERMST ADD COLUMN IF NOT EXISTS cStatusIndi VARCHAR(200);

ALTER TABLE LocationMst ADD COLUMN IF NOT EXISTS vLocationCode VARCHAR(200);
ALTER TABLE LocationMst ADD COLUMN IF NOT EXISTS vLocationName VARCHAR(200);
ALTER TABLE LocationMst ADD COLUMN IF NOT EXISTS cLocationType VARCHAR(200);
ALTER TABLE LocationMst ADD COLUMN IF NOT EXISTS cStatusIndi VARCHAR(200);

ALTER TABLE WorkSpaceMst ADD COLUMN IF NOT EXISTS vProjectNo VARCHAR(200);

-- The names of the profiles (user types); no job of this library writes them.
CREATE TABLE UserTypeMst (vUserTypeCode VARCHAR(50) PRIMARY KEY, vUserTypeName VARCHAR(200));

CREATE OR REPLACE VIEW View_UserMST AS
SELECT u.iUserId, u.vUserName, u.vUserNameMst, u.vFirstName, u.vLastName, u.iUserGroupCode, u.nScopeNo,
    u.vUserTypeCode, t.vUserTypeName, u.vDeptCode, u.vLocationCode, u.vEmailId, u.vPhoneNo, u.vExtNo,
    u.vRemark, u.isMFA, u.isMFAEmail, u.isMFASms, u.IsActive, u.dFromDate, u.dToDate, u.iModifyBy,
    u.dModifyOn, u.cStatusIndi
FROM USERMST u LEFT JOIN UserTypeMst t ON t.vUserTypeCode = u.vUserTypeCode;

CREATE OR REPLACE VIEW View_LocationMst AS
SELECT l.nLocationNo, l.vLocationCode, l.vLocationName, l.cLocationType, l.cStatusIndi FROM LocationMst l;

-- 1. Sign-in. Failed sign-ins are counted a user name and profile; each login is a row of
-- UserLoginDetails.
CREATE TABLE UserLoginFailure (nFailureNo INT AUTO_INCREMENT PRIMARY KEY, vUserName VARCHAR(200),
    vUserTypeCode VARCHAR(200), nFailureCount INT, vIPAddress VARCHAR(200), dLastFailureOn DATETIME);
CREATE TABLE UserLoginDetails (nLoginNo INT AUTO_INCREMENT PRIMARY KEY, iUserId INT, vIPAddress VARCHAR(200),
    vUTCHourDiff VARCHAR(200), vUserAgent VARCHAR(500), vGUID VARCHAR(200), dLoginOn DATETIME, dLogoutOn DATETIME);

DELIMITER //
CREATE OR REPLACE PROCEDURE Proc_GetUserID(IN vUserName VARCHAR(200), IN vUserTypeCode VARCHAR(200))
BEGIN
    SELECT u.iUserId, u.vUserName, u.vUserTypeCode FROM USERMST u
    WHERE u.vUserName = vUserName AND u.vUserTypeCode = vUserTypeCode AND u.cStatusIndi <> 'D';
END //

-- The user of that name and profile whose stored password is the one given (both in their
-- Utilities.EncryptPassword form); no row for a wrong password.
CREATE OR REPLACE PROCEDURE proc_login(IN vUserName VARCHAR(200), IN vLoginPass VARCHAR(200),
    IN vUserTypeCode VARCHAR(200), IN vIPAddress VARCHAR(200), IN vUserAgent VARCHAR(500), IN vGUID VARCHAR(200))
BEGIN
    SELECT v.iUserId, v.vUserName, v.vUserNameMst, v.vFirstName, v.vLastName, v.vUserTypeCode, v.vUserTypeName,
        v.vLocationCode, v.nScopeNo, v.cStatusIndi
    FROM View_UserMST v JOIN USERMST u ON u.iUserId = v.iUserId
    WHERE u.vUserName = vUserName AND u.vUserTypeCode = vUserTypeCode AND u.vLoginPass = vLoginPass
        AND u.cStatusIndi <> 'D';
END //

-- The same, with the user's second-factor settings and addresses.
CREATE OR REPLACE PROCEDURE proc_login_2MFA(IN vUserName VARCHAR(200), IN vLoginPass VARCHAR(200),
    IN vUserTypeCode VARCHAR(200), IN vIPAddress VARCHAR(200), IN vUserAgent VARCHAR(500), IN vGUID VARCHAR(200))
BEGIN
    SELECT v.iUserId, v.vUserName, v.vUserNameMst, v.vFirstName, v.vLastName, v.vUserTypeCode, v.vUserTypeName,
        v.vLocationCode, v.nScopeNo, v.cStatusIndi, v.isMFA, v.isMFAEmail, v.isMFASms, v.vEmailId, v.vPhoneNo
    FROM View_UserMST v JOIN USERMST u ON u.iUserId = v.iUserId
    WHERE u.vUserName = vUserName AND u.vUserTypeCode = vUserTypeCode AND u.vLoginPass = vLoginPass
        AND u.cStatusIndi <> 'D';
END //

CREATE OR REPLACE PROCEDURE Proc_UserLoginFailureDetails(IN vUserName VARCHAR(200), IN vUserTypeCode VARCHAR(200))
BEGIN
    SELECT f.vUserName, f.vUserTypeCode, f.nFailureCount, f.vIPAddress, f.dLastFailureOn FROM UserLoginFailure f
    WHERE f.vUserName = vUserName AND f.vUserTypeCode = vUserTypeCode;
END //

-- Counts one more failed sign-in of the user name and profile, and returns the record.
CREATE OR REPLACE PROCEDURE Proc_LoginFailureCheck(IN vUserName VARCHAR(200), IN vUserTypeCode VARCHAR(200),
    IN vIPAddress VARCHAR(200))
BEGIN
    UPDATE UserLoginFailure f SET f.nFailureCount = f.nFailureCount + 1, f.vIPAddress = vIPAddress,
        f.dLastFailureOn = NOW()
    WHERE f.vUserName = vUserName AND f.vUserTypeCode = vUserTypeCode;
    IF ROW_COUNT() = 0 THEN
        INSERT INTO UserLoginFailure (vUserName, vUserTypeCode, nFailureCount, vIPAddress, dLastFailureOn)
        VALUES (vUserName, vUserTypeCode, 1, vIPAddress, NOW());
    END IF;
    CALL Proc_UserLoginFailureDetails(vUserName, vUserTypeCode);
END //

-- DataopMode 1 stores a login, 2 stores the logout time of the user's login with that GUID; then
-- (as in any other mode) the user's logins, latest first.
CREATE OR REPLACE PROCEDURE Proc_UserLoginDetails(IN iUserId VARCHAR(50), IN vIPAddress VARCHAR(200),
    IN vUTCHourDiff VARCHAR(200), IN vUserAgent VARCHAR(500), IN vGUID VARCHAR(200), IN DataopMode VARCHAR(10))
BEGIN
    IF DataopMode = '1' THEN
        INSERT INTO UserLoginDetails (iUserId, vIPAddress, vUTCHourDiff, vUserAgent, vGUID, dLoginOn)
        VALUES (iUserId, vIPAddress, vUTCHourDiff, vUserAgent, vGUID, NOW());
    ELSEIF DataopMode = '2' THEN
        UPDATE UserLoginDetails d SET d.dLogoutOn = NOW() WHERE d.iUserId = iUserId AND d.vGUID = vGUID;
    END IF;
    SELECT d.* FROM UserLoginDetails d WHERE d.iUserId = iUserId ORDER BY d.nLoginNo DESC;
END //
DELIMITER ;

-- 2. One-time codes, and the SMS settings of a location (no job of this library writes those).
CREATE TABLE OTPInfo (nOTPNo INT AUTO_INCREMENT PRIMARY KEY, iUserId INT, OTP VARCHAR(200),
    dStartTime DATETIME, dEndTime DATETIME, IsActive VARCHAR(10));
CREATE TABLE SmsInfoMst (nSmsInfoNo INT AUTO_INCREMENT PRIMARY KEY, vSMSLocationCode VARCHAR(200),
    vSMSApiUrl VARCHAR(500), vSMSSenderId VARCHAR(200), cStatusIndi VARCHAR(10));

DELIMITER //
CREATE OR REPLACE PROCEDURE Insert_OTPInfo(IN iUserId VARCHAR(50), IN OTP VARCHAR(200), IN dStartTime DATETIME,
    IN dEndTime DATETIME, IN IsActive VARCHAR(10))
BEGIN
    INSERT INTO OTPInfo (iUserId, OTP, dStartTime, dEndTime, IsActive)
    VALUES (iUserId, OTP, dStartTime, dEndTime, IsActive);
    SELECT o.* FROM OTPInfo o WHERE o.nOTPNo = LAST_INSERT_ID();
END //

-- The user's active codes, latest first.
CREATE OR REPLACE PROCEDURE Proc_GetOTPInfo(IN iUserId VARCHAR(50))
BEGIN
    SELECT o.* FROM OTPInfo o WHERE o.iUserId = iUserId AND o.IsActive = 'Y' ORDER BY o.nOTPNo DESC;
END //

CREATE OR REPLACE PROCEDURE Proc_GetSmsInfo(IN vSMSLocationCode VARCHAR(200))
BEGIN
    SELECT s.* FROM SmsInfoMst s WHERE s.vSMSLocationCode = vSMSLocationCode AND IFNULL(s.cStatusIndi, '') <> 'D';
END //

-- 3. Passwords: stores the (encrypted) password given, and the status when one is given; Column1
-- is the number of users changed.
CREATE OR REPLACE PROCEDURE Insert_ChangePassword(IN iUserId VARCHAR(50), IN vLoginPass VARCHAR(200),
    IN iModifyBy VARCHAR(50), IN cStatusIndi VARCHAR(10))
BEGIN
    UPDATE USERMST u SET u.vLoginPass = vLoginPass, u.iModifyBy = iModifyBy,
        u.cStatusIndi = COALESCE(NULLIF(cStatusIndi, ''), u.cStatusIndi), u.dModifyOn = NOW()
    WHERE u.iUserId = iUserId;
    SELECT ROW_COUNT() AS Column1;
END //

DELIMITER ;

-- 4. User master: DataopMode 1 inserts, 2 updates the row iUserId (a blank password keeps the
-- stored one), 3 marks it 'D'; each save appends the row as it then stands, without the password,
-- to USERMSTAudit (read by PmsGeneralRepository.GetAuditTrail_UserMaster); returns the saved row.
CREATE TABLE USERMSTAudit (nAuditNo INT AUTO_INCREMENT PRIMARY KEY, iUserId INT, iUserGroupCode INT, nScopeNo INT,
    vUserNameMst VARCHAR(200), vFirstName VARCHAR(200), vLastName VARCHAR(200), vUserName VARCHAR(200),
    vUserTypeCode VARCHAR(200), vDeptCode VARCHAR(200), vLocationCode VARCHAR(200), vEmailId VARCHAR(200),
    vPhoneNo VARCHAR(200), vExtNo VARCHAR(200), vRemark VARCHAR(200), iModifyBy INT, dModifyOn DATETIME,
    dFromDate DATETIME, dToDate DATETIME, IsActive VARCHAR(200), isMFA VARCHAR(200), isMFAEmail VARCHAR(200),
    isMFASms VARCHAR(200), cStatusIndi VARCHAR(200), DataopMode VARCHAR(10));

DELIMITER //
CREATE OR REPLACE PROCEDURE Insert_UserMst(IN iUserId VARCHAR(50), IN iUserGroupCode VARCHAR(50),
    IN nScopeNo VARCHAR(50), IN vUserNameMst VARCHAR(200), IN vFirstName VARCHAR(200), IN vLastName VARCHAR(200),
    IN vUserName VARCHAR(200), IN vLoginPass VARCHAR(200), IN vUserTypeCode VARCHAR(200), IN vDeptCode VARCHAR(200),
    IN vLocationCode VARCHAR(200), IN vEmailId VARCHAR(200), IN vPhoneNo VARCHAR(200), IN vExtNo VARCHAR(200),
    IN vRemark VARCHAR(200), IN iModifyBy VARCHAR(50), IN cStatusIndi VARCHAR(10), IN dModifyOn DATETIME,
    IN dFromDate DATETIME, IN dToDate DATETIME, IN IsActive VARCHAR(10), IN isMFA VARCHAR(10),
    IN isMFAEmail VARCHAR(10), IN isMFASms VARCHAR(10), IN DataopMode VARCHAR(10))
BEGIN
    DECLARE nId INT DEFAULT iUserId;
    IF DataopMode = '1' THEN
        INSERT INTO USERMST (iUserGroupCode, nScopeNo, vUserNameMst, vFirstName, vLastName, vUserName, vLoginPass,
            vUserTypeCode, vDeptCode, vLocationCode, vEmailId, vPhoneNo, vExtNo, vRemark, iModifyBy, cStatusIndi,
            dModifyOn, dFromDate, dToDate, IsActive, isMFA, isMFAEmail, isMFASms)
        VALUES (iUserGroupCode, nScopeNo, vUserNameMst, vFirstName, vLastName, vUserName, vLoginPass,
            vUserTypeCode, vDeptCode, vLocationCode, vEmailId, vPhoneNo, vExtNo, vRemark, iModifyBy, cStatusIndi,
            dModifyOn, dFromDate, dToDate, IsActive, isMFA, isMFAEmail, isMFASms);
        SET nId = LAST_INSERT_ID();
    ELSEIF DataopMode = '2' THEN
        UPDATE USERMST u SET u.iUserGroupCode = iUserGroupCode, u.nScopeNo = nScopeNo, u.vUserNameMst = vUserNameMst,
            u.vFirstName = vFirstName, u.vLastName = vLastName, u.vUserName = vUserName,
            u.vLoginPass = CASE WHEN vLoginPass = '' THEN u.vLoginPass ELSE vLoginPass END,
            u.vUserTypeCode = vUserTypeCode, u.vDeptCode = vDeptCode, u.vLocationCode = vLocationCode,
            u.vEmailId = vEmailId, u.vPhoneNo = vPhoneNo, u.vExtNo = vExtNo, u.vRemark = vRemark,
            u.iModifyBy = iModifyBy, u.cStatusIndi = cStatusIndi, u.dModifyOn = dModifyOn,
            u.dFromDate = dFromDate, u.dToDate = dToDate, u.IsActive = IsActive, u.isMFA = isMFA,
            u.isMFAEmail = isMFAEmail, u.isMFASms = isMFASms
        WHERE u.iUserId = nId;
    ELSEIF DataopMode = '3' THEN
        UPDATE USERMST u SET u.cStatusIndi = 'D', u.vRemark = vRemark, u.iModifyBy = iModifyBy, u.dModifyOn = dModifyOn
        WHERE u.iUserId = nId;
    END IF;
    INSERT INTO USERMSTAudit (iUserId, iUserGroupCode, nScopeNo, vUserNameMst, vFirstName, vLastName, vUserName,
        vUserTypeCode, vDeptCode, vLocationCode, vEmailId, vPhoneNo, vExtNo, vRemark, iModifyBy, dModifyOn,
        dFromDate, dToDate, IsActive, isMFA, isMFAEmail, isMFASms, cStatusIndi, DataopMode)
    SELECT u.iUserId, u.iUserGroupCode, u.nScopeNo, u.vUserNameMst, u.vFirstName, u.vLastName, u.vUserName,
        u.vUserTypeCode, u.vDeptCode, u.vLocationCode, u.vEmailId, u.vPhoneNo, u.vExtNo, u.vRemark, u.iModifyBy,
        u.dModifyOn, u.dFromDate, u.dToDate, u.IsActive, u.isMFA, u.isMFAEmail, u.isMFASms, u.cStatusIndi, DataopMode
    FROM USERMST u WHERE u.iUserId = nId;
    SELECT v.* FROM View_UserMST v WHERE v.iUserId = nId;
END //

-- The users (all of their profiles) that are not deleted; the caller always sends iUserId 1.
CREATE OR REPLACE PROCEDURE Proc_GethUser(IN iUserId VARCHAR(50))
BEGIN
    SELECT u.iUserId, u.vUserName FROM USERMST u WHERE u.cStatusIndi <> 'D' ORDER BY u.vUserName, u.iUserId;
END //
DELIMITER ;

-- 5. User activity: one row a saved activity of a user in a study.
CREATE TABLE UserActivityLog (nActivityNo INT AUTO_INCREMENT PRIMARY KEY, iUserId INT, nStudyNo VARCHAR(200),
    iModifyBy INT, dModifyOn DATETIME, cStatusIndi VARCHAR(10), vAuditRemark VARCHAR(500), ExistUser VARCHAR(200));

DELIMITER //
CREATE OR REPLACE PROCEDURE Insert_UserActivityLog(IN iUserId VARCHAR(50), IN nStudyNo VARCHAR(200),
    IN iModifyBy VARCHAR(50), IN cStatusIndi VARCHAR(10), IN vAuditRemark VARCHAR(500), IN ExistUser VARCHAR(200))
BEGIN
    INSERT INTO UserActivityLog (iUserId, nStudyNo, iModifyBy, dModifyOn, cStatusIndi, vAuditRemark, ExistUser)
    VALUES (iUserId, nStudyNo, iModifyBy, NOW(), cStatusIndi, vAuditRemark, ExistUser);
    SELECT LAST_INSERT_ID() AS nActivityNo;
END //

-- The activities of the user in the study (sent under vStudyCode), latest first; the C# gives no
-- meaning to Mode, which is not used.
CREATE OR REPLACE PROCEDURE Get_UserActivityLog(IN Mode VARCHAR(50), IN vStudyCode VARCHAR(200), IN iUserId VARCHAR(50))
BEGIN
    SELECT l.* FROM UserActivityLog l
    WHERE (iUserId = '' OR l.iUserId = iUserId) AND (vStudyCode = '' OR l.nStudyNo = vStudyCode)
    ORDER BY l.nActivityNo DESC;
END //

-- The report: activities filtered by each of user, study and date range that is given
-- (dates as '2026-12-14' or '14-Dec-2026', both bounds taken as whole days, a blank one setting
-- no limit); Mode as above.
CREATE OR REPLACE PROCEDURE Proc_Get_UserActivityLogReport(IN ActivityMode VARCHAR(50), IN UserId VARCHAR(50),
    IN UserStudyNo VARCHAR(200), IN ActivityFromDate VARCHAR(50), IN ActivityToDate VARCHAR(50))
BEGIN
    DECLARE dFrom DATE DEFAULT COALESCE(STR_TO_DATE(NULLIF(LEFT(ActivityFromDate, 11), ''), '%d-%b-%Y'),
        CAST(NULLIF(ActivityFromDate, '') AS DATE));
    DECLARE dTo DATE DEFAULT COALESCE(STR_TO_DATE(NULLIF(LEFT(ActivityToDate, 11), ''), '%d-%b-%Y'),
        CAST(NULLIF(ActivityToDate, '') AS DATE));
    SELECT l.nActivityNo, l.iUserId, u.vUserName, u.vFirstName, u.vLastName, l.nStudyNo, l.cStatusIndi,
        l.vAuditRemark, l.ExistUser, l.dModifyOn
    FROM UserActivityLog l LEFT JOIN USERMST u ON u.iUserId = l.iUserId
    WHERE (UserId = '' OR l.iUserId = UserId) AND (UserStudyNo = '' OR l.nStudyNo = UserStudyNo)
        AND (dFrom IS NULL OR l.dModifyOn >= dFrom) AND (dTo IS NULL OR l.dModifyOn < dTo + INTERVAL 1 DAY)
    ORDER BY l.nActivityNo;
END //
DELIMITER ;

-- 6. Operations, the role-operation matrix, the menu of a profile, and scopes. Operations saved
-- here belong to this module and are stored with cOperationType 'PM', which the menu reads.
CREATE TABLE OperationMst (vOperationCode VARCHAR(50) PRIMARY KEY, vOperationName VARCHAR(200),
    vOperationPath VARCHAR(500), vParentOperationCode VARCHAR(50), iSeqNo INT, cOperationType VARCHAR(10),
    iModifyBy INT, dModifyOn DATETIME, cStatusIndi VARCHAR(200));
CREATE TABLE RoleOperationMatrix (nRoleOperationNo INT AUTO_INCREMENT PRIMARY KEY, vUserTypeCode VARCHAR(200),
    vOperationCode VARCHAR(50), cStatusIndi VARCHAR(10), cActiveFlag VARCHAR(10), iModifyBy INT, dModifyOn DATETIME);
CREATE TABLE ScopeMst (nScopeNo INT AUTO_INCREMENT PRIMARY KEY, vScopeName VARCHAR(200), vScopeValues VARCHAR(2000),
    vScopeValuesText VARCHAR(2000), vRemark VARCHAR(200), iModifyBy INT, dModifyOn DATETIME, cStatusIndi VARCHAR(10));

CREATE OR REPLACE VIEW View_Menu AS
SELECT r.nRoleOperationNo, r.vUserTypeCode, r.cActiveFlag, o.cOperationType, o.vOperationCode, o.vOperationName,
    o.vOperationPath, o.vParentOperationCode AS ParentID, o.iSeqNo
FROM RoleOperationMatrix r JOIN OperationMst o ON o.vOperationCode = r.vOperationCode
WHERE o.cStatusIndi <> 'D';

DELIMITER //
-- DataopMode 1 inserts (code '0': the next number, four digits), 2 updates the operation of the
-- code, 3 marks it 'D'; Column1 is the caller's message.
CREATE OR REPLACE PROCEDURE Insert_OperationMst(IN vOperationCode VARCHAR(50), IN vOperationName VARCHAR(200),
    IN vOperationPath VARCHAR(500), IN vParentOperationCode VARCHAR(50), IN iSeqNo VARCHAR(50),
    IN cStatusIndi VARCHAR(10), IN iModifyBy VARCHAR(50), IN DataopMode VARCHAR(10))
BEGIN
    IF DataopMode = '1' THEN
        INSERT INTO OperationMst (vOperationCode, vOperationName, vOperationPath, vParentOperationCode, iSeqNo,
            cOperationType, iModifyBy, dModifyOn, cStatusIndi)
        SELECT CASE WHEN vOperationCode IN ('', '0')
                THEN LPAD(IFNULL(MAX(CAST(o.vOperationCode AS UNSIGNED)), 0) + 1, 4, '0') ELSE vOperationCode END,
            vOperationName, vOperationPath, vParentOperationCode, iSeqNo, 'PM', iModifyBy, NOW(), cStatusIndi
        FROM OperationMst o;
        SELECT 'Operation details saved successfully.' AS Column1;
    ELSEIF DataopMode = '2' THEN
        UPDATE OperationMst o SET o.vOperationName = vOperationName, o.vOperationPath = vOperationPath,
            o.vParentOperationCode = vParentOperationCode, o.iSeqNo = iSeqNo, o.cStatusIndi = cStatusIndi,
            o.iModifyBy = iModifyBy, o.dModifyOn = NOW()
        WHERE o.vOperationCode = vOperationCode;
        SELECT 'Operation details updated successfully.' AS Column1;
    ELSEIF DataopMode = '3' THEN
        UPDATE OperationMst o SET o.cStatusIndi = 'D', o.iModifyBy = iModifyBy, o.dModifyOn = NOW()
        WHERE o.vOperationCode = vOperationCode;
        SELECT 'Operation details inactive successfully.' AS Column1;
    END IF;
END //

-- nRoleOperationNo 0 inserts a row, any other updates that row; returns its number.
CREATE OR REPLACE PROCEDURE Insert_RoleOperationMatrix(IN nRoleOperationNo VARCHAR(50), IN vUserTypeCode VARCHAR(200),
    IN vOperationCode VARCHAR(50), IN cStatusIndi VARCHAR(10), IN cActiveFlag VARCHAR(10), IN iModifyBy VARCHAR(50))
BEGIN
    DECLARE nNo INT DEFAULT nRoleOperationNo;
    IF nNo = 0 THEN
        INSERT INTO RoleOperationMatrix (vUserTypeCode, vOperationCode, cStatusIndi, cActiveFlag, iModifyBy, dModifyOn)
        VALUES (vUserTypeCode, vOperationCode, cStatusIndi, cActiveFlag, iModifyBy, NOW());
        SET nNo = LAST_INSERT_ID();
    ELSE
        UPDATE RoleOperationMatrix r SET r.vUserTypeCode = vUserTypeCode, r.vOperationCode = vOperationCode,
            r.cStatusIndi = cStatusIndi, r.cActiveFlag = cActiveFlag, r.iModifyBy = iModifyBy, r.dModifyOn = NOW()
        WHERE r.nRoleOperationNo = nNo;
    END IF;
    SELECT nNo AS nRoleOperationNo;
END //

-- DataopMode 1 inserts, 2 updates the scope nScopeNo, 3 marks it 'D'; Column1 is the scope's number.
CREATE OR REPLACE PROCEDURE Insert_ScopeMst(IN nScopeNo VARCHAR(50), IN vScopeName VARCHAR(200),
    IN vScopeValues VARCHAR(2000), IN vScopeValuesText VARCHAR(2000), IN iModifyBy VARCHAR(50),
    IN cStatusIndi VARCHAR(10), IN DataopMode VARCHAR(10), IN vRemark VARCHAR(200))
BEGIN
    DECLARE nNo INT DEFAULT nScopeNo;
    IF DataopMode = '1' THEN
        INSERT INTO ScopeMst (vScopeName, vScopeValues, vScopeValuesText, vRemark, iModifyBy, dModifyOn, cStatusIndi)
        VALUES (vScopeName, vScopeValues, vScopeValuesText, vRemark, iModifyBy, NOW(), cStatusIndi);
        SET nNo = LAST_INSERT_ID();
    ELSEIF DataopMode = '2' THEN
        UPDATE ScopeMst s SET s.vScopeName = vScopeName, s.vScopeValues = vScopeValues,
            s.vScopeValuesText = vScopeValuesText, s.vRemark = vRemark, s.iModifyBy = iModifyBy, s.dModifyOn = NOW(),
            s.cStatusIndi = cStatusIndi
        WHERE s.nScopeNo = nNo;
    ELSEIF DataopMode = '3' THEN
        UPDATE ScopeMst s SET s.cStatusIndi = 'D', s.vRemark = vRemark, s.iModifyBy = iModifyBy, s.dModifyOn = NOW()
        WHERE s.nScopeNo = nNo;
    END IF;
    SELECT nNo AS Column1, s.* FROM ScopeMst s WHERE s.nScopeNo = nNo;
END //

CREATE OR REPLACE PROCEDURE Proc_GetScopeValues()
BEGIN
    SELECT s.* FROM ScopeMst s WHERE s.cStatusIndi <> 'D' ORDER BY s.nScopeNo;
END //

-- The projects (workspaces) listed in the user's scope (vScopeValues, workspace ids split by
-- commas) whose project number holds vStudyCode.
CREATE OR REPLACE PROCEDURE Proc_ScopeWiseProject(IN vStudyCode VARCHAR(200), IN iUserId VARCHAR(50))
BEGIN
    SELECT w.vWorkSpaceId, w.vProjectNo, s.nScopeNo, s.vScopeName
    FROM USERMST u JOIN ScopeMst s ON s.nScopeNo = u.nScopeNo AND s.cStatusIndi <> 'D'
        JOIN WorkSpaceMst w ON FIND_IN_SET(w.vWorkSpaceId, REPLACE(s.vScopeValues, ' ', '')) > 0
    WHERE u.iUserId = iUserId AND w.vProjectNo LIKE CONCAT('%', IFNULL(vStudyCode, ''), '%')
    ORDER BY w.vProjectNo;
END //

-- The same, studies only (no parent workspace), as View_GetProjectNumber_ForStudy gives them.
CREATE OR REPLACE PROCEDURE Proc_ScopeWiseProject_ForStudy(IN vStudyCode VARCHAR(200), IN iUserId VARCHAR(50))
BEGIN
    SELECT w.vWorkSpaceId, w.vProjectNo, s.nScopeNo, s.vScopeName
    FROM USERMST u JOIN ScopeMst s ON s.nScopeNo = u.nScopeNo AND s.cStatusIndi <> 'D'
        JOIN WorkSpaceMst w ON FIND_IN_SET(w.vWorkSpaceId, REPLACE(s.vScopeValues, ' ', '')) > 0
    WHERE u.iUserId = iUserId AND w.vProjectNo LIKE CONCAT('%', IFNULL(vStudyCode, ''), '%')
        AND IFNULL(w.ParentWorkspaceId, '') = ''
    ORDER BY w.vProjectNo;
END //
DELIMITER ;

-- 7. E-mail setup: who (iUserId, one id or ids split by commas, of profile vUserTypeCode) gets the
-- e-mails of an operation in a workspace.
CREATE TABLE EmailSetup (SetupId INT AUTO_INCREMENT PRIMARY KEY, vWorkSpaceId VARCHAR(50), vOperation VARCHAR(200),
    vUserTypeCode VARCHAR(200), iUserId VARCHAR(2000), vUserRole VARCHAR(200), vRemark VARCHAR(200), iModifyBy INT,
    dModifyOn DATETIME, cStatusIndi VARCHAR(10));

DELIMITER //
-- DataopMode 1 inserts, 2 updates the setup SetupId (a blank status is stored as 'N'), 3 marks it
-- 'D'; returns the saved row.
CREATE OR REPLACE PROCEDURE Insert_EmailSetup(IN vWorkSpaceId VARCHAR(50), IN vOperation VARCHAR(200),
    IN vUserTypeCode VARCHAR(200), IN iUserId VARCHAR(2000), IN vRemark VARCHAR(200), IN iModifyBy VARCHAR(50),
    IN dModifyOn DATETIME, IN cStatusIndi VARCHAR(10), IN SetupId VARCHAR(50), IN vUserRole VARCHAR(200),
    IN DataopMode VARCHAR(10))
BEGIN
    DECLARE nId INT DEFAULT SetupId;
    IF DataopMode = '1' THEN
        INSERT INTO EmailSetup (vWorkSpaceId, vOperation, vUserTypeCode, iUserId, vUserRole, vRemark, iModifyBy,
            dModifyOn, cStatusIndi)
        VALUES (vWorkSpaceId, vOperation, vUserTypeCode, iUserId, vUserRole, vRemark, iModifyBy, dModifyOn,
            IFNULL(NULLIF(TRIM(cStatusIndi), ''), 'N'));
        SET nId = LAST_INSERT_ID();
    ELSEIF DataopMode = '2' THEN
        UPDATE EmailSetup e SET e.vWorkSpaceId = vWorkSpaceId, e.vOperation = vOperation, e.vUserTypeCode = vUserTypeCode,
            e.iUserId = iUserId, e.vUserRole = vUserRole, e.vRemark = vRemark, e.iModifyBy = iModifyBy,
            e.dModifyOn = dModifyOn, e.cStatusIndi = IFNULL(NULLIF(TRIM(cStatusIndi), ''), 'N')
        WHERE e.SetupId = nId;
    ELSEIF DataopMode = '3' THEN
        UPDATE EmailSetup e SET e.cStatusIndi = 'D', e.vRemark = vRemark, e.iModifyBy = iModifyBy, e.dModifyOn = dModifyOn
        WHERE e.SetupId = nId;
    END IF;
    SELECT e.* FROM EmailSetup e WHERE e.SetupId = nId;
END //

CREATE OR REPLACE PROCEDURE Get_EmailSetup(IN vWorkSpaceId VARCHAR(50))
BEGIN
    SELECT e.* FROM EmailSetup e WHERE e.vWorkSpaceId = vWorkSpaceId AND e.cStatusIndi <> 'D' ORDER BY e.SetupId;
END //

CREATE OR REPLACE PROCEDURE Proc_UserNameProfileWise(IN vUserTypeCode VARCHAR(200))
BEGIN
    SELECT u.iUserId, u.vUserName, u.vUserNameMst, u.vFirstName, u.vLastName, u.vEmailId FROM USERMST u
    WHERE u.vUserTypeCode = vUserTypeCode AND u.cStatusIndi <> 'D' ORDER BY u.vUserName;
END //

-- The users set up to get the e-mails of the operation in the workspace, with their addresses.
CREATE OR REPLACE PROCEDURE GetEmailForTransaction(IN vWorkSpaceId VARCHAR(50), IN vOperation VARCHAR(200))
BEGIN
    SELECT e.SetupId, e.vOperation, e.vUserTypeCode, e.vUserRole, u.iUserId, u.vUserName, u.vFirstName, u.vLastName,
        u.vEmailId
    FROM EmailSetup e JOIN USERMST u ON FIND_IN_SET(u.iUserId, REPLACE(e.iUserId, ' ', '')) > 0
    WHERE e.vWorkSpaceId = vWorkSpaceId AND e.vOperation = vOperation AND e.cStatusIndi <> 'D'
        AND u.cStatusIndi <> 'D'
    ORDER BY e.SetupId, u.iUserId;
END //
DELIMITER ;

-- 8. The project a user has set: DataopMode 1 inserts, 2 updates the row nSetProjectNo, 3 marks
-- it 'D'; returns the saved row. (PmsGeneralRepository.GetSetProjectDetails reads it with T-SQL's
-- SELECT top 1, which MariaDB rejects.)
CREATE TABLE SetProjectMst (nSetProjectNo INT AUTO_INCREMENT PRIMARY KEY, vWorkSpaceId VARCHAR(50),
    vProjectNo VARCHAR(200), iUserId INT, iModifyBy INT, dModifyOn DATETIME, cStatusIndi VARCHAR(10));

DELIMITER //
CREATE OR REPLACE PROCEDURE Insert_SetProjectMst(IN nSetProjectNo VARCHAR(50), IN vWorkSpaceId VARCHAR(50),
    IN vProjectNo VARCHAR(200), IN iUserId VARCHAR(50), IN iModifyBy VARCHAR(50), IN DataopMode VARCHAR(10))
BEGIN
    DECLARE nNo INT DEFAULT nSetProjectNo;
    IF DataopMode = '1' THEN
        INSERT INTO SetProjectMst (vWorkSpaceId, vProjectNo, iUserId, iModifyBy, dModifyOn, cStatusIndi)
        VALUES (vWorkSpaceId, vProjectNo, iUserId, iModifyBy, NOW(), 'N');
        SET nNo = LAST_INSERT_ID();
    ELSEIF DataopMode = '2' THEN
        UPDATE SetProjectMst p SET p.vWorkSpaceId = vWorkSpaceId, p.vProjectNo = vProjectNo, p.iModifyBy = iModifyBy,
            p.dModifyOn = NOW()
        WHERE p.nSetProjectNo = nNo;
    ELSEIF DataopMode = '3' THEN
        UPDATE SetProjectMst p SET p.cStatusIndi = 'D', p.iModifyBy = iModifyBy, p.dModifyOn = NOW()
        WHERE p.nSetProjectNo = nNo;
    END IF;
    SELECT p.* FROM SetProjectMst p WHERE p.nSetProjectNo = nNo;
END //
DELIMITER ;
