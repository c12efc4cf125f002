/*
 * Five string properties; the dFromDate to dToDate range is text and is unchecked here.
 */
namespace BusinessDTO_ELROLIA
{
    public class PmsGetUserActivity
    {
        public string vMode { get; set; }
        public string iUserId { get; set; }
        public string nStudyNo { get; set; }
        public string dFromDate { get; set; }
        public string dToDate { get; set; }
    }
}
