/*
 * Holds one face template of a tenant's member as a WCF data contract. It carries the raw bytes
 * with their count, checksum, length and encryption and update values, plus face type, member type
 * and creation date.
 */
using System;
using System.Runtime.Serialization;
using System.Web;

namespace AccessControl_V2_Service.Entities
{
    [DataContract]
    public class Ac_FaceTemplate
    {
        [DataMember]
        public int Memberid { get; set; }
        [DataMember]
        public int TenantId { get; set; }
        [DataMember]
        public int facetype { get; set; }
        [DataMember]
        public int Templatecount { get; set; }
        /// <summary>
        /// DataContractSerializer writes this array as base64 text in XML. The class does not
        /// compute checksum or templatelen from it.
        /// </summary>
        [DataMember]
        public Byte[] Template { get; set; }
        [DataMember]
        public int checksum { get; set; }
        [DataMember]
        public int templatelen { get; set; }
        [DataMember]
        public int encription { get; set; }
        [DataMember]
        public int updated { get; set; }
        [DataMember]
        public int updatedindex { get; set; }
        [DataMember]
        public DateTime? createdDate { get; set; }
        [DataMember]
        public string MemberType { get; set; }
    }
}
