/*
 * Calls the repositories in a fixed order and prints each returned table through Print. The user
 * is saved first because every later step depends on it. The sign-ins use its login and password.
 * The password change and the old-password check use the iUserId read back from the saved table.
 * The last two sign-ins run after the change, so they show how each password fares once it is
 * replaced.
 */
using System;
using System.Data;
using BusinessDTO_ELROLIA;
using DatabaseOperation_ELROLIA.Contract;

namespace Example
{
    /// <summary>
    /// Runs a few sign-in jobs through the repositories on the database that the settings name
    /// (run it with stubs/database/run.sh): saves a user, signs in with the right and a wrong
    /// password, changes the password and signs in again.
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            string login = "example.user";
            PmsUserMasterRepository users = new PmsUserMasterRepository();
            PmsLoginMstRepository logins = new PmsLoginMstRepository();

            DataTable saved = users.InsertUserMasterData(new PmsUserMaster
            {
                vLoginName = login, vUserName = "Example User", vFirstName = "Example", vLastName = "User",
                vLoginPass = "First#1", vEmailId = "example.user@example.org", DATAOPMODE = "1"
            });
            // Rows[0] throws if the save returns no rows. The id is kept as text because
            // ChangePasswordData takes strings.
            string userId = saved.Rows[0]["iUserId"].ToString();
            Print("Saved user", saved);

            Print("Sign in with the right password", logins.LoginAuthentication(new LoginDetails { vUserName = login, vLoginPass = "First#1", vUserTypeCode = "0001" }));
            // This password differs from the saved one only in the case of its first letter, so
            // the result shows how case is treated.
            Print("Sign in with a wrong password", logins.LoginAuthentication(new LoginDetails { vUserName = login, vLoginPass = "first#1", vUserTypeCode = "0001" }));

            // The same id is passed as both the user and the modifier. Tables[0] throws if the
            // call returns no tables.
            DataSet changed = new PmsChangePwd().Insert_ChangePassword(new ChangePasswordData { iUserId = userId, ConfirmNewPassword = "Second#2", iModifyBy = userId, cStatusIndi = "E" });
            Print("Change the password (users changed)", changed.Tables[0]);
            Console.WriteLine("Is the old password still the password? " + new PmsRecordFetchRepository().CheckOldPassword(userId, "0001", "First#1"));
            Print("Sign in with the old password", logins.LoginAuthentication(new LoginDetails { vUserName = login, vLoginPass = "First#1", vUserTypeCode = "0001" }));
            Print("Sign in with the new password", logins.LoginAuthentication(new LoginDetails { vUserName = login, vLoginPass = "Second#2", vUserTypeCode = "0001" }));
        }

        /// <summary>
        /// Writes the title and the row count, then each non-empty cell as an indented "name =
        /// value" line. A DBNull cell turns into empty text and is skipped, so a row of only empty
        /// cells prints nothing.
        /// </summary>
        private static void Print(string title, DataTable table)
        {
            Console.WriteLine(title + ": " + table.Rows.Count + " row(s)");
            foreach (DataRow row in table.Rows)
            {
                foreach (DataColumn column in table.Columns)
                {
                    if (row[column].ToString() != "")
                    {
                        Console.WriteLine("    " + column.ColumnName + " = " + row[column]);
                    }
                }
            }
        }
    }
}
