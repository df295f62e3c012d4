/*
 * Relays server-pushed data to a connected client through a duplex callback, answers utility
 * requests, and handles access-denied notifications for members. The utility requests are the
 * tenant's current time, support email, member search and caller address. MyEventHandler turns a
 * PushEventArgs into one callback call, picked by its message type. EndAsync finishes an
 * asynchronous handler call and unsubscribes the handler if finishing it throws. The static lock
 * object and the config-to-handler dictionary are shared by every instance of the service in the
 * process. IntimateAccessDeniedReasonToMember reads per-tenant settings for each notification,
 * then hands SMS, follow-up and email work to one reused sendmailwiththread object. GetRequest is
 * a web page whose query-string flags make the service push data to machines.
 */
using AccessControl_V2_Service.DataAccessLayer;
using AccessControl_V2_Service.Entities;
using AldeRix.VelneVik;
using AldeRix.FFBusinessLogic.Helper;
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.ServiceModel;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using Newtonsoft.Json;
using MySql.Data.MySqlClient;
using System.ServiceModel.Channels;
using AccessControl_V2_Service.Common;
using System.Net.Mail;
using System.Configuration;
using System.Net;
using AccessControl_V2_Service;

namespace AccessControl_V2_Service
{
    public partial class Ac_AccessControlService : IAc_AccessControlService
    {
        /// <summary>
        /// MyEventHandler calls methods on this without a null check, so it must be assigned before
        /// any Receive* message reaches this instance; only MachineConnected works without it.
        /// </summary>
        IAc_AccessControlService_CallBack callback = null;
        /// <summary>
        /// Static, so one lock object is shared across every service instance in the AppDomain.
        /// </summary>
        private static object syncObj = new object();
        /// <summary>
        /// Static map from machine configuration to push handler; its entries outlive any single
        /// service instance or client session.
        /// </summary>
        private static Dictionary<Ac_AuthMachineTenantConfig, PushEventHandler> push_MachineConfigInfo = new Dictionary<Ac_AuthMachineTenantConfig, PushEventHandler>();
        /// <summary>
        /// EndAsync casts the finished call's AsyncDelegate back to this type, so handlers must be
        /// started through BeginInvoke on a PushEventHandler.
        /// </summary>
        public delegate void PushEventHandler(object sender, PushEventArgs e);
        /// <summary>
        /// Forwards one pushed message to the client callback, choosing the callback method from
        /// e.msgType.
        /// </summary>
        private void MyEventHandler(object sender, PushEventArgs e)
        {
            try
            {
                // Each Receive* case passes an empty string, the first MachineConfig element and
                // that type's payload array. A null or empty MachineConfig therefore throws before
                // the client is reached. A type with no case is ignored.
                switch (e.msgType)
                {
                    case MessageType.MachineConnected:
                        // MachineConnected only writes to the console; nothing is sent to the
                        // client.
                        Console.WriteLine("Callback for ReceiveTemplateStatus");
                        break;
                    case MessageType.ReceiveAuthMachineTenantConfig:
                        callback.Receive_MachineDetailsFromServer("", e.MachineConfig[0]);
                        break;
                    case MessageType.ReceiveMemberEnrollment:
                        callback.Receive_MemberEnrollmentFromServer("", e.MachineConfig[0], e.MemberEnrollment);
                        break;

                    case MessageType.ReceiveAccessVerification:
                        callback.Receive_AccessVerificationFromServer("", e.MachineConfig[0], e.AccessVerification);
                        break;

                    case MessageType.ReceiveMemberTimeStamp:
                        callback.Receive_MemberTimeStampFromServer("", e.MachineConfig[0], e.MemberTimeStamp);
                        break;

                    case MessageType.ReceiveUsers:
                        callback.Receive_UserFromServer("", e.MachineConfig[0], e.Users);
                        break;

                    case MessageType.ReceiveSchedule:
                        callback.Receive_ScheduleFromServer("", e.MachineConfig[0], e.Schedule);
                        break;

                    case MessageType.ReceiveScheduleXref_Members:
                        callback.Receive_ScheduleXref_MembersFromServer("", e.MachineConfig[0], e.Xref_Members);
                        break;

                    case MessageType.ReceiveScheduleXref_Users:
                        callback.Receive_ScheduleXref_UsersFromServer("", e.MachineConfig[0], e.Xref_Users);
                        break;

                    case MessageType.ReceiveReciprocityTenantGroup:
                        callback.Receive_ReciprocityTenantGroupFromServer("", e.MachineConfig[0], e.ReciprocityTenantGroup);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a faulted callback channel, reaches the caller; for an
                // asynchronous call it surfaces in EndInvoke inside EndAsync.
                throw ex;
            }
        }

        /// <summary>
        /// AsyncCallback for a BeginInvoke on a PushEventHandler; EndInvoke is needed to collect
        /// the result or exception of that call.
        /// </summary>
        private void EndAsync(IAsyncResult ar)
        {
            PushEventHandler caller = null;
            try
            {
                Console.WriteLine("EndAsync function called");
                // The cast only succeeds when ar came from a delegate BeginInvoke, which yields a
                // remoting AsyncResult.
                caller = (PushEventHandler)((AsyncResult)ar).AsyncDelegate;
                caller.EndInvoke(ar);
            }
            catch (Exception)
            {
                // A handler whose call threw is removed from PushEvent so later pushes skip it. If
                // the cast itself failed, caller is still null and removing null leaves the event
                // unchanged.
                PushEvent -= caller;
            }
        }

        /// <summary>
        /// Description: Get current time of tenants/centers by timezone
        /// </summary>
        /// <param name="TenantId"></param>
        /// <param name="MachineId"></param>
        public string[] GetServerTimeBytimeZone(int TenantId, int MachineId)
        {
            // Both ids go to the tenant/machine configuration query; the result rows supply the
            // tenant's time zone id.
            MySqlParameter[] _params = new MySqlParameter[]
            {
                new MySqlParameter("@Tenantid", TenantId),
                new MySqlParameter("@MachineId", MachineId)
            };
            // Index 0 gets the time zone id and index 1 the formatted local time. Both stay null
            // when there is no row or every row has a blank time zone.
            string[] TimeByZone = new string[2];
            using (MySqlDataReader reader = AccessControlSQL.AC_AuthMachineTenantConfig_GetAll_Sync(_params))
            {
                if (reader != null)
                {
                    if (reader.HasRows)
                    {
                        // Every row overwrites the array, so with several rows the last one that
                        // has a non-blank time zone wins.
                        while (reader.Read())
                        {
                            string tent_timezone = Common.FFConversion.AssignString(reader["tent_timezone"]);
                            if (!string.IsNullOrWhiteSpace(tent_timezone))
                            {
                                DateTimeOffset CurrentTimeByTimeZone = TimeZoneConverter.GetCurrentTimeByTimeZone(tent_timezone);
                                TimeByZone[0] = tent_timezone;
                                // The format is a two-digit day, three-letter month and four-digit
                                // year, then 24-hour time with seconds.
                                TimeByZone[1] = CurrentTimeByTimeZone.ToString("dd-MMM-yyyy HH:mm:ss");
                            }
                        }
                        reader.Close();
                    }
                }
            }
            return TimeByZone;
        }

        /// <summary>
        /// Description: send message from touch application contact support
        /// </summary>
        /// <param name="emailobj"></param>        
        /// <returns></returns>
        public string sendMessage(WPFEmailer emailobj)
        {
            // Returned unchanged unless one of the catch blocks below replaces it with the failure
            // text.
            string Message = "Message send successfully";
            string MyMsg = string.Empty;
            // Builds an HTML table with one label/value row per form field, ending with the
            // message the user typed; it becomes the mail body.
            StringBuilder objHtml = new StringBuilder("");
            objHtml.Append("<table border=1>");
            objHtml.Append("<tr>");
            objHtml.Append("<td align=left> Name:</td>");
            objHtml.Append("<td>");
            objHtml.Append(emailobj.FromDisplayName);
            objHtml.Append("</td>");
            objHtml.Append("</tr>");
            objHtml.Append("<tr>");
            objHtml.Append("<td align=left> Form Typed Email:</td>");
            objHtml.Append("<td>");
            objHtml.Append(emailobj.From);
            objHtml.Append("</td>");
            objHtml.Append("</tr>");
            objHtml.Append("<tr>");
            objHtml.Append("<td align=left> Callback No. :</td>");
            objHtml.Append("<td>");
            objHtml.Append(emailobj.CallbackNo);
            objHtml.Append("</td>");
            objHtml.Append("</tr>");
            objHtml.Append("<tr>");
            objHtml.Append("<td align=left> Company Name :</td>");
            objHtml.Append("<td>");
            objHtml.Append(emailobj.CompanyName);
            objHtml.Append("</td>");
            objHtml.Append("</tr>");
            objHtml.Append("<tr>");
            objHtml.Append("<td align=left> Company Id:</td>");
            objHtml.Append("<td>");
            objHtml.Append(emailobj.CompanyID);
            objHtml.Append("</td>");
            objHtml.Append("</tr>");
            objHtml.Append("<tr>");
            objHtml.Append("<td align=left> Center Name :</td>");
            objHtml.Append("<td>");
            objHtml.Append(emailobj.CenterName);
            objHtml.Append("</td>");
            objHtml.Append("</tr>");
            objHtml.Append("<tr>");
            objHtml.Append("<td align=left> Center Id :</td>");
            objHtml.Append("<td>");
            objHtml.Append(emailobj.CenterID);
            objHtml.Append("</td>");
            objHtml.Append("</tr>");
            objHtml.Append("<tr>");
            objHtml.Append("<td align=left> Form Name:</td>");
            objHtml.Append("<td>");
            objHtml.Append(emailobj.FormName);
            objHtml.Append("</td>");
            objHtml.Append("</tr>");
            objHtml.Append("<tr>");
            objHtml.Append("<td align=left> .Net Version:</td>");
            objHtml.Append("<td>");
            objHtml.Append(emailobj.DotNetVersion);
            objHtml.Append("</td>");
            objHtml.Append("</tr>");
            objHtml.Append("<tr>");
            objHtml.Append("<td align=left> Screen Resolution:</td>");
            objHtml.Append("<td>");
            objHtml.Append(emailobj.ScreenSize);
            objHtml.Append("</td>");
            objHtml.Append("</tr>");
            objHtml.Append("<tr>");
            objHtml.Append("<td align=left> Software Version:</td>");
            objHtml.Append("<td>");
            objHtml.Append(emailobj.SoftwareVersion);
            objHtml.Append("</td>");
            objHtml.Append("</tr>");
            objHtml.Append("<tr>");
            objHtml.Append("<td align=left> Last Synced Time:</td>");
            objHtml.Append("<td>");
            objHtml.Append(emailobj.LastSyncedTime);
            objHtml.Append("</td>");
            objHtml.Append("</tr>");
            objHtml.Append("<tr>");
            objHtml.Append("<td align=left> Operating System:</td>");
            objHtml.Append("<td>");
            objHtml.Append(emailobj.OperatingSystem);
            objHtml.Append("</td>");
            objHtml.Append("</tr>");
            objHtml.Append("<tr>");
            objHtml.Append("<td align=left> Local Time & Time Zone (Machine):</td>");
            objHtml.Append("<td>");
            objHtml.Append(emailobj.LocalTime);
            objHtml.Append("</td>");
            objHtml.Append("</tr>");
            objHtml.Append("<tr>");
            objHtml.Append("<td align=left> Internal Timer Time :</td>");
            objHtml.Append("<td>");
            objHtml.Append(emailobj.InternalTimerTime);
            objHtml.Append("</td>");
            objHtml.Append("</tr>");
            objHtml.Append("<tr>");
            objHtml.Append("<td align=left> IP Address:</td>");
            objHtml.Append("<td>");
            objHtml.Append(emailobj.IPAddress);
            objHtml.Append("</td>");
            objHtml.Append("</tr>");
            objHtml.Append("<tr>");
            objHtml.Append("<td align=left> Form Typed Message:</td>");
            objHtml.Append("<td>");
            objHtml.Append(emailobj.MessageBody);
            objHtml.Append("</td>");
            objHtml.Append("</tr>");
            objHtml.Append("</table>");
            MyMsg = objHtml.ToString();
            try
            {
                System.Net.Mail.MailMessage mail = new System.Net.Mail.MailMessage();
                // SMTP host, port, user and password all come from app settings, not from
                // emailobj.
                System.Net.Mail.SmtpClient client = new System.Net.Mail.SmtpClient(Convert.ToString(ConfigurationManager.AppSettings["Host"]));
                // These four assignments overwrite whatever the caller sent: the body is always
                // HTML, delivery uses the network, SSL is off and basic authentication is on.
                emailobj.IsHtml = true;
                emailobj.SendUsing = 0;
                emailobj.UseSSL = false;
                emailobj.AuthenticationMode = 1; // 0=Anonymous 1=Basic
                mail.From = new MailAddress(emailobj.From, emailobj.FromDisplayName);
                // MailAddressCollection.Add accepts a comma-separated list, so To can name several
                // recipients; an invalid address throws and lands in the outer catch.
                mail.To.Add(emailobj.To);
                mail.Subject = emailobj.Subject;
                mail.IsBodyHtml = emailobj.IsHtml;
                mail.Body = MyMsg;
                if (!string.IsNullOrEmpty(emailobj.CC))
                {
                    mail.CC.Add(emailobj.CC);
                }
                // SendUsing was just set to 0, so only the Network branch runs here.
                switch (emailobj.SendUsing)
                {
                    case 0:
                        client.DeliveryMethod = SmtpDeliveryMethod.Network;
                        break;
                    case 1:
                        client.DeliveryMethod = SmtpDeliveryMethod.PickupDirectoryFromIis;
                        break;
                    case 2:
                        client.DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory;
                        break;
                    default:
                        client.DeliveryMethod = SmtpDeliveryMethod.Network;
                        break;
                }
                // AuthenticationMode is fixed at 1 above, so credentials from the User and
                // Password app settings are always attached.
                if (emailobj.AuthenticationMode > 0)
                {
                    //basic authentication
                    client.Credentials = new System.Net.NetworkCredential(Convert.ToString(ConfigurationManager.AppSettings["User"]), Convert.ToString(ConfigurationManager.AppSettings["Password"]));
                }
                // A missing Port setting converts to 0, while a non-numeric one throws
                // FormatException, which the outer catch turns into the failure message.
                client.Port = Convert.ToInt32(ConfigurationManager.AppSettings["Port"]);
                client.EnableSsl = emailobj.UseSSL;
                // Each attachment path is read from the server's disk. A missing file throws,
                // which aborts the whole send, and the outer catch reports it.
                foreach (KeyValuePair<int, string> kvp in emailobj.AttachmentPaths)
                {
                    Attachment attachment = new Attachment(kvp.Value, "application/octet-stream");
                    System.Net.Mime.ContentDisposition disposition = attachment.ContentDisposition;
                    disposition.CreationDate = System.IO.File.GetCreationTime(kvp.Value);
                    disposition.ModificationDate = System.IO.File.GetLastWriteTime(kvp.Value);
                    disposition.ReadDate = System.IO.File.GetLastAccessTime(kvp.Value);

                    mail.Attachments.Add(attachment);
                }
                try
                {
                    // Send failures and setup failures produce the same message text, which
                    // includes the full exception.
                    client.Send(mail);
                }
                catch (Exception ex)
                {
                    Message = "Message could not send because " + ex.ToString();
                }
            }
            catch (Exception ex)
            {
                Message = "Message could not send because " + ex.ToString();
            }

            // Callers must compare this text to tell success from failure; no exception escapes
            // this method.
            return Message;
        }
        /// <summary>
        /// Runs the quick member search for one tenant and one column/value pair, mapping each row
        /// of the first result table into a MemberCommon.
        /// </summary>
        public List<MemberCommon> GetMemberSearchResult(int TenantId, string SearchBy, string SearchValue)
        {
            List<MemberCommon> objMemberSearch = new List<MemberCommon>();
            // Only tenant, column and value are given; user, sort and paging keys are present but
            // null, so the search runs without a user, sort or paging.
            IDictionary<string, object> objWhere = new Dictionary<string, object>();
            objWhere.Add("TenantId", TenantId);
            objWhere.Add("UserId", null);
            objWhere.Add("ColumnName", SearchBy);
            objWhere.Add("ColumnValue", SearchValue);
            objWhere.Add("SortColumn", null);
            objWhere.Add("SortOrder", null);
            objWhere.Add("StartRowIndex", null);
            objWhere.Add("MaximumRows", null);
            DataSet ds = new AldeRix.FFBusinessLogic.CenterHeaderBLL().QuickSearch_Filter(objWhere);
            // A result with no tables gives an empty list. Only the first table is read.
            if (ds.Tables.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    MemberCommon item = new MemberCommon();
                    // Convert.ToInt32 throws on DBNull, so memberid and centerid must be non-null,
                    // while the string columns turn DBNull into an empty string.
                    item.Memberid = Convert.ToInt32(row["memberid"]);
                    item.Membername = Convert.ToString(row["membername"]);
                    item.Clienttype = Convert.ToString(row["clienttype"]);
                    item.Clientrep = Convert.ToString(row["clientrep"]);
                    item.Centername = Convert.ToString(row["centername"]);
                    item.Birthdate = Convert.ToString(row["birthdate"]);
                    item.ShowBirthdayIcon = Convert.ToString(row["ShowBirthdayIcon"]);
                    item.Centerid = Convert.ToInt32(row["centerid"]);
                    item.Meco_officeTelNO = Convert.ToString(row["meco_officeTelNO"]);
                    item.Meco_homeno = Convert.ToString(row["Meco_homeno"]);
                    item.Meco_mobileno = Convert.ToString(row["meco_mobileno"]);
                    item.Meco_secondmobileno = Convert.ToString(row["meco_secondmobileno"]);
                    item.Meco_EmailAddress = Convert.ToString(row["Meco_EmailAddress"]);
                    item.MemberImagePath = Convert.ToString(row["MemberImagePath"]);
                    item.Meco_Gender = Convert.ToString(row["meco_Gender"]);
                    item.TenantLocation = Convert.ToString(row["TenantLocation"]);
                    item.Age = Convert.ToString(row["Age"]);
                    item.Meco_enrollmentkey = Convert.ToString(row["meco_enrollmentkey"]);
                    // A null or empty key becomes 0. For example, DBNull gives "" and then "0", so
                    // 0; "12345" gives 12345. A non-numeric value throws FormatException.
                    item.Meco_enrollmentkey_New = Convert.ToInt64(String.IsNullOrEmpty(Convert.ToString(row["meco_enrollmentkey_New"])) ? "0" : Convert.ToString(row["meco_enrollmentkey_New"]));
                    objMemberSearch.Add(item);
                }
            }
            return objMemberSearch;
        }

