/*
 * Sixteen settable string properties with no constructor, defaults or validation, so each property
 * is null until set.
 */
namespace BusinessDTO_ELROLIA
{
    public class DTOStudyProductLabel
    {
        public string vWorkSpaceID { get; set; }
        public string vRemark { get; set; }
        public string iModifyBy { get; set; }
        public string cStatusIndi { get; set; }
        public string DATAOPMODE { get; set; }
        public string nProductTypeID { get; set; }
        public string nStudyProductLabelCreationDtl { get; set; }
        public string vProjectNo { get; set; }
        /// <summary>
        /// Counts such as iNoofTablet, iNoofLabel and iTotalQty are strings. Nothing here keeps
        /// them numeric or relates them to each other, so any arithmetic must parse them first.
        /// </summary>
        public string iNoofTablet { get; set; }
        public string iNoofLabel { get; set; }
        public string nProductNo { get; set; }
        public string nStudyProductBatchNo { get; set; }
        public string vStorageArea { get; set; }
        public string vStudyProductLabelNo { get; set; }
        public string cAddSub { get; set; }
        public string iTotalQty { get; set; }
    }
}
