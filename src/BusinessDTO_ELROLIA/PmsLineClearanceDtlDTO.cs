namespace BusinessDTO_ELROLIA
{
    /// <summary>
    /// One row of a line-clearance checklist, sent to the procedure as a row of its table parameter.
    /// </summary>
    public class PmsLineClearanceDtlDTO
    {
        public string vCheckPoint { get; set; }
        public string cStatus { get; set; }
        public string vRemarks { get; set; }
    }
}
