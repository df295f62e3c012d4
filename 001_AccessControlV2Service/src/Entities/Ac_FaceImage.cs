/*
 * Holds one stored face image of a tenant's member as a WCF data contract, with the image bytes, a
 * length, the face type and the member type.
 */
using System;
using System.Runtime.Serialization;
using System.Web;

namespace AccessControl_V2_Service.Entities
{
    [DataContract]
    public class Ac_FaceImage
    {
        [DataMember]
        public int TenantID { get; set; }
        [DataMember]
        public int MemberId { get; set; }
        [DataMember]
        public int FaceType { get; set; }
        [DataMember]
        public Byte[] FaceImage { get; set; }
        /// <summary>
        /// A separate int from FaceImage.Length, and nothing in this class keeps the two equal.
        /// </summary>
        [DataMember]
        public int ImageLen { get; set; }
        [DataMember]
        public DateTime? CreatedDate { get; set; }
        [DataMember]
        public string MemberType { get; set; }
    }
}
