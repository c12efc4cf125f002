/*
 * Exercises the master-data repositories against the database. Each test saves rows through a
 * repository, then reads them back and asserts on the stored columns and the returned messages;
 * reads go through raw SQL or through the repository's own list, lookup and audit methods. Saves
 * pass DATAOPMODE "1" to insert, "2" to edit and "3" to delete. Later steps read back ids that
 * earlier steps created, so the steps inside a test must run in order. Each test keys its rows by
 * a value from Db.NewId and filters its reads by that value.
 */
using System;
using System.Data;
using System.Linq;
using BusinessDTO_ELROLIA;
using DatabaseOperation_ELROLIA.Contract;
using Xunit;

namespace Backend.Tests
{
    public class MastersTests
    {
        [Fact]
        public void ClientAndSponsorSavesStoreTheRowsAndABlankStatusAsN()
        {
            string code = Db.NewId("CL-");
            Assert.Equal("Client details saved successfully.", new PmsClientMasterRepository().InsertDataClientMaster(
                new PmsClientMasterDTO { vClientCode = code, vClientName = "Acme", iModifyBy = "1", DATAOPMODE = "1" }));
            // The edit finds the client by the same code with DATAOPMODE "2" and sends no
            // iModifyBy. The row read next shows the name was replaced and status "E" was stored
            // as given.
            new PmsClientMasterRepository().InsertDataClientMaster(
                new PmsClientMasterDTO { vClientCode = code, vClientName = "Acme Ltd", cStatusIndi = "E", DATAOPMODE = "2" });
            // Reads the table directly rather than through the repository, so the assertions check
            // what was stored, not what a list method returns.
            DataRow client = Db.Query("SELECT * FROM ClientMst WHERE vClientCode = '" + code + "'").Rows[0];
            Assert.Equal("Acme Ltd", client["vClientName"]);
            Assert.Equal("E", client["cStatusIndi"]);

            // The sponsor is saved with no cStatusIndi at all, and the row is expected to hold
            // "N".
            Assert.Equal("Sponsor details saved successfully.", new PmsSponserMasterRepository().InsertDataSponserMaster(
                new PmsSponserMasterDTO { vSponserCode = code, vSponserName = "Pharma Co", DATAOPMODE = "1" }));
            DataRow sponsor = Db.Query("SELECT * FROM SponserMst WHERE vSponserCode = '" + code + "'").Rows[0];
            Assert.Equal("N", sponsor["cStatusIndi"]);
        }

        [Fact]
        public void SitesSavedUnderAStudyAreCountedForTheNextSite()
        {
            string code = Db.NewId("ST-");
            Assert.Equal("Study details saved successfully.", new PmsStudyMasterRepository().save_StudyMaster(
                new PmsStudyMasterDTO { vStudyCode = code, vStudyName = "Trial", vPhase = "II", iModifyBy = "1", DATAOPMODE = "1" }));
            // The study number is not set on the DTO, so it is read back by study code to link the
            // sites to this study.
            int studyNo = Convert.ToInt32(Db.Query("SELECT nStudyNo FROM StudyMst WHERE vStudyCode = '" + code + "'").Rows[0][0]);
            PmsSiteMasterRepository sites = new PmsSiteMasterRepository();
            // With no sites the count is already 1, and after two sites it is 3. GetSiteChildCount
            // therefore answers the existing count plus one, which is the place the next site
            // would take.
            Assert.Equal(1, sites.GetSiteChildCount(studyNo));

            Assert.Equal("Site details saved successfully.", sites.save_SiteMaster(new PmsSiteMasterDTO
                { vSiteNumber = code + "-01", vSiteName = "City Clinic", ContactPerson = "Dr Rao", nParentStudyNo = studyNo.ToString(), iModifyBy = "1", DATAOPMODE = "1" }));
            DataRow site = Db.Query("SELECT * FROM View_SiteMst WHERE vSiteNumber = '" + code + "-01'").Rows[0];
            Assert.Equal("Dr Rao", site["ContactPerson"]);
            // The site's nSiteNo is passed as nStudyNo, and the first row that comes back is
            // expected to be the parent study: its phase "II" came from the study save above.
            DataRow study = new PmsRecordSaveRepository().Proc_GetParentStudy(new PmsStudyMasterDTO { nStudyNo = site["nSiteNo"].ToString() }).Tables[0].Rows[0];
            Assert.Equal("II", study["vPhase"]);
            // A second site with only a number and a parent is enough to be counted.
            sites.save_SiteMaster(new PmsSiteMasterDTO { vSiteNumber = code + "-02", nParentStudyNo = studyNo.ToString(), iModifyBy = "1", DATAOPMODE = "1" });
            Assert.Equal(3, sites.GetSiteChildCount(studyNo));
        }

