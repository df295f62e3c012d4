/*
 * Serves the read side of a duplex WCF access-control service for devices. The three schedule
 * readers and the member-data reader first check the tenant id and machine key with
 * ValidateMachine, then pass MySQL parameters to an AccessControlSQL query and map each reader row
 * to an entity through the FFConversion helpers. The two count readers skip that check and return
 * a single TotalCount value. ConnectMachine looks up the machine's configuration by tenant and
 * key. It registers the machine in the shared push_MachineConfigInfo collection under syncObj,
 * keeps the caller's callback channel, subscribes to PushEvent and broadcasts a MachineConnected
 * message.
 */
using AccessControl_V2_Service.DataAccessLayer;
using AccessControl_V2_Service.Entities;
using AccessControl_V2_Service.Common;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace AccessControl_V2_Service
{
    public partial class Ac_AccessControlService : IAc_AccessControlService
    {

        #region Purpose
        /// <summary>
        /// Returns null in two cases: when the machine fails validation, and when the query returns
        /// no rows, because the list is only created once HasRows is true. Callers cannot tell
        /// these apart. A non-null result always holds at least one purpose.
        /// </summary>
        public List<Entities.Schedule_Purpose> Schedule_Purpose_ReadFromServer(int Tenantid, int MachineId, string MachineKey)
        {
            if (ValidateMachine(Tenantid, MachineKey))
            {
                List<Entities.Schedule_Purpose> lSchedule_Purpose = null;
                // MachineKey is used only for validation and is not sent to the query; the rows
                // are selected by tenant and machine id alone.
                MySqlParameter[] objSqlParams = new MySqlParameter[] { new MySqlParameter("@Tenantid", Tenantid),
                    new MySqlParameter("@MachineId",MachineId)
            };
                // The using block disposes the reader even if a conversion throws partway through.
                // The explicit Close below is reached only when rows existed, so the no-row path
                // relies on disposal.
                using (MySqlDataReader reader = AccessControlSQL.Schedule_Purpose_GetAll_Sync(objSqlParams))
                {
                    // A null reader from the data layer is treated the same as an empty result,
                    // which leaves the list null.
                    if (reader != null && reader.HasRows)
                    {
                        lSchedule_Purpose = new List<Entities.Schedule_Purpose>();
                        while (reader.Read())
                        {
                            Entities.Schedule_Purpose schedule_Purpose = new Entities.Schedule_Purpose();
                            schedule_Purpose.CompanyId = FFConversion.AssignInt(reader["CompanyId"]);
                            schedule_Purpose.CreatedBy = FFConversion.AssignInt(reader["CreatedBy"]);
                            schedule_Purpose.CreatedDate = FFConversion.AssignDateTime(reader["CreatedDate"]);
                            schedule_Purpose.DarkColor = FFConversion.AssignString(reader["DarkColor"]);
                            schedule_Purpose.EventId = FFConversion.AssignLong(reader["EventId"]);
                            schedule_Purpose.LightColor = FFConversion.AssignString(reader["LightColor"]);
                            schedule_Purpose.PurposeDescription = FFConversion.AssignString(reader["PurposeDescription"]);
                            schedule_Purpose.PurposeId = FFConversion.AssignInt(reader["PurposeId"]);
                            schedule_Purpose.PurposeName = FFConversion.AssignString(reader["PurposeName"]);
                            schedule_Purpose.PurposeStatus = FFConversion.AssignBool(reader["PurposeStatus"]);
                            schedule_Purpose.Sync_Type = FFConversion.AssignString(reader["Sync_Type"]);
                            schedule_Purpose.UpdatedBy = FFConversion.AssignInt(reader["UpdatedBy"]);
                            schedule_Purpose.UpdatedDate = FFConversion.AssignDateTime(reader["UpdatedDate"]);
                            // Rows are added in the order the query returns them; no sorting or
                            // de-duplication happens here.
                            lSchedule_Purpose.Add(schedule_Purpose);
                        }
                        reader.Close();
                    }
                }
                return lSchedule_Purpose;
            }
            else
            {
                return null;
            }
        }
        #endregion

        #region Room
        /// <summary>
        /// Follows the same pattern as the purpose reader, mapping room rows. It returns null for
        /// an invalid machine or an empty result, so a non-null list is never empty.
        /// </summary>
        public List<Entities.Schedule_Room> Schedule_Room_ReadFromServer(int Tenantid, int MachineId, string MachineKey)
        {
            if (ValidateMachine(Tenantid, MachineKey))
            {
                List<Entities.Schedule_Room> lSchedule_Room = null;
                MySqlParameter[] objSqlParams = new MySqlParameter[] { new MySqlParameter("@Tenantid", Tenantid),
                    new MySqlParameter("@MachineId",MachineId)
            };
                using (MySqlDataReader reader = AccessControlSQL.Schedule_Room_GetAll_Sync(objSqlParams))
                {
                    if (reader != null && reader.HasRows)
                    {
                        lSchedule_Room = new List<Entities.Schedule_Room>();
                        while (reader.Read())
                        {
                            Entities.Schedule_Room schedule_Room = new Entities.Schedule_Room();
                            schedule_Room.CreatedBy = FFConversion.AssignInt(reader["CreatedBy"]);
                            schedule_Room.CreatedDate = FFConversion.AssignDateTime(reader["CreatedDate"]);
                            schedule_Room.EventId = FFConversion.AssignLong(reader["EventId"]);
                            // The room's own Id and TenantId are taken from the row, not from the
                            // request arguments.
                            schedule_Room.Id = FFConversion.AssignInt(reader["Id"]);
                            schedule_Room.RoomName = FFConversion.AssignString(reader["RoomName"]);
                            schedule_Room.RoomValue = FFConversion.AssignString(reader["RoomValue"]);
                            schedule_Room.Sync_Type = FFConversion.AssignString(reader["Sync_Type"]);
                            schedule_Room.TenantId = FFConversion.AssignInt(reader["TenantId"]);
                            schedule_Room.UpdatedBy = FFConversion.AssignInt(reader["UpdatedBy"]);
                            schedule_Room.UpdatedDate = FFConversion.AssignDateTime(reader["UpdatedDate"]);
                            lSchedule_Room.Add(schedule_Room);
                        }
                        reader.Close();
                    }
                }
                return lSchedule_Room;
            }
            else
            {
                return null;
            }
        }
        #endregion

        #region Users
        /// <summary>
        /// Follows the same validate, query and map sequence for schedulable users. It likewise
        /// returns null rather than an empty list when nothing matches.
        /// </summary>
        public List<Entities.Schedule_Users> Schedule_Users_ReadFromServer(int Tenantid, int MachineId, string MachineKey)
        {
            if (ValidateMachine(Tenantid, MachineKey))
            {
                List<Entities.Schedule_Users> lSchedule_Users = null;
                MySqlParameter[] objSqlParams = new MySqlParameter[] { new MySqlParameter("@Tenantid", Tenantid),
                    new MySqlParameter("@MachineId",MachineId)
            };
                using (MySqlDataReader reader = AccessControlSQL.Schedule_Users_GetAll_Sync(objSqlParams))
                {
                    if (reader != null && reader.HasRows)
                    {
                        lSchedule_Users = new List<Entities.Schedule_Users>();
                        while (reader.Read())
                        {
                            Entities.Schedule_Users schedule_Users = new Entities.Schedule_Users();
                            schedule_Users.Can_Take_Appointment = FFConversion.AssignBool(reader["Can_Take_Appointment"]);
                            schedule_Users.EventId = FFConversion.AssignLong(reader["EventId"]);
                            schedule_Users.Sync_Type = FFConversion.AssignString(reader["Sync_Type"]);
                            schedule_Users.User_Department = FFConversion.AssignString(reader["User_Department"]);
                            schedule_Users.User_Designation = FFConversion.AssignString(reader["User_Designation"]);
                            schedule_Users.User_Status = FFConversion.AssignBool(reader["User_Status"]);
                            schedule_Users.UserId = FFConversion.AssignInt(reader["UserId"]);
                            schedule_Users.UserName = FFConversion.AssignString(reader["UserName"]);
                            schedule_Users.User_EmployeeEnrollmentKey = FFConversion.AssignString(reader["User_EmployeeEnrollmentKey"]);
                            // Both the current and the _new enrollment key columns are copied as
                            // strings. No choice between them is made here.
                            schedule_Users.User_EmployeeEnrollmentKey_new = FFConversion.AssignString(reader["User_EmployeeEnrollmentKey_new"]);
                            lSchedule_Users.Add(schedule_Users);
                        }
                        reader.Close();
                    }
                }
                return lSchedule_Users;
            }
            else
            {
                return null;
            }
        }
        #endregion

        #region Connect MAchine
        /// <summary>
        /// Returns the configuration found for the tenant and key, or null if no row matched. When
        /// null is returned, nothing is registered, no callback is captured and nothing is
        /// broadcast. The argument is only read for TenantId and MachineKey.
        /// </summary>
        public Ac_AuthMachineTenantConfig ConnectMachine(Ac_AuthMachineTenantConfig pMachineConfig)
        {
            // myEventHandler is replaced on every call, before validation, so a failed connect
            // still overwrites the previous handler instance.
            myEventHandler = new PushEventHandler(MyEventHandler);
            Ac_AuthMachineTenantConfig machine_Info = Validate_MachineConfiguration_Server(pMachineConfig.TenantId, pMachineConfig.MachineKey);
            Ac_AuthMachineTenantConfig[] machine_Info_Arr = new Ac_AuthMachineTenantConfig[1];
            if (machine_Info != null)
            {
                // The lock serializes changes to the shared AuthMachineTenantConfig field and the
                // push_MachineConfigInfo collection when several machines connect at once. The
                // last successful connect becomes the current AuthMachineTenantConfig.
                lock (syncObj)
                {
                    AuthMachineTenantConfig = machine_Info;
                    // The value stored here is a new delegate over MyEventHandler, a separate
                    // object from myEventHandler, which is the one attached to PushEvent below.
                    push_MachineConfigInfo.Add(machine_Info, new PushEventHandler(MyEventHandler));
                    Ac_AuthMachineTenantConfig[] machine_arr = new Ac_AuthMachineTenantConfig[push_MachineConfigInfo.Count];
                    push_MachineConfigInfo.Keys.CopyTo(machine_arr, 0);
                }
                // GetCallbackChannel works only while a WCF operation is running on a duplex
                // channel, so this must stay inside the service call. It is stored in the callback
                // field, so the most recent connection's channel replaces any earlier one.
                callback = OperationContext.Current.GetCallbackChannel<IAc_AccessControlService_CallBack>();
                PushEventArgs argsToPush = new PushEventArgs();
                argsToPush.msgType = MessageType.MachineConnected;
                // The message carries a one-element array holding just this machine's
                // configuration. The same array is passed to BroadcastMessage as its second
                // argument.
                machine_Info_Arr[0] = machine_Info;
                argsToPush.MachineConfig = machine_Info_Arr;
                // The handler is attached to PushEvent before BroadcastMessage runs, so this
                // connection is already subscribed when the MachineConnected message is sent.
                PushEvent += myEventHandler;
                BroadcastMessage(argsToPush, machine_Info_Arr);
            }
            return machine_Info;
        }

        /// <summary>
        /// Returns null when the query yields no rows for the tenant and key. If several rows come
        /// back, each pass of the loop overwrites the same object, so the last row's values win.
        /// </summary>
        private Ac_AuthMachineTenantConfig Validate_MachineConfiguration_Server(int TenantId, string MachineKey)
        {
            Ac_AuthMachineTenantConfig machine_Info = null;
            MySqlParameter[] objSqlParams = new MySqlParameter[] { new MySqlParameter("@TenantId",TenantId),
                        new MySqlParameter("@MachineKey",MachineKey)
                    };
            using (MySqlDataReader reader = AccessControlSQL.Ac_ValidateMachineConfig(objSqlParams))
            {
                if (reader != null && reader.HasRows)
                {
                    machine_Info = new Ac_AuthMachineTenantConfig();
                    while (reader.Read())
                    {
                        machine_Info.FriendlyName = FFConversion.AssignString(reader["FriendlyName"]);
                        machine_Info.Description = FFConversion.AssignString(reader["Description"]);
                        machine_Info.AuthGroupName = FFConversion.AssignString(reader["AuthGroupName"]);
                        machine_Info.CompanyId = FFConversion.AssignInt(reader["CompanyId"]);
                        // TenantId and MachineKey are copied from the arguments rather than read
                        // from the row, so the result always echoes the values used for the
                        // lookup.
                        machine_Info.TenantId = TenantId;
                        machine_Info.MachineId = FFConversion.AssignInt(reader["MachineId"]);
                        machine_Info.MachineKey = MachineKey;
                        machine_Info.ModelId = FFConversion.AssignInt(reader["ModelId"]);
                        machine_Info.ModelName = FFConversion.AssignString(reader["ModelName"]);
                        machine_Info.SupportiveProductType = FFConversion.AssignString(reader["SupportiveProductType"]);
                        machine_Info.Status = FFConversion.AssignBool(reader["Status"]);
                        machine_Info.MACAddress = FFConversion.AssignString(reader["MACAddress"]);
                        machine_Info.IPAddress = FFConversion.AssignString(reader["IPAddress"]);
                        machine_Info.Used = FFConversion.AssignBool(reader["Used"]);
                        machine_Info.TenantName = FFConversion.AssignString(reader["TenantName"]);
                        machine_Info.VerificationMode = FFConversion.AssignString(reader["VerificationMode"]);
                        machine_Info.ShowContainer = FFConversion.AssignBool(reader["ShowContainer"]);
                        machine_Info.SecurityLevel = FFConversion.AssignString(reader["SecurityLevel"]);
                        machine_Info.SoftwareVersion = FFConversion.AssignString(reader["SoftwareVersion"]);
                        machine_Info.DBVersion = FFConversion.AssignString(reader["DBVersion"]);
                        // TimeZone is filled from the TimeZoneName column, while TimeZoneValue
                        // comes from its own column.
                        machine_Info.TimeZone = FFConversion.AssignString(reader["TimeZoneName"]);
                        machine_Info.TimeZoneValue = FFConversion.AssignString(reader["TimeZoneValue"]);
                    }
                    reader.Close();
                }
            }
            return machine_Info;
        }
        #endregion

        #region Member Enrollment
        /// <summary>
        /// Unlike the schedule readers, this returns an empty list, not null, when a valid machine
        /// has no matching rows. Null here means validation failed. EventID and the optional
        /// MemberEnrollmentKey are sent to the query as filters along with the machine and tenant.
        /// </summary>
        public List<Entities.Ac_LiveMemberData> Ac_LiveMemberData_ReadFromServer(int Tenantid, int MachineId, string MachineKey, string MemberEnrollmentKey, long EventID)
        {
            try
            {
                if (ValidateMachine(Tenantid, MachineKey))
                {
                    List<Entities.Ac_LiveMemberData> lLatestMemberEnrollment = new List<Entities.Ac_LiveMemberData>();
                    // The key parameter is declared with an explicit VarChar type and length of
                    // 255 and no value. Its value is set just below, depending on whether a key
                    // was given.
                    MySqlParameter[] objSqlParams = new MySqlParameter[] { new MySqlParameter("@machineid", MachineId),
                                new MySqlParameter("@eventid",EventID),
                                new MySqlParameter("@tenantid",Tenantid),
                                 new MySqlParameter("@MemberEnrollmentKey",MySqlDbType.VarChar,255)};
                    // A null key is sent as DBNull.Value, so the query receives SQL NULL. The
                    // count methods below do not make this substitution.
                    if (MemberEnrollmentKey == null)
                    {
                        objSqlParams[3].Value = DBNull.Value;
                    }
                    else
                    {
                        objSqlParams[3].Value = MemberEnrollmentKey;
                    }

                    using (MySqlDataReader reader = AccessControlSQL.Ac_MemberAccessData_Sync(objSqlParams))
                    {
                        if (reader != null && reader.HasRows)
                        {
                            // This replaces the empty list created above with a fresh one; the
                            // result is the same either way.
                            lLatestMemberEnrollment = new List<Entities.Ac_LiveMemberData>();
                            while (reader.Read())
                            {
                                Entities.Ac_LiveMemberData liveMemberData = new Entities.Ac_LiveMemberData();
                                // EventID is read with AssignInt even though the request's EventID
                                // is a long. The row's value goes through the int conversion
                                // helper.
                                liveMemberData.EventID = FFConversion.AssignInt(reader["EventID"]);
                                liveMemberData.Memberid = FFConversion.AssignInt(reader["Memberid"]);
                                liveMemberData.Membername = FFConversion.AssignString(reader["Membername"]);
                                liveMemberData.GroupOrder = FFConversion.AssignInt(reader["GroupOrder"]);
                                liveMemberData.ValidFrom = FFConversion.AssignDateTime(reader["ValidFrom"]);
                                liveMemberData.ValidTo = FFConversion.AssignDateTime(reader["ValidTo"]);
                                // The five TimingFrom/TimingsTo pairs are copied as raw strings;
                                // no time parsing or range checking happens in this method.
                                liveMemberData.TimingFrom1 = FFConversion.AssignString(reader["TimingFrom1"]);
                                liveMemberData.TimingsTo1 = FFConversion.AssignString(reader["TimingsTo1"]);
                                liveMemberData.TimingFrom2 = FFConversion.AssignString(reader["TimingFrom2"]);
                                liveMemberData.TimingsTo2 = FFConversion.AssignString(reader["TimingsTo2"]);
                                liveMemberData.TimingFrom3 = FFConversion.AssignString(reader["TimingFrom3"]);
                                liveMemberData.TimingsTo3 = FFConversion.AssignString(reader["TimingsTo3"]);
                                liveMemberData.TimingFrom4 = FFConversion.AssignString(reader["TimingFrom4"]);
                                liveMemberData.TimingsTo4 = FFConversion.AssignString(reader["TimingsTo4"]);
                                liveMemberData.TimingFrom5 = FFConversion.AssignString(reader["TimingFrom5"]);
                                liveMemberData.TimingsTo5 = FFConversion.AssignString(reader["TimingsTo5"]);
                                liveMemberData.UseableDays = FFConversion.AssignInt(reader["UseableDays"]);
                                liveMemberData.UsedDays = FFConversion.AssignInt(reader["UsedDays"]);
                                liveMemberData.SessionType = FFConversion.AssignString(reader["SessionType"]);
                                liveMemberData.STATUS = FFConversion.AssignString(reader["STATUS"]);
                                // The template is binary data, so it is cast straight to byte[]
                                // instead of going through FFConversion. The DBNull check must
                                // come first, because casting DBNull.Value to byte[] throws
                                // InvalidCastException. A non-null column of any other type would
                                // also make the cast throw.
                                if (!reader["Template"].Equals(DBNull.Value))
                                {
                                    liveMemberData.Template = (byte[])reader["Template"];
                                }
                                else
                                {
                                    liveMemberData.Template = null;
                                }
                                liveMemberData.StatusId = FFConversion.AssignInt(reader["StatusId"]);
                                liveMemberData.ProductTypeid = FFConversion.AssignInt(reader["ProductTypeid"]);
                                liveMemberData.ProductTypeName = FFConversion.AssignString(reader["ProductTypeName"]);
                                liveMemberData.MemberProductinfoid = FFConversion.AssignInt(reader["MemberProductinfoid"]);
                                liveMemberData.ProductId = FFConversion.AssignInt(reader["ProductId"]);
                                lLatestMemberEnrollment.Add(liveMemberData);
                            }
                            reader.Close();
                        }
                    }
                    return lLatestMemberEnrollment;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region Latest Member Enrollment
        /// <summary>
        /// Unlike the list readers, this does not call ValidateMachine and takes no machine key. It
        /// returns 0 when the reader is null or has no rows.
        /// </summary>
        public int AccessVerificationCustomerCount_ReadFromServer(int Tenantid, int MachineId, string MemberEnrollmentKey, long EventID)
        {
            int total = 0;
            // MemberEnrollmentKey is passed as given, so a null key is not converted to DBNull
            // here as it is in Ac_LiveMemberData_ReadFromServer.
            MySqlParameter[] objSqlParams = new MySqlParameter[] { new MySqlParameter("@Tenantid", Tenantid),
                    new MySqlParameter("@MachineId",MachineId),
                    new MySqlParameter("@MemberEnrollmentKey",MemberEnrollmentKey),
                    new MySqlParameter("@EventID",EventID)
            };
            using (MySqlDataReader reader = AccessControlSQL.LatestAccessVerificationCustomer_GetCount_Sync(objSqlParams))
            {
                if (reader != null && reader.HasRows)
                {
                    // Every row overwrites total, so if the query returned several rows, only the
                    // last TotalCount is returned. For example, rows of 4 then 7 give 7.
                    while (reader.Read())
                    {
                        total = FFConversion.AssignInt(reader["TotalCount"]);
                    }
                }
            }
            return total;
        }

        /// <summary>
        /// Mirrors the customer count method but calls the enrollment count query. It also skips
        /// machine validation, returns 0 for no rows and keeps the last TotalCount read.
        /// </summary>
        public int MemberEnrollmentCount_ReadFromServer(int Tenantid, int MachineId, string MemberEnrollmentKey, long EventID)
        {
            int total = 0;
            MySqlParameter[] objSqlParams = new MySqlParameter[] { new MySqlParameter("@Tenantid", Tenantid),
                    new MySqlParameter("@MachineId",MachineId),
                    new MySqlParameter("@MemberEnrollmentKey",MemberEnrollmentKey),
                    new MySqlParameter("@EventID",EventID)
            };
            // The reader is never closed explicitly here. It is released when the using block
            // disposes it.
            using (MySqlDataReader reader = AccessControlSQL.LatestMemberEnrollment_GetCount_Sync(objSqlParams))
            {
                if (reader != null && reader.HasRows)
                {
                    while (reader.Read())
                    {
                        total = FFConversion.AssignInt(reader["TotalCount"]);
                    }
                }
            }
            return total;
        }
        #endregion

    }

}
