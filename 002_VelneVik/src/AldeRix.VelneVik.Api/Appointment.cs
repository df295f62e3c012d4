/*
 * Static lookups for appointment data. Each method gets a connection from
 * DataProvider.GetConnection and passes the caller's MySqlParameter array to SqlHelper with a
 * fixed procedure name. The result comes back unchanged, and callers name and fill every parameter
 * themselves.
 */
using Microsoft.ApplicationBlocks.Data;
using MySql.Data.MySqlClient;
using System.Data;

namespace AldeRix.VelneVik.Api
{
    /// <summary>
    /// Summary description for Appointment
    /// </summary>
    public class Appointment
    {
        private const string PROC_API_GETAPPOINTMENTBYMEMBERID = "Proc_API_GetAppointmentByMemberId";
        public static DataTable GetAppointment(MySqlParameter[] prm)
        {
            // Only the first result set is returned. If the call yields no tables, indexing
            // Tables[0] throws.
            return SqlHelper.ExecuteDataset(DataProvider.GetConnection(), PROC_API_GETAPPOINTMENTBYMEMBERID, prm).Tables[0];
        }
        /// <summary>
        /// This returns the whole DataSet, so the caller can read every result set the procedure
        /// produces.
        /// </summary>
        public static DataSet GetAppointmentSlot(MySqlParameter[] prm)
        {
            return SqlHelper.ExecuteDataset(DataProvider.GetConnection(), "getAppointmentSlots", prm);
        }
        public static DataSet GetAppointmentByPurpose(MySqlParameter[] prm)
        {
            return SqlHelper.ExecuteDataset(DataProvider.GetConnection(), "GetAppointmentby_purposeTenantandmemberid", prm);
        }
        public static DataSet GetTrainerByPurpose(MySqlParameter[] prm)
        {
            return SqlHelper.ExecuteDataset(DataProvider.GetConnection(), "select_session_owner_namebypur_id", prm);
        }
        public static DataSet GetPurposeById(MySqlParameter[] prm)
        {
            return SqlHelper.ExecuteDataset(DataProvider.GetConnection(), "Schedule_Purpose_GetByPurposeId", prm);
        }
    }
}
