/*
 * Every property is a string, dates and access values included, so each one is null until set;
 * ModifyBy and UserName lack the prefix the other members carry.
 */
namespace BusinessDTO_ELROLIA
{
    public class UserRights
    {
        public string dAccessWithdrawnDate { get; set; }
        public string vStorageLocationNo { get; set; }
        public string iUserNo { get; set; }
        public string vActiveFlag { get; set; }
        public string bREadAccess { get; set; }
        public string bWriteAccess { get; set; }
        public string ModifyBy { get; set; }
        public string vAceessId { get; set; }
        public string UserName { get; set; }
        public string dAccessGivenDate { get; set; }
    }
}
