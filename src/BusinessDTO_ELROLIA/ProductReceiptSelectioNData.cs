namespace BusinessDTO_ELROLIA
{
    /// <summary>
    /// Ten string properties with no logic. barcode alone starts with a lower-case letter, and C#
    /// member access is case sensitive, so it must be written as barcode.
    /// </summary>
    public class ProductReceiptSelectioNData
    {
        public string barcode { get; set; }
        public string vQARemarks { get; set; }
        public string cIsQAReview { get; set; }
        public string vDocTypeCode { get; set; }
        public string DataopMode { get; set; }
        public string iUserId { get; set; }
        public string nTransactionNo { get; set; }
        public string nTransactionDtlNo { get; set; }
        public string cTransferIndi { get; set; }
        public string iStageCode { get; set; }
    }
}
