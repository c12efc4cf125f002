/*
 * Six properties with no logic. DataRetrieval_1 is an int that defaults to 0; the other five are
 * strings that default to null.
 */
namespace BusinessDTO_ELROLIA
{
    public class ExecuteDataTable
    {
        public string WhereCondition_1 { get; set; }
        public int DataRetrieval_1 { get; set; }
        public string OrderBy_1 { get; set; }
        public string columnName_1 { get; set; }
        public string Table_Name_1 { get; set; }
        public string vUpdateColumnNameWithValue { get; set; }
    }
}
