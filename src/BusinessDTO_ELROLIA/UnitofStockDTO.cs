/*
 * Has the same seven string properties as StatusOfStockDTO, apart from the ID and name, and each
 * one stays null until it is set.
 */
namespace BusinessDTO_ELROLIA
{
    public class UnitofStockDTO
    {
        public string nUnitofStockID { get; set; }
        public string vUnitofStock { get; set; }
        public string vRemark { get; set; }
        public string iModifyBy { get; set; }
        public string cStatusIndi { get; set; }
        public string DATAOPMODE { get; set; }
        public string vLocationCode { get; set; }
    }
}
