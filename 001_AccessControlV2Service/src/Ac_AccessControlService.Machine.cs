/*
 * Reads the tenant machine configurations for one tenant and machine from the database, and holds
 * the state of the machine connected to this service instance.
 * Ac_AuthMachineTenantConfig_ReadFromServer passes TenantId and MachineId as procedure parameters
 * to AccessControlSQL.AC_AuthMachineTenantConfig_GetAll_Sync. It then copies every column of every
 * returned row into a new Ac_AuthMachineTenantConfig through FFConversion, so DBNull columns
 * become 0, null, false or a null date. ValidateMachine turns the result of
 * Validate_MachineConfiguration_Server into a yes-or-no answer. AuthMachineTenantConfig and
 * myEventHandler belong to one service instance, while PushEvent is static and is seen by every
 * instance.
 */
using System.Collections.Generic;
using AccessControl_V2_Service.Common;
using AccessControl_V2_Service.DataAccessLayer;
using AccessControl_V2_Service.Entities;
using MySql.Data.MySqlClient;

namespace AccessControl_V2_Service
{
    public partial class Ac_AccessControlService : IAc_AccessControlService
    {
        #region Connected machine
        /// <summary>The machine connected in this session (set by ConnectMachine).</summary>
        public Ac_AuthMachineTenantConfig AuthMachineTenantConfig { get; set; }
        /// <summary>
        /// Handler of this service instance, null until assigned; as an instance field it is
        /// separate for each service instance, unlike the static PushEvent below.
        /// </summary>
        PushEventHandler myEventHandler = null;
        /// <summary>Shared by all sessions: each connected machine's handler, for BroadcastMessage.</summary>
        private static event PushEventHandler PushEvent;

        /// <summary>
        /// True only when Validate_MachineConfiguration_Server returns an object for this tenant
        /// and key; any null result, whatever its cause, counts as an invalid machine.
        /// </summary>
        private bool ValidateMachine(int TenantId, string MachineKey)
        {
            return Validate_MachineConfiguration_Server(TenantId, MachineKey) != null;
        }

        public List<Ac_AuthMachineTenantConfig> Ac_AuthMachineTenantConfig_ReadFromServer(int TenantId, int MachineId, string MachineKey)
        {
            // Starts empty and is returned as is when the query yields no rows, so callers get an
            // empty list, never null.
            List<Ac_AuthMachineTenantConfig> lMachineConfig = new List<Ac_AuthMachineTenantConfig>();
            // These names must match the procedure's parameter names; only the tenant and machine
            // ids go into the query.
            MySqlParameter[] objSqlParams = new MySqlParameter[] { new MySqlParameter("@Tenantid", TenantId),
                new MySqlParameter("@MachineId", MachineId)
            };
            // The using disposes the reader when the loop ends or a conversion throws; using
            // accepts a null reader, and the null check in the loop then yields an empty list.
            using (MySqlDataReader reader = AccessControlSQL.AC_AuthMachineTenantConfig_GetAll_Sync(objSqlParams))
            {
                while (reader != null && reader.Read())
                {
                    Ac_AuthMachineTenantConfig config = new Ac_AuthMachineTenantConfig();
                    // Each column is read by name, and a name absent from the result set throws,
                    // so these names must match the procedure's columns exactly.
                    config.MachineId = FFConversion.AssignInt(reader["MachineId"]);
                    config.CompanyId = FFConversion.AssignInt(reader["CompanyId"]);
                    config.TenantId = FFConversion.AssignInt(reader["TenantId"]);
                    config.FriendlyName = FFConversion.AssignString(reader["FriendlyName"]);
                    config.Description = FFConversion.AssignString(reader["Description"]);
                    config.ModelId = FFConversion.AssignInt(reader["ModelId"]);
                    config.ModelName = FFConversion.AssignString(reader["ModelName"]);
                    config.SupportiveProductType = FFConversion.AssignString(reader["SupportiveProductType"]);
                    // AssignBool accepts numeric or boolean columns and the strings "1" or "true";
                    // a null or DBNull Status reads as false.
                    config.Status = FFConversion.AssignBool(reader["Status"]);
                    // The machine key is copied into every returned record.
                    config.MachineKey = FFConversion.AssignString(reader["MachineKey"]);
                    config.Used = FFConversion.AssignBool(reader["Used"]);
                    // Dates stay nullable: a DBNull FirstStartDate gives null, not
                    // DateTime.MinValue.
                    config.FirstStartDate = FFConversion.AssignDateTime(reader["FirstStartDate"]);
                    config.LastUsedDate = FFConversion.AssignDateTime(reader["LastUsedDate"]);
                    config.MACAddress = FFConversion.AssignString(reader["MACAddress"]);
                    config.IPAddress = FFConversion.AssignString(reader["IPAddress"]);
                    config.SoftwareVersion = FFConversion.AssignString(reader["SoftwareVersion"]);
                    config.DBVersion = FFConversion.AssignString(reader["DBVersion"]);
                    config.CreatedBy = FFConversion.AssignInt(reader["CreatedBy"]);
                    config.UpdatedBy = FFConversion.AssignInt(reader["UpdatedBy"]);
                    config.CreatedDate = FFConversion.AssignDateTime(reader["CreatedDate"]);
                    config.UpdatedDate = FFConversion.AssignDateTime(reader["UpdatedDate"]);
                    config.TenantImagePath = FFConversion.AssignString(reader["TenantImagePath"]);
                    config.TenantName = FFConversion.AssignString(reader["TenantName"]);
                    config.VerificationMode = FFConversion.AssignString(reader["VerificationMode"]);
                    config.ClubId = FFConversion.AssignInt(reader["ClubId"]);
                    config.ShowContainer = FFConversion.AssignBool(reader["ShowContainer"]);
                    config.SecurityLevel = FFConversion.AssignString(reader["SecurityLevel"]);
                    config.ScreenOptions = FFConversion.AssignString(reader["ScreenOptions"]);
                    config.Localization = FFConversion.AssignString(reader["Localization"]);
                    config.Sync_Type = FFConversion.AssignString(reader["Sync_Type"]);
                    config.AuthGroupName = FFConversion.AssignString(reader["AuthGroupName"]);
                    config.AuthGroupId = FFConversion.AssignInt(reader["AuthGroupId"]);
                    config.PortAddress = FFConversion.AssignString(reader["PortAddress"]);
                    config.Appointment_Attendance = FFConversion.AssignString(reader["Appointment_Attendance"]);
                    config.TimeZone = FFConversion.AssignString(reader["TimeZone"]);
                    config.TimeZoneValue = FFConversion.AssignString(reader["TimeZoneValue"]);
                    config.DefaultProductType = FFConversion.AssignInt(reader["DefaultProductType"]);
                    config.MultipleMembershipPopup = FFConversion.AssignBool(reader["MultipleMembershipPopup"]);
                    config.RegistrationSecurityLevel = FFConversion.AssignString(reader["RegistrationSecurityLevel"]);
                    config.EditableShiftTiming = FFConversion.AssignBool(reader["EditableShiftTiming"]);
                    config.HostUrl = FFConversion.AssignString(reader["HostUrl"]);
                    config.ReaderType = FFConversion.AssignString(reader["ReaderType"]);
                    lMachineConfig.Add(config);
                }
            }
            return lMachineConfig;
        }
        #endregion
    }
}
