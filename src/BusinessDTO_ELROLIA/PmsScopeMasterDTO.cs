/*
 * Eight string properties with no logic. vScopeValues and vScopeValuesText are set independently,
 * so nothing keeps them matching.
 */
namespace BusinessDTO_ELROLIA
{
    public class PmsScopeMasterDTO
    {
        public string nScopeNo { get; set; }
        public string vScopeName { get; set; }
        public string vScopeValues { get; set; }
        public string vScopeValuesText { get; set; }
        public string iModifyBy { get; set; }
        public string cStatusIndi { get; set; }
        public string DATAOPMODE { get; set; }
        public string vRemark { get; set; }
    }
}
