/*
 * Plain settable record for one member's link to a schedule. It holds booking fields and, in the
 * last group, the membership counters that member_join_class copies from IsSessionAvailable.
 * Get_ScheduleXRef_Members_Param sends its fields to the member insert and update procedures in a
 * fixed 29-slot order.
 */
using System;

namespace AldeRix.FFBusinessEntity
{
    public class ScheduleXRef_Members
    {
        #region Properties

        public long Xref_ScheduleId { get; set; }
        public long? ScheduleId { get; set; }
        public int MemberId { get; set; }
        /// <summary>
        /// Holds the member's status for the class. member_join_class fills it with Convert.ToByte
        /// of an int, so only values 0 to 255 fit.
        /// </summary>
        public byte StatusId { get; set; }
        public int PurposeId { get; set; }
        public string PurposeName { get; set; }
        public int TenantId { get; set; }
        public string TenantName { get; set; }
        public string TrackMode { get; set; }
        public string MachineId { get; set; }
        public DateTimeOffset? StartDate { get; set; }
        public DateTimeOffset? EndDate { get; set; }
        public int UpdatedBy { get; set; }
        public DateTimeOffset? UpdatedDate { get; set; }
        public string Reason { get; set; }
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
        public short? MAXCapacity { get; set; }
        public short? MAXWaitList { get; set; }
        public string RecordType { get; set; }
        public bool IsRecurring { get; set; }
        public string SessionNature { get; set; }
        public string ClassStatus { get; set; }

        #endregion

        #region Membership Usage

        public int MemberProductInfoId { get; set; }
        public short UnChargeablenoShow { get; set; }
        public bool Used { get; set; }
        public short TotalUsed { get; set; }
        /// <summary>
        /// member_join_class writes the stored count plus one, so a member with 4 bookings gets 5
        /// on the new row.
        /// </summary>
        public short TotalBooked { get; set; }
        public short TotalNoShow { get; set; }
        public bool IsLatest { get; set; }

        #endregion
    }
}