        [Fact]
        public void ProductTypeUnitAndStatusOfStockAreSavedEditedListedAndAudited()
        {
            string loc = Db.NewId("LC-");
            PmsProductTypeRepository types = new PmsProductTypeRepository();
            Assert.Equal("Data Saved Successfully !!", types.InsertEditProductTypeMasterRepo(
                new ProductTypeDTO { vProductType = "Tablet", vLocationCode = loc, iModifyBy = "1", cStatusIndi = "N", DATAOPMODE = "1" }));
            // This location holds only the type just saved, so Rows[0] is that type and its id
            // drives the edit and the audit lookup.
            string typeId = types.GetProductTypeRepo(new ProductTypeDTO { vLocationCode = loc }).Rows[0]["nProductTypeID"].ToString();
            types.InsertEditProductTypeMasterRepo(new ProductTypeDTO
                { nProductTypeID = typeId, vProductType = "Capsule", vLocationCode = loc, iModifyBy = "1", cStatusIndi = "E", DATAOPMODE = "2" });
            Assert.Equal("Capsule", types.GetProductTypeRepo(new ProductTypeDTO { vLocationCode = loc }).Rows[0]["vProductType"]);
            // The audit trail has one row per save, in save order: the inserted name and then the
            // edited one.
            Assert.Equal(new[] { "Tablet", "Capsule" }, types.GetProductTypeAuditRepo(typeId).AsEnumerable().Select(r => r["vProductType"].ToString()));
            // A non-numeric id is refused before the database is reached.
            Assert.Throws<FormatException>(() => types.InsertEditProductTypeMasterRepo(new ProductTypeDTO { nProductTypeID = "x" }));

            PmsUnitofStockRepository units = new PmsUnitofStockRepository();
            units.InsertEditUnitofStockMasterRepo(new UnitofStockDTO { vUnitofStock = "Box", vLocationCode = loc, iModifyBy = "1", cStatusIndi = "N", DATAOPMODE = "1" });
            DataRow unit = units.GetUnitofStockRepo(new UnitofStockDTO { vLocationCode = loc }).Rows[0];
            // An insert alone already leaves one audit row, which carries the saved unit name.
            Assert.Equal("Box", units.GetUnitofStockAuditRepo(unit["nUnitofStockID"].ToString()).Rows[0]["vUnitofStock"]);

            PmsStatusofStockRepository statuses = new PmsStatusofStockRepository();
            statuses.InsertEditStatusofStockMasterRepo(new StatusOfStockDTO { vStatusofStock = "Released", vLocationCode = loc, iModifyBy = "1", cStatusIndi = "N", DATAOPMODE = "1" });
            string statusId = statuses.GetStatusofStockRepo(new StatusOfStockDTO { vLocationCode = loc }).Rows[0]["nStatusofStockID"].ToString();
            // DATAOPMODE "3" deletes. The row stays in the list with cStatusIndi "D", and the
            // audit holds modes "1" then "3".
            statuses.InsertEditStatusofStockMasterRepo(new StatusOfStockDTO
                { nStatusofStockID = statusId, vStatusofStock = "Released", vLocationCode = loc, iModifyBy = "1", DATAOPMODE = "3" });
            Assert.Equal("D", statuses.GetStatusofStockRepo(new StatusOfStockDTO { vLocationCode = loc }).Rows[0]["cStatusIndi"]);
            Assert.Equal(new[] { "1", "3" }, statuses.GetStatusofStockAuditRepo(statusId).AsEnumerable().Select(r => r["DataopMode"].ToString()));
        }

