/*
 * Updates a schedule inside one MySQL transaction and pushes typed data messages to connected
 * machine clients. UpdateSchedule copies the incoming schedule onto a ScheduleBLL and converts its
 * dates to the tenant time zone before running the update. For member schedules it then reloads
 * the saved schedule, rewrites one user and one member cross-reference row, checks session
 * availability, and lets a member status change decide the commit. Each Send_ method wraps one
 * payload in a PushEventArgs with a message type and hands it to BroadcastMessage.
 * BroadcastMessage walks the PushEvent invocation list and asynchronously invokes only those
 * subscribers whose AuthMachineTenantConfig matches a target tenant and machine.
 */
using AccessControl_V2_Service.DataAccessLayer;
using AccessControl_V2_Service.Entities;
using AldeRix.FFBusinessEntity;
using AldeRix.FFBusinessLogic;
using AldeRix.FFBusinessLogic.Helper;
using MySql.Data.MySqlClient;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.ServiceModel;
using Schedule = AldeRix.FFBusinessEntity.Schedule;

namespace AccessControl_V2_Service
{
    public partial class Ac_AccessControlService : IAc_AccessControlService
    {
        /// <summary>
        /// Reports its outcome as a string: "success" after a commit, strMessage when a business
        /// check refuses, or ex.ToString() for an exception raised in the try block. Requires
        /// objSchedule.StartDate, EndDate and IsMember to have values. For member schedules it also
        /// needs objUsers and objMembers, and a saved schedule with at least one user row and one
        /// member row.
        /// </summary>
        private string UpdateSchedule(Entities.Schedule objSchedule, ScheduleXref_Users objUsers, ScheduleXref_Members objMembers)
        {
            string strMessage = string.Empty;
            MySqlTransaction tran = null;
            // logContext gathers the event name and any error text; SessionInfo is an
            // out-parameter bag that IsSessionAvailable fills with booking counters.
            Hashtable logContext = new Hashtable();
            Hashtable SessionInfo = new Hashtable();
            logContext.Add("Event", "UpdateSchedule");
            try
            {
                ScheduleBLL ScheduleBLL = new ScheduleBLL();
                ScheduleBLL.XREF_ScheduleId = objSchedule.XREF_ScheduleId;
                ScheduleBLL.XREF_ScheduleId = objSchedule.XREF_ScheduleId;
                ScheduleBLL.ScheduleId = objSchedule.ScheduleId;
                ScheduleBLL.HostUserId = objSchedule.HostUserId;
                ScheduleBLL.PurposeId = objSchedule.PurposeId;
                ScheduleBLL.PurposeName = objSchedule.PurposeName;
                // Turns the incoming wall-clock dates into DateTimeOffset values in the time zone
                // of this instance's AuthMachineTenantConfig. A null StartDate or EndDate makes
                // .Value throw, which the catch turns into the returned text.
                ScheduleBLL.StartDate = TimeZoneConverter.ToDateTimeOffset(objSchedule.StartDate.Value, AuthMachineTenantConfig.TimeZone);
                ScheduleBLL.EndDate = TimeZoneConverter.ToDateTimeOffset(objSchedule.EndDate.Value, AuthMachineTenantConfig.TimeZone);
                ScheduleBLL.IsSchedule = objSchedule.IsSchedule;
                ScheduleBLL.IsAllDay = objSchedule.IsAllDay;
                ScheduleBLL.guid = objSchedule.guid;
                ScheduleBLL.Title = objSchedule.Title;
                ScheduleBLL.CancellationReason = objSchedule.CancellationReason;
                ScheduleBLL.Comments = objSchedule.Comments;
                ScheduleBLL.CompanyId = objSchedule.CompanyId;
                ScheduleBLL.IsMember = objSchedule.IsMember;
                ScheduleBLL.TenantId = objSchedule.TenantId;
                ScheduleBLL.TenantName = objSchedule.TenantName;
                ScheduleBLL.TrackMode = objSchedule.TrackMode;
                ScheduleBLL.MachineId = objSchedule.MachineId;
                ScheduleBLL.RoomId = objSchedule.RoomId;
                ScheduleBLL.RoomName = objSchedule.RoomName;
                ScheduleBLL.UpdatedBy = objSchedule.UpdatedBy;
                ScheduleBLL.UpdatedDate = objSchedule.UpdatedDate;
                ScheduleBLL.MachineTime = objSchedule.MachineTime;
                ScheduleBLL.ServerTime = objSchedule.ServerTime;
                ScheduleBLL.TimeType = objSchedule.TimeType;
                ScheduleBLL.MachineTimeVerifiedBy = objSchedule.MachineTimeVerifiedby;
                ScheduleBLL.isapirequest = true;
                // VerifiedTime is copied only when present, so the BLL keeps its own default
                // otherwise; the same guard recurs for the user and member rows below.
                if (objSchedule.VerifiedTime.HasValue)
                {
                    ScheduleBLL.VerifiedTime = objSchedule.VerifiedTime.Value;
                }
                ScheduleBLL.VerifiedComments = objSchedule.VerifiedComments;
                ScheduleBLL.ClassSubtype = objSchedule.ClassSubtype;
                ScheduleBLL.ClassSubId = objSchedule.ClassSubId;
                ScheduleBLL.Description = objSchedule.Description;
                ScheduleBLL.vGuid = objSchedule.vGuid;
                ScheduleBLL.MAXCapacity = objSchedule.MAXCapacity;
                ScheduleBLL.MAXWaitList = objSchedule.MAXWaitList;
                ScheduleBLL.RecordType = objSchedule.RecordType;
                ScheduleBLL.IsRecurring = objSchedule.IsRecurring;
                ScheduleBLL.SessionNature = objSchedule.SessionNature;
                ScheduleBLL.ClassStatus = objSchedule.ClassStatus;

                // The transaction is opened only after all mapping. An exception during mapping
                // therefore reaches the catch with tran still null, and nothing is rolled back or
                // closed.
                tran = DataProvider.GetTransaction();
                ScheduleBLL.tran = tran;


                ScheduleBLL.Schedule_Update();

                // Non-member schedules skip this block and go straight to the common commit below.
                // A null IsMember throws here and ends in the catch.
                if (ScheduleBLL.IsMember.Value)
                {
                    // The reloaded schedule supplies the stored statuses the incoming ones are
                    // compared against. Only element 0 of its user and member lists is ever used,
                    // so this path handles exactly one user and one member.
                    Schedule savedSchedule = ScheduleBLL.Schedule_GetByXREF_ScheduleId();

                    ScheduleXRef_Users[] scheduleXrefUsersArray = new ScheduleXRef_Users[1];
                    scheduleXrefUsersArray[0] = new ScheduleXRef_Users();
                    scheduleXrefUsersArray[0].Xref_ScheduleId = objUsers.Xref_ScheduleId;
                    scheduleXrefUsersArray[0].ScheduleId = objUsers.ScheduleId;
                    scheduleXrefUsersArray[0].UserId = objUsers.UserId;
                    // If the stored status differs from the incoming one, the stored value is
                    // kept; only when they are equal is the incoming value written. Example:
                    // stored 2, incoming 5 writes 2; stored 2, incoming 2 writes 2. In either
                    // branch the user row keeps the saved status.
                    if (savedSchedule.ScheduleUsers[0].StatusId != Convert.ToByte(objUsers.StatusId))
                    {
                        scheduleXrefUsersArray[0].StatusId = savedSchedule.ScheduleUsers[0].StatusId;
                    }
                    else
                    {
                        scheduleXrefUsersArray[0].StatusId = objUsers.StatusId;
                    }
                    scheduleXrefUsersArray[0].PurposeId = objUsers.PurposeId;
                    scheduleXrefUsersArray[0].PurposeName = objUsers.PurposeName;
                    scheduleXrefUsersArray[0].TenantId = objUsers.TenantId;
                    scheduleXrefUsersArray[0].TenantName = objUsers.TenantName;
                    scheduleXrefUsersArray[0].StartDate = objUsers.StartDate;
                    scheduleXrefUsersArray[0].EndDate = objUsers.EndDate;
                    scheduleXrefUsersArray[0].UpdatedBy = objUsers.UpdatedBy;
                    scheduleXrefUsersArray[0].UpdatedDate = objUsers.UpdatedDate;
                    scheduleXrefUsersArray[0].MachineTime = objSchedule.MachineTime;
                    scheduleXrefUsersArray[0].ServerTime = objSchedule.ServerTime;
                    scheduleXrefUsersArray[0].TimeType = objSchedule.TimeType;
                    scheduleXrefUsersArray[0].MachineTimeVerifiedBy = objSchedule.MachineTimeVerifiedby;
                    if (objSchedule.VerifiedTime.HasValue)
                    {
                        scheduleXrefUsersArray[0].VerifiedTime = objSchedule.VerifiedTime.Value;
                    }
                    scheduleXrefUsersArray[0].VerifiedComments = objSchedule.VerifiedComments;
                    scheduleXrefUsersArray[0].ClassSubtype = objSchedule.ClassSubtype;
                    scheduleXrefUsersArray[0].ClassSubId = objSchedule.ClassSubId;
                    scheduleXrefUsersArray[0].Description = objSchedule.Description;
                    scheduleXrefUsersArray[0].vGuid = objSchedule.vGuid;
                    // User rows get capacity and wait-list values built from null, while the
                    // member row below takes the schedule's own MAXCapacity and MAXWaitList.
                    scheduleXrefUsersArray[0].MAXCapacity = JSONConversion.assignShort(null);
                    scheduleXrefUsersArray[0].MAXWaitList = JSONConversion.assignShort(null);
                    scheduleXrefUsersArray[0].RecordType = objSchedule.RecordType;
                    scheduleXrefUsersArray[0].IsRecurring = objSchedule.IsRecurring;
                    scheduleXrefUsersArray[0].SessionNature = objSchedule.SessionNature;
                    scheduleXrefUsersArray[0].ClassStatus = objSchedule.ClassStatus;

                    // Attaching the array only stages it; nothing is written until
                    // ScheduleXRef_Users_Update runs further down.
                    ScheduleBLL.ScheduleUsers = scheduleXrefUsersArray;

                    ScheduleXRef_Members[] resourceForSchedule = new ScheduleXRef_Members[1];
                    resourceForSchedule[0] = new ScheduleXRef_Members();
                    resourceForSchedule[0].MemberId = objMembers.MemberId;
                    resourceForSchedule[0].Xref_ScheduleId = objMembers.Xref_ScheduleId;
                    resourceForSchedule[0].ScheduleId = objMembers.ScheduleId;
                    resourceForSchedule[0].PurposeId = objMembers.PurposeId;
                    resourceForSchedule[0].PurposeName = objMembers.PurposeName;
                    resourceForSchedule[0].TenantId = objMembers.TenantId;
                    resourceForSchedule[0].TenantName = objMembers.TenantName;
                    resourceForSchedule[0].TrackMode = objSchedule.TrackMode;
                    resourceForSchedule[0].MachineId = objSchedule.MachineId;
                    resourceForSchedule[0].StartDate = objMembers.StartDate;
                    resourceForSchedule[0].EndDate = objMembers.EndDate;
                    // The same keep-the-stored-status rule applies to the member row. A differing
                    // incoming member status is applied later through
                    // Schedule_MemberAppointmentStatus_Update rather than by this row write.
                    if (savedSchedule.ScheduleMembers[0].StatusId != Convert.ToByte(objMembers.StatusId))
                    {
                        resourceForSchedule[0].StatusId = savedSchedule.ScheduleMembers[0].StatusId;
                    }
                    else
                    {
                        resourceForSchedule[0].StatusId = objMembers.StatusId;
                    }

                    resourceForSchedule[0].UpdatedBy = objMembers.UpdatedBy;
                    resourceForSchedule[0].UpdatedDate = objMembers.UpdatedDate;
                    resourceForSchedule[0].Reason = objMembers.Reason;

                    // A refusal rolls back and returns its message, unless the message is the
                    // fully-booked text, compared case-insensitively through ToLower. In that case
                    // the update carries on with whatever SessionInfo holds.
                    if (!ScheduleBLL.IsSessionAvailable(resourceForSchedule[0].MemberId, ref SessionInfo, ref strMessage))
                    {
                        if (strMessage.ToLower() != "sorry! all available appointments for this purpose have been booked.")
                        {
                            tran.Rollback();
                            return strMessage;
                        }
                    }
                    // Each value is unboxed, so the key spelling and the boxed type must match
                    // exactly. A missing key gives null, and a boxed int stored under a short key
                    // throws; either failure lands in the catch and rolls back.
                    resourceForSchedule[0].MemberProductInfoId = (int)SessionInfo["MemberProductinfoId"];
                    resourceForSchedule[0].UnChargeablenoShow = (short)SessionInfo["UnChargeablenoShow"];
                    resourceForSchedule[0].Used = (bool)SessionInfo["Used"];
                    resourceForSchedule[0].TotalUsed = (short)SessionInfo["TotalUsed"];
                    resourceForSchedule[0].TotalNoShow = (short)SessionInfo["TotalNoShow"];
                    // The rewritten member row is flagged as the latest entry for this member.
                    resourceForSchedule[0].IsLatest = true;
                    resourceForSchedule[0].TotalBooked = (short)SessionInfo["TotalBooked"];

                    resourceForSchedule[0].MachineTime = objSchedule.MachineTime;
                    resourceForSchedule[0].ServerTime = objSchedule.ServerTime;
                    resourceForSchedule[0].TimeType = objSchedule.TimeType;
                    resourceForSchedule[0].MachineTimeVerifiedBy = objSchedule.MachineTimeVerifiedby;
                    if (objSchedule.VerifiedTime.HasValue)
                    {
                        resourceForSchedule[0].VerifiedTime = objSchedule.VerifiedTime.Value;
                    }
                    resourceForSchedule[0].VerifiedComments = objSchedule.VerifiedComments;
                    resourceForSchedule[0].ClassSubtype = objSchedule.ClassSubtype;
                    resourceForSchedule[0].ClassSubId = objSchedule.ClassSubId;
                    resourceForSchedule[0].Description = objSchedule.Description;
                    resourceForSchedule[0].vGuid = objSchedule.vGuid;
                    resourceForSchedule[0].MAXCapacity = JSONConversion.assignShort(objSchedule.MAXCapacity);
                    resourceForSchedule[0].MAXWaitList = JSONConversion.assignShort(objSchedule.MAXWaitList);
                    resourceForSchedule[0].RecordType = objSchedule.RecordType;
                    resourceForSchedule[0].IsRecurring = objSchedule.IsRecurring;
                    resourceForSchedule[0].SessionNature = objSchedule.SessionNature;
                    resourceForSchedule[0].ClassStatus = objSchedule.ClassStatus;
                    ScheduleBLL.ScheduleMembers = resourceForSchedule;
                    // Users are written before members, both on the same transaction, so a failure
                    // in either leaves both uncommitted.
                    ScheduleBLL.ScheduleXRef_Users_Update();
                    ScheduleBLL.ScheduleXRef_Members_Update();
                    // This branch is taken only when the member status really changed against the
                    // stored one, and the status-update call then decides the outcome. Example:
                    // stored 1, incoming 3 calls it with old 1 and new 3. A positive return
                    // commits and yields "success"; zero or less rolls back and returns
                    // strMessage.
                    if (objSchedule != null && savedSchedule.ScheduleMembers[0].StatusId != Convert.ToByte(objMembers.StatusId))
                    {
                        // A null UpdatedBy throws here, and the catch rolls back everything
                        // written so far.
                        ScheduleBLL.LoggedInUser = objSchedule.UpdatedBy.Value;
                        ScheduleBLL.LoggedInUserName = objSchedule.UpdatedByName;
                        ScheduleBLL.TenantId = objMembers.TenantId;
                        string Appt_Status_Reason = string.Empty;
                        ScheduleBLL.isapirequest = true;
                        if (ScheduleBLL.Schedule_MemberAppointmentStatus_Update(objMembers.MemberId, objSchedule.XREF_ScheduleId, savedSchedule.ScheduleMembers[0].StatusId, objMembers.StatusId, Appt_Status_Reason, false, ref strMessage) > 0L)
                        {
                            // Commit is attempted only while the transaction still reports a
                            // connection.
                            if (tran != null && tran.Connection != null)
                            {
                                tran.Commit();
                            }
                            return "success";
                        }
                        else
                        {
                            if (tran != null && tran.Connection != null)
                            {
                                tran.Rollback();
                            }
                            return strMessage;
                        }
                    }
                }
                // Common commit for non-member schedules and for member updates whose member
                // status did not change.
                if (tran != null && tran.Connection != null)
                {
                    tran.Commit();
                }
                return "success";
            }
            catch (Exception ex)
            {
                // Any exception after the transaction was opened undoes all writes made on it. The
                // caller receives the full exception text, including the stack trace, rather than
                // only the message.
                if (tran != null)
                {
                    tran.Rollback();
                }
                logContext.Add("Data", "{'success':'false','message':'" + ex.Message + "'}");

                return ex.ToString();
            }
            finally
            {
                // The connection is closed on every exit once a transaction exists, including the
                // early returns inside the try block.
                if (tran != null)
                    tran.Connection.Close();
            }
        }

