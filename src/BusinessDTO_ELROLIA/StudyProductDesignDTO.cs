/*
 * Holds one record's values as seventeen string properties with no defaults, so any unset value
 * stays null, and values such as iExpiryDays travel as text too.
 */
namespace BusinessDTO_ELROLIA
{
    public class StudyProductDesignDTO
    {
        public string vWorkSpaceID { get; set; }
        public string nStudyProductDesignMstNo { get; set; }
        public string vRandomizationRatio { get; set; }
        public string cApplyBalanceOn { get; set; }
        public string vProjectTypeCode { get; set; }
        public string vSubmission { get; set; }
        public string vDrugCode { get; set; }
        public string iExpiryDays { get; set; }
        public string vRemarks { get; set; }
        public string iModifyBy { get; set; }
        /// <summary>
        /// A save mode as text; DataObjOpenSaveModeEnum numbers those modes 1 for insert, 2 for
        /// edit and 3 for delete or cancel.
        /// </summary>
        public string DATAOPMODE { get; set; }
        public string cDoseType { get; set; }
        public string iProjectManagerID { get; set; }
        public string vInstruction { get; set; }
        public string vRouteAdmin { get; set; }
        public string cRandomizationType { get; set; }
        public string vFormulationType { get; set; }
    }
}
