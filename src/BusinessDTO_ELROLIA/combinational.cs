namespace BusinessDTO_ELROLIA
{
    /// <summary>
    /// Eight string properties; in the tests, saving an entry with the same kit again changes its
    /// quantity, and its audit rows carry the save modes.
    /// </summary>
    public class combinational
    {
        public string nProductTypeId { get; set; }
        public string nProductNo { get; set; }
        public string nKitNo { get; set; }
        public string nBatchNo { get; set; }
        public string vWorkSpaceId { get; set; }
        public string iUserId { get; set; }
        public string iCombinationalQty { get; set; }
        public string nCombinationalMst { get; set; }
    }
}
