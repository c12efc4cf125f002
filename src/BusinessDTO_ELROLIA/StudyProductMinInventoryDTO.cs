/*
 * Holds one record's values as nine string properties with no defaults, so any unset one stays
 * null; vWorkSpaceID and vCWorkSpaceID are set separately.
 */
namespace BusinessDTO_ELROLIA
{
    public class StudyProductMinInventoryDTO
    {
        public string nStudyProductMinInventoryDtlNo { get; set; }
        public string vWorkSpaceID { get; set; }
        public string vCWorkSpaceID { get; set; }
        public string nKitTypeNo { get; set; }
        public string iQty { get; set; }
        public string vRemark { get; set; }
        public string cStatusIndi { get; set; }
        public string iModifyBy { get; set; }
        public string DATAOPMODE { get; set; }
    }
}
