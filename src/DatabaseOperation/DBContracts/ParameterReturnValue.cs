/*
 * Carries one named parameter's result as a name, a string value and an index. The constructor
 * starts these as empty strings and -1, so an unset index can be told apart from index 0.
 */
using System.Data.SqlClient;

namespace DatabaseOperation.DBContracts
{
    public class ParameterReturnValue
    {
        #region Private Members

        private string _ParaName;
        private string _ParaValue;
        private int _ParaIndex;

        #endregion

        public ParameterReturnValue()
        {
            _ParaName = "";
            _ParaValue = "";
            _ParaIndex = -1;
        }

     
        #region Public Properties
        public string ParameterName
        {
            get { return _ParaName;}
            set { _ParaName = value;}
        }

        public string ParameterValue
        {
            get { return _ParaValue; }
            set { _ParaValue = value; }
        }

        public int ParameterIndex
        {
            get { return _ParaIndex; }
            set { _ParaIndex = value; }
        }
        #endregion
    }
}