        #region SendData to Clients

        /// <summary>
        /// Queries the machines related to the given tenant and machine, filtered by the
        /// SendToEventRaisor flag. For each returned row it re-reads that machine's configuration
        /// from the server and pushes it to that machine's connected clients.
        /// </summary>
        public void SendDatatoAllRelatedMachines(Ac_AuthMachineTenantConfig ClientMachine, bool SendToEventRaisor)
        {
            using (MySqlDataReader dataReader = AccessControlSQL.Ac_AuthMachineTenantConfig_GetRelatedMachines(new MySqlParameter[3]{
                        new MySqlParameter("@TenantId", ClientMachine.TenantId),
                        new MySqlParameter("@MachineId", ClientMachine.MachineId),
                        new MySqlParameter("@SendToEventRaisor", SendToEventRaisor)
                    }))
            {
                // A null or empty reader sends nothing.
                if (dataReader != null && dataReader.HasRows)
                {
                    while (dataReader.Read())
                    {
                        // An empty result skips that row, so machines without server configuration
                        // receive no message.
                        List<Ac_AuthMachineTenantConfig> MachineConfigsFromServer = Ac_AuthMachineTenantConfig_ReadFromServer(Convert.ToInt32(dataReader["Tenantid"]), Convert.ToInt32(dataReader["MachineId"]), string.Empty);
                        if (MachineConfigsFromServer.Count > 0)
                        {
                            Send_MachineConfigFromServer(MachineConfigsFromServer.ToArray());
                        }
                    }
                    dataReader.Close();
                }
            }
        }

