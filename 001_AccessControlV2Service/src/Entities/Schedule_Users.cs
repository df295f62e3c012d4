/*
 * Carries one schedulable user as a data contract. It holds the id, name, department, designation,
 * status and appointment flags, two enrollment key strings, and the EventId and Sync_Type members.
 */
using System.Web;
using System.Runtime.Serialization;


namespace AccessControl_V2_Service.Entities
{
    /// <summary>
    /// This class represents an Schedule_Users for View 
    /// Sync Direction:  Download
    /// </summary>
    [DataContract]
    public class Schedule_Users
    {
        [DataMember]
        public int UserId { get; set; }
        [DataMember]
        public string UserName { get; set; }
        [DataMember]
        public string User_Department { get; set; }
        [DataMember]
        public string User_Designation { get; set; }
        [DataMember]
        public bool User_Status { get; set; }
        [DataMember]
        public bool Can_Take_Appointment { get; set; }
        [DataMember]
        public long EventId { get; set; }
        [DataMember]
        public string User_EmployeeEnrollmentKey { get; set; }
        /// <summary>
        /// User_EmployeeEnrollmentKey_new is a string here, whereas the similarly named
        /// MemberCommon.Meco_enrollmentkey_New is a long.
        /// </summary>
        [DataMember]
        public string User_EmployeeEnrollmentKey_new { get; set; }
        [DataMember]
        public string Sync_Type { get; set; }
    }
}
