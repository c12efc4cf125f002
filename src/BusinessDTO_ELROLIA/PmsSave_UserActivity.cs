/*
 * Six string properties with no logic; ExistUser, like the rest, is text rather than a bool.
 */
namespace BusinessDTO_ELROLIA
{
    public class PmsSave_UserActivity
    {
        public string iUserId { get; set; }
        public string nStudyNo { get; set; }
        public string iModifyBy { get; set; }
        public string cStatusIndi { get; set; }
        public string vAuditRemark { get; set; }
        public string ExistUser { get; set; }
    }
}
