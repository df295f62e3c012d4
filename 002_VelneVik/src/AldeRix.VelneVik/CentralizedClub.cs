/*
 * Runs proc_UserClubAccess with the caller's parameters on a fresh connection and returns only its
 * first result table, under a method name that Company and CenterSelection also use.
 */
using AldeRix.FFBusinessEntity;
using Microsoft.ApplicationBlocks.Data;
using MySql.Data.MySqlClient;
using System.Data;

namespace AldeRix.VelneVik
{
	public class CentralizedClub : DataProvider
	{
		private const string S_PROC_USERCLUBACCESS = "proc_UserClubAccess";

		public static DataTable Company_GetALLTenantUsersWise(MySqlParameter[] param)
		{
			using (MySqlConnection connection = DataProvider.GetConnection())
			{
				return SqlHelper.ExecuteDataset(connection, S_PROC_USERCLUBACCESS, param).Tables[0];
			}
		}
	}
}
