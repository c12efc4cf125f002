/*
 * Six string properties; cStatusIndi and cActiveFlag are separate strings, and nothing here keeps
 * them in step.
 */
namespace BusinessDTO_ELROLIA
{
    public class PmsRoleOperationMatrixDTO
    {
        public string nRoleOperationNo { get; set; }
        public string vUserTypeCode { get; set; }
        public string vOperationCode { get; set; }
        public string cStatusIndi { get; set; }
        public string cActiveFlag { get; set; }
        public string iModifyBy { get; set; }
    }
}
