/*
 * Thirty settable string properties with no constructor, defaults or checks. ModifyBy stands where
 * most other DTOs use iModifyBy, and every property is null until set.
 */
namespace BusinessDTO_ELROLIA
{
    public class PmsProductBatchDTO
    {
        public string ProductNo { get; set; }
        public string Projectno { get; set; }
        public string Batchtype { get; set; }
        public string Batchno { get; set; }
        /// <summary>
        /// Nothing here relates MfgDate or ExpiryDate to the flags cIsMfgDate and cIsExpDate, or
        /// checks that one date comes before the other.
        /// </summary>
        public string MfgDate { get; set; }
        public string ExpiryDate { get; set; }
        public string cIsExpDate { get; set; }
        public string Description { get; set; }
        public string LabelClaim { get; set; }
        public string ManufacturedBy { get; set; }
        public string MarketedBy { get; set; }
        public string DistributedBy { get; set; }
        public string MarketAuthorization { get; set; }
        public string PackDesc { get; set; }
        public string AdditionalRemarks { get; set; }
        public string ModifyBy { get; set; }
        public string Remarks { get; set; }
        /// <summary>
        /// The retention values and iVerificationQty are strings, so quantities are not kept
        /// numeric and RetentionDate is not derived from RetentionPeriod here.
        /// </summary>
        public string RetentionPeriod { get; set; }
        public string RetentionQty { get; set; }
        public string iVerificationQty { get; set; }
        public string RetentionDate { get; set; }
        public string cAssayVerified { get; set; }
        public string cRetQtyConfirmed { get; set; }
        public string cSodVapVerification { get; set; }
        public string cProductCheck { get; set; }
        public string cReTestDate { get; set; }
        public string ProductBatchNo { get; set; }
        public string cSaveContinueFlag { get; set; }
        public string vMenufacturedFor { get; set; }
        public string cIsMfgDate { get; set; }
    }
}
