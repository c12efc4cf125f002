namespace BusinessDTO_ELROLIA
{
    /// <summary>
    /// An int id and a name that the dispense repository fills from a period's nodes.
    /// </summary>
    public class vActivity
    {
        public int vActivityId { get; set; }
        public string vActivityName { get; set; }
    }
}
