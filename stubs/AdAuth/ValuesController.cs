// STAND-IN: the directory (Active Directory) sign-in service that PmsLoginMstRepository.GetADStatus
// calls can't be had here. This plain replacement checks the user name and password against the
// accounts listed in the AdAuth_Accounts setting (environment), as "user:password" pairs split by ';'.
using System;

namespace AdAuth.Controllers
{
    public class ValuesController
    {
        public string IsAdAuth(string username, string password)
        {
            string accounts = Environment.GetEnvironmentVariable("AdAuth_Accounts") ?? "";
            foreach (string account in accounts.Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                int colon = account.IndexOf(':');
                if (colon > 0 && string.Equals(account.Substring(0, colon), username, StringComparison.OrdinalIgnoreCase)
                    && account.Substring(colon + 1) == password)
                {
                    return "True";
                }
            }
            return "False";
        }
    }
}
