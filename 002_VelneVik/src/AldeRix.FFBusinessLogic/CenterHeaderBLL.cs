using System.Collections.Generic;
using System.Data;
using MySql.Data.MySqlClient;
using AldeRix.VelneVik;

namespace AldeRix.FFBusinessLogic
{
    public class CenterHeaderBLL
    {
        #region Quick Search

        /// <summary>
        /// Runs the quick search; the dictionary entries become the procedure parameters, in their order.
        /// </summary>
        public DataSet QuickSearch_Filter(IDictionary<string, object> objWhere)
        {
            MySqlParameter[] param = new MySqlParameter[objWhere.Count];
            int index = 0;
            foreach (KeyValuePair<string, object> item in objWhere)
            {
                param[index] = new MySqlParameter("@" + item.Key, item.Value);
                index++;
            }
            return CenterHeaderDAL.QuickSearch_Filter(param);
        }

        #endregion
    }
}