        /// <summary>
        /// Walks every machine row returned by the users-related query. It pushes the configuration
        /// first and then the user list, both built from that machine's tenant and machine ids.
        /// </summary>
        public void SendDatatoAllRelatedMachines_ByUser()
        {
            using (MySqlDataReader dataReader = AccessControlSQL.Ac_AuthMachineTenantConfig_UsersRelatedMachines())
            {
                if (dataReader != null && dataReader.HasRows)
                {
                    while (dataReader.Read())
                    {
                        List<Ac_AuthMachineTenantConfig> MachineConfigsFromServer = Ac_AuthMachineTenantConfig_ReadFromServer(Convert.ToInt32(dataReader["Tenantid"]), Convert.ToInt32(dataReader["MachineId"]), string.Empty);
                        if (MachineConfigsFromServer.Count > 0)
                        {
                            Send_MachineConfigFromServer(MachineConfigsFromServer.ToArray());
                        }
                        else
                        {
                            // Without configuration there is no MachineKey or target list, so
                            // users are not read or sent for that machine.
                            continue;
                        }
                        // Indexing [0] is safe because the Count check above guarantees at least
                        // one configuration; its MachineKey selects which users are read.
                        List<AC_Users> UsersListFromServer = Ac_Users_ReadFromServer(Convert.ToInt32(dataReader["Tenantid"]), Convert.ToInt32(dataReader["MachineId"]), MachineConfigsFromServer[0].MachineKey, string.Empty);
                        if (UsersListFromServer.Count > 0)
                        {
                            // The user list is addressed to every configuration in the list, not
                            // only the first one.
                            Send_AC_UsersFromServer(MachineConfigsFromServer.ToArray(), UsersListFromServer);
                        }
                    }
                    dataReader.Close();
                }
            }
        }

