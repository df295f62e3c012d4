/*
 * Carries one country row as a data contract. It holds its id, name, status flag, a string
 * StdCode, a nationality string, nullable timestamps and the EventId and Sync_Type members.
 */
using System;
using System.Web;
using System.Runtime.Serialization;

namespace AccessControl_V2_Service.Entities
{
    /// <summary>
    /// This class represents a CountryMaster for View 
    /// Sync Direction:  Download
    /// </summary>
    [DataContract]
    public class CountryMaster
    {
        [DataMember]
        public int Coma_Id { get; set; }
        [DataMember]
        public string Coma_Name { get; set; }
        /// <summary>
        /// Coma_Status is a non-nullable bool, so a sender that omits it yields false on
        /// deserialization.
        /// </summary>
        [DataMember]
        public bool Coma_Status { get; set; }
        /// <summary>
        /// Coma_StdCode is kept as a string, so leading zeros are preserved.
        /// </summary>
        [DataMember]
        public string Coma_StdCode { get; set; }
        [DataMember]
        public DateTime? Coma_CreatedDate { get; set; }
        [DataMember]
        public DateTime? Coma_UpdatedDate { get; set; }
        [DataMember]
        public string Coma_Nationality { get; set; }
        [DataMember]
        public long EventId { get; set; }
        [DataMember]
        public string Sync_Type{get;set;}
    }
    
}
