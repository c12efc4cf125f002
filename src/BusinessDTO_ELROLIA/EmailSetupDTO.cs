/*
 * Ten settable string properties with no constructor or checks. Each starts as null, so any field
 * a caller leaves unset stays null.
 */
namespace BusinessDTO_ELROLIA
{
    public class EmailSetupDTO
    {
        public string vWorkSpaceId { get; set; }
        public string vOperation { get; set; }
        public string vUserTypeCode { get; set; }
        public string iUserId { get; set; }
        public string vRemark { get; set; }
        public string iModifyBy { get; set; }
        public string cStatusIndi { get; set; }
        public string SetupId { get; set; }
        public string vUserRole { get; set; }
        public string DATAOPMODE { get; set; }
    }
}
