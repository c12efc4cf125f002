namespace BusinessDTO_ELROLIA
{
    /// <summary>
    /// Nineteen settable string properties with no logic; each starts null.
    /// </summary>
    public class PmsTransporterDTO
    {
        public string vLocationCode { get; set; }
        public string vTransporterName { get; set; }
        public string vTransportType { get; set; }
        /// <summary>
        /// The two address lines are independent strings; nothing here requires the second line or
        /// limits their length.
        /// </summary>
        public string vOfficeAddr1 { get; set; }
        public string vOfficeAddr2 { get; set; }
        public string vOfficePlace { get; set; }
        /// <summary>
        /// The pin code, phone, fax and email fields are free text, so no format check happens
        /// here.
        /// </summary>
        public string vPinCode { get; set; }
        public string vOfficePhone { get; set; }
        public string vMobilePhone { get; set; }
        public string vEmailId { get; set; }
        public string vPermitNo { get; set; }
        public string vFaxPhone { get; set; }
        public string vContactPerson { get; set; }
        public string vUserCode { get; set; }
        public string iModifyBy { get; set; }
        public string nTransporterNo { get; set; }
        public string cStatusIndi { get; set; }
        public string vRemark { get; set; }
        public string vTransporterCode { get; set; }
    }
}
