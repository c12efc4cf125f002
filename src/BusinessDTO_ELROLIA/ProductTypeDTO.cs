namespace BusinessDTO_ELROLIA
{
    /// <summary>
    /// Seven string properties with no logic; nProductTypeID is text, so it stays null until set
    /// rather than defaulting to zero.
    /// </summary>
    public class ProductTypeDTO
    {
        public string nProductTypeID { get; set; }
        public string vProductType { get; set; }
        public string vRemark { get; set; }
        public string iModifyBy { get; set; }
        public string cStatusIndi { get; set; }
        public string DATAOPMODE { get; set; }
        public string vLocationCode { get; set; }
    }
}
