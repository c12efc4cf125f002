/*
 * Five strings; the dFromDate to dTodate range is unchecked text.
 */
namespace BusinessDTO_ELROLIA
{
    public class PmsStockReportDTO
    {
        public string vWorkSpaceId { get; set; }
        public string nProductNo { get; set; }
        public string nBatchNo { get; set; }
        public string dFromDate { get; set; }
        public string dTodate { get; set; }
    }
}
