namespace BusinessDTO_ELROLIA
{
    /// <summary>
    /// Four string properties, vWorkSpaceId, vDocTypeCode, iUserID and iStageCode, with no logic.
    /// </summary>
    public class ProjectDetailDTO
    {
        public string vWorkSpaceId { get; set; }
        public string vDocTypeCode { get; set; }
        public string iUserID { get; set; }
        public string iStageCode { get; set; }
    }
}
