/*
 * Seven string properties with no logic; nReasonNo is text and, like the other six, null until
 * set.
 */
namespace BusinessDTO_ELROLIA
{
    public class PmsReasonMstDTO
    {
        public string vOperationCode { get; set; }
        public string vLocationCode { get; set; }
        public string vReasonDesc { get; set; }
        public string iModifyBy { get; set; }
        public string cStatusIndi { get; set; }
        public string vRemark { get; set; }
        public string nReasonNo { get; set; }
    }
}
