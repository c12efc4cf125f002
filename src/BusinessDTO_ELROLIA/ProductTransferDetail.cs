namespace BusinessDTO_ELROLIA
{
    /// <summary>
    /// Three strings, vWorkSpaceId, nProductTypeID and charIndi, with no logic.
    /// </summary>
    public class ProductTransferDetail
    {
        public string vWorkSpaceId { get; set; }
        public string nProductTypeID { get; set; }
        public string charIndi { get; set; }
    }
}
