/*
 * Holds one sync record as a WCF data contract. It names the tenant, machine and table and carries
 * an event id. Its Sync_For_Date, Sync_On_Date, CurrentSync, MachineTime and ServerTime dates are
 * all nullable.
 */
using System;
using System.Runtime.Serialization;
using System.Web;

namespace AccessControl_V2_Service.Entities
{
    [DataContract]
    public class Ac_Sync
    {
        [DataMember]
        public int Sync_Id { get; set; }
        [DataMember]
        public DateTime? Sync_For_Date { get; set; }
        [DataMember]
        public DateTime? Sync_On_Date { get; set; }
        [DataMember]
        public DateTime? CurrentSync { get; set; }
        [DataMember]
        public int TenantId { get; set; }
        [DataMember]
        public int MachineId { get; set; }
        [DataMember]
        public long EventId { get; set; }
        [DataMember]
        public string TableName { get; set; }
        [DataMember]
        public DateTime? MachineTime { get; set; }
        [DataMember]
        public DateTime? ServerTime { get; set; }
    }
}
