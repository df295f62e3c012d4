/*
 * Reads global variables into a reader from a connection string, so SqlHelper opens the connection
 * itself, and the caller must close the returned reader.
 */
using MySql.Data.MySqlClient;
using Microsoft.ApplicationBlocks.Data;

namespace  AldeRix.VelneVik
{
	public class Gym_ParametersDAL : DataProvider 
	{

			public Gym_ParametersDAL() { }


			private const string GYM_GLOBAL_VARIABLES_GET = "Gym_Global_Variables_Get"; 

			public static MySqlDataReader Gym_Global_Variables_Get(MySqlParameter[] param)
			{			
				return SqlHelper.ExecuteReader(GetConnectionString(),GYM_GLOBAL_VARIABLES_GET, param);
			}
	}
}
