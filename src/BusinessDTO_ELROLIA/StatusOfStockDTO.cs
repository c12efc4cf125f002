/*
 * Holds one record's values as seven string properties with no defaults, so any property a caller
 * leaves unset stays null.
 */
namespace BusinessDTO_ELROLIA
{
    public class StatusOfStockDTO
    {
        public string nStatusofStockID { get; set; }
        public string vStatusofStock { get; set; }
        public string vRemark { get; set; }
        public string iModifyBy { get; set; }
        public string cStatusIndi { get; set; }
        public string DATAOPMODE { get; set; }
        public string vLocationCode { get; set; }
    }
}
