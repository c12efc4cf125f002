/*
 * Ten string properties with no logic. The period, day and dose numbers are text, so nothing here
 * checks that they are whole numbers, and all start null.
 */
namespace BusinessDTO_ELROLIA
{
    public class PmsProductDispenseDTO
    {
        public string vWorkSpaceId { get; set; }
        public string iPeriod { get; set; }
        public string iDayNo { get; set; }
        public string iDoseNo { get; set; }
        public string iModifyBy { get; set; }
        public string vProductType { get; set; }
        public string nProductTypeID { get; set; }
        public string nProductNo { get; set; }
        public string nBatchNo { get; set; }
        public string vBarcode { get; set; }
    }
}
