/*
 * Pairs a user name with an int id, which is 0 when unset.
 */
namespace BusinessDTO_ELROLIA
{
    public class UserList
    {
        public string vUserName { get; set; }
        public int iUserId { get; set; }
    }
}
