/*
 * One string property, vUserTypeCode, with no logic.
 */
namespace BusinessDTO_ELROLIA
{
    public class GeneralEmailDTO
    {
        public string vUserTypeCode { get; set; }
    }
}