        /// <summary>
        /// Each Send_ method follows the same pattern: it resets the shared myEventHandler field,
        /// fills one payload field plus the message type, and uses MachineConfig both as payload
        /// and as the target filter. A null list throws at ToArray before anything is broadcast.
        /// </summary>
        public void Send_MemberTimeStampFromServer(Ac_AuthMachineTenantConfig[] MachineConfig, List<Ac_MemberTimeStamp> MemberTimeStamp)
        {
            myEventHandler = new PushEventHandler(MyEventHandler);
            PushEventArgs MessageArguments = new PushEventArgs();
            MessageArguments.msgType = MessageType.ReceiveMemberTimeStamp;
            MessageArguments.MemberTimeStamp = MemberTimeStamp.ToArray();
            MessageArguments.MachineConfig = MachineConfig;
            BroadcastMessage(MessageArguments, MachineConfig);
        }

        /// <summary>
        /// Enrollment records travel under ReceiveMemberEnrollment to the clients of the listed
        /// machines.
        /// </summary>
        public void Send_MemberEnrollmentFromServer(Ac_AuthMachineTenantConfig[] MachineConfig, List<Ac_MemberEnrollment> MemberEnrollment)
        {
            myEventHandler = new PushEventHandler(MyEventHandler);
            PushEventArgs MessageArguments = new PushEventArgs();
            MessageArguments.msgType = MessageType.ReceiveMemberEnrollment;
            MessageArguments.MemberEnrollment = MemberEnrollment.ToArray();
            MessageArguments.MachineConfig = MachineConfig;
            BroadcastMessage(MessageArguments, MachineConfig);
        }

