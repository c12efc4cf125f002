/*
 * Eleven string properties. The temperature and humidity limits are text, so nothing here parses
 * them or checks that a minimum does not exceed its maximum.
 */
namespace BusinessDTO_ELROLIA
{
    public class PmsStorageLocationDTO
    {
        public string LocationName { get; set; }
        public string LocationType { get; set; }
        public string LocationMinTemp { get; set; }
        public string LocationMaxTemp { get; set; }
        public string LocationMinHumidity { get; set; }
        public string LocationMaxHumidity { get; set; }
        public string ModifyBy { get; set; }
        public string vLocationCode { get; set; }
        public string LocationNo { get; set; }
        public string cStatusIndi { get; set; }
        public string Remarks { get; set; }
    }
}
