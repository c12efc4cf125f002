/*
 * Carries nine settable string properties with no logic. Dates such as dExpiryDate are held as
 * text rather than DateTime, so nothing here checks their format.
 */
namespace BusinessDTO
{
    public class PmsKitActivationDTO
    {
        public string vWorkSpaceID { get; set; }
        public string nProductNo { get; set; }
        public string vKitNo { get; set; }
        public string nKitBatchNo { get; set; }
        public string iModifyBy { get; set; }
        public string vRemark { get; set; }
        public string dExpiryDate { get; set; }
        public string dStartDate { get; set; }
        public string dEndDate { get; set; }
    }
}
