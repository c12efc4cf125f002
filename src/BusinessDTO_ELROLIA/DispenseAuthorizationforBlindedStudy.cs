/*
 * Two strings, vWorkSpaceID and vUserTypeCode, with no logic.
 */
namespace BusinessDTO_ELROLIA
{
    public class DispenseAuthorizationforBlindedStudy
    {
        public string vWorkSpaceID { get; set; }
        public string vUserTypeCode { get; set; }
    }
}
