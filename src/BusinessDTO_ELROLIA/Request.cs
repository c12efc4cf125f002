namespace BusinessDTO_ELROLIA
{
    /// <summary>
    /// Wraps one string property, Data, with no parsing or checks.
    /// </summary>
    public class Request
    {
        public string Data { get; set; }
    }
}
