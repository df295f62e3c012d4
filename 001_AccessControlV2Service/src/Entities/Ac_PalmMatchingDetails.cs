/*
 * Holds one pairing within a tenant of a member with a matching member as a WCF data contract,
 * with both ids and names, a record type and a creation date.
 */
using System;
using System.Runtime.Serialization;
using System.Web;

namespace AccessControl_V2_Service.Entities
{
    [DataContract]
    public class Ac_PalmMatchingDetails
    {
        [DataMember]
        public Int32 AutoId { get; set; }
        [DataMember]
        public Int32 Tenantid { get; set; }
        [DataMember]
        public Int32 Memberid { get; set; }
        [DataMember]
        public String MemberName { get; set; }
        [DataMember]
        public Int32 MatchingMemberid { get; set; }
        [DataMember]
        public String MatchingMemberName { get; set; }
        [DataMember]
        public String RecordType { get; set; }
        [DataMember]
        public DateTime? CreatedDate { get; set; }
    }
}
