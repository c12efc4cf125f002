namespace BusinessDTO_ELROLIA
{
    /// <summary>
    /// Three string properties, vWorkSpaceId, nStudyProductBatchNo and nProductNo, with no logic.
    /// </summary>
    public class ProductBatchExpiryDate
    {
        public string vWorkSpaceId { get; set; }
        public string nStudyProductBatchNo { get; set; }
        public string nProductNo { get; set; }
    }
}
