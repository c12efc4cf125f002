/*
 * Nineteen settable string properties with no logic, each null until set.
 */
namespace BusinessDTO_ELROLIA
{
    public class PMSRandomizationDTO
    {
        public string vWorkSpaceId { get; set; }
        public string vSubjectID { get; set; }
        public string vRandomizationNo { get; set; }
        public string cIsAllowNextVisit { get; set; }
        public string vRemark { get; set; }
        public string iModifyBy { get; set; }
        public string vVisit { get; set; }
        /// <summary>
        /// Named DATAMODE here, not DATAOPMODE as in several other DTOs, so code written against
        /// one name does not compile against the other.
        /// </summary>
        public string DATAMODE { get; set; }
        public string vSiteNo { get; set; }
        public string vFirstName { get; set; }
        public string vMiddleName { get; set; }
        public string vLocationcode { get; set; }
        public string vSurName { get; set; }
        public string vInitials { get; set; }
        /// <summary>
        /// Dates are strings, so nothing here checks their format or that dBirthDate falls before
        /// dPatientRegistrationDate.
        /// </summary>
        public string dBirthDate { get; set; }
        public string dPatientRegistrationDate { get; set; }
        public string cStatusIndi { get; set; }
        public string iTreatementArm { get; set; }
        public string vMySubjectNoNew { get; set; }
    }
}
