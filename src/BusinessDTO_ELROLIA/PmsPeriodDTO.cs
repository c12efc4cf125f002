/*
 * Eight string properties; the period and evaluation start and end dates are text, and nModifyBy
 * stands where other DTOs use iModifyBy.
 */
namespace BusinessDTO_ELROLIA
{
    public class PmsPeriodDTO
    {
        public string vPmsPeriodName { get; set; }
        public string dPeriodStartDate { get; set; }
        public string dPeriodEndDate { get; set; }
        public string dPeriodEvaluationStartDate { get; set; }
        public string dPeriodEvaluationEndDate { get; set; }
        public string cIsactive { get; set; }
        public string cReplicaFlag { get; set; }
        public string nModifyBy { get; set; }
    }
}
