/*
 * Static wrappers for fan-page enquiry data; the class does not inherit DataProvider, so it calls
 * DataProvider.GetConnection explicitly.
 */
using Microsoft.ApplicationBlocks.Data;
using MySql.Data.MySqlClient;
using System.Data;

namespace AldeRix.VelneVik
{
    public class Fbwebenquiry
    {
        /// <summary>
        /// These names are public, unlike the private constants in the sibling data classes, so
        /// code outside this class can read them.
        /// </summary>
        public const string S_Proc_gettenantnamebyfbfanpageid = "Proc_gettenantnamebyfbfanpageid";
        public const string S_Proc_getformdetailbyfanpageid = "Proc_getformdetailbyfanpageid";
        public const string S_Proc_InsertFacebooktabinstalleddetails = "";



        public static DataSet gettenantname(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = DataProvider.GetConnection())
            {
                return (SqlHelper.ExecuteDataset(conn, S_Proc_gettenantnamebyfbfanpageid, Param));
            }
        }


        /// <summary>
        /// The connection is not in a using block, so it is not disposed here and stays available
        /// while the caller reads the returned reader. The caller is responsible for closing that
        /// reader.
        /// </summary>
        public static MySqlDataReader getformdetails(MySqlParameter[] Param)
        {
            MySqlConnection conn = DataProvider.GetConnection();
            return (SqlHelper.ExecuteReader(conn, S_Proc_getformdetailbyfanpageid, Param));
        }
        public static int insertdetails(MySqlParameter[] Param)
        {
            using (MySqlConnection conn = DataProvider.GetConnection())
            {
                return (SqlHelper.ExecuteNonQuery(conn, S_Proc_InsertFacebooktabinstalleddetails, Param));
            }
        }



    }
}
