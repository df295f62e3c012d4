/*
 * WCF data contract for one member's access entitlement. It holds the product, its validity
 * window, up to five timing ranges, day and session counters, club, category and session owner,
 * plus a TZ_ copy of each date. Every property carries DataMember, so each one is part of the
 * serialized contract.
 */
using System;
using System.Runtime.Serialization;

namespace AccessControl_V2_Service.Entities
{
    /// <summary>
    /// Only members marked DataMember are serialized; renaming a property changes its wire name
    /// unless a Name is given.
    /// </summary>
    [DataContract]
    public class Ac_AccessVerification
    {
        /// <summary>
        /// The only 64-bit id besides EventId; the other ids are 32-bit.
        /// </summary>
        [DataMember]
        public Int64 AccessVerficationCustomerId { get; set; }

        [DataMember]
        public Int32 Tenantid { get; set; }

        [DataMember]
        public Int32 CompanyId { get; set; }

        [DataMember]
        public Int32 MemberID { get; set; }

        [DataMember]
        public string MemberName { get; set; }

        [DataMember]
        public Int32 ProductId { get; set; }

        [DataMember]
        public string ProductName { get; set; }

        /// <summary>
        /// Dates are nullable so a missing value serializes as null rather than DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime? ValidFrom { get; set; }

        [DataMember]
        public DateTime? ValidTo { get; set; }

        [DataMember]
        public Int32 ProductType { get; set; }

        [DataMember]
        public string Status { get; set; }

        [DataMember]
        public Int32 MemberProductInfoId { get; set; }

        [DataMember]
        public DateTime? CreatedDate { get; set; }

        [DataMember]
        public DateTime? Updateddate { get; set; }

        /// <summary>
        /// Timing strings pair by suffix, TimingFrom1 with TimingsTo1 up to 5; note the From/Tos
        /// spelling difference when mapping them.
        /// </summary>
        [DataMember]
        public string TimingFrom1 { get; set; }

        [DataMember]
        public string TimingsTo1 { get; set; }

        [DataMember]
        public string TimingFrom2 { get; set; }

        [DataMember]
        public string TimingsTo2 { get; set; }

        [DataMember]
        public string TimingFrom3 { get; set; }

        [DataMember]
        public string TimingsTo3 { get; set; }

        [DataMember]
        public string TimingFrom4 { get; set; }

        [DataMember]
        public string TimingsTo4 { get; set; }

        [DataMember]
        public string TimingFrom5 { get; set; }

        [DataMember]
        public string TimingsTo5 { get; set; }

        /// <summary>
        /// Counters are plain ints, so an unset value arrives as 0, not null.
        /// </summary>
        [DataMember]
        public int UseableDays { get; set; }

        [DataMember]
        public int UsedDays { get; set; }

        [DataMember]
        public int ReciprocityUsableDays { get; set; }

        [DataMember]
        public int ReciprocityUsedDays { get; set; }

        [DataMember]
        public int SessionDuration { get; set; }

        [DataMember]
        public int NoOfSessions { get; set; }

        [DataMember]
        public int ClubId { get; set; }

        [DataMember]
        public string ClubName { get; set; }

        [DataMember]
        public string ClubImage { get; set; }

        [DataMember]
        public Int32 CategoryId { get; set; }

        [DataMember]
        public string CategoryName { get; set; }

        [DataMember]
        public int CategoryPriority { get; set; }

        /// <summary>
        /// TZ_ fields hold a second copy of ValidFrom, ValidTo, CreatedDate and Updateddate
        /// alongside the originals.
        /// </summary>
        [DataMember]
        public DateTime? TZ_ValidFrom { get; set; }

        [DataMember]
        public DateTime? TZ_ValidTo { get; set; }

        [DataMember]
        public DateTime? TZ_CreatedDate { get; set; }

        /// <summary>
        /// Gets or sets the tz_ Updated date.
        /// </summary>
        /// <value>
        /// The tz_ Updated date.
        /// </value>
        [DataMember]
        public DateTime? TZ_UpdatedDate { get; set; }

        [DataMember]
        public Int64 EventId { get; set; }

        [DataMember]
        public Int32 SessionOwnerId { get; set; }

        [DataMember]
        public string SessionOwnerName { get; set; }

        [DataMember]
        public int Min_Freezing_day { get; set; }

        [DataMember]
        public int Max_Freezing_day { get; set; }

        [DataMember]
        public string SessionType { get; set; }

        [DataMember]
        public string ProductTypeName { get; set; }

        [DataMember]
        public string falseMessage { get; set; }

        [DataMember]
        public int BasePrty1 { get; set; }

        [DataMember]
        public int BasePrty2 { get; set; }

        [DataMember]
        public int BasePrty3 { get; set; }

    }
}
