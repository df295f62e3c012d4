/*
 * Declares the WCF operations that machines call on Ac_AccessControlService, and the one-way
 * callbacks the service sends back. Because CallbackContract is set, the contract needs a duplex,
 * session-capable binding such as the net.tcp one Program opens, and each client must supply an
 * IAc_AccessControlService_CallBack implementation. Most read and write operations take a tenant
 * id, a machine id and a machine key; writes send lists and mostly return an int, and reads return
 * lists of entities. The Send_ operations take target machine configurations plus data, and the
 * Receive_ callbacks carry a message, a configuration and the data as arrays.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.ServiceModel;
using AccessControl_V2_Service.Entities;

namespace AccessControl_V2_Service
{
    /// <summary>
    /// Service contract of Ac_AccessControlService: the operations the access control machines call.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IAc_AccessControlService_CallBack))]
    public interface IAc_AccessControlService
    {
        #region Machine
        /// <summary>
        /// Unlike the other machine operations it takes a whole configuration rather than separate
        /// ids and a key, and it answers with a configuration.
        /// </summary>
        [OperationContract]
        Ac_AuthMachineTenantConfig ConnectMachine(Ac_AuthMachineTenantConfig pMachineConfig);
        [OperationContract]
        int Ac_AuthMachineTenantConfig_WritetoServer(int TenantId, int MachineId, string MachineKey, Ac_AuthMachineTenantConfig oData);
        [OperationContract]
        int Ac_Sync_WritetoServer(int TenantId, int MachineId, string MachineKey, Ac_Sync oData);
        /// <summary>
        /// Takes no machine key, only the two ids.
        /// </summary>
        [OperationContract]
        string[] GetServerTimeBytimeZone(int TenantId, int MachineId);
        /// <summary>
        /// DataTable results and arguments go through WCF serialization, which needs the table to
        /// have a TableName.
        /// </summary>
        [OperationContract]
        DataTable Get_IP_Host();
        [OperationContract]
        int Ac_ErrorLog_WritetoServer(int TenantId, int MachineId, string MachineKey, List<Ac_ErrorLog> oData);
        /// <summary>
        /// Operation names are case-sensitive, so callers must use sendMessage exactly as written,
        /// lower case first.
        /// </summary>
        [OperationContract]
        string sendMessage(WPFEmailer emailobj);
        #endregion

        #region Members
        /// <summary>
        /// This overload keeps the method name as its operation name.
        /// </summary>
        [OperationContract]
        List<Ac_MemberEnrollment> Ac_MemberEnrollment_ReadFromServer(int Tenantid, int MachineId, string MachineKey, string MemberEnrollmentKey);
        /// <summary>
        /// WCF needs a distinct name for each overload, so this one is exposed as
        /// Ac_MemberEnrollment_ReadFromServer_OtherClub; without Name the host would fail to open.
        /// </summary>
        [OperationContract(Name = "Ac_MemberEnrollment_ReadFromServer_OtherClub")]
        List<Ac_MemberEnrollment> Ac_MemberEnrollment_ReadFromServer(int Tenantid, int OtherClubTenantId, int MachineId, string MachineKey, string MemberEnrollmentKey);
        /// <summary>
        /// The Batchwise reads add a long EventID to the usual arguments.
        /// </summary>
        [OperationContract]
        List<Ac_MemberEnrollment> Ac_MemberEnrollment_ReadFromServer_Batchwise(int Tenantid, int MachineId, string MachineKey, string MemberEnrollmentKey, long EventID);
        /// <summary>
        /// Has the same OtherClubTenantId parameter as the named overload above, but needs no Name
        /// because it has no overload of its own.
        /// </summary>
        [OperationContract]
        List<Ac_AccessVerification> Ac_AccessVerification_ReadFromServer(int Tenantid, int OtherClubTenantId, int MachineId, string MachineKey, string MemberEnrollmentKey);
        [OperationContract]
        List<Ac_AccessVerification> Ac_AccessVerification_ReadFromServer_Batchwise(int Tenantid, int MachineId, string MachineKey, string MemberEnrollmentKey, long EventID);
        /// <summary>
        /// The two count operations take no machine key, unlike the list reads next to them.
        /// </summary>
        [OperationContract]
        int AccessVerificationCustomerCount_ReadFromServer(int Tenantid, int MachineId, string MemberEnrollmentKey, long EventID);
        [OperationContract]
        int MemberEnrollmentCount_ReadFromServer(int Tenantid, int MachineId, string MemberEnrollmentKey, long EventID);
        [OperationContract]
        List<Ac_LiveMemberData> Ac_LiveMemberData_ReadFromServer(int Tenantid, int MachineId, string MachineKey, string MemberEnrollmentKey, long EventID);
        [OperationContract]
        int Ac_MemberEnrollment_WritetoServer(int TenantId, int MachineId, string MachineKey, List<Ac_MemberEnrollment> oList);
        [OperationContract]
        int Ac_AccessVerification_WritetoServer(int TenantId, int MachineId, string MachineKey, List<Ac_AccessVerification> oList);
        [OperationContract]
        int Ac_MemberProduct_Freeze_WritetoServer(int TenantId, int MachineId, string MachineKey, List<MemberProduct_Freeze> oList);
        /// <summary>
        /// Returns a nullable date, so the caller must handle null.
        /// </summary>
        [OperationContract]
        DateTime? Ac_UpdateProductFreezingMembership(int Tenantid, int MemberId, string MachineKey, int MemberProductInfoId, DateTime ServerDateTime);
        /// <summary>
        /// MachineKey comes before MemberId here, and there is no machine id, so arguments must
        /// follow this exact order.
        /// </summary>
        [OperationContract]
        int Ac_UpdateFutureinactiveMembership(int Tenantid, string MachineKey, int MemberId, int MemberProductInfoId, DateTime ValidFrom, DateTime ValidTo);
        [OperationContract]
        int Ac_PalmMatchingDetails_WritetoServer(int TenantId, int MachineId, string MachineKey, List<Ac_PalmMatchingDetails> oData);
        [OperationContract]
        int Ac_MemberTimeStamp_WritetoServer(int TenantId, int MachineId, string MachineKey, List<Ac_MemberTimeStamp> oData);
        [OperationContract]
        List<Ac_MemberTimeStamp> Ac_MemberTimeStamp_ReadFromServer(int Tenantid, int MachineId, string MachineKey);
        [OperationContract]
        string IntimateAccessDeniedReasonToMember(List<InstantIntimationSent> instantIntimationSent);
        /// <summary>
        /// Searches by a field name and a value, without a machine id or key.
        /// </summary>
        [OperationContract]
        List<MemberCommon> GetMemberSearchResult(int TenantId, string SearchBy, string SearchValue);
        #endregion

        #region Staff
        [OperationContract]
        List<AC_Users> Ac_Users_ReadFromServer(int Tenantid, int MachineId, string MachineKey, string Enrollmentkey);
        [OperationContract]
        int AC_Users_WritetoServer(int TenantId, int MachineId, string MachineKey, List<AC_Users> oData);
        [OperationContract]
        int Ac_UserTimeStamp_WritetoServer(int TenantId, int MachineId, string MachineKey, List<Ac_UserTimeStamp> oData);
        [OperationContract]
        List<Ac_UserTimeStamp> Ac_UserTimeStamp_ReadFromServer(int Tenantid, int MachineId, string MachineKey);
        [OperationContract]
        int Ac_UserShift_WritetoServer(int TenantId, int MachineId, string MachineKey, List<Ac_UserShift> oData);
        [OperationContract]
        List<Ac_UserShift> Ac_UserShift_ReadFromServer(int Tenantid, int MachineId, string MachineKey);
        [OperationContract]
        int Ac_UserShiftTimeStamp_WritetoServer(int TenantId, int MachineId, string MachineKey, List<Ac_UserShiftTimeStamp> oData);
        [OperationContract]
        List<Ac_UserShiftTimeStamp> Ac_UserShiftTimeStamp_ReadFromServer(int Tenantid, int MachineId, string MachineKey);
        /// <summary>
        /// The only staff write that takes a DataTable instead of a typed list.
        /// </summary>
        [OperationContract]
        int Ac_StaffAttendanceFirstInLastOut_Insert(DataTable dt);
        [OperationContract]
        List<ShiftMaster> ShiftMaster_ReadFromServer(int Tenantid, int MachineId, string MachineKey);
        #endregion

        #region Master data
        [OperationContract]
        List<CountryMaster> CountryMaster_ReadFromServer(int Tenantid, int MachineId, string MachineKey);
        [OperationContract]
        List<StateMaster> StateMaster_ReadFromServer(int Tenantid, int MachineId, string MachineKey);
        [OperationContract]
        List<CityMaster> CityMaster_ReadFromServer(int Tenantid, int MachineId, string MachineKey);
        [OperationContract]
        List<AC_ReciprocityTenantGroup> Ac_ReciprocityTenantGroup_ReadFromServer(int Tenantid, int MachineId, string MachineKey);
        #endregion

        #region Schedules
        [OperationContract]
        List<Schedule> Schedule_ReadFromServer(int Tenantid, int MachineId, string MachineKey);
        [OperationContract]
        List<ScheduleXref_Members> ScheduleXref_Members_ReadFromServer(int Tenantid, int MachineId, string MachineKey);
        [OperationContract]
        List<ScheduleXref_Users> ScheduleXref_Users_ReadFromServer(int Tenantid, int MachineId, string MachineKey);
        [OperationContract]
        List<Schedule_Purpose> Schedule_Purpose_ReadFromServer(int Tenantid, int MachineId, string MachineKey);
        [OperationContract]
        List<Schedule_Room> Schedule_Room_ReadFromServer(int Tenantid, int MachineId, string MachineKey);
        [OperationContract]
        List<Schedule_Users> Schedule_Users_ReadFromServer(int Tenantid, int MachineId, string MachineKey);
        /// <summary>
        /// Takes the same arguments as Schedule_Offline_WritetoServer below, but answers with a
        /// list of AppmtSuccessMsgList instead of a string.
        /// </summary>
        [OperationContract]
        List<AppmtSuccessMsgList> Schedule_WritetoServer(int TenantId, int MachineId, string MachineKey, List<Schedule> objSchedules, List<ScheduleXref_Users> objXrefUsers, List<ScheduleXref_Members> objXrefMembers);
        [OperationContract]
        string Schedule_Offline_WritetoServer(int TenantId, int MachineId, string MachineKey, List<Schedule> objSchedules, List<ScheduleXref_Users> objXrefUsers, List<ScheduleXref_Members> objXrefMembers);
        [OperationContract]
        int ScheduleXref_Members_WritetoServer(int TenantId, int MachineId, string MachineKey, List<ScheduleXref_Members> oData);
        [OperationContract]
        int ScheduleXref_Users_WritetoServer(int TenantId, int MachineId, string MachineKey, List<ScheduleXref_Users> oData);
        /// <summary>
        /// MachineId is a string in this operation, while the other operations take an int.
        /// </summary>
        [OperationContract]
        List<AppmtSuccessMsgList> class_memberstatus_update(long XREF_ScheduleId, byte NewAppointmentStatus, int MemberId, int TenantId, int LoggedInUser, string LoggedInUserName, string TrackMode, string MachineId, List<Schedule> objSchedules, List<ScheduleXref_Users> objXrefUsers, List<ScheduleXref_Members> objXrefMembers);
        /// <summary>
        /// DateTimeOffset keeps the caller's UTC offset across the wire, which a plain DateTime
        /// does not carry.
        /// </summary>
        [OperationContract]
        List<AppmtSuccessMsgList> class_memberjoin(long scheduleid, long memberid, int loggedinuserid, string loggedinusername, DateTimeOffset currentdatetime, int classmemberstatusid);
        #endregion

        #region Push
        // Not an operation: it returns the machine key, and only the service and the GetRequest page call it.
        List<Ac_AuthMachineTenantConfig> Ac_AuthMachineTenantConfig_ReadFromServer(int TenantId, int MachineId, string MachineKey);
        /// <summary>
        /// Takes the requesting machine's configuration and a bool SendToEventRaisor rather than
        /// ids and a key.
        /// </summary>
        [OperationContract]
        void SendDatatoAllRelatedMachines(Ac_AuthMachineTenantConfig ClientMachine, bool SendToEventRaisor);
        /// <summary>
        /// Takes no arguments at all.
        /// </summary>
        [OperationContract]
        void SendDatatoAllRelatedMachines_ByUser();
        /// <summary>
        /// Each Send_ operation takes an array of target configurations together with the data to
        /// push as a list.
        /// </summary>
        [OperationContract]
        void Send_MemberTimeStampFromServer(Ac_AuthMachineTenantConfig[] MachineConfig, List<Ac_MemberTimeStamp> MemberTimeStamp);
        [OperationContract]
        void Send_MemberEnrollmentFromServer(Ac_AuthMachineTenantConfig[] MachineConfig, List<Ac_MemberEnrollment> MemberEnrollment);
        [OperationContract]
        void Send_AccessVerificationFromServer(Ac_AuthMachineTenantConfig[] MachineConfig, List<Ac_AccessVerification> AccessVerification);
        [OperationContract]
        void Send_MachineConfigFromServer(Ac_AuthMachineTenantConfig[] MachineConfig);
        [OperationContract]
        void Send_ScheduleFromServer(Ac_AuthMachineTenantConfig[] MachineConfig, List<Schedule> Schedule);
        [OperationContract]
        void Send_ScheduleXref_MembersFromServer(Ac_AuthMachineTenantConfig[] MachineConfig, List<ScheduleXref_Members> Xref_Members);
        [OperationContract]
        void Send_ScheduleXref_UsersFromServer(Ac_AuthMachineTenantConfig[] MachineConfig, List<ScheduleXref_Users> Xref_Users);
        [OperationContract]
        void Send_AC_UsersFromServer(Ac_AuthMachineTenantConfig[] MachineConfig, List<AC_Users> Users);
        [OperationContract]
        void Send_AC_ReciprocityTenantGroupFromServer(Ac_AuthMachineTenantConfig[] MachineConfig, List<AC_ReciprocityTenantGroup> ReciprocityTenantGroup);
        #endregion
    }

    /// <summary>
    /// Callback contract: what the service pushes to a connected machine.
    /// </summary>
    public interface IAc_AccessControlService_CallBack
    {
        /// <summary>
        /// One-way: the service does not wait for the machine to process the call, a callback
        /// exception is not returned to the sender, and the operation has to return void.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void Receive_MachineDetailsFromServer(string Message, Ac_AuthMachineTenantConfig MachineConfig);
        [OperationContract(IsOneWay = true)]
        void Receive_MemberEnrollmentFromServer(string Message, Ac_AuthMachineTenantConfig MachineConfig, Ac_MemberEnrollment[] MemberEnrollment);
        /// <summary>
        /// Callbacks carry the data as arrays, while the matching Send_ operations take lists.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void Receive_AccessVerificationFromServer(string Message, Ac_AuthMachineTenantConfig MachineConfig, Ac_AccessVerification[] AccessVerification);
        [OperationContract(IsOneWay = true)]
        void Receive_MemberTimeStampFromServer(string Message, Ac_AuthMachineTenantConfig MachineConfig, Ac_MemberTimeStamp[] MemberTimeStamp);
        [OperationContract(IsOneWay = true)]
        void Receive_UserFromServer(string Message, Ac_AuthMachineTenantConfig MachineConfig, AC_Users[] Users);
        [OperationContract(IsOneWay = true)]
        void Receive_ScheduleFromServer(string Message, Ac_AuthMachineTenantConfig MachineConfig, Schedule[] Schedule);
        [OperationContract(IsOneWay = true)]
        void Receive_ScheduleXref_MembersFromServer(string Message, Ac_AuthMachineTenantConfig MachineConfig, ScheduleXref_Members[] Xref_Members);
        [OperationContract(IsOneWay = true)]
        void Receive_ScheduleXref_UsersFromServer(string Message, Ac_AuthMachineTenantConfig MachineConfig, ScheduleXref_Users[] Xref_Users);
        [OperationContract(IsOneWay = true)]
        void Receive_ReciprocityTenantGroupFromServer(string Message, Ac_AuthMachineTenantConfig MachineConfig, AC_ReciprocityTenantGroup[] ReciprocityTenantGroup);
    }
}
