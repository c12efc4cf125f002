namespace BusinessDTO_ELROLIA
{
    /// <summary>
    /// Twenty-seven properties with no logic; all are strings except RetentionPeriod.
    /// </summary>
    public class PmsStudyProductDTO
    {
        public string ProductNo { get; set; }
        public string ProjectNo { get; set; }
        public string PrdctKitIndication { get; set; }
        public string PrdctType { get; set; }
        public string PrdctName { get; set; }
        public string PrdctForm { get; set; }
        public string PrdctBrandName { get; set; }
        public string PrdctKitId { get; set; }
        public string ActiveIngrdient { get; set; }
        public string PrdctStrength { get; set; }
        /// <summary>
        /// The min and max limits are separate strings, so nothing parses them or checks that the
        /// minimum is not above the maximum.
        /// </summary>
        public string PrdctMinTemp { get; set; }
        public string PrdctMaxTemp { get; set; }
        public string PrdctMinHumidity { get; set; }
        public string PrdctMaxHumidity { get; set; }
        public string IECApprovalDate { get; set; }
        /// <summary>
        /// The only int here, so it defaults to 0 and cannot be null. PmsProductBatchDTO holds
        /// RetentionPeriod as a string, so copying between the two needs a conversion.
        /// </summary>
        public int RetentionPeriod { get; set; }
        public string TlDate { get; set; }
        public string Submission { get; set; }
        public string Remark { get; set; }
        public string ModifyBy { get; set; }
        public string ModifyOn { get; set; }
        public string StatusIndi { get; set; }
        /// <summary>
        /// Spelled WorkspaceId, unlike the vWorkSpaceId of other DTOs. C# names are case sensitive,
        /// so each must be written as declared.
        /// </summary>
        public string WorkspaceId { get; set; }
        public string cSaveContinueFlag { get; set; }
        public string vClientCode { get; set; }
        public string vStorageCondition { get; set; }
        public string vPageName { get; set; }
    }
}
