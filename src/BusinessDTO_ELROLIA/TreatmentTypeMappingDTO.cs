/*
 * Holds one record's values as nine string properties with no defaults, so any property not set,
 * iQty included, stays null.
 */
namespace BusinessDTO_ELROLIA
{
    public class TreatmentTypeMappingDTO
    {
        public string vWorkSpaceID { get; set; }
        public string nProductTypeID { get; set; }
        public string iQty { get; set; }
        public string cEditFlag { get; set; }
        public string vFormulationType { get; set; }
        public string vRemark { get; set; }
        public string iModifyBy { get; set; }
        public string DATAOPMODE { get; set; }
        public string nTreatmentTypeNo { get; set; }
    }
}
