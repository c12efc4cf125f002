/*
 * Table names kept as constants, each equal to its own name. SqlHelper's table reads put the name
 * straight after FROM, so the text must be exactly a name the database resolves. A typo or case
 * change here only fails when the query runs, not when the code compiles.
 */
namespace Utility_ELROLIA
{
    /// <summary>
    /// Names of the tables.
    /// </summary>
    public static class clsTableName
    {
        public const string DocTypeMst = "DocTypeMst";
        public const string FormulationMst = "FormulationMst";
        public const string LocationMst = "LocationMst";
        public const string Online_TransporterMst = "Online_TransporterMst";
        public const string ProductTypeMst = "ProductTypeMst";
        public const string ReasonMst = "ReasonMst";
        public const string StatusOfStockMst = "StatusOfStockMst";
        public const string StorageAreaMst = "StorageAreaMst";
        /// <summary>
        /// The value keeps its capitals as written; the text goes into the SQL unchanged, so a
        /// server with case-sensitive table names finds only this exact spelling.
        /// </summary>
        public const string StorageLocationMST = "StorageLocationMST";
        public const string StorageTypeMst = "StorageTypeMst";
        public const string StudyProductBatchMst = "StudyProductBatchMst";
        public const string StudyProductBatchStockMst = "StudyProductBatchStockMst";
        public const string StudyProductKitDispensingDtl = "StudyProductKitDispensingDtl";
        public const string StudyProductMst = "StudyProductMst";
        public const string StudyProductTransactionHdr = "StudyProductTransactionHdr";
        public const string USERMST = "USERMST";
        public const string UnitofStockMst = "UnitofStockMst";
        public const string View_StudyProductBatchMst = "View_StudyProductBatchMst";
        public const string WorkSpaceMst = "WorkSpaceMst";
        public const string workspaceprotocoldetail = "workspaceprotocoldetail";
    }
}
