namespace BusinessDTO_ELROLIA
{
    /// <summary>
    /// Two strings, dFromDate and dTodate, held as unchecked text.
    /// </summary>
    public class PmsTransaction
    {
        public string dFromDate { get; set; }
        public string dTodate { get; set; }
    }
}
