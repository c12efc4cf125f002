/*
 * Saves users through the user master and then drives the login repository with them. Covered
 * areas are password and type checks, profile and user lookups, counting failed logins, login and
 * logout records, location lists, one-time codes and SMS settings, and password changes. SaveUser
 * is the shared entry point that returns the new iUserId, which the other calls key on. Each test
 * uses fresh login names, so results can be picked out among users saved by other tests.
 */
using System;
using System.Data;
using System.Linq;
using BusinessDTO_ELROLIA;
using DatabaseOperation_ELROLIA.Contract;
using Xunit;

namespace Backend.Tests
{
    public class SignInTests
    {
        /// <summary>Saves a user through the user master; gives back its iUserId.</summary>
        internal static string SaveUser(string login, string typeCode, string password, string location = null)
        {
            // DATAOPMODE "1" inserts a new user. The returned table carries the new row, so the id
            // is read from its first row.
            DataTable saved = new PmsUserMasterRepository().InsertUserMasterData(new PmsUserMaster
            {
                vLoginName = login, vUserName = "Name " + login, vLoginPass = password, vUserTypeCode = typeCode,
                vLocationCode = location, vEmailId = login + "@example.org", DATAOPMODE = "1"
            });
            return saved.Rows[0]["iUserId"].ToString();
        }

        [Fact]
        public void LoginAuthentication_ComparesTheEncryptedPassword_AndLooksUpTheIdWithout()
        {
            string login = Db.NewId("u-");
            string id = SaveUser(login, "0002", "Secret#1");
            PmsLoginMstRepository repo = new PmsLoginMstRepository();
            // Both sign-in methods must pass the same four checks, so they are run through one
            // loop body.
            foreach (Func<LoginDetails, DataTable> signIn in new Func<LoginDetails, DataTable>[] { repo.LoginAuthentication, repo.LoginAuthentication_2MFA })
            {
                Assert.Equal(id, signIn(new LoginDetails { vUserName = login, vLoginPass = "Secret#1", vUserTypeCode = "0002" }).Rows[0]["iUserId"].ToString());
                // Only the letter case of the password differs here, so the password comparison is
                // case-sensitive.
                Assert.Empty(signIn(new LoginDetails { vUserName = login, vLoginPass = "secret#1", vUserTypeCode = "0002" }).Rows);
                // A correct password under another user type gives no row, because the type code
                // is part of the match.
                Assert.Empty(signIn(new LoginDetails { vUserName = login, vLoginPass = "Secret#1", vUserTypeCode = "0001" }).Rows);
                // Leaving the password out still returns the user's id, which is the lookup-only
                // path named by the test.
                Assert.Equal(id, signIn(new LoginDetails { vUserName = login, vUserTypeCode = "0002" }).Rows[0]["iUserId"].ToString());
            }
            // GetADStatus returns the words "True" or "False" as text, not a bool.
            Assert.Equal("True", repo.GetADStatus("directory.user", "Directory#1"));
            Assert.Equal("False", repo.GetADStatus("directory.user", "wrong"));
        }

        [Fact]
        public void GetProfileAndGetUser_ReadTheSavedProfiles()
        {
            string login = Db.NewId("p-"), a = Db.NewId("T"), b = Db.NewId("T");
            Db.Query("INSERT INTO UserTypeMst VALUES ('" + a + "', 'Zeta'), ('" + b + "', 'Alpha')");
            string idA = SaveUser(login, a, "x"), idB = SaveUser(login, b, "x");
            PmsLoginMstRepository repo = new PmsLoginMstRepository();
            // GetProfile orders by user type name: "Alpha" (type b) sorts before "Zeta" (type a),
            // so idB comes before idA.
            Assert.Equal(new[] { idB, idA }, repo.GetProfile(login).Rows.Cast<DataRow>().Select(r => r["iUserId"].ToString()));
            Assert.Equal(idA, repo.GetUser(login, a).Rows[0]["iUserId"].ToString());

            // Mode "3" on only the user id removes the user from what GetUser returns.
            new PmsUserMasterRepository().InsertUserMasterData(new PmsUserMaster { iUserId = idA, DATAOPMODE = "3" });
            Assert.Empty(repo.GetUser(login, a).Rows);
        }

        [Fact]
        public void LoginFailures_AreCountedAndRead()
        {
            PmsLoginMstRepository repo = new PmsLoginMstRepository();
            LoginDetails details = new LoginDetails { vUserName = Db.NewId("f-"), vUserTypeCode = "0001", vIPAddress = "host-a" };
            Assert.Empty(repo.ValidateBlockedData(details).Rows);
            // Each call adds one failure, so two calls give a count of 2.
            repo.AssingLoginFailureDetails(details);
            details.vIPAddress = null;
            repo.AssingLoginFailureDetails(details);
            // The read comes after the second failure, whose null IP is stored as empty text and
            // replaces host-a.
            DataRow read = repo.ValidateBlockedData(details).Rows[0];
            Assert.Equal(2, Convert.ToInt32(read["nFailureCount"]));
            Assert.Equal("", read["vIPAddress"]);
        }

