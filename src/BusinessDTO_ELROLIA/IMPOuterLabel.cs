/*
 * Four string properties, nStudyProductBatchNo, vWorkSpaceId, nProductNo and nProductTypeID, with
 * no logic.
 */
namespace BusinessDTO_ELROLIA
{
    public class IMPOuterLabel
    {
        public string nStudyProductBatchNo { get; set; }
        public string vWorkSpaceId { get; set; }
        public string nProductNo { get; set; }
        public string nProductTypeID { get; set; }
    }
}
