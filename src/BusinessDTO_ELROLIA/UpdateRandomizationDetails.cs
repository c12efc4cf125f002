/*
 * Four string properties with no defaults, so any property not set stays null.
 */
namespace BusinessDTO_ELROLIA
{
    public class UpdateRandomizationDetails
    {
        public string nProductTypeID { get; set; }
        public string vWorkSpaceID { get; set; }
        public string DATAOPMODE { get; set; }
        public string vFormulationType { get; set; }
    }
}