        /// <summary>
        /// Get Ip Adress of remote machine and host name
        /// </summary>
        /// <returns></returns>
        public DataTable Get_IP_Host()
        {
            // One-row table pairing the caller's address with this server's name.
            DataTable dt = new DataTable("dtiphost");
            dt.Columns.Add("IPAddress", typeof(string));
            dt.Columns.Add("HostName", typeof(string));

            DataRow dr = dt.NewRow();

            // Retrieve client IP Address from operation context
            string clientIPAddress = (OperationContext.Current.IncomingMessageProperties[RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty).Address;

            // The address comes from the WCF RemoteEndpointMessageProperty, so this needs an
            // active OperationContext. HostName is the server's own machine name, not the
            // caller's.
            dr["IPAddress"] = clientIPAddress;
            dr["HostName"] = Environment.MachineName;
            dt.Rows.Add(dr);

            return dt;
        }

        /// <summary>
        /// intimate access denied reason to member
        /// </summary>
        /// <param name="instantIntimationSent"></param>
        /// <returns></returns>
        public string IntimateAccessDeniedReasonToMember(List<InstantIntimationSent> instantIntimationSent)
        {
            // Collects the InstantIntimationSentId of each item for which all three channels
            // returned empty result strings, comma-separated.
            StringBuilder s = new StringBuilder("");
            // One helper object serves every item, so any property an item does not set keeps the
            // value from the previous item. MemberName, for example, is kept when the next item's
            // name is null.
            sendmailwiththread mailThread = new sendmailwiththread();
            DataSet dsSMSMemberAccessDenChk = new DataSet();
            DateTime dt;

            bool isSendSMS = false;
            bool isSendEmail = false;
            bool isCreateFollowup = false;

            string TenantTimeZone = "";

            string SMSresult = "";
            string Emailresult = "";
            string Followupresult = "";

            // The result strings and the three permission flags are reset for each item, so one
            // item's outcome never carries into the next.
            foreach (InstantIntimationSent instantIntimationSentItem in instantIntimationSent)
            {
                SMSresult = "";
                Followupresult = "";
                Emailresult = "";
                isSendSMS = false;
                isSendEmail = false;
                isCreateFollowup = false;

                mailThread.DeniedReason = instantIntimationSentItem.DeniedReason;
                mailThread.ProductType = instantIntimationSentItem.ProductType;

                if (instantIntimationSentItem.MemberName != null)
                {
                    // Only the first space-separated word of the name is kept.
                    mailThread.MemberName = instantIntimationSentItem.MemberName.Split(' ').First();
                }

                // An exception for one item skips the rest of that item; its id is not added and
                // the loop moves on.
                try
                {
                    // The procedure is called with member and tenant ids. Table 0 feeds SMS, table
                    // 1 follow-up, table 2 email, and table 3 holds the tenant time zone and the
                    // three cut-off hours.
                    dsSMSMemberAccessDenChk = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteDataset(DataAccessLayer.DataProvider.GetConnection(), "proc_getAccessDeniedSetting", instantIntimationSentItem.MemberID, instantIntimationSentItem.TenantID);

                    // Without a row in table 3 all three flags stay false. Nothing is sent, every
                    // result stays empty, and the item's id is still added to the returned list.
                    if (dsSMSMemberAccessDenChk.Tables.Count > 3)
                    {
                        if (dsSMSMemberAccessDenChk.Tables[3].Rows.Count > 0)
                        {
                            TenantTimeZone = dsSMSMemberAccessDenChk.Tables[3].Rows[0]["tent_timezone"].ToString();
                            dt = mailThread.GetCurrentTimeByTimeZone(TenantTimeZone).DateTime;

                            // Hours from the item's SyncDate to the tenant's current local time.
                            // Example: sync at 06:00, tenant now 10:00, hourDiff 4. A 6-hour SMS
                            // cut-off allows SMS, while a 3-hour email cut-off blocks email.
                            double hourDiff = dt.Subtract(Convert.ToDateTime(instantIntimationSentItem.SyncDate)).TotalHours;

                            // Each channel has its own cut-off, so SMS, email and follow-up can be
                            // allowed or refused independently for the same item.
                            if (hourDiff <= Convert.ToInt32(dsSMSMemberAccessDenChk.Tables[3].Rows[0]["Do not send sms after"]))
                            {
                                isSendSMS = true;
                            }
                            if (hourDiff <= Convert.ToInt32(dsSMSMemberAccessDenChk.Tables[3].Rows[0]["Do not send email after"]))
                            {
                                isSendEmail = true;
                            }
                            if (hourDiff <= Convert.ToInt32(dsSMSMemberAccessDenChk.Tables[3].Rows[0]["Do not create followup after"]))
                            {
                                isCreateFollowup = true;
                            }
                        }
                    }
                    // SMS
                    if (dsSMSMemberAccessDenChk.Tables.Count > 0 && isSendSMS)
                    {
                        if (dsSMSMemberAccessDenChk.Tables[0].Rows.Count > 0)
                        {
                            mailThread.MemberId = instantIntimationSentItem.MemberID;
                            mailThread.TenantId = instantIntimationSentItem.TenantID;
                            mailThread.dtSMS = dsSMSMemberAccessDenChk.Tables[0];
                            SMSresult = mailThread.SMS_Send();
                        }
                    }
                    //Followup
                    if (dsSMSMemberAccessDenChk.Tables.Count > 1 && isCreateFollowup)
                    {
                        if (dsSMSMemberAccessDenChk.Tables[1].Rows.Count > 0)
                        {
                            mailThread.MemberId = instantIntimationSentItem.MemberID;
                            mailThread.TenantId = instantIntimationSentItem.TenantID;
                            // Follow-up details come from the first row of table 1 only.
                            mailThread.UserId = dsSMSMemberAccessDenChk.Tables[1].Rows[0]["UserId"].ToString();

                            mailThread.FollowupType = dsSMSMemberAccessDenChk.Tables[1].Rows[0]["FollowupType"].ToString();
                            mailThread.Callresponse = dsSMSMemberAccessDenChk.Tables[1].Rows[0]["Callresponse"].ToString();
                            mailThread.CallComment = dsSMSMemberAccessDenChk.Tables[1].Rows[0]["CallComment"].ToString();
                            mailThread.callconvertibility = dsSMSMemberAccessDenChk.Tables[1].Rows[0]["callconvertibility"].ToString();
                            mailThread.followupstatus = dsSMSMemberAccessDenChk.Tables[1].Rows[0]["followupstatus"].ToString();
                            mailThread.TenantTimeZone = TenantTimeZone;
                            // The tenant time zone is handed over so the follow-up is created in
                            // tenant local time.
                            Followupresult = mailThread.CreateFollowup();
                        }
                    }
                    // Email
                    if (dsSMSMemberAccessDenChk.Tables.Count > 2 && isSendEmail)
                    {
                        if (dsSMSMemberAccessDenChk.Tables[2].Rows.Count > 0)
                        {
                            mailThread.TenantId = instantIntimationSentItem.TenantID;
                            // Email reuses the follow-up table's UserId when it has a row;
                            // otherwise UserId keeps the value from an earlier item.
                            if (dsSMSMemberAccessDenChk.Tables[1].Rows.Count > 0)
                                mailThread.UserId = dsSMSMemberAccessDenChk.Tables[1].Rows[0]["UserId"].ToString();
                            mailThread.dtEmail = dsSMSMemberAccessDenChk.Tables[2];
                            Emailresult = mailThread.Send_Mail();
                        }
                    }

                    if (SMSresult.Trim() == "" && Followupresult.Trim() == "" && Emailresult.Trim() == "")
                    {
                        // The first id is written without a comma. Example: ids 5 then 9 give
                        // "5,9".
                        if (s.ToString() == "")
                        {
                            s = s.Append(instantIntimationSentItem.InstantIntimationSentId);
                        }
                        else
                        {
                            s = s.Append("," + instantIntimationSentItem.InstantIntimationSentId);
                        }
                    }
                }
                catch (Exception ex)
                {
                }
            }

            return s.ToString();
        }
    }

