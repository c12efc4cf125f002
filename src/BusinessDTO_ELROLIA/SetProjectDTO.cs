namespace BusinessDTO_ELROLIA
{
    /// <summary>
    /// Five string properties with no logic; nSetProjectNo is text and null until set.
    /// </summary>
    public class SetProjectDTO
    {
        public string nSetProjectNo { get; set; }
        public string vWorkSpaceId { get; set; }
        public string vProjectNo { get; set; }
        public string iUserId { get; set; }
        public string DATAOPMODE { get; set; }
    }
}
