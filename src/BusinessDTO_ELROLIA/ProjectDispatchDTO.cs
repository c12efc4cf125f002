namespace BusinessDTO_ELROLIA
{
    /// <summary>
    /// Six string properties; vWorkSpaceId and vToWorkSpaceId are independent, and nothing here
    /// stops them from being equal.
    /// </summary>
    public class ProjectDispatchDTO
    {
        public string iUserID { get; set; }
        public string vWorkSpaceId { get; set; }
        public string vDocTypeCode { get; set; }
        public string vToWorkSpaceId { get; set; }
        public string cTransferIndi { get; set; }
        public string vSendTo { get; set; }
    }
}
