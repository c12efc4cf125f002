/*
 * A single string property, vSubjectID, with no logic or checks.
 */
namespace BusinessDTO_ELROLIA
{
    public class AuditTrailScreeningDTO
    {
        public string vSubjectID { get; set; }
    }
}
