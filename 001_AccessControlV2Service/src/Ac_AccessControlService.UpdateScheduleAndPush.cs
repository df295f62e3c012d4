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
        private string UpdateSchedule(Entities.Schedule objSchedule, ScheduleXref_Users objUsers, ScheduleXref_Members objMembers)
        {
            string str = string.Empty;
            MySqlTransaction tran = null;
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
                DateTime? startDate = objSchedule.StartDate;
                Schedule schedule1 = ScheduleBLL;
                startDate = objSchedule.StartDate;
                DateTimeOffset dateTimeOffset1 = TimeZoneConverter.ToDateTimeOffset(startDate.Value, AuthMachineTenantConfig.TimeZone);
                schedule1.StartDate = dateTimeOffset1;
                DateTime? endDate = objSchedule.EndDate;
                Schedule schedule2 = ScheduleBLL;
                endDate = objSchedule.EndDate;
                DateTimeOffset dateTimeOffset2 = TimeZoneConverter.ToDateTimeOffset(endDate.Value, AuthMachineTenantConfig.TimeZone);
                schedule2.EndDate = dateTimeOffset2;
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
                Schedule schedule3 = ScheduleBLL;
                DateTime? updatedDate = objSchedule.UpdatedDate;
                DateTimeOffset? nullable;
                DateTimeOffset? nullable1;
                if (!updatedDate.HasValue)
                {
                    nullable = new DateTimeOffset?();
                    nullable1 = nullable;
                }
                else
                    nullable1 = new DateTimeOffset?(updatedDate.GetValueOrDefault());
                schedule3.UpdatedDate = nullable1;
                Schedule schedule4 = ScheduleBLL;
                updatedDate = objSchedule.MachineTime;
                DateTimeOffset? nullable2;
                if (!updatedDate.HasValue)
                {
                    nullable = new DateTimeOffset?();
                    nullable2 = nullable;
                }
                else
                    nullable2 = new DateTimeOffset?(updatedDate.GetValueOrDefault());
                schedule4.MachineTime = nullable2;
                Schedule schedule5 = ScheduleBLL;
                updatedDate = objSchedule.ServerTime;
                DateTimeOffset? nullable3;
                if (!updatedDate.HasValue)
                {
                    nullable = new DateTimeOffset?();
                    nullable3 = nullable;
                }
                else
                    nullable3 = new DateTimeOffset?(updatedDate.GetValueOrDefault());
                schedule5.ServerTime = nullable3;
                ScheduleBLL.TimeType = objSchedule.TimeType;
                ScheduleBLL.MachineTimeVerifiedBy = new int?(objSchedule.MachineTimeVerifiedby);
                ScheduleBLL.isapirequest = true;
                updatedDate = objSchedule.VerifiedTime;
                if (updatedDate.HasValue)
                {
                    Schedule schedule6 = ScheduleBLL;
                    updatedDate = objSchedule.VerifiedTime;
                    DateTime? nullable4 = new DateTime?(updatedDate.Value);
                    schedule6.VerifiedTime = nullable4;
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

                tran = DataProvider.GetTransaction();
                ScheduleBLL.tran = tran;


                ScheduleBLL.Schedule_Update();

                if (ScheduleBLL.IsMember.Value)
                {
                    Schedule schedule7 = ScheduleBLL.Schedule_GetByXREF_ScheduleId();

                    ScheduleXRef_Users[] scheduleXrefUsersArray = new ScheduleXRef_Users[1];
                    scheduleXrefUsersArray[0] = new ScheduleXRef_Users();
                    scheduleXrefUsersArray[0].Xref_ScheduleId = objUsers.Xref_ScheduleId;
                    scheduleXrefUsersArray[0].ScheduleId = new long?(objUsers.ScheduleId);
                    scheduleXrefUsersArray[0].UserId = objUsers.UserId;
                    if (schedule7.ScheduleUsers[0].StatusId != Convert.ToByte((object)objUsers.StatusId))
                    {
                        scheduleXrefUsersArray[0].StatusId = schedule7.ScheduleUsers[0].StatusId;
                    }
                    else
                    {
                        scheduleXrefUsersArray[0].StatusId = objUsers.StatusId;
                    }
                    scheduleXrefUsersArray[0].PurposeId = objUsers.PurposeId;
                    scheduleXrefUsersArray[0].PurposeName = objUsers.PurposeName;
                    scheduleXrefUsersArray[0].TenantId = objUsers.TenantId;
                    scheduleXrefUsersArray[0].TenantName = objUsers.TenantName;
                    ScheduleXRef_Users scheduleXrefUsers1 = scheduleXrefUsersArray[0];
                    startDate = objUsers.StartDate;
                    DateTimeOffset? nullable5;
                    if (!startDate.HasValue)
                    {
                        nullable = new DateTimeOffset?();
                        nullable5 = nullable;
                    }
                    else
                        nullable5 = new DateTimeOffset?(startDate.GetValueOrDefault());
                    scheduleXrefUsers1.StartDate = nullable5;
                    ScheduleXRef_Users scheduleXrefUsers2 = scheduleXrefUsersArray[0];
                    startDate = objUsers.EndDate;
                    DateTimeOffset? nullable6;
                    if (!startDate.HasValue)
                    {
                        nullable = new DateTimeOffset?();
                        nullable6 = nullable;
                    }
                    else
                        nullable6 = new DateTimeOffset?(startDate.GetValueOrDefault());
                    scheduleXrefUsers2.EndDate = nullable6;
                    scheduleXrefUsersArray[0].UpdatedBy = objUsers.UpdatedBy;
                    ScheduleXRef_Users scheduleXrefUsers3 = scheduleXrefUsersArray[0];
                    startDate = objUsers.UpdatedDate;
                    DateTimeOffset? nullable7;
                    if (!startDate.HasValue)
                    {
                        nullable = new DateTimeOffset?();
                        nullable7 = nullable;
                    }
                    else
                        nullable7 = new DateTimeOffset?(startDate.GetValueOrDefault());
                    scheduleXrefUsers3.UpdatedDate = nullable7;
                    ScheduleXRef_Users scheduleXrefUsers4 = scheduleXrefUsersArray[0];
                    startDate = objSchedule.MachineTime;
                    DateTimeOffset? nullable8;
                    if (!startDate.HasValue)
                    {
                        nullable = new DateTimeOffset?();
                        nullable8 = nullable;
                    }
                    else
                        nullable8 = new DateTimeOffset?(startDate.GetValueOrDefault());
                    scheduleXrefUsers4.MachineTime = nullable8;
                    ScheduleXRef_Users scheduleXrefUsers5 = scheduleXrefUsersArray[0];
                    startDate = objSchedule.ServerTime;
                    DateTimeOffset? nullable9;
                    if (!startDate.HasValue)
                    {
                        nullable = new DateTimeOffset?();
                        nullable9 = nullable;
                    }
                    else
                        nullable9 = new DateTimeOffset?(startDate.GetValueOrDefault());
                    scheduleXrefUsers5.ServerTime = nullable9;
                    scheduleXrefUsersArray[0].TimeType = objSchedule.TimeType;
                    scheduleXrefUsersArray[0].MachineTimeVerifiedBy = new int?(objSchedule.MachineTimeVerifiedby);
                    if (objSchedule.VerifiedTime.HasValue)
                    {
                        ScheduleXRef_Users scheduleXrefUsers6 = scheduleXrefUsersArray[0];
                        startDate = objSchedule.VerifiedTime;
                        DateTime? nullable10 = new DateTime?(startDate.Value);
                        scheduleXrefUsers6.VerifiedTime = nullable10;
                    }
                    scheduleXrefUsersArray[0].VerifiedComments = objSchedule.VerifiedComments;
                    scheduleXrefUsersArray[0].ClassSubtype = objSchedule.ClassSubtype;
                    scheduleXrefUsersArray[0].ClassSubId = objSchedule.ClassSubId;
                    scheduleXrefUsersArray[0].Description = objSchedule.Description;
                    scheduleXrefUsersArray[0].vGuid = objSchedule.vGuid;
                    scheduleXrefUsersArray[0].MAXCapacity = new short?(JSONConversion.assignShort((object)null));
                    scheduleXrefUsersArray[0].MAXWaitList = new short?(JSONConversion.assignShort((object)null));
                    scheduleXrefUsersArray[0].RecordType = objSchedule.RecordType;
                    scheduleXrefUsersArray[0].IsRecurring = objSchedule.IsRecurring;
                    scheduleXrefUsersArray[0].SessionNature = objSchedule.SessionNature;
                    scheduleXrefUsersArray[0].ClassStatus = objSchedule.ClassStatus;

                    ScheduleBLL.ScheduleUsers = scheduleXrefUsersArray;

                    ScheduleXRef_Members[] resourceForSchedule = new ScheduleXRef_Members[1];
                    resourceForSchedule[0] = new ScheduleXRef_Members();
                    resourceForSchedule[0].MemberId = objMembers.MemberId;
                    resourceForSchedule[0].Xref_ScheduleId = objMembers.Xref_ScheduleId;
                    resourceForSchedule[0].ScheduleId = new long?(objMembers.ScheduleId);
                    resourceForSchedule[0].PurposeId = objMembers.PurposeId;
                    resourceForSchedule[0].PurposeName = objMembers.PurposeName;
                    resourceForSchedule[0].TenantId = objMembers.TenantId;
                    resourceForSchedule[0].TenantName = objMembers.TenantName;
                    resourceForSchedule[0].TrackMode = objSchedule.TrackMode;
                    resourceForSchedule[0].MachineId = objSchedule.MachineId;
                    ScheduleXRef_Members scheduleXrefMembers1 = resourceForSchedule[0];
                    startDate = objMembers.StartDate;
                    DateTimeOffset? nullable11;
                    if (!startDate.HasValue)
                    {
                        nullable = new DateTimeOffset?();
                        nullable11 = nullable;
                    }
                    else
                        nullable11 = new DateTimeOffset?(startDate.GetValueOrDefault());
                    scheduleXrefMembers1.StartDate = nullable11;
                    ScheduleXRef_Members scheduleXrefMembers2 = resourceForSchedule[0];
                    startDate = objMembers.EndDate;
                    DateTimeOffset? nullable12;
                    if (!startDate.HasValue)
                    {
                        nullable = new DateTimeOffset?();
                        nullable12 = nullable;
                    }
                    else
                        nullable12 = new DateTimeOffset?(startDate.GetValueOrDefault());
                    scheduleXrefMembers2.EndDate = nullable12;
                    if (schedule7.ScheduleMembers[0].StatusId != Convert.ToByte((object)objMembers.StatusId))
                    {
                        resourceForSchedule[0].StatusId = schedule7.ScheduleMembers[0].StatusId;
                    }
                    else
                    {
                        resourceForSchedule[0].StatusId = objMembers.StatusId;
                    }

                    resourceForSchedule[0].UpdatedBy = objMembers.UpdatedBy;
                    ScheduleXRef_Members scheduleXrefMembers3 = resourceForSchedule[0];
                    startDate = objMembers.UpdatedDate;
                    DateTimeOffset? nullable13;
                    if (!startDate.HasValue)
                    {
                        nullable = new DateTimeOffset?();
                        nullable13 = nullable;
                    }
                    else
                        nullable13 = new DateTimeOffset?(startDate.GetValueOrDefault());
                    scheduleXrefMembers3.UpdatedDate = nullable13;
                    resourceForSchedule[0].Reason = objMembers.Reason;

                    if (!ScheduleBLL.IsSessionAvailable(resourceForSchedule[0].MemberId, ref SessionInfo, ref str))
                    {
                        if (str.ToLower() != "sorry! all available appointments for this purpose have been booked.")
                        {
                            tran.Rollback();
                            return str;
                        }
                    }
                    resourceForSchedule[0].MemberProductInfoId = (int)SessionInfo["MemberProductinfoId"];
                    resourceForSchedule[0].UnChargeablenoShow = (short)SessionInfo["UnChargeablenoShow"];
                    resourceForSchedule[0].Used = (bool)SessionInfo["Used"];
                    resourceForSchedule[0].TotalUsed = (short)SessionInfo["TotalUsed"];
                    resourceForSchedule[0].TotalNoShow = (short)SessionInfo["TotalNoShow"];
                    resourceForSchedule[0].IsLatest = true;
                    resourceForSchedule[0].TotalBooked = (short)SessionInfo["TotalBooked"];

                    ScheduleXRef_Members scheduleXrefMembers4 = resourceForSchedule[0];
                    startDate = objSchedule.MachineTime;
                    DateTimeOffset? nullable14;
                    if (!startDate.HasValue)
                    {
                        nullable = new DateTimeOffset?();
                        nullable14 = nullable;
                    }
                    else
                        nullable14 = new DateTimeOffset?(startDate.GetValueOrDefault());
                    scheduleXrefMembers4.MachineTime = nullable14;
                    ScheduleXRef_Members scheduleXrefMembers5 = resourceForSchedule[0];
                    startDate = objSchedule.ServerTime;
                    DateTimeOffset? nullable15;
                    if (!startDate.HasValue)
                    {
                        nullable = new DateTimeOffset?();
                        nullable15 = nullable;
                    }
                    else
                        nullable15 = new DateTimeOffset?(startDate.GetValueOrDefault());
                    scheduleXrefMembers5.ServerTime = nullable15;
                    resourceForSchedule[0].TimeType = objSchedule.TimeType;
                    resourceForSchedule[0].MachineTimeVerifiedBy = new int?(objSchedule.MachineTimeVerifiedby);
                    if (objSchedule.VerifiedTime.HasValue)
                    {
                        ScheduleXRef_Members scheduleXrefMembers6 = resourceForSchedule[0];
                        startDate = objSchedule.VerifiedTime;
                        DateTime? nullable16 = new DateTime?(startDate.Value);
                        scheduleXrefMembers6.VerifiedTime = nullable16;
                    }
                    resourceForSchedule[0].VerifiedComments = objSchedule.VerifiedComments;
                    resourceForSchedule[0].ClassSubtype = objSchedule.ClassSubtype;
                    resourceForSchedule[0].ClassSubId = objSchedule.ClassSubId;
                    resourceForSchedule[0].Description = objSchedule.Description;
                    resourceForSchedule[0].vGuid = objSchedule.vGuid;
                    resourceForSchedule[0].MAXCapacity = new short?(JSONConversion.assignShort((object)objSchedule.MAXCapacity));
                    resourceForSchedule[0].MAXWaitList = new short?(JSONConversion.assignShort((object)objSchedule.MAXWaitList));
                    resourceForSchedule[0].RecordType = objSchedule.RecordType;
                    resourceForSchedule[0].IsRecurring = objSchedule.IsRecurring;
                    resourceForSchedule[0].SessionNature = objSchedule.SessionNature;
                    resourceForSchedule[0].ClassStatus = objSchedule.ClassStatus;
                    ScheduleBLL.ScheduleMembers = resourceForSchedule;
                    ScheduleBLL.ScheduleXRef_Users_Update();
                    ScheduleBLL.ScheduleXRef_Members_Update();
                    if (objSchedule != null && schedule7.ScheduleMembers[0].StatusId != Convert.ToByte((object)objMembers.StatusId))
                    {
                        ScheduleBLL.LoggedInUser = new int?(objSchedule.UpdatedBy.Value);
                        ScheduleBLL.LoggedInUserName = objSchedule.UpdatedByName;
                        ScheduleBLL.TenantId = new int?(objMembers.TenantId);
                        string Appt_Status_Reason = string.Empty;
                        ScheduleBLL.isapirequest = true;
                        if (ScheduleBLL.Schedule_MemberAppointmentStatus_Update(objMembers.MemberId, objSchedule.XREF_ScheduleId, schedule7.ScheduleMembers[0].StatusId, objMembers.StatusId, Appt_Status_Reason, false, ref str) > 0L)
                        {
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
                            return str;
                        }
                    }
                }
                if (tran != null && tran.Connection != null)
                {
                    tran.Commit();
                }
                return "success";
            }
            catch (Exception ex)
            {
                if (tran != null)
                {
                    tran.Rollback();
                }
                logContext.Add("Data", (object)("{'success':'false','message':'" + ex.Message + "'}"));

                return ex.ToString();
            }
            finally
            {
                if (tran != null)
                    tran.Connection.Close();
            }
        }

        #region SendData to Clients

        public void SendDatatoAllRelatedMachines(Ac_AuthMachineTenantConfig ClientMachine, bool SendToEventRaisor)
        {
            using (MySqlDataReader dataReader = AccessControlSQL.Ac_AuthMachineTenantConfig_GetRelatedMachines(new MySqlParameter[3]{
                        new MySqlParameter("@TenantId", ClientMachine.TenantId),
                        new MySqlParameter("@MachineId", ClientMachine.MachineId),
                        new MySqlParameter("@SendToEventRaisor", SendToEventRaisor)
                    }))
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
                    }
                    dataReader.Close();
                }
            }
        }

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
                            continue;
                        }
                        List<AC_Users> UsersListFromServer = Ac_Users_ReadFromServer(Convert.ToInt32(dataReader["Tenantid"]), Convert.ToInt32(dataReader["MachineId"]), MachineConfigsFromServer[0].MachineKey, string.Empty);
                        if (UsersListFromServer.Count > 0)
                        {
                            Send_AC_UsersFromServer(MachineConfigsFromServer.ToArray(), UsersListFromServer);
                        }
                    }
                    dataReader.Close();
                }
            }
        }

        public void Send_MemberTimeStampFromServer(Ac_AuthMachineTenantConfig[] MachineConfig, List<Ac_MemberTimeStamp> MemberTimeStamp)
        {
            myEventHandler = new PushEventHandler(MyEventHandler);
            PushEventArgs MessageArguments = new PushEventArgs();
            MessageArguments.msgType = MessageType.ReceiveMemberTimeStamp;
            MessageArguments.MemberTimeStamp = MemberTimeStamp.ToArray();
            MessageArguments.MachineConfig = MachineConfig;
            BroadcastMessage(MessageArguments, MachineConfig);
        }

        public void Send_MemberEnrollmentFromServer(Ac_AuthMachineTenantConfig[] MachineConfig, List<Ac_MemberEnrollment> MemberEnrollment)
        {
            myEventHandler = new PushEventHandler(MyEventHandler);
            PushEventArgs MessageArguments = new PushEventArgs();
            MessageArguments.msgType = MessageType.ReceiveMemberEnrollment;
            MessageArguments.MemberEnrollment = MemberEnrollment.ToArray();
            MessageArguments.MachineConfig = MachineConfig;
            BroadcastMessage(MessageArguments, MachineConfig);
        }

        public void Send_AccessVerificationFromServer(Ac_AuthMachineTenantConfig[] MachineConfig, List<Ac_AccessVerification> AccessVerification)
        {

            myEventHandler = new PushEventHandler(MyEventHandler);
            PushEventArgs MessageArguments = new PushEventArgs();
            MessageArguments.msgType = MessageType.ReceiveAccessVerification;
            MessageArguments.AccessVerification = AccessVerification.ToArray();
            MessageArguments.MachineConfig = MachineConfig;
            BroadcastMessage(MessageArguments, MachineConfig);
        }

        public void Send_MachineConfigFromServer(Ac_AuthMachineTenantConfig[] MachineConfig)
        {
            myEventHandler = new PushEventHandler(MyEventHandler);
            PushEventArgs MessageArguments = new PushEventArgs();
            MessageArguments.msgType = MessageType.ReceiveAuthMachineTenantConfig;
            MessageArguments.MachineConfig = MachineConfig;
            BroadcastMessage(MessageArguments, MachineConfig);
        }

        public void Send_ScheduleFromServer(Ac_AuthMachineTenantConfig[] MachineConfig, List<Entities.Schedule> Schedule)
        {
            myEventHandler = new PushEventHandler(MyEventHandler);
            PushEventArgs MessageArguments = new PushEventArgs();
            MessageArguments.msgType = MessageType.ReceiveSchedule;
            MessageArguments.Schedule = Schedule.ToArray();
            MessageArguments.MachineConfig = MachineConfig;
            BroadcastMessage(MessageArguments, MachineConfig);
        }

        public void Send_ScheduleXref_MembersFromServer(Ac_AuthMachineTenantConfig[] MachineConfig, List<ScheduleXref_Members> Xref_Members)
        {
            myEventHandler = new PushEventHandler(MyEventHandler);
            PushEventArgs MessageArguments = new PushEventArgs();
            MessageArguments.msgType = MessageType.ReceiveScheduleXref_Members;
            MessageArguments.Xref_Members = Xref_Members.ToArray();
            MessageArguments.MachineConfig = MachineConfig;
            BroadcastMessage(MessageArguments, MachineConfig);
        }

        public void Send_ScheduleXref_UsersFromServer(Ac_AuthMachineTenantConfig[] MachineConfig, List<ScheduleXref_Users> Xref_Users)
        {
            myEventHandler = new PushEventHandler(MyEventHandler);
            PushEventArgs MessageArguments = new PushEventArgs();
            MessageArguments.msgType = MessageType.ReceiveScheduleXref_Users;
            MessageArguments.Xref_Users = Xref_Users.ToArray();
            MessageArguments.MachineConfig = MachineConfig;
            BroadcastMessage(MessageArguments, MachineConfig);
        }

        public void Send_AC_UsersFromServer(Ac_AuthMachineTenantConfig[] MachineConfig, List<AC_Users> Users)
        {
            myEventHandler = new PushEventHandler(MyEventHandler);
            PushEventArgs MessageArguments = new PushEventArgs();
            MessageArguments.msgType = MessageType.ReceiveUsers;
            MessageArguments.Users = Users.ToArray();
            MessageArguments.MachineConfig = MachineConfig;
            BroadcastMessage(MessageArguments, MachineConfig);
        }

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

        private void BroadcastMessage(PushEventArgs e, int tenantid, int MachineId, string Message)
        {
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
                        client.BeginInvoke(this, e, new AsyncCallback(EndAsync), null);
                    }
                }
            }
        }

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

        private void BroadcastMessage(PushEventArgs e, Ac_AuthMachineTenantConfig[] MachineConfig)
        {
            PushEventHandler handler = PushEvent;
            if (handler != null)
            {
                foreach (PushEventHandler client in handler.GetInvocationList())
                {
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
