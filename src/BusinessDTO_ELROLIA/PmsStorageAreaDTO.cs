/*
 * Eleven string properties with no logic. The n-prefixed numbers and the area, compartment and
 * rack names are plain text, each null until set, and nothing here links them.
 */
namespace BusinessDTO_ELROLIA
{
    public class PmsStorageAreaDTO
    {
        public string nStorageTypeId { get; set; }
        public string vLocationCode { get; set; }
        public string nStorageAreaNo { get; set; }
        public string nStorageLocationNo { get; set; }
        public string vStorageAreaName { get; set; }
        public string vCompartmentName { get; set; }
        public string vRackName { get; set; }
        public string vRemark { get; set; }
        public string iModifyBy { get; set; }
        public string cStatusIndi { get; set; }
        public string DATAOPMODE { get; set; }
    }
}
