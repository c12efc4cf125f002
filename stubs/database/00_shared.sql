-- STAND-IN for the production SQL Server database (see run.sh): the tables that several groups
-- of jobs share, each with its key; each group's file adds the columns that its jobs read and
-- write (ALTER TABLE ... ADD COLUMN IF NOT EXISTS), and its own tables, views and procedures.

CREATE FUNCTION GETDATE() RETURNS DATETIME RETURN NOW();

CREATE TABLE USERMST (iUserId INT AUTO_INCREMENT PRIMARY KEY);
CREATE TABLE LocationMst (nLocationNo INT AUTO_INCREMENT PRIMARY KEY);
CREATE TABLE WorkSpaceMst (vWorkSpaceId VARCHAR(50) PRIMARY KEY);
CREATE TABLE StudyProductMst (nProductNo INT AUTO_INCREMENT PRIMARY KEY, vWorkSpaceId VARCHAR(50));
CREATE TABLE StudyProductBatchMst (nStudyProductBatchNo INT AUTO_INCREMENT PRIMARY KEY);
CREATE TABLE StudyProductTransactionHdr (nTransactionNo INT AUTO_INCREMENT PRIMARY KEY);
CREATE TABLE StudyProductTransactionDtl (nTransactionDtlNo INT AUTO_INCREMENT PRIMARY KEY);
CREATE TABLE StudyProductBatchStockMst (nBatchStockNo INT AUTO_INCREMENT PRIMARY KEY);

-- Read by PmsStudyPrdctRepository.GetStudyProduct and PmsUserMasterRepository.PmsUserMaster: the
-- study products of a workspace, or of all workspaces when none is given.
DELIMITER //
CREATE PROCEDURE Proc_GetStudyProjectWiseData(IN vWorkSpaceId VARCHAR(50))
BEGIN
    SELECT p.* FROM StudyProductMst p
    WHERE IFNULL(vWorkSpaceId, '') = '' OR p.vWorkSpaceId = vWorkSpaceId
    ORDER BY p.nProductNo;
END //
DELIMITER ;
