namespace BusinessDTO_ELROLIA
{
    /// <summary>
    /// Three strings, vWorkSpaceID, nProductTypeID and cTransferIndi, with no logic.
    /// </summary>
    public class ProductBatchDTO
    {
        public string vWorkSpaceID { get; set; }
        public string nProductTypeID { get; set; }
        public string cTransferIndi { get; set; }
    }
}
