/*
 * Input for LoginAuthentication. The example sets only vUserName, vLoginPass and vUserTypeCode,
 * which leaves the other six of its nine strings null.
 */
namespace BusinessDTO_ELROLIA
{
    public class LoginDetails
    {
        public string vUserName { get; set; }
        public string vLoginPass { get; set; }
        public string vUserTypeCode { get; set; }
        public string vIPAddress { get; set; }
        public string vUserAgent { get; set; }
        public string vGUID { get; set; }
        public string iUserId { get; set; }
        public string vUTCHourDiff { get; set; }
        public string DataopMode { get; set; }
    }
}
