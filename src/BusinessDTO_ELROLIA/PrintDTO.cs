namespace BusinessDTO_ELROLIA
{
    /// <summary>
    /// Three strings, vWorkSpaceId, iUserID and vDocTypeCode, with no logic.
    /// </summary>
    public class PrintDTO
    {
        public string vWorkSpaceId { get; set; }
        public string iUserID { get; set; }
        public string vDocTypeCode { get; set; }
    }
}
