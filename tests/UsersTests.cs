/*
 * Tests user administration and the lookups built on it: the user master with its audit trail, the
 * user activity log, operations and the role matrix behind the profile menu, scopes that decide
 * which projects a user sees, e-mail setup, and the set-project record. Users are created through
 * SaveUser, imported from SignInTests with using static. Ids come from Db.NewId, and some tables
 * are seeded directly with Db.Query. Across these tests, DATAOPMODE 1, 2 and 3 insert, update and
 * delete or inactivate.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using BusinessDTO_ELROLIA;
using DatabaseOperation_ELROLIA.Contract;
using Xunit;
using static Backend.Tests.SignInTests;

namespace Backend.Tests
{
    public class UsersTests
    {
        [Fact]
        public void InsertUserMasterData_DefaultsBlankFields_EditsAndDeletes()
        {
            string login = Db.NewId("m-");
            PmsUserMasterRepository users = new PmsUserMasterRepository();
            // Only login, password and mode are given, and the returned row shows the stored
            // defaults: "0001" for user type and location, status "N", scope 1 and IsActive "A".
            DataRow saved = users.InsertUserMasterData(new PmsUserMaster { vLoginName = login, vLoginPass = "P#1", DATAOPMODE = "1" }).Rows[0];
            Assert.Equal(new object[] { "0001", "0001", "N", 1, "A" },
                new[] { saved["vUserTypeCode"], saved["vLocationCode"], saved["cStatusIndi"], saved["nScopeNo"], saved["IsActive"] });
            string id = saved["iUserId"].ToString();

            // The edit sends no password, yet the old-password check still passes, so an edit
            // without vLoginPass keeps the stored one.
            users.InsertUserMasterData(new PmsUserMaster { iUserId = id, vLoginName = login, vFirstName = "Ann", DATAOPMODE = "2" });
            Assert.Equal("Ann", new PmsLoginMstRepository().GetUser(login, "0001").Rows[0]["vFirstName"]);
            Assert.True(new PmsRecordFetchRepository().CheckOldPassword(id, "0001", "P#1"));
            PmsStorageLCNRepository lcn = new PmsStorageLCNRepository();
            Assert.Contains(lcn.UserListData(), u => u.vUserName == login && u.iUserId.ToString() == id);

            // After mode 3 the user leaves the list; the audit trail then has one row per mode,
            // with the first name blank at insert and "Ann" after the edit and on the delete row.
            users.InsertUserMasterData(new PmsUserMaster { iUserId = id, DATAOPMODE = "3" });
            Assert.DoesNotContain(lcn.UserListData(), u => u.vUserName == login);
            DataTable history = new PmsGeneralRepository().GetAuditTrail_UserMaster(new AuditTrailDTO { vTableName = "USERMSTAudit", vAuditFieldName = "iUserId", vAuditFieldValue = id });
            Assert.Equal(new[] { "1", "2", "3" }, Db.Column(history, "DataopMode"));
            Assert.Equal(new[] { "", "Ann", "Ann" }, Db.Column(history, "vFirstName"));
        }

        [Fact]
        public void PmsUserMaster_ListsTheStudyProducts()
        {
            string ws = Db.NewId("WS-");
            // A StudyProductMst row holding only the workspace id is enough for the listing to
            // include it.
            Db.Query("INSERT INTO StudyProductMst (vWorkSpaceId) VALUES ('" + ws + "')");
            Assert.Contains(new PmsUserMasterRepository().PmsUserMaster().Rows.Cast<DataRow>(), r => r["vWorkSpaceId"].ToString() == ws);
        }

        [Fact]
        public void UserActivity_IsSavedAndReported()
        {
            string id = SaveUser(Db.NewId("a-"), "0001", "x"), study = Db.NewId("S");
            PmsSiteMasterRepository site = new PmsSiteMasterRepository();
            PmsGet_UserActivity query = new PmsGet_UserActivity { iUserId = id, vStudyCode = study };
            // Before any save the query returns an empty string, and after the save it returns the
            // user id.
            Assert.Equal("", site.Get_UserActivity(query));
            Assert.Equal("User details saved successfully.", site.Save_UserActivity(new PmsSave_UserActivity { iUserId = id, nStudyNo = study, iModifyBy = id, cStatusIndi = "N", vAuditRemark = "opened" }));
            Assert.Equal(id, site.Get_UserActivity(query));

            PmsUserActivity report = new PmsUserActivity();
            DateTime today = DateTime.Today;
            // The from date is in dd-MMM-yyyy and the to date is in yyyy-MM-dd; both formats are
            // accepted. A to date of yesterday yields null, not an empty table.
            DataTable rows = report.Get_UserActivity(new PmsGetUserActivity { iUserId = id, nStudyNo = study,
                dFromDate = today.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture), dToDate = today.ToString("yyyy-MM-dd") });
            Assert.Equal("opened", rows.Rows[0]["vAuditRemark"]);
            Assert.Null(report.Get_UserActivity(new PmsGetUserActivity { iUserId = id, dToDate = today.AddDays(-1).ToString("yyyy-MM-dd") }));
            Assert.Single(report.Get_UserActivity(new PmsGetUserActivity { iUserId = id, dToDate = "" }).Rows); // a blank date sets no limit
        }

        [Fact]
        public void OperationsAndRoleMatrix_MakeTheProfileMenu()
        {
            string code = Db.NewId("O"), type = Db.NewId("R");
            PmsOperationMasterRepository operations = new PmsOperationMasterRepository();
            Assert.Equal("Operation details saved successfully.", operations.save_OperationMaster(new PmsOperationMasterDTO { vOperationCode = code, vOperationName = "Receipt", iSeqNo = "2", cStatusIndi = "N", DATAOPMODE = "1" }));
            new PmsRoleOperationMatrixRepository().save_RoleOperationMatrix(new PmsRoleOperationMatrixDTO { vUserTypeCode = type, vOperationCode = code });
            PmsStorageLCNRepository lcn = new PmsStorageLCNRepository();
            // The menu row for the role carries the operation code, ParentID "0" and active flag
            // "Y".
            DataRow item = lcn.GetProfileWiseMenu(type).Rows[0];
            Assert.Equal(new object[] { code, "0", "Y" }, new[] { item["vOperationCode"], item["ParentID"], item["cActiveFlag"] });

            // Mode 3 inactivates the operation, and it drops out of the role's menu.
            Assert.Equal("Operation details inactive successfully.", operations.save_OperationMaster(new PmsOperationMasterDTO { vOperationCode = code, DATAOPMODE = "3" }));
            Assert.Empty(lcn.GetProfileWiseMenu(type).Rows);
        }

        [Fact]
        public void Scopes_GiveTheUsersProjects()
        {
            string ws = Db.NewId("WS-"), project = Db.NewId("PRJ-"), site = Db.NewId("WS-");
            // Seeds a study workspace with no parent and a site under it whose project number is
            // the study's plus "-01".
            Db.Query("INSERT INTO WorkSpaceMst (vWorkSpaceId, vProjectNo, ParentWorkspaceId) VALUES ('" + ws + "', '" + project + "', NULL), ('" + site + "', '" + project + "-01', '" + ws + "')");
            PmsScopeMaterRepository scopes = new PmsScopeMaterRepository();
            // Scope values are the comma-joined workspace ids; the new scope number is read back
            // and listed with scope name "1".
            string scopeNo = scopes.Insert_UpdateScopeMaster(new PmsScopeMasterDTO { vScopeValues = ws + "," + site, vScopeValuesText = project, DATAOPMODE = "1" });
            Assert.Equal("1", scopes.GetScopeWiseProject().Rows.Cast<DataRow>().Single(r => r["nScopeNo"].ToString() == scopeNo)["vScopeName"]);

            string user = new PmsUserMasterRepository().InsertUserMasterData(new PmsUserMaster { vLoginName = Db.NewId("s-"), nScopeNo = scopeNo, DATAOPMODE = "1" }).Rows[0]["iUserId"].ToString();
            PmsGeneralRepository general = new PmsGeneralRepository();
            // Filtering by a part of the project number (its first four characters dropped)
            // matches both the study and its site, and an unrelated filter matches nothing.
            Assert.Equal(new[] { ws, site }, Db.Column(general.GetScopeWiseProject(user, project.Substring(4)), "vWorkSpaceId"));
            Assert.Equal(new[] { ws }, Db.Column(general.GetScopeWiseProjectForStudy(user, ""), "vWorkSpaceId")); // studies only
            Assert.Empty(general.GetScopeWiseProject(user, "other").Rows);

            // After the scope is removed with mode 3, the user sees no projects even with a blank
            // filter.
            scopes.UpdateScopeWiseProject(new PmsScopeMasterDTO { nScopeNo = scopeNo, DATAOPMODE = "3" });
            Assert.Empty(general.GetScopeWiseProject(user, "").Rows);
        }

        [Fact]
        public void EmailSetup_GivesTheAddressesOfATransaction()
        {
            string ws = Db.NewId("WS-"), type = Db.NewId("E"), loginA = Db.NewId("e-");
            // Both users share the new user type, so the profile-wise lookup finds exactly two.
            string a = SaveUser(loginA, type, "x"), b = SaveUser(Db.NewId("e-"), type, "x");
            PmsGeneralReportRepository report = new PmsGeneralReportRepository();
            Assert.Equal(2, report.GetUserNameProfileWise(new GeneralEmailDTO { vUserTypeCode = type }).Rows.Count);

            // Several users go in one setup as comma-joined ids, and the saved row returns an
            // empty vUserRole and the SetupId that GetEmailSetup reads back.
            DataRow saved = report.InsertEmailSetup(new EmailSetupDTO { vWorkSpaceId = ws, vOperation = "Receipt", vUserTypeCode = type, iUserId = a + "," + b, iModifyBy = a, DATAOPMODE = "1" }).Rows[0]; // no status: stored as 'N'
            Assert.Equal("", saved["vUserRole"]);
            Assert.Equal(saved["SetupId"], report.GetEmailSetup(new EmailSetupDTO { vWorkSpaceId = ws }).Rows[0]["SetupId"]);
            // The workspace and operation give one address per user in the setup, with user a's
            // first.
            DataTable mails = new PmsGeneralRepository().GetEmailForTransaction(ws, "Receipt");
            Assert.Equal(2, mails.Rows.Count);
            Assert.Equal(loginA + "@example.org", mails.Rows[0]["vEmailId"]);
        }

        [Fact]
        public void SetProject_IsStoredAndUpdated_AndTheLocationTimeRead()
        {
            string id = SaveUser(Db.NewId("w-"), "0001", "x"), ws = Db.NewId("WS-");
            PmsGeneralRepository general = new PmsGeneralRepository();
            // The insert returns nSetProjectNo, and mode 2 with that number updates in place,
            // leaving one row for the user with P-2, the user id as modifier (an int), and status
            // "N".
            string no = general.Insert_SetProjectMst(new SetProjectDTO { vWorkSpaceId = ws, vProjectNo = "P-1", iUserId = id, DATAOPMODE = "1" }).Rows[0]["nSetProjectNo"].ToString();
            general.Insert_SetProjectMst(new SetProjectDTO { nSetProjectNo = no, vWorkSpaceId = ws, vProjectNo = "P-2", iUserId = id, DATAOPMODE = "2" });
            DataRow stored = Db.Query("SELECT vProjectNo, iModifyBy, cStatusIndi FROM SetProjectMst WHERE iUserId = " + id).Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { "P-2", Convert.ToInt32(id), "N" }, stored.ItemArray);

            // The location time from GetDateTimeFormat(1) is checked to lie within a minute of the
            // local clock.
            DateTime now = (DateTime)general.GetDateTimeFormat(1).Rows[0]["Datetime"];
            Assert.InRange(now, DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }
    }
}
