namespace BusinessDTO_ELROLIA
{
    /// <summary>
    /// Two strings, vWorkSpaceID and iUserID, with no logic.
    /// </summary>
    public class PmsUnusedIMPDashboard
    {
        public string vWorkSpaceID { get; set; }
        public string iUserID { get; set; }
    }
}