        /// <summary>
        /// Access verification records travel under ReceiveAccessVerification; only the clients
        /// matching a listed tenant and machine receive them.
        /// </summary>
        public void Send_AccessVerificationFromServer(Ac_AuthMachineTenantConfig[] MachineConfig, List<Ac_AccessVerification> AccessVerification)
        {

            myEventHandler = new PushEventHandler(MyEventHandler);
            PushEventArgs MessageArguments = new PushEventArgs();
            MessageArguments.msgType = MessageType.ReceiveAccessVerification;
            MessageArguments.AccessVerification = AccessVerification.ToArray();
            MessageArguments.MachineConfig = MachineConfig;
            BroadcastMessage(MessageArguments, MachineConfig);
        }

        /// <summary>
        /// Configuration-only message: the same array is the payload and the list of recipients.
        /// </summary>
        public void Send_MachineConfigFromServer(Ac_AuthMachineTenantConfig[] MachineConfig)
        {
            myEventHandler = new PushEventHandler(MyEventHandler);
            PushEventArgs MessageArguments = new PushEventArgs();
            MessageArguments.msgType = MessageType.ReceiveAuthMachineTenantConfig;
            MessageArguments.MachineConfig = MachineConfig;
            BroadcastMessage(MessageArguments, MachineConfig);
        }

