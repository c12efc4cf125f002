/*
 * Pairs vProjectNo with vWorkSpaceId as plain strings, with no logic.
 */
namespace BusinessDTO_ELROLIA
{
    public class CProjectNo
    {
        public string vProjectNo { get; set; }
        public string vWorkSpaceId { get; set; }
    }
}