        [Fact]
        public void ReasonIsSavedAndDeletedWithItsAuditTrail()
        {
            string loc = Db.NewId("LC-"), op = Db.NewId("OP-");
            // The operation is inserted directly so that the reason has an existing operation code
            // to point at, and so that GetOperationList can be checked for it.
            Db.Query("INSERT INTO OperationMst (vOperationCode, vOperationName) VALUES ('" + op + "', 'Receipt')");
            PmsReasonMstRepository reasons = new PmsReasonMstRepository();
            Assert.Contains(reasons.GetOperationList().AsEnumerable(), r => r["vOperationCode"].ToString() == op);

            // No nReasonNo or mode is given; status "N" alone makes this an insert, and the call
            // is expected to answer "N".
            Assert.Equal("N", reasons.InsertUpdateDataPmsReason(new PmsReasonMstDTO
                { vReasonDesc = "Damaged", vOperationCode = op, vLocationCode = loc, iModifyBy = "1", cStatusIndi = "N" }));
            DataRow reason = reasons.GetResonData(new PmsReasonMstDTO { vLocationCode = loc }).Rows[0];
            string no = reason["nReasonNo"].ToString();
            // The same reason number with status "D" deletes. The list no longer shows the reason,
            // but a lookup by number still finds it marked "D", and its audit reads "N" then "D".
            reasons.InsertUpdateDataPmsReason(new PmsReasonMstDTO
                { nReasonNo = no, vReasonDesc = "Damaged", vOperationCode = op, vLocationCode = loc, iModifyBy = "1", cStatusIndi = "D", vRemark = "unused" });
            Assert.Empty(reasons.GetResonData(new PmsReasonMstDTO { vLocationCode = loc }).Rows);
            Assert.Equal("D", reasons.GetReasonDataRepo(no).Rows[0]["cStatusIndi"]);
            Assert.Equal(new[] { "N", "D" }, reasons.GetAuditTrailRepo(no).AsEnumerable().Select(r => r["cStatusIndi"].ToString()));
            // Any other status sends neither a reason number nor a mode, and nothing is stored.
            reasons.InsertUpdateDataPmsReason(new PmsReasonMstDTO { vReasonDesc = "x", vLocationCode = loc, cStatusIndi = "X" });
            Assert.Empty(reasons.GetResonData(new PmsReasonMstDTO { vLocationCode = loc }).Rows);
        }

        [Fact]
        public void PeriodSavedComesBackFromTheList()
        {
            string name = Db.NewId("FY-");
            // Dates are given as day-month-name-year text.
            new PmsPeriodReporsitory().InsertDataPmsPeriod(new PmsPeriodDTO
            {
                vPmsPeriodName = name, dPeriodStartDate = "01-Jan-2026", dPeriodEndDate = "31-Dec-2026",
                dPeriodEvaluationStartDate = "01-Jan-2027", dPeriodEvaluationEndDate = "31-Jan-2027",
                cIsactive = "Y", cReplicaFlag = "N", nModifyBy = "1"
            });
            // GetAllPmsPeriod takes no filter, so the new period is picked out by its name.
            DataRow period = new PmsPeriodReporsitory().GetAllPmsPeriod().AsEnumerable().Single(r => r["vPmsPeriodName"].ToString() == name);
            // The end date is compared as a string, so the list must return it as the same text
            // that was saved.
            Assert.Equal("31-Dec-2026", period["dPeriodEndDate"]);
            Assert.Equal("Y", period["cIsactive"]);
        }

        [Fact]
        public void UploadedDocumentIsListedForItsWorkspaceUntilDeleted()
        {
            string ws = Db.NewId("WS-");
            PmsDocumentRepository documents = new PmsDocumentRepository();
            Assert.Equal("Data Saved Successfully", documents.FileUploadRepo(new GeneralDTO
                { vWorkSpaceId = ws, vOperationCode = "OP", vRefNo = "R1", vDescription = "Protocol", vFilePath = "files/protocol.pdf", iModifyBy = "1", cStatusIndi = "N", DATAOPMODE = "1" }));
            // Listing by workspace and "1" is expected to show exactly the one uploaded file.
            DataRow file = Assert.Single(documents.GetFileNameProjectWise(ws, "1").AsEnumerable());
            Assert.Equal("files/protocol.pdf", file["vFilePath"]);
            // Mode "3" with the file number deletes it, and afterwards the workspace lists
            // nothing.
            documents.FileUploadRepo(new GeneralDTO { nFileNo = file["nFileNo"].ToString(), vWorkSpaceId = ws, iModifyBy = "1", DATAOPMODE = "3" });
            Assert.Empty(documents.GetFileNameProjectWise(ws, "1").Rows);
        }
    }
}
