/*
 * Six string properties with no logic; DATAOPMODE and cStatusIndi are text like the rest and start
 * null.
 */
namespace BusinessDTO_ELROLIA
{
    public class PmsClientMasterDTO
    {
        public string vClientCode { get; set; }
        public string vClientName { get; set; }
        public string vRemark { get; set; }
        public string iModifyBy { get; set; }
        public string DATAOPMODE { get; set; }
        public string cStatusIndi { get; set; }
    }
}
