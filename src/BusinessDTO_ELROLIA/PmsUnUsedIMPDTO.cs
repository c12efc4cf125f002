namespace BusinessDTO_ELROLIA
{
    /// <summary>
    /// Sixteen string properties with no logic, each null until set.
    /// </summary>
    public class PmsUnUsedIMPDTO
    {
        public string vWorkSpaceID { get; set; }
        public string nProductTypeID { get; set; }
        public string nProductNo { get; set; }
        public string nStudyProductBatchNo { get; set; }
        public string vStorageArea { get; set; }
        /// <summary>
        /// The quantity is text. Nothing here parses it, ties it to vUnit or iNoOfContainers, or
        /// keeps it non-negative.
        /// </summary>
        public string iUnUsedQty { get; set; }
        public string cLocationIndicator { get; set; }
        public string vRemark { get; set; }
        public string iModifyBy { get; set; }
        public string vSubjectNo { get; set; }
        public string cUnUsedStatus { get; set; }
        public string cTransferIndi { get; set; }
        public string vKitNo { get; set; }
        public string vStudyProductLabelNo { get; set; }
        public string iNoOfContainers { get; set; }
        public string vUnit { get; set; }
    }
}
