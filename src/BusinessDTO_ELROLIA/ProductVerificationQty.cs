namespace BusinessDTO_ELROLIA
{
    /// <summary>
    /// Five strings; iRetentionQty and iVerificationQty are text, so nothing here checks or
    /// compares them.
    /// </summary>
    public class ProductVerificationQty
    {
        public string nProductNo { get; set; }
        public string nStudyProductBatchNo { get; set; }
        public string iRetentionQty { get; set; }
        public string iVerificationQty { get; set; }
        public string vWorkSpaceId { get; set; }
    }
}
