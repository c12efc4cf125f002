namespace BusinessDTO_ELROLIA
{
    /// <summary>
    /// One string property, vWorkSpaceID, with no logic.
    /// </summary>
    public class ProjectNameDTO
    {
        public string vWorkSpaceID { get; set; }
    }
}