        [Fact]
        public void SaveUserLoginDetails_StoresLoginThenLogout()
        {
            string id = SaveUser(Db.NewId("l-"), "0001", "x");
            PmsLoginMstRepository repo = new PmsLoginMstRepository();
            // Mode "1" records a login with its IP and user agent.
            repo.save_UserLoginDetails(new LoginDetails { iUserId = id, vIPAddress = "host-b", vUserAgent = "agent", DataopMode = "1" });
            // Mode "2" records the logout. The returned row keeps the login's IP and now has a
            // logout time.
            DataRow logout = repo.save_UserLoginDetails(new LoginDetails { iUserId = id, vGUID = "0", DataopMode = "2" }).Rows[0];
            Assert.Equal("host-b", logout["vIPAddress"]);
            Assert.NotEqual(DBNull.Value, logout["dLogoutOn"]);
            // With no mode given, the call reads the user's records back: one row for the single
            // session.
            Assert.Single(repo.save_UserLoginDetails(new LoginDetails { iUserId = id }).Rows);
        }

        [Fact]
        public void GetUserLocation_ListsLocationsByName()
        {
            string code = Db.NewId("L");
            Db.Query("INSERT INTO LocationMst (vLocationCode, vLocationName, cLocationType, cStatusIndi) VALUES ('" + code + "1', 'Zz " + code + "', 'L', 'N'), ('" + code + "2', 'Aa " + code + "', 'L', 'N')");
            var mine = new PmsLoginMstRepository().GetUserLocation("").Rows.Cast<DataRow>().Where(r => r["vLocationName"].ToString().EndsWith(code));
            // Sorted by name, "Aa …" precedes "Zz …", so code2 comes before code1.
            Assert.Equal(new[] { code + "2", code + "1" }, mine.Select(r => r["vLocationCode"].ToString()));
        }

        [Fact]
        public void OneTimeCodeAndSmsSettings_AreReadForTheUser()
        {
            string login = Db.NewId("o-"), location = Db.NewId("S");
            // The user's location code is what GetSmsDetails later matches against SmsInfoMst.
            string id = SaveUser(login, "0001", "x", location);
            PmsLoginMstRepository repo = new PmsLoginMstRepository();
            repo.Insert_Otp(id, "123456");
            DataRow otp = repo.GetUserOTPInfo(login).Rows[0];
            Assert.Equal("123456", otp["OTP"]);
            // The stored code is valid for a window of ten minutes, rounded to whole minutes.
            Assert.Equal(10, Math.Round(((DateTime)otp["dEndTime"] - (DateTime)otp["dStartTime"]).TotalMinutes));
            Assert.Empty(repo.GetUserOTPInfo(Db.NewId("none-")).Rows);
            // Before any SMS row exists, an unknown login gives no settings.
            Assert.Empty(repo.GetSmsDetails(Db.NewId("none-"), "0001").Rows);

            Db.Query("INSERT INTO SmsInfoMst (vSMSLocationCode, vSMSApiUrl, cStatusIndi) VALUES ('" + location + "', 'sms/" + location + "', 'N')");
            // The SMS row is found through the login's user location, not through the login name
            // itself.
            Assert.Equal("sms/" + location, repo.GetSmsDetails(login, "0001").Rows[0]["vSMSApiUrl"]);
        }

        [Fact]
        public void ChangePassword_ReplacesTheStoredPassword()
        {
            string login = Db.NewId("c-");
            string id = SaveUser(login, "0001", "Old#1");
            PmsRecordFetchRepository fetch = new PmsRecordFetchRepository();
            Assert.True(fetch.CheckOldPassword(id, "0001", "Old#1"));

            // Status "E" marks this as an edit of the existing password. The first cell of the
            // first result table reports "1" on success.
            DataSet result = new PmsChangePwd().Insert_ChangePassword(new ChangePasswordData { iUserId = id, ConfirmNewPassword = "New#2", iModifyBy = id, cStatusIndi = "E" });
            Assert.Equal("1", result.Tables[0].Rows[0]["Column1"].ToString());
            Assert.True(fetch.CheckOldPassword(id, "0001", "New#2"));
            Assert.False(fetch.CheckOldPassword(id, "0001", "Old#1"));
            // Sign-in takes the new password right away, giving exactly one row.
            Assert.Single(new PmsLoginMstRepository().LoginAuthentication(new LoginDetails { vUserName = login, vLoginPass = "New#2", vUserTypeCode = "0001" }).Rows);
        }
    }
}
