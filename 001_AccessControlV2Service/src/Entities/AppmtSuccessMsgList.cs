/*
 * Pairs a status message with three long ids for a schedule, a member and a user, as a data
 * contract.
 */
using System.Web;
using System.Runtime.Serialization;

namespace AccessControl_V2_Service.Entities
{
    [DataContract]
    public class AppmtSuccessMsgList
    {
        [DataMember]
        public long ClientXref_ScheduleId { get; set; }
        [DataMember]
        public long ScheduleXref_MemberAutoId { get; set; }
        [DataMember]
        public long ScheduleXref_UserAutoId { get; set; }
        [DataMember]
        public string StatusMessage { get; set; }
    }
}
