/*
 * Eleven string properties with no logic, constructor or validation. Every one, including the
 * numeric-looking nFileNo and the path in vFilePath, is plain text that stays null until set.
 */
namespace BusinessDTO_ELROLIA
{
    public class GeneralDTO
    {
        public string nFileNo { get; set; }
        public string vWorkSpaceId { get; set; }
        public string vOperationCode { get; set; }
        public string vRefNo { get; set; }
        public string vDescription { get; set; }
        public string vRemark { get; set; }
        public string vFilePath { get; set; }
        public string iModifyBy { get; set; }
        public string cStatusIndi { get; set; }
        public string DATAOPMODE { get; set; }
        public string cParentChildIndi { get; set; }
    }
}
