/*
 * Groups thirteen string properties with a Table list of PmsLineClearanceDtlDTO rows. The using
 * directive is needed only for that List.
 */
using System.Collections.Generic;

namespace BusinessDTO_ELROLIA
{
    public class PmsLineClearanceDTO
    {
        /// <summary>
        /// Starts null rather than empty because no constructor creates it, so code that iterates
        /// it must handle null.
        /// </summary>
        public List<PmsLineClearanceDtlDTO> Table { get; set; }
        public string vWorkSpaceId { get; set; }
        public string nProductTypeID { get; set; }
        public string nBatchNo { get; set; }
        public string nProductNo { get; set; }
        public string iPeriod { get; set; }
        public string iDoseNo { get; set; }
        public string iDayNo { get; set; }
        public string iModifyBy { get; set; }
        public string iTypeOfAccordian { get; set; }
        public string cIsQAReview { get; set; }
        public string vRemarks { get; set; }
        public string nLineClearanceDtlNo { get; set; }
        public string Mode { get; set; }
    }
}
