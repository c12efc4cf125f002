namespace BusinessDTO_ELROLIA
{
    /// <summary>
    /// Two strings, iUserId and iUserIdTransaction; nothing here compares them.
    /// </summary>
    public class SameUserTransaction
    {
        public string iUserId { get; set; }
        public string iUserIdTransaction { get; set; }
    }
}
