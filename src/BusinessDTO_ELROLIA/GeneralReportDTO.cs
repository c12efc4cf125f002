/*
 * Nine string properties with no logic. The from and to date pairs are text, so nothing here
 * checks their format or that a from date comes before its to date.
 */
namespace BusinessDTO_ELROLIA
{
    public class GeneralReportDTO
    {
        public string dFromDate { get; set; }
        public string dTodate { get; set; }
        public string TranIndi { get; set; }
        public string dRetentionFromDate { get; set; }
        public string dRetentionToDate { get; set; }
        public string nStorageArea { get; set; }
        public string vWorkSpaceId { get; set; }
        public string nProductNo { get; set; }
        public string nBatchNo { get; set; }
    }
}
