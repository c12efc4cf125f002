/*
 * Fifteen settable string properties with no logic or validation. Contact fields such as
 * ContactNumber and EmailAddress are free text with no format check, and every property stays null
 * until set.
 */
namespace BusinessDTO_ELROLIA
{
    public class PmsSiteMasterDTO
    {
        public string nStudyNo { get; set; }
        public string vSiteNumber { get; set; }
        public string vSponserName { get; set; }
        public string nClientNo { get; set; }
        public string iModifyBy { get; set; }
        public string vRemark { get; set; }
        public string cStatusIndi { get; set; }
        public string DATAOPMODE { get; set; }
        /// <summary>
        /// A separate string from nStudyNo; nothing here stops the two from being equal.
        /// </summary>
        public string nParentStudyNo { get; set; }
        public string vPIName { get; set; }
        public string vSiteName { get; set; }
        public string vSiteAddress { get; set; }
        public string ContactPerson { get; set; }
        public string ContactNumber { get; set; }
        public string EmailAddress { get; set; }
    }
}
