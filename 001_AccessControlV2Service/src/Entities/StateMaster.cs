/*
 * Carries one state row as a data contract. It holds its code, name, parent country code, nullable
 * timestamps and the EventId and Sync_Type members.
 */
using System;
using System.Web;
using System.Runtime.Serialization;

namespace AccessControl_V2_Service.Entities
{
    /// <summary>
    /// This class represents a StateMaster for View 
    /// Sync Direction:  Download
    /// </summary>
    [DataContract]
    public class StateMaster
    {
        [DataMember]
        public int Stma_StateCode { get; set; }
        [DataMember]
        public string Stma_StateName { get; set; }
        /// <summary>
        /// Stma_CountryCode is an int like CountryMaster.Coma_Id and CityMaster.Cima_CountryCode;
        /// nothing here checks that the code exists.
        /// </summary>
        [DataMember]
        public int Stma_CountryCode { get; set; }
        [DataMember]
        public DateTime? Stma_CreatedDate { get; set; }
        [DataMember]
        public DateTime? Stma_UpdatedDate { get; set; }
        [DataMember]
        public long EventId { get; set; }
        [DataMember]
        public string Sync_Type{get;set;}
    }
    
}
