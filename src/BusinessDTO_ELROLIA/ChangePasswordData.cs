/*
 * Four strings passed to Insert_ChangePassword; the example sets all four.
 */
namespace BusinessDTO_ELROLIA
{
    public class ChangePasswordData
    {
        public string iUserId { get; set; }
        public string ConfirmNewPassword { get; set; }
        public string iModifyBy { get; set; }
        public string cStatusIndi { get; set; }
    }
}