        /// <summary>
        /// Schedules travel under ReceiveSchedule, which receiving clients can tell apart from the
        /// cross-reference messages below.
        /// </summary>
        public void Send_ScheduleFromServer(Ac_AuthMachineTenantConfig[] MachineConfig, List<Entities.Schedule> Schedule)
        {
            myEventHandler = new PushEventHandler(MyEventHandler);
            PushEventArgs MessageArguments = new PushEventArgs();
            MessageArguments.msgType = MessageType.ReceiveSchedule;
            MessageArguments.Schedule = Schedule.ToArray();
            MessageArguments.MachineConfig = MachineConfig;
            BroadcastMessage(MessageArguments, MachineConfig);
        }

        /// <summary>
        /// Member cross-reference rows travel under ReceiveScheduleXref_Members.
        /// </summary>
        public void Send_ScheduleXref_MembersFromServer(Ac_AuthMachineTenantConfig[] MachineConfig, List<ScheduleXref_Members> Xref_Members)
        {
            myEventHandler = new PushEventHandler(MyEventHandler);
            PushEventArgs MessageArguments = new PushEventArgs();
            MessageArguments.msgType = MessageType.ReceiveScheduleXref_Members;
            MessageArguments.Xref_Members = Xref_Members.ToArray();
            MessageArguments.MachineConfig = MachineConfig;
            BroadcastMessage(MessageArguments, MachineConfig);
        }

