namespace BusinessDTO_ELROLIA
{
    /// <summary>
    /// An empty class that declares no members, so it carries no data.
    /// </summary>
    public class ProfileDTO
    {
    }
}