    /// <summary>
    /// Carries one pushed message. msgType chooses which payload array MyEventHandler reads, and
    /// every Receive* type also needs MachineConfig[0].
    /// </summary>
    public class PushEventArgs : EventArgs
    {
        public string Message;
        public MessageType msgType;
        public Ac_AuthMachineTenantConfig[] MachineConfig;
        public Ac_MemberTimeStamp[] MemberTimeStamp;
        public Ac_AccessVerification[] AccessVerification;
        public Ac_MemberEnrollment[] MemberEnrollment;
        public AC_Users[] Users;
        public Schedule[] Schedule;
        public ScheduleXref_Members[] Xref_Members;
        public ScheduleXref_Users[] Xref_Users;
        public AC_ReciprocityTenantGroup[] ReciprocityTenantGroup;
    }
    /// <summary>
    /// Web page that starts pushes to machines from query-string flags; each flag acts when
    /// present, whatever its value.
    /// </summary>
    public class GetRequest : System.Web.UI.Page
    {
        Ac_AccessControlService objService = new Ac_AccessControlService();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Missing TenantId or MachineId stays 0, and a non-numeric value throws
            // FormatException.
            if (Request.QueryString["SendMemberEnrollMent"] != null)
            {
                Int32 TenantId = 0;
                Int32 MachineId = 0;
                if (Request.QueryString["TenantId"] != null)
                {
                    TenantId = Convert.ToInt32(Request.QueryString["TenantId"]);
                }
                if (Request.QueryString["MachineId"] != null)
                {
                    MachineId = Convert.ToInt32(Request.QueryString["MachineId"]);
                }
                List<Ac_AuthMachineTenantConfig> config = objService.Ac_AuthMachineTenantConfig_ReadFromServer(TenantId, MachineId, string.Empty);
                // Only the first returned configuration is pushed; an empty list throws
                // IndexOutOfRangeException here.
                objService.SendDatatoAllRelatedMachines(config.ToArray()[0], true);
                // Returning here means a request carrying both flags never reaches the SendAcUsers
                // branch.
                return;
            }

            if (Request.QueryString["SendAcUsers"] != null)
            {
                objService.SendDatatoAllRelatedMachines_ByUser();
            }
        }
    }
}