        /// <summary>
        /// User cross-reference rows travel under ReceiveScheduleXref_Users.
        /// </summary>
        public void Send_ScheduleXref_UsersFromServer(Ac_AuthMachineTenantConfig[] MachineConfig, List<ScheduleXref_Users> Xref_Users)
        {
            myEventHandler = new PushEventHandler(MyEventHandler);
            PushEventArgs MessageArguments = new PushEventArgs();
            MessageArguments.msgType = MessageType.ReceiveScheduleXref_Users;
            MessageArguments.Xref_Users = Xref_Users.ToArray();
            MessageArguments.MachineConfig = MachineConfig;
            BroadcastMessage(MessageArguments, MachineConfig);
        }

        /// <summary>
        /// User lists travel under ReceiveUsers; SendDatatoAllRelatedMachines_ByUser calls this
        /// after pushing the configuration.
        /// </summary>
        public void Send_AC_UsersFromServer(Ac_AuthMachineTenantConfig[] MachineConfig, List<AC_Users> Users)
        {
            myEventHandler = new PushEventHandler(MyEventHandler);
            PushEventArgs MessageArguments = new PushEventArgs();
            MessageArguments.msgType = MessageType.ReceiveUsers;
            MessageArguments.Users = Users.ToArray();
            MessageArguments.MachineConfig = MachineConfig;
            BroadcastMessage(MessageArguments, MachineConfig);
        }

