/*
 * Twenty-two settable string properties with no logic; each starts null.
 */
namespace BusinessDTO_ELROLIA
{
    public class IMPDispensePlanDTO
    {
        public string vWorkSpaceID { get; set; }
        public string iPeriod { get; set; }
        /// <summary>
        /// The from and to codes are independent strings. Nothing here ties them to each other or
        /// to vRandomizationCode, or keeps any order between them.
        /// </summary>
        public string vRandomizationFromCode { get; set; }
        public string vRandomizationToCode { get; set; }
        public string iDose { get; set; }
        public string cDoseFlag { get; set; }
        public string nProductTypeID { get; set; }
        public string cTransferIndi { get; set; }
        public string vRandomizationCode { get; set; }
        public string iMySubjectNo { get; set; }
        public string iDoseNo { get; set; }
        public string iDayNo { get; set; }
        public string vdosageform { get; set; }
        public string vDosingBarCode { get; set; }
        public string iDosingSupervisor { get; set; }
        public string vWaterAdministered { get; set; }
        /// <summary>
        /// Held as text, so the quantity must be parsed before use and may hold any string.
        /// </summary>
        public string iDispenseQtyPerSubject { get; set; }
        public string cDispenseStatus { get; set; }
        public string vRemark { get; set; }
        public string iModifyBy { get; set; }
        public string DATAOPMODE { get; set; }
        /// <summary>
        /// Spelled with a lower-case i, so C# code must use cStatusindi here rather than the
        /// cStatusIndi of other DTOs.
        /// </summary>
        public string cStatusindi { get; set; }
    }
}
