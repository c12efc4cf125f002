namespace BusinessDTO_ELROLIA
{
    /// <summary>
    /// Twenty-one string properties used as input to InsertUserMasterData. The example sets seven
    /// of them and leaves iUserId unset, reading the new id from the returned table instead.
    /// </summary>
    public class PmsUserMaster
    {
        public string iUserId { get; set; }
        public string iUserGroupCode { get; set; }
        public string nScopeNo { get; set; }
        public string vUserName { get; set; }
        public string vFirstName { get; set; }
        public string vLastName { get; set; }
        public string vLoginName { get; set; }
        /// <summary>
        /// The example sets this to the password it later signs in with.
        /// </summary>
        public string vLoginPass { get; set; }
        public string vUserTypeCode { get; set; }
        public string vDeptCode { get; set; }
        public string vLocationCode { get; set; }
        public string vEmailId { get; set; }
        public string vPhoneNo { get; set; }
        public string vExtNo { get; set; }
        public string vRemark { get; set; }
        public string iModifyBy { get; set; }
        public string cStatusIndi { get; set; }
        /// <summary>
        /// The isMFA flags are strings, not bools, so any text can be set and nothing here checks
        /// it.
        /// </summary>
        public string isMFA { get; set; }
        public string isMFAEmail { get; set; }
        public string isMFASms { get; set; }
        public string DATAOPMODE { get; set; }
    }
}
