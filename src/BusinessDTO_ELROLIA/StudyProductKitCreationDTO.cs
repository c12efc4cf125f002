/*
 * Holds one record's values as twenty-five string properties with no defaults, so each unset
 * property stays null and every quantity or number is carried as text.
 */
namespace BusinessDTO_ELROLIA
{
    public class StudyProductKitCreationDTO
    {
        public string vWorkSpaceID { get; set; }
        public string vVisit { get; set; }
        public string vRandomizationNo { get; set; }
        public string vSubjectID { get; set; }
        /// <summary>
        /// vKitNo and iKitNo are two separate properties, so setting one leaves the other null.
        /// </summary>
        public string vKitNo { get; set; }
        public string iDoseQty { get; set; }
        public string nKitTypeNo { get; set; }
        public string cTransferIndi { get; set; }
        public string nProductTypeID { get; set; }
        public string cDispenseType { get; set; }
        public string cExtraKit { get; set; }
        public string vRemark { get; set; }
        public string iModifyBy { get; set; }
        public string cStatusIndi { get; set; }
        /// <summary>
        /// A save mode as text; DataObjOpenSaveModeEnum numbers those modes 1 for insert, 2 for
        /// edit and 3 for delete or cancel.
        /// </summary>
        public string DATAOPMODE { get; set; }
        public string nKitCreationNo { get; set; }
        public string nProductNo { get; set; }
        public string nStudyProductBatchNo { get; set; }
        public string iNoOfKit { get; set; }
        public string vStorageArea { get; set; }
        public string iKitNo { get; set; }
        public string nTransactionNo { get; set; }
        public string iPeriod { get; set; }
        public string cUnblind { get; set; }
        public string iQty { get; set; }
    }
}
