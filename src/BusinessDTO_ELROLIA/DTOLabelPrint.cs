/*
 * Two strings, vWorkSpaceID and vRandomizationNo, with no logic.
 */
namespace BusinessDTO_ELROLIA
{
    public class DTOLabelPrint
    {
        public string vWorkSpaceID { get; set; }
        public string vRandomizationNo { get; set; }
    }
}
