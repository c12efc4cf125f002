/*
 * Nine properties with no logic. nTransactionDtlNo alone is an int and defaults to 0, while the
 * eight strings default to null, so an unset number reads as 0.
 */
namespace BusinessDTO_ELROLIA
{
    public class DTOUploadFileData
    {
        public int nTransactionDtlNo { get; set; }
        public string vWorkspaceId { get; set; }
        public string vDocType { get; set; }
        public string vAttachment { get; set; }
        public string vDocName { get; set; }
        public string vDocId { get; set; }
        public string cSaveContinueFlag { get; set; }
        public string DataOpMode { get; set; }
        public string vRemark { get; set; }
    }
}
