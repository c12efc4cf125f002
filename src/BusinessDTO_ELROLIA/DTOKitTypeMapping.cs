/*
 * Nine string properties with no logic. Flags such as cIsNonDispensingVisit and cStatusIndi are
 * strings, not bool or char, so any text can be set.
 */
namespace BusinessDTO_ELROLIA
{
    public class DTOKitTypeMapping
    {
        public string nKitTypeMappingNo { get; set; }
        public string vWorkSpaceID { get; set; }
        public string vApplicableVisit { get; set; }
        public string vActivityName { get; set; }
        public string vRemark { get; set; }
        public string iModifyBy { get; set; }
        public string cStatusIndi { get; set; }
        public string DATAOPMODE { get; set; }
        public string cIsNonDispensingVisit { get; set; }
    }
}
