/*
 * Seven string properties with no logic; nStorageTypeID and vLocationCode are text and, like the
 * rest, null until set.
 */
namespace BusinessDTO_ELROLIA
{
    public class PmsStorageTypeDTO
    {
        public string nStorageTypeID { get; set; }
        public string vLocationCode { get; set; }
        public string vStorageType { get; set; }
        public string vRemark { get; set; }
        public string iModifyBy { get; set; }
        public string cStatusIndi { get; set; }
        public string DATAOPMODE { get; set; }
    }
}
