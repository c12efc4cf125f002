/*
 * Four string properties with no logic; numeric-looking values such as nKitTypeNo stay text.
 */
namespace BusinessDTO_ELROLIA
{
    public class AvailableKitDTO
    {
        public string vWorkSpaceID { get; set; }
        public string nProductTypeID { get; set; }
        public string vDocTypeCode { get; set; }
        public string nKitTypeNo { get; set; }
    }
}
