/*
 * Sixteen settable string properties with no logic. vSponsorName is spelled with an o here, while
 * PmsSiteMasterDTO has vSponserName, so code that maps between the two must name each one as
 * declared.
 */
namespace BusinessDTO_ELROLIA
{
    public class PmsStudyMasterDTO
    {
        public string nStudyNo { get; set; }
        public string vStudyCode { get; set; }
        public string vStudyName { get; set; }
        public string nClientNo { get; set; }
        public string iModifyBy { get; set; }
        public string vRemark { get; set; }
        public string cStatusIndi { get; set; }
        public string vSponsorName { get; set; }
        public string DATAOPMODE { get; set; }
        public string vSubmission { get; set; }
        public string vPhase { get; set; }
        public string vOtherDetails { get; set; }
        public string nParentStudyNo { get; set; }
        public string vPIName { get; set; }
        public string vSiteName { get; set; }
        public string vSiteAddress { get; set; }
    }
}
