/*
 * Plain settable record for one user's link to a schedule. Schedule_GetByXREF_ScheduleId fills
 * only Xref_ScheduleId, ScheduleId, UserId and StatusId. Get_ScheduleXRef_Users_Param reads it to
 * build the 19 positional parameters shared by the user insert and update procedures.
 */
using System;

namespace AldeRix.FFBusinessEntity
{
    public class ScheduleXRef_Users
    {
        #region Properties

        public long Xref_ScheduleId { get; set; }
        public long? ScheduleId { get; set; }
        /// <summary>
        /// A long here, while the member record's MemberId is an int; the read converts the column
        /// with Convert.ToInt64.
        /// </summary>
        public long UserId { get; set; }
        public byte StatusId { get; set; }
        public int PurposeId { get; set; }
        public string PurposeName { get; set; }
        public int TenantId { get; set; }
        public string TenantName { get; set; }
        public DateTimeOffset? StartDate { get; set; }
        public DateTimeOffset? EndDate { get; set; }
        public int UpdatedBy { get; set; }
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
        public short? MAXCapacity { get; set; }
        public short? MAXWaitList { get; set; }
        public string RecordType { get; set; }
        public bool IsRecurring { get; set; }
        public string SessionNature { get; set; }
        public string ClassStatus { get; set; }

        #endregion
    }
}
