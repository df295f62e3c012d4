/*
 * Describes one shift or sub-shift row for a tenant as a data contract. It holds an int auto id,
 * string shift and sub-shift ids and names, nullable start and end times, a buffer string, a
 * status flag and the EventId and Sync_Type members.
 */
using System;
using System.Web;
using System.Runtime.Serialization;


namespace AccessControl_V2_Service.Entities
{
    /// <summary>
    /// This class represents an Ac_Shift for View 
    /// Sync Direction:  Download
    /// </summary>
    [DataContract]
    public class ShiftMaster
    {
        [DataMember]
        public int shiftAutoId { get; set; }
        [DataMember]
        public int TenantID { get; set; }
        [DataMember]
        public string ShiftId { get; set; }
        [DataMember]
        public string ShiftName { get; set; }
        [DataMember]
        public string SubShiftID { get; set; }
        [DataMember]
        public string SubShiftName { get; set; }
        /// <summary>
        /// StartTime and EndTime are full nullable DateTime values rather than durations, and
        /// BufferTime is a string, so any time arithmetic needs null checks and parsing first.
        /// </summary>
        [DataMember]
        public DateTime? StartTime { get; set; }
        [DataMember]
        public DateTime? EndTime { get; set; }
        [DataMember]
        public string BufferTime { get; set; }
        [DataMember]
        public bool Status { get; set; }
        [DataMember]
        public long EventId { get; set; }
        [DataMember]
        public string Sync_Type { get; set; }
    }
}