        /// <summary>
        /// Reciprocity tenant groups travel under ReceiveReciprocityTenantGroup to the listed
        /// machines.
        /// </summary>
        public void Send_AC_ReciprocityTenantGroupFromServer(Ac_AuthMachineTenantConfig[] MachineConfig, List<AC_ReciprocityTenantGroup> ReciprocityTenantGroup)
        {
            myEventHandler = new PushEventHandler(MyEventHandler);
            PushEventArgs MessageArguments = new PushEventArgs();
            MessageArguments.msgType = MessageType.ReceiveReciprocityTenantGroup;
            MessageArguments.ReciprocityTenantGroup = ReciprocityTenantGroup.ToArray();
            MessageArguments.MachineConfig = MachineConfig;
            BroadcastMessage(MessageArguments, MachineConfig);
        }


        #endregion

        #region Broadcast Messages

        /// <summary>
        /// Targets one tenant and machine pair and stamps Message onto the shared event args before
        /// each invoke, so every matching client sees the same args object. Each subscriber's
        /// Target is cast to this service type, so a handler from any other object or a static
        /// method would throw.
        /// </summary>
        private void BroadcastMessage(PushEventArgs e, int tenantid, int MachineId, string Message)
        {
            // Copying the event into a local gives a stable snapshot, so subscribers added or
            // removed during the loop do not change the list being walked.
            PushEventHandler handler = PushEvent;
            if (handler != null)
            {
                foreach (PushEventHandler client in handler.GetInvocationList())
                {
                    if (((Ac_AccessControlService)client.Target).AuthMachineTenantConfig != null &&
                        ((Ac_AccessControlService)client.Target).AuthMachineTenantConfig.TenantId == tenantid &&
                        ((Ac_AccessControlService)client.Target).AuthMachineTenantConfig.MachineId == MachineId)
                    {
                        e.Message = Message;
                        // Invocation is asynchronous with EndAsync as the completion callback, so
                        // a slow client does not hold up the loop over the other subscribers.
                        client.BeginInvoke(this, e, new AsyncCallback(EndAsync), null);
                    }
                }
            }
        }

        /// <summary>
        /// Single-configuration overload; unlike the string overload it leaves e.Message as the
        /// caller set it.
        /// </summary>
        private void BroadcastMessage(PushEventArgs e, Ac_AuthMachineTenantConfig MachineConfig)
        {
            PushEventHandler handler = PushEvent;
            if (handler != null)
            {
                foreach (PushEventHandler client in handler.GetInvocationList())
                {
                    if (((Ac_AccessControlService)client.Target).AuthMachineTenantConfig != null &&
                        ((Ac_AccessControlService)client.Target).AuthMachineTenantConfig.TenantId == MachineConfig.TenantId &&
                        ((Ac_AccessControlService)client.Target).AuthMachineTenantConfig.MachineId == MachineConfig.MachineId)
                    {
                        client.BeginInvoke(this, e, new AsyncCallback(EndAsync), null);
                    }
                }
            }
        }

        /// <summary>
        /// Overload used by every Send_ method. A client is invoked once per matching entry, so
        /// duplicate entries send duplicates. Example: two entries both for tenant 1, machine 5
        /// make that client receive the same message twice.
        /// </summary>
        private void BroadcastMessage(PushEventArgs e, Ac_AuthMachineTenantConfig[] MachineConfig)
        {
            PushEventHandler handler = PushEvent;
            if (handler != null)
            {
                foreach (PushEventHandler client in handler.GetInvocationList())
                {
                    // Subscribers whose instance has no machine configuration yet are skipped
                    // entirely.
                    if (((Ac_AccessControlService)client.Target).AuthMachineTenantConfig != null)
                    {
                        foreach (Ac_AuthMachineTenantConfig mc in MachineConfig)
                        {
                            if (((Ac_AccessControlService)client.Target).AuthMachineTenantConfig.TenantId == mc.TenantId &&
                                ((Ac_AccessControlService)client.Target).AuthMachineTenantConfig.MachineId == mc.MachineId)
                            {
                                client.BeginInvoke(this, e, new AsyncCallback(EndAsync), null);
                            }

                        }
                    }
                }
            }
        }
        #endregion

    }
}
