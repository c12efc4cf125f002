namespace BusinessDTO_ELROLIA
{
    /// <summary>
    /// Three strings, Mode, vStudyCode and iUserId, with no logic.
    /// </summary>
    public class PmsGet_UserActivity
    {
        public string Mode { get; set; }
        public string vStudyCode { get; set; }
        public string iUserId { get; set; }
    }
}
