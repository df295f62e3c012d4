/*
 * Carries the data for one email as a data contract: sender, recipient and subject, company and
 * center details, client environment strings, a message body and attachment paths keyed by int.
 * SendUsing, UseSSL, CC, IsHtml and AuthenticationMode are public fields without DataMember. They
 * are therefore not serialized and hold values only on the side that sets them.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Runtime.Serialization;

namespace AccessControl_V2_Service.Entities
{
    [DataContract]
    public class WPFEmailer
    {
        public int SendUsing;
        /// <summary>
        /// Field initializers such as UseSSL = false, CC = string.Empty, IsHtml = true and
        /// AuthenticationMode = 1 run only when the object is built with new.
        /// DataContractSerializer does not run them when it creates an instance, so a deserialized
        /// object holds false, null or 0 in these fields.
        /// </summary>
        public bool UseSSL = false;

        [DataMember]
        public string From { get; set; }
        [DataMember]
        public string FromDisplayName { get; set; }
        [DataMember]
        public string To { get; set; }
        public string CC = string.Empty;
        [DataMember]
        public string Subject { get; set; }
        [DataMember]
        public string CallbackNo { get; set; }
        [DataMember]
        public string CompanyName { get; set; }
        [DataMember]
        public string CompanyID { get; set; }
        [DataMember]
        public string CenterName { get; set; }
        [DataMember]
        public string CenterID { get; set; }
        [DataMember]
        public string FormName { get; set; }
        [DataMember]
        public string DotNetVersion { get; set; }
        [DataMember]
        public string ScreenSize { get; set; }
        [DataMember]
        public string SoftwareVersion { get; set; }
        [DataMember]
        public string LastSyncedTime { get; set; }
        [DataMember]
        public string OperatingSystem { get; set; }
        [DataMember]
        public string LocalTime { get; set; }
        [DataMember]
        public string InternalTimerTime { get; set; }
        [DataMember]
        public string IPAddress { get; set; }
        [DataMember]
        public string MessageBody { get; set; }
        public bool IsHtml = true;
        public int AuthenticationMode = 1; 
        /// <summary>
        /// AttachmentPaths has no initializer, so it stays null until set, and callers must check
        /// for null before iterating it.
        /// </summary>
        [DataMember]
        public Dictionary<int, string> AttachmentPaths { get; set; }
    }
}
