/*
 * Six string properties with no logic; vSponserCode and vSponserName are set independently and
 * start null.
 */
namespace BusinessDTO_ELROLIA
{
    public class PmsSponserMasterDTO
    {
        public string vSponserCode { get; set; }
        public string vSponserName { get; set; }
        public string vRemark { get; set; }
        public string iModifyBy { get; set; }
        public string DATAOPMODE { get; set; }
        public string cStatusIndi { get; set; }
    }
}
