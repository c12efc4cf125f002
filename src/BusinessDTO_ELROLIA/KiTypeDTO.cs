/*
 * Eleven string properties with no logic. iDoseQty and the n-prefixed numbers are text, so nothing
 * here ensures they parse as numbers or are positive.
 */
namespace BusinessDTO_ELROLIA
{
    public class KiTypeDTO
    {
        public string vWorkSpaceId { get; set; }
        public string vTreatmentType { get; set; }
        public string vKitTypeDesc { get; set; }
        public string nKitTypeNo { get; set; }
        public string nProductTypeNo { get; set; }
        public string iDoseQty { get; set; }
        public string vApplicableVisit { get; set; }
        public string vRemark { get; set; }
        public string iModifyBy { get; set; }
        public string cStatusIndi { get; set; }
        public string DATAOPMODE { get; set; }
    }
}
