/*
 * Holds one record's values as seven string properties with no defaults, so a value the caller
 * leaves unset stays null.
 */
namespace BusinessDTO_ELROLIA
{
    public class StudyProductViewUserTypeDTO
    {
        public string nViewUserTypeDtlNo { get; set; }
        public string vUserTypeCodeReadOnly { get; set; }
        public string vUserTypeCodeEmail { get; set; }
        public string vDescription { get; set; }
        public string cActiveFlag { get; set; }
        public string iModifyBy { get; set; }
        public string DATAOPMODE { get; set; }
    }
}
