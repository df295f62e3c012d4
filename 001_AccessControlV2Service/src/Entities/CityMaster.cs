/*
 * Carries one city row as a data contract. It holds its own code, the state and country codes it
 * sits under, a string StdCode, nullable timestamps and the EventId and Sync_Type members.
 */
using System;
using System.Web;
using System.Runtime.Serialization;

namespace AccessControl_V2_Service.Entities
{
    /// <summary>
    /// This class represents a CityMaster for View 
    /// Sync Direction:  Download
    /// </summary>
    [DataContract]
    public class CityMaster
    {
        [DataMember]
        public int Cima_CityCode { get; set; }
        [DataMember]
        public string Cima_CityName { get; set; }
        [DataMember]
        public int Cima_StateCode { get; set; }
        [DataMember]
        public int Cima_CountryCode { get; set; }
        /// <summary>
        /// Cima_City_StdCode is a string, not a number, so leading zeros survive serialization
        /// unchanged.
        /// </summary>
        [DataMember]
        public string Cima_City_StdCode { get; set; }
        [DataMember]
        public DateTime? Cima_CreatedDate { get; set; }
        [DataMember]
        public DateTime? Cima_UpdatedDate { get; set; }
        [DataMember]
        public long EventId { get; set; }
        [DataMember]
        public string Sync_Type{get;set;}
    }
    
}
