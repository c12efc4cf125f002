/*
 * Holds eleven string properties with no logic. Several hold table and field names as plain text,
 * and nothing here validates them.
 */
namespace BusinessDTO_ELROLIA
{
    public class AuditTrailDTO
    {
        public string vTableName { get; set; }
        public string vIdName { get; set; }
        public string vIdValue { get; set; }
        public string vFieldName { get; set; }
        public string iUserId { get; set; }
        public string vMasterFieldName { get; set; }
        public string vMasterTableName { get; set; }
        public string vAuditFieldName { get; set; }
        public string vAuditFieldValue { get; set; }
        public string vJoinvMasterFieldName { get; set; }
        public string cCommaSeprate { get; set; }
    }
}
