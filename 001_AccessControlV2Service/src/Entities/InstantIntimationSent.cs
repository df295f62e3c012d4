/*
 * Records one sent intimation about a denied member as a data contract. It holds member and tenant
 * ids and names, the denial reason, the product type and a nullable sync date.
 */
using System;
using System.Web;
using System.Runtime.Serialization;

namespace AccessControl_V2_Service.Entities
{
    [DataContract]
    public class InstantIntimationSent
    {     
        [DataMember]
        public long InstantIntimationSentId { get; set; }
        /// <summary>
        /// MemberID and TenantID are strings here, unlike the int member and tenant ids in the
        /// other entities, so matching them against those needs a conversion.
        /// </summary>
        [DataMember]
        public string MemberID { get; set; }
        [DataMember]
        public string MemberName { get; set; }
        [DataMember]
        public string TenantID { get; set; }
        [DataMember]
        public string TenantName { get; set; }
        [DataMember]
        public string DeniedReason { get; set; }
        [DataMember]
        public string ProductType { get; set; }
        [DataMember]
        public DateTime? SyncDate { get; set; }
    }
}
