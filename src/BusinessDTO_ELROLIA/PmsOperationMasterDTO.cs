/*
 * Eight string properties with no logic. iSeqNo and vParentOperationCode are text, so nothing here
 * keeps an order or checks that a parent code exists.
 */
namespace BusinessDTO_ELROLIA
{
    public class PmsOperationMasterDTO
    {
        public string vOperationCode { get; set; }
        public string vOperationName { get; set; }
        public string vOperationPath { get; set; }
        public string vParentOperationCode { get; set; }
        public string iSeqNo { get; set; }
        public string cStatusIndi { get; set; }
        public string iModifyBy { get; set; }
        public string DATAOPMODE { get; set; }
    }
}
