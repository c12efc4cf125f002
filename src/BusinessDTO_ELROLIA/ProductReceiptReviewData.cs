namespace BusinessDTO_ELROLIA
{
    /// <summary>
    /// Eight string properties with no logic. DataopMode is cased differently from DATAOPMODE in
    /// other DTOs, so C# code must use this exact spelling.
    /// </summary>
    public class ProductReceiptReviewData
    {
        public string nTransactionNo { get; set; }
        public string nTransactionDtlNo { get; set; }
        public string vReviewRemarks { get; set; }
        public string cIsReview { get; set; }
        public string vDocTypeCode { get; set; }
        public string cTransferIndi { get; set; }
        public string iUserId { get; set; }
        public string DataopMode { get; set; }
    }
}
