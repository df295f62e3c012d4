using System;

namespace AccessControl_V2_Service.Entities
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Every property below is a data member under its own name, so renaming one changes the
    /// serialized contract. With no Order given, members serialize in alphabetical order.
    /// </summary>
    [DataContract()]
    public class Schedule
    {
        #region Propeties

        /// <summary>
        /// This property will use to fetch or to store the schedule id. In most of the cases this property will carry the unique schedule id key(Primary key)  
        /// </summary>
        [DataMember()]
        public Int64 ClientXref_ScheduleId { get; set; }
        /// <summary>
        /// Non-nullable, so it reads as 0 when the incoming message omits it, unlike ScheduleId
        /// below, which stays null.
        /// </summary>
        [DataMember()]
        public Int64 XREF_ScheduleId { get; set; }

        [DataMember()]
        public Int64? ScheduleId { get; set; }

        /// <summary>
        /// This property will use to fetch or to store the HostUserId  
        /// </summary> 
        [DataMember()]  
        public Int32? HostUserId { set; get; }
        /// <summary>
        /// This property will use to fetch or to store the PurposeId  
        /// </summary> 
        [DataMember()]  
        public Int32? PurposeId { set; get; }
        /// <summary>
        /// This property will use to fetch or to store the PurposeName  
        /// </summary> 
        [DataMember()]  
        public string PurposeName { get; set; }
        /// <summary>
        /// This property will use to fetch or to store the StartDate  
        /// </summary> 
        [DataMember()]  
        public DateTime? StartDate { set; get; }
        /// <summary>
        /// This property will use to fetch or to store the EndDate  
        /// </summary> 
        [DataMember()]  
        public DateTime? EndDate { set; get; }

        /// <summary>
        /// These string forms, here and for CreatedDate and UpdatedDate, are set apart from the
        /// DateTime properties. Nothing in this type keeps a date and its string in step.
        /// </summary>
        [DataMember()]
        public String StartDateString { set; get; }

        [DataMember()]
        public String EndDateString { set; get; }

        /// <summary>
        /// This property will use to fetch or to store the IsSchedule  
        /// </summary> 
        [DataMember()]  
        public Boolean? IsSchedule { set; get; }
        /// <summary>
        /// This property will use to fetch or to store the CreatedDate  
        /// </summary> 
        [DataMember()]  
        public DateTime? CreatedDate { set; get; }
        /// <summary>
        /// This property will use to fetch or to store the UpdatedDate  
        /// </summary> 
        [DataMember()]  
        public DateTime? UpdatedDate { set; get; }

        [DataMember()]
        public string CreatedDateString { set; get; }

        [DataMember()]
        public string UpdatedDateString { set; get; }

        /// <summary>
        /// This property will use to fetch or to store the CreatedBy  
        /// </summary> 
        [DataMember()]  
        public Int32? CreatedBy { set; get; }
        /// <summary>
        /// This property will use to fetch or to store the UpdatedBy  
        /// </summary> 
        [DataMember()]  
        public Int32? UpdatedBy { set; get; }
        /// <summary>
        /// This property will use to fetch or to store the IsAllDay  
        /// </summary> 
        [DataMember()]  
        public Boolean? IsAllDay { set; get; }
        /// <summary>
        /// This property will use to fetch or to store the Comments  
        /// </summary> 
        [DataMember()]  
        public string Comments { set; get; }
        /// <summary>
        /// This property will use to fetch or to store the CompanyId  
        /// </summary> 
        [DataMember()]  
        public Int32? CompanyId { set; get; }
        /// <summary>
        /// This property will use to fetch or to store the IsMember  
        /// </summary> 
        [DataMember()]  
        public Boolean? IsMember { set; get; }
        /// <summary>
        /// This property will use to fetch or to store the TenantId  
        /// </summary> 
        [DataMember()]  
        public Int32? TenantId { set; get; }

        /// <summary>
        /// This property will use to fetch or to store the tenant name
        /// </summary>         
        [DataMember()]
        public String TenantName { set; get; }

        [DataMember()]
        public Int64? ParentId { set; get; }

        /// <summary>
        /// The lowercase name is also the wire name, and contract names are case-sensitive, so a
        /// client sending "Guid" would not bind here.
        /// </summary>
        [DataMember()]
        public String guid { get; set; }

        [DataMember()]
        public String Title { get; set; }

        [DataMember()]
        public String CancellationReason { get; set; }

        [DataMember()]
        public Int32? RoomId { get; set; }

        [DataMember()]
        public String RoomName { get; set; }

        [DataMember()]
        public string CreatedByName { get; set; }

        [DataMember()]
        public string UpdatedByName { get; set; }

        [DataMember()]
        public String Color { set; get; }

        /// <summary>
        /// Plain bool, so an absent value deserializes as false and a missing flag cannot be told
        /// apart from a false one.
        /// </summary>
        [DataMember()]
        public bool IsOverlapping { set; get; }

        [DataMember()]
        public string PurposeDescription { get; set; }

        [DataMember()]
        public Boolean? PurposeStatus { get; set; }

        /// <summary>
        /// Either array holds null, not an empty array, when the message carries no element for it,
        /// so check before iterating.
        /// </summary>
        [DataMember()]
        public ScheduleXref_Members[] Xref_Members { get; set; }

        [DataMember()]
        public ScheduleXref_Users[] Xref_Users { get; set; }

        /// <summary>
        /// From here on, the tracking and class members repeat with the same names and types in
        /// ScheduleXref_Members and ScheduleXref_Users. Each class keeps its own contract, so a
        /// change here does not carry over.
        /// </summary>
        [DataMember()]
        public Int64 EventId { get; set; }

        [DataMember()]
        public String Sync_Type { get; set; }

        [DataMember()]
        public String TrackMode { get; set; }

        [DataMember()]
        public String MachineId { get; set; }

        [DataMember()]
        public DateTime? MachineTime { get; set; }

        [DataMember()]
        public DateTime? ServerTime { get; set; }

        [DataMember()]
        public String TimeType { get; set; }

        /// <summary>
        /// Non-nullable int, so an unset verifier arrives as 0, while VerifiedTime beside it
        /// arrives as null.
        /// </summary>
        [DataMember()]
        public Int32 MachineTimeVerifiedby { get; set; }

        [DataMember()]
        public DateTime? VerifiedTime { get; set; }

        [DataMember()]
        public String VerifiedComments { get; set; }

        [DataMember()]
        public String ClassSubtype { get; set; }

        [DataMember()]
        public Int32? ClassSubId { get; set; }

        [DataMember()]
        public String Description { get; set; }

        /// <summary>
        /// The contract name is exactly "vGuid". It is a separate member from guid, and nothing
        /// here ties the two together.
        /// </summary>
        [DataMember()]
        public String vGuid { get; set; }

        /// <summary>
        /// Int16 caps this and MAXWaitList at 32767, and a larger incoming value fails to
        /// deserialize rather than wrapping.
        /// </summary>
        [DataMember()]
        public Int16? MAXCapacity { get; set; }

        [DataMember()]
        public Int16? MAXWaitList { get; set; }

        [DataMember()]
        public String RecordType { get; set; }

        /// <summary>
        /// IsRecurring is non-nullable in all three types, so false and absent look the same.
        /// </summary>
        [DataMember()]
        public Boolean IsRecurring { get; set; }

        [DataMember()]
        public String SessionNature { get; set; }

        [DataMember()]
        public String ClassStatus { get; set; }

        [DataMember()]
        public String StatusMsg { get; set; }

        #endregion
    }

    /// <summary>
    /// Entry held in Schedule.Xref_Members. ScheduleId and Xref_ScheduleId are non-nullable here,
    /// unlike Schedule.ScheduleId, so a missing link reads 0 rather than null.
    /// </summary>
    [DataContract()]
    public class ScheduleXref_Members
    {
        [DataMember()]
        public Int64 ID { get; set; }

        [DataMember()]
        public Int64 ScheduleXref_MemberId { get; set; }

        [DataMember()]
        public Int64 Xref_ScheduleId { get; set; }

        [DataMember()]
        public Int64 ScheduleId { get; set; }

        /// <summary>
        /// This is Int32, while ScheduleXref_Users.UserId is Int64 and Schedule.HostUserId is
        /// Int32?. Ids copied between them must fit the narrower type.
        /// </summary>
        [DataMember()]
        public Int32 MemberId { get; set; }     

        [DataMember()]
        public DateTime? StartDate { set; get; }

        [DataMember()]
        public DateTime? EndDate { set; get; }

        [DataMember()]
        public Int32 PurposeId { get; set; }

        [DataMember()]
        public String PurposeName { get; set; }

        [DataMember()]
        public Int32 TenantId { set; get; }

        [DataMember()]
        public String TenantName { set; get; }

        /// <summary>
        /// Byte limits StatusId to 0–255.
        /// </summary>
        [DataMember()]
        public Byte StatusId { get; set; }

        [DataMember()]
        public Int32 UpdatedBy { get; set; }

        [DataMember()]
        public DateTime? UpdatedDate { set; get; }

        [DataMember()]
        public String Reason { get; set; }

        [DataMember()]
        public Int32 MemberProductInfoId { get; set; }

        /// <summary>
        /// UnChargeablenoShow and the Total counters below are Int16, so each holds at most 32767.
        /// </summary>
        [DataMember()]
        public Int16 UnChargeablenoShow { get; set; }

        [DataMember()]
        public Boolean Used { get; set; }

        [DataMember()]
        public Int16 TotalUsed { get; set; }

        [DataMember()]
        public Int16 TotalBooked { get; set; }

        [DataMember()]
        public Int16 TotalNoShow { get; set; }

        [DataMember()]
        public Boolean IsLatest { get; set; }

        [DataMember()]
        public String MemberName { get; set; }

        [DataMember()]
        public String UpdatedByName { get; set; }

        [DataMember()]
        public String ClientRep { get; set; }

        [DataMember()]
        public Int32? ClientRepId { get; set; }

        [DataMember()]
        public Int64 EventId { get; set; }

        [DataMember()]
        public String Sync_Type { get; set; }

        [DataMember()]
        public String TrackMode { get; set; }

        [DataMember()]
        public String MachineId { get; set; }

        [DataMember()]
        public DateTime? MachineTime { get; set; }

        [DataMember()]
        public DateTime? ServerTime { get; set; }

        [DataMember()]
        public String TimeType { get; set; }

        [DataMember()]
        public Int32 MachineTimeVerifiedby { get; set; }

        [DataMember()]
        public DateTime? VerifiedTime { get; set; }

        [DataMember()]
        public String VerifiedComments { get; set; }

        [DataMember()]
        public String ClassSubtype { get; set; }

        [DataMember()]
        public Int32? ClassSubId { get; set; }

        [DataMember()]
        public String Description { get; set; }

        [DataMember()]
        public String vGuid { get; set; }

        [DataMember()]
        public Int16? MAXCapacity { get; set; }

        [DataMember()]
        public Int16? MAXWaitList { get; set; }

        [DataMember()]
        public String RecordType { get; set; }

        [DataMember()]
        public Boolean IsRecurring { get; set; }

        [DataMember()]
        public String SessionNature { get; set; }

        [DataMember()]
        public String ClassStatus { get; set; }

        [DataMember()]
        public Int64 ClientXref_ScheduleId { get; set; }

        [DataMember()]
        public String StatusMsg { get; set; }
    }

    /// <summary>
    /// Entry held in Schedule.Xref_Users. It mirrors ScheduleXref_Members but keys on UserId and
    /// carries IsSchedule and Department in place of the member product and usage counters.
    /// </summary>
    [DataContract()]
    public class ScheduleXref_Users
    {
        [DataMember()]
        public Int64 ID { get; set; }

        [DataMember()]
        public Int64 ScheduleXref_UserId { get; set; }

        [DataMember()]
        public Int64 Xref_ScheduleId { get; set; }

        [DataMember()]
        public Int64 ScheduleId { get; set; }

        /// <summary>
        /// Int64 here, wider than the Int32 MemberId and HostUserId, so a value read here may not
        /// fit those.
        /// </summary>
        [DataMember()]
        public Int64 UserId { get; set; }

        [DataMember()]
        public DateTime? StartDate { set; get; }

        [DataMember()]
        public DateTime? EndDate { set; get; }

        [DataMember()]
        public Int32 PurposeId { get; set; }

        [DataMember()]
        public String PurposeName { get; set; }

        [DataMember()]
        public Int32 TenantId { set; get; }

        [DataMember()]
        public String TenantName { set; get; }

        /// <summary>
        /// Non-nullable, unlike Schedule.IsSchedule, so an omitted value reads false rather than
        /// null.
        /// </summary>
        [DataMember()]
        public Boolean IsSchedule { get; set; }

        [DataMember()]
        public Byte StatusId { get; set; }

        [DataMember()]
        public Int32 UpdatedBy { get; set; }

        [DataMember()]
        public DateTime? UpdatedDate { set; get; }

        [DataMember()]
        public String Reason { get; set; }

        [DataMember()]
        public String UserName { get; set; }

        [DataMember()]
        public String UpdatedByName { get; set; }

        [DataMember()]
        public String Department { get; set; }

        [DataMember()]
        public Int64 EventId { get; set; }

        [DataMember()]
        public String Sync_Type { get; set; }

        [DataMember()]
        public String TrackMode { get; set; }

        [DataMember()]
        public String MachineId { get; set; }

        [DataMember()]
        public DateTime? MachineTime { get; set; }

        [DataMember()]
        public DateTime? ServerTime { get; set; }

        [DataMember()]
        public String TimeType { get; set; }

        [DataMember()]
        public Int32 MachineTimeVerifiedby { get; set; }

        [DataMember()]
        public DateTime? VerifiedTime { get; set; }

        [DataMember()]
        public String VerifiedComments { get; set; }

        [DataMember()]
        public String ClassSubtype { get; set; }

        [DataMember()]
        public Int32? ClassSubId { get; set; }

        [DataMember()]
        public String Description { get; set; }

        [DataMember()]
        public String vGuid { get; set; }

        [DataMember()]
        public Int16? MAXCapacity { get; set; }

        [DataMember()]
        public Int16? MAXWaitList { get; set; }

        [DataMember()]
        public String RecordType { get; set; }

        [DataMember()]
        public Boolean IsRecurring { get; set; }

        [DataMember()]
        public String SessionNature { get; set; }

        [DataMember()]
        public String ClassStatus { get; set; }

        [DataMember()]
        public Int64 ClientXref_ScheduleId { get; set; }

        [DataMember()]
        public String StatusMsg { get; set; }
    }
}
