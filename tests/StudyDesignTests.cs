/*
 * Saves and reads study design records through the save and fetch repositories: product designs,
 * treatment type mappings, view user types, parent and child projects, investigators and parent
 * studies. Each test saves through the save repository and reads back through the fetch
 * repository. The ws value is set per instance, and xUnit creates a new instance for each test.
 * Some tests insert master rows with raw SQL and read the generated ids with LAST_INSERT_ID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BusinessDTO_ELROLIA;
using DatabaseOperation_ELROLIA.Contract;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// Study design, treatment mapping, view user types, projects and investigators
    /// (PmsRecordSaveRepository, PmsRecordFetchRepository).
    /// </summary>
    public class StudyDesignTests
    {
        private readonly PmsRecordSaveRepository save = new PmsRecordSaveRepository();
        private readonly PmsRecordFetchRepository fetch = new PmsRecordFetchRepository();
        private readonly string ws = Db.NewId("WS-");

        [Fact]
        public void DesignSavedEditedAndReadBackWithItsProjectType()
        {
            StudyProductDesignDTO design = new StudyProductDesignDTO
            {
                vWorkSpaceID = ws, vRandomizationRatio = "1:1", vProjectTypeCode = "BE", cRandomizationType = "B", vRemarks = "first"
            };
            // A blank mode is an insert, a blank expiry 0.
            string no = Convert.ToString(save.Save_StudyProductDesign(new List<StudyProductDesignDTO> { design }).Tables[0].Rows[0]["nStudyProductDesignMstNo"]);
            // The number returned by the insert targets the edit, and mode "2" makes the second
            // save an update.
            design.nStudyProductDesignMstNo = no;
            design.vRemarks = "edited";
            design.DATAOPMODE = "2";
            save.Save_StudyProductDesign(new List<StudyProductDesignDTO> { design });

            DataTable rows = fetch.Proc_GetStudyProductDesignMst(design);
            Assert.Equal(new[] { no }, Db.Column(rows, "nStudyProductDesignMstNo"));
            Assert.Equal("edited", rows.Rows[0]["vRemarks"]);
            // The expected 0 is an int, so this passes only when the column holds an Int32. A
            // boxed long 0 would not compare equal.
            Assert.Equal(0, rows.Rows[0]["iExpiryDays"]);

            DataSet type = fetch.Proc_GetProjectType(new ProjectNameDTO { vWorkSpaceID = ws });
            // The project type result comes back in a table named PROJECTTYPEDATA.
            Assert.Equal("PROJECTTYPEDATA", type.Tables[0].TableName);
            Assert.Equal("BE", type.Tables[0].Rows[0]["vProjectTypeCode"]);
        }

        [Fact]
        public void TreatmentMappingSavedEditedAndSeenInItsAuditTrail()
        {
            TreatmentTypeMappingDTO mapping = new TreatmentTypeMappingDTO
            {
                vWorkSpaceID = ws, vFormulationType = "T", nProductTypeID = "7", iQty = "2", iModifyBy = "5", DATAOPMODE = "1"
            };
            // The first cell of the returned table is the new mapping number, kept for the edit
            // and the audit lookup.
            mapping.nTreatmentTypeNo = Convert.ToString(save.Save_TreatmentTypeMapping(new List<TreatmentTypeMappingDTO> { mapping }).Tables[0].Rows[0][0]);
            mapping.iQty = "3";
            mapping.DATAOPMODE = "2";
            save.Save_TreatmentTypeMapping(new List<TreatmentTypeMappingDTO> { mapping });

            DataTable audit = fetch.Proc_GetTreatmentTypeMappingAuditTrail(mapping).Tables[0];
            Assert.Equal(new[] { "1", "2" }, Db.Column(audit, "DataopMode"));
            // The audit rows follow the saves in order: quantity 2 on insert, then 3 on edit.
            Assert.Equal(new[] { "2", "3" }, Db.Column(audit, "iQty"));
            Assert.Equal(new[] { mapping.nTreatmentTypeNo, mapping.nTreatmentTypeNo }, Db.Column(audit, "nTreatmentTypeNo"));
        }

        [Fact]
        public void ViewUserTypesSavedForAMasterAndReadByItsName()
        {
            string master = "Master-" + ws;
            // The read-only user types are stored as one comma-separated string and read back
            // unchanged under the description.
            save.Save_StudyProductViewUserTypeDtl(new StudyProductViewUserTypeDTO
            {
                vDescription = master, vUserTypeCodeReadOnly = "0024,0031", vUserTypeCodeEmail = "0024", cActiveFlag = "Y"
            });
            DataTable rows = fetch.GetStudyProductViewUserTypeCode(master);
            Assert.Equal(new[] { "0024,0031" }, Db.Column(rows, "vUserTypeCodeReadOnly"));
        }

        [Fact]
        public void ProjectsInvestigatorsAndParentStudyRead()
        {
            // One statement inserts an active and a deleted user of type 0024. LAST_INSERT_ID
            // gives the id of the first row.
            string users = Convert.ToString(Db.Query("INSERT INTO USERMST (cStatusIndi, vUserTypeCode) VALUES ('N', '0024'), ('D', '0024'); SELECT LAST_INSERT_ID()").Rows[0][0]);
            // The deleted user is taken to be the next id after the active one.
            string deleted = Convert.ToString(Convert.ToInt32(users) + 1);
            string child = ws + "-C";
            // The parent workspace names the active user as its investigator. The child names "0",
            // which matches no user.
            Db.Query("INSERT INTO WorkSpaceMst (vWorkSpaceId, vPIName, cParentChildIndi) VALUES ('" + ws + "', '" + users + "', 'P'), ('" + child + "', '0', 'C')");

            Assert.Contains(ws, Db.Column(fetch.AllParentProject(new GeneralDTO { cParentChildIndi = "P" }).Tables[0], "vWorkSpaceId"));
            Assert.DoesNotContain(child, Db.Column(fetch.AllParentProject(new GeneralDTO { cParentChildIndi = "P" }).Tables[0], "vWorkSpaceId"));
            // With no indicator, parent and child workspaces are both listed.
            Assert.Contains(child, Db.Column(fetch.AllParentProject(new GeneralDTO()).Tables[0], "vWorkSpaceId"));

            Assert.Equal(1, fetch.PrincipalInvestigatorWorkSpaceMst(new GeneralDTO { vWorkSpaceId = ws }).Rows.Count);
            // The child's investigator "0" matches no user, so it has no row.
            Assert.Equal(0, fetch.PrincipalInvestigatorWorkSpaceMst(new GeneralDTO { vWorkSpaceId = child }).Rows.Count);
            string[] investigators = Db.Column(fetch.PrincipalInvestigator(), "iUserId");
            Assert.Contains(users, investigators);
            // Only active users are listed as investigators.
            Assert.DoesNotContain(deleted, investigators);

            string study = Convert.ToString(Db.Query("INSERT INTO StudyMst (nParentStudyNo) VALUES (0); SELECT LAST_INSERT_ID()").Rows[0][0]);
            string site = Convert.ToString(Db.Query("INSERT INTO StudyMst (nParentStudyNo) VALUES (" + study + "); SELECT LAST_INSERT_ID()").Rows[0][0]);
            DataSet parent = save.Proc_GetParentStudy(new PmsStudyMasterDTO { nStudyNo = site });
            // Looking up the site study returns its parent, the study saved with nParentStudyNo 0.
            Assert.Equal(new[] { study }, Db.Column(parent.Tables[0], "nStudyNo"));
        }
    }
}
