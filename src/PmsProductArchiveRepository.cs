/*
 * Holds a SqlHelper instance and defines no operations of its own.
 */
using DatabaseOperation.DBContracts;
using BusinessDTO_ELROLIA;

namespace DatabaseOperation_ELROLIA.Contract
{
    public class PmsProductArchiveRepository
    {
       SqlHelper objSqlHelper = new SqlHelper();

    }
}
