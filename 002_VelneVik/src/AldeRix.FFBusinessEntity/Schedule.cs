/*
 * Plain settable record for one schedule entry. ScheduleBLL inherits it and turns its properties
 * into stored procedure parameters; its read method returns a new instance with only a subset of
 * them filled. The two arrays hold the linked user rows and member rows.
 */
using System;

namespace AldeRix.FFBusinessEntity
{
    public class Schedule
    {
        #region Properties

        /// <summary>
        /// Not nullable, so a fresh instance holds 0. Schedule_Insert overwrites it from the row
        /// the procedure returns, and Schedule_Update sends it first.
        /// </summary>
        public long XREF_ScheduleId { get; set; }
        public long? ScheduleId { get; set; }
        public int? HostUserId { get; set; }
        public int? PurposeId { get; set; }
        public string PurposeName { get; set; }
        public DateTimeOffset? StartDate { get; set; }
        public DateTimeOffset? EndDate { get; set; }
        public bool? IsSchedule { get; set; }
        public bool? IsAllDay { get; set; }
        public string guid { get; set; }
        public string Title { get; set; }
        public string CancellationReason { get; set; }
        public string Comments { get; set; }
        public int? CompanyId { get; set; }
        public bool? IsMember { get; set; }
        public int? TenantId { get; set; }
        public string TenantName { get; set; }
        public string TrackMode { get; set; }
        public string MachineId { get; set; }
        public int? RoomId { get; set; }
        public string RoomName { get; set; }
        public int? CreatedBy { get; set; }
        public DateTimeOffset? CreatedDate { get; set; }
        public int? UpdatedBy { get; set; }
        public DateTimeOffset? UpdatedDate { get; set; }
        public DateTimeOffset? MachineTime { get; set; }
        public DateTimeOffset? ServerTime { get; set; }
        public string TimeType { get; set; }
        public int? MachineTimeVerifiedBy { get; set; }
        public DateTime? VerifiedTime { get; set; }
        public string VerifiedComments { get; set; }
        public string ClassSubtype { get; set; }
        public int? ClassSubId { get; set; }
        public string Description { get; set; }
        public string vGuid { get; set; }
        /// <summary>
        /// Filled through JSONConversion.assignShort on read, so an empty column arrives as 0
        /// rather than null.
        /// </summary>
        public short? MAXCapacity { get; set; }
        public short? MAXWaitList { get; set; }
        public string RecordType { get; set; }
        public bool IsRecurring { get; set; }
        public string SessionNature { get; set; }
        public string ClassStatus { get; set; }

        #endregion

        #region Cross References

        /// <summary>
        /// A null array makes the insert and update loops in ScheduleBLL do nothing. A loaded
        /// schedule always gets arrays, which are empty when no rows came back.
        /// </summary>
        public ScheduleXRef_Users[] ScheduleUsers { get; set; }
        public ScheduleXRef_Members[] ScheduleMembers { get; set; }

        #endregion
    }
}
