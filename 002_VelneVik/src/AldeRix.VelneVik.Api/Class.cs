/*
 * Class and schedule queries. Each method pairs one procedure-name constant below with the
 * caller's parameter array and runs it through SqlHelper on a connection from
 * DataProvider.GetConnection. Every method returns only the first table of the resulting DataSet.
 * No method here shares state with another or depends on call order, so each can be called alone.
 */
using System.Data;
using MySql.Data.MySqlClient;
using Microsoft.ApplicationBlocks.Data;

namespace AldeRix.VelneVik.Api
{
    /// <summary>
    /// Summary description for Class
    /// </summary>
    public class Class
    {
        /// <summary>
        /// Each constant is the name passed to SqlHelper by exactly one method below. Changing a
        /// string changes which database procedure that method reaches.
        /// </summary>
        private const string S_PROC_API_GETCLASSBYMEMBERID = "Proc_API_GetClassByMemberId";
        private const string S_PROC_API_PROC_GETCLASSLIST = "proc_getclasslist";
        private const string S_PROC_API_FBFriendsClasses_GET = "PROC_API_FBFriendsClasses_GET";
        private const string S_PROC_API_ATTENDEESBYCLASS_GET = "PROC_API_AttendeesByClass_GET";
        private const string S_PROC_API_CLUBCLASSLIST_GET = "PROC_API_ClubClassList_GET";
        private const string S_PROC_API_MEMBERCLASSLIST_GET = "PROC_API_MemberClassList_GET";

        private const string S_PROC_GETSCHEDULE_MEMBERSCOMMASEPATED = "Proc_GetSchedule_MembersCommaSepated";
        /// <summary>
        /// Any result sets after the first are dropped. If the procedure returns no result set,
        /// Tables[0] throws IndexOutOfRangeException.
        /// </summary>
        public static DataTable GetMemberClass(MySqlParameter[] prm)
        {
            return SqlHelper.ExecuteDataset(DataProvider.GetConnection(), S_PROC_API_GETCLASSBYMEMBERID, prm).Tables[0];
        }
        public static DataTable GetClubClassDetails(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteDataset(DataProvider.GetConnection(), S_PROC_API_PROC_GETCLASSLIST, param).Tables[0];
        }

        //#FBFriendsClasses_Get Starts Here...
        public static DataTable FBFriendsClasses_Get(MySqlParameter[] param)
        {
            // The array goes through untouched, so its entries must already carry the names and
            // values the procedure reads.
            return SqlHelper.ExecuteDataset(DataProvider.GetConnection(), S_PROC_API_FBFriendsClasses_GET, param).Tables[0];
        }
        //#FBFriendsClasses_Get Ends Here...

        //#AttendeesByClass_Get Starts Here...
        public static DataTable AttendeesByClass_Get(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteDataset(DataProvider.GetConnection(), S_PROC_API_ATTENDEESBYCLASS_GET, param).Tables[0];
        }
        //#AttendeesByClass_Get Ends Here...


        //#GetClubClasses Starts Here...
        public static DataTable GetClubClasses(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteDataset(DataProvider.GetConnection(), S_PROC_API_CLUBCLASSLIST_GET, param).Tables[0];
        }
        //#GetClubClasses Ends Here...


        //#GetMemberClasses Starts Here...
        public static DataTable GetMemberClasses(MySqlParameter[] param)
        {
            return SqlHelper.ExecuteDataset(DataProvider.GetConnection(), S_PROC_API_MEMBERCLASSLIST_GET, param).Tables[0];
        }
        //#GetMemberClasses Ends Here...
        public static DataTable GetSchedule_MembersCommaSeparated(MySqlParameter[] param)
        {
            // The constant's string, not the method name, is what reaches the database. The two
            // are spelled differently, so search by the constant when tracing this call.
            return SqlHelper.ExecuteDataset(DataProvider.GetConnection(), S_PROC_GETSCHEDULE_MEMBERSCOMMASEPATED, param).Tables[0];
        }
    }
}
