/*
 * Builds tenant-specific notifications and sends them as HTML email over SMTP, as an SMS through
 * SMSMEMBERWrapper, or stores them as a follow-up row through a stored procedure. A caller first
 * fills the public properties (tenant, user, member, denied reason, product type, data tables) and
 * then calls one entry method: SendMail, sendmail_palmmatch, Send_Mail, SMS_Send or
 * CreateFollowup. The three email paths get the recipient or template from the database and the
 * body from a DataTable. Before each send they call SetValue to load the tenant's SMTP settings.
 * The same `dt` property feeds both SendMail and sendmail_palmmatch, and each expects different
 * columns in it.
 */
using System;
using System.Data;
using System.Linq;
using System.Net.Mail;
using System.Web;
using System.Text;
using MySql.Data.MySqlClient;
using System.Net;
using AccessControl_V2_Service;
using AccessControl_V2_Service.DataAccessLayer;
using Microsoft.ApplicationBlocks.Data;

public class sendmailwiththread
    {
        private DataTable _dtEmail;
        private DataTable _dt;
        /// <summary>
        /// Row source for the email builders. SendMail expects UserId, LateReason, LateComments,
        /// EarlyReason and EarlyComments columns. sendmail_palmmatch expects Memberid, MemberName,
        /// MatchingMemberId and MatchingMemberName.
        /// </summary>
        public DataTable dt { get { return _dt; } set { _dt = value; } }
        /// <summary>
        /// Template row for Send_Mail. Only row 0 is read, from its meco_EmailAddress, emtp_Subject
        /// and emtp_Template_Text columns.
        /// </summary>
        public DataTable dtEmail { get { return _dtEmail; } set { _dtEmail = value; } }

        private DataTable _dtSMS;
        /// <summary>
        /// SMS source for SMS_Send. Only row 0 is used, from its MobileNo, SMSText and tenantid
        /// columns.
        /// </summary>
        public DataTable dtSMS { get { return _dtSMS; } set { _dtSMS = value; } }

        private string _TenantId;
        public string TenantId { get { return _TenantId; } set { _TenantId = value; } }

        private string _userid;
        public string UserId { get { return _userid; } set { _userid = value; } }

        private string _MemberId;
        private string _MemberName;
        

        private string _followuptype;
        public string FollowupType { get { return _followuptype; } set { _followuptype = value; } }

        private string _callresponse;
        public string Callresponse { get { return _callresponse; } set { _callresponse = value; } }

        private string _TenantTimeZone;
        /// <summary>
        /// Time zone id passed to TimeZoneInfo.FindSystemTimeZoneById by CreateFollowup. An unknown
        /// id throws there, and CreateFollowup then returns "exception".
        /// </summary>
        public string TenantTimeZone { get { return _TenantTimeZone; } set { _TenantTimeZone = value; } }


        public string MemberId { get { return _MemberId; } set { _MemberId = value; } }
        public string MemberName { get { return _MemberName; } set { _MemberName = value; } }

        private string _DeniedReason;
        public string DeniedReason { get { return _DeniedReason; } set { _DeniedReason = value; } }

        private string _ProductType;
        public string ProductType { get { return _ProductType; } set { _ProductType = value; } }

        private string _followupstatus;
        public string followupstatus { get { return _followupstatus; } set { _followupstatus = value; } }

        private string _CallComment;
        public string CallComment { get { return _CallComment; } set { _CallComment = value; } }

        private string _callconvertibility;
        public string callconvertibility { get { return _callconvertibility; } set { _callconvertibility = value; } }
        public void SendMail()
        {
            // Passes no attachments, so the strAttachment branch in SendMailTo is skipped on this
            // path.
            SendMailTo(dt, TenantId, UserId);
        }
        public void sendmail_palmmatch()
        {
            string MailFrom = "";
            string MailPassword = "";
            string MailSmtpServer = "";
            string Mailport = "";
            string isssl = "";
            StringBuilder strbuilder = new StringBuilder();
            string username = "";

            try
            {

                DataTable dtemail = new DataTable();
                // The first cell of the first returned row is taken as the recipient. An empty
                // result makes Rows[0] throw, and the catch below ends the method without sending.
                dtemail = SqlHelper.ExecuteDataset(DataProvider.GetConnection(), "getemailforpalmmatchingdetails", TenantId).Tables[0];


                string emailaddress = "";
                emailaddress = Convert.ToString(dtemail.Rows[0][0]);




                // An empty recipient skips the whole message, so no SMTP settings are loaded.
                if (emailaddress != "")
                {

                    string subject = "Duplicate biometric template match found.";

                    strbuilder.Append("Below is the list of members/staffs whos template is matching with other members/staff's templates.");
                    strbuilder.Append("<br /><br />");

                    // With no rows in dt the mail still goes out, but with only the intro sentence
                    // and no table.
                    if (dt.Rows.Count > 0)
                    {
                        strbuilder.Append("<table width='100%' style='font-family:verdana;border:1px solid black;'>");
                        strbuilder.Append("<tr>");
                        strbuilder.Append("<td>Member/Staff Id</td>");
                        strbuilder.Append("<td>Member/Staff Name</td>");
                        strbuilder.Append("<td>Matching With Member/Staff Id</td>");
                        strbuilder.Append("<td>Matching With Member/Staff Name</td>");
                        strbuilder.Append("</tr>");
                        for (int strloop = 0; strloop < dt.Rows.Count; strloop++)
                        {
                            strbuilder.Append("<tr>");
                            // Each cell is HTML-encoded because the body is sent with IsBodyHtml
                            // set. A name such as "A<B" would otherwise break the table markup.
                            strbuilder.Append("<td>" + WebUtility.HtmlEncode(Convert.ToString(dt.Rows[strloop]["Memberid"])) + "</td>");
                            strbuilder.Append("<td>" + WebUtility.HtmlEncode(Convert.ToString(dt.Rows[strloop]["MemberName"])) + "</td>");
                            strbuilder.Append("<td>" + WebUtility.HtmlEncode(Convert.ToString(dt.Rows[strloop]["MatchingMemberId"])) + "</td>");
                            strbuilder.Append("<td>" + WebUtility.HtmlEncode(Convert.ToString(dt.Rows[strloop]["MatchingMemberName"])) + "</td>");                            
                            strbuilder.Append("</tr>");
                        }
                        strbuilder.Append("<br /><br />");
                        strbuilder.Append("This email was sent by AldeRix.");
                        strbuilder.Append("</table>");
                    }


                    // Settings are loaded only after the body is built. Any key missing from the
                    // tenant's parameters stays "".
                    SetValue(ref MailFrom, ref username, ref MailPassword, ref MailSmtpServer, ref Mailport, ref isssl, TenantId);


                    using (MailMessage mm = new MailMessage(MailFrom, emailaddress, subject, strbuilder.ToString()))
                    {
                        mm.IsBodyHtml = true;

                        NetworkCredential nc = new NetworkCredential(username, MailPassword);
                        // An empty or non-numeric port makes Convert.ToInt32 throw before a
                        // connection is made. The catch absorbs that.
                        using (SmtpClient sc = new SmtpClient(MailSmtpServer, Convert.ToInt32(Mailport)))
                        {
                            // Only the value "yes", in any letter case, turns SSL on. Any other
                            // value leaves the SmtpClient default.
                            if (isssl.ToLower() == "yes")
                            {
                                sc.EnableSsl = true;
                            }

                            sc.UseDefaultCredentials = false;
                            sc.Credentials = nc;

                            sc.Send(mm);
                        }
                    }
                }
            }
            catch (Exception)
            {
               
            }
        }
        /// <summary>
        /// Sends one digest of late and early comments to the tenant's staff-attendance address.
        /// For every user returned by proc_getUserNameforStaffAttendanceEmail, it scans all rows of
        /// dt for that UserId and appends a section for each match. The output follows the user
        /// list's order, and dt rows for users not in that list are left out. Each string in
        /// strAttachment is opened as a file path and attached.
        /// </summary>
        private static void SendMailTo(DataTable dt, string Tenantid, string userid, string[] strAttachment = null)
        {
            string MailFrom = "";
            string MailPassword = "";
            string MailSmtpServer = "";
            string Mailport = "";
            string isssl = "";
            StringBuilder strbuilder = new StringBuilder();
            string username = "";

            try
            {

                DataTable dtemail = new DataTable();
                dtemail = SqlHelper.ExecuteDataset(DataProvider.GetConnection(), "getEmailAddressForStaffAttendance", Tenantid).Tables[0];


                string emailaddress = "";
                emailaddress = Convert.ToString(dtemail.Rows[0][0]);



                if (emailaddress != "")
                {

                    string subject = "Staff late and early comments";

                    strbuilder.Append("This is an email generated by AldeRix.");
                    strbuilder.Append("<br /><br />");

                    strbuilder.Append("Below is the list of staff who have either come in late to work or have left early from work based on the Shift they had selected.");

                    strbuilder.Append("<br /><br />");

                    DataTable dtUserbyatt = new DataTable();
                    // Supplies the display name and center name (tent_name) for each user. dt only
                    // carries the user id and the reason texts.
                    dtUserbyatt = SqlHelper.ExecuteDataset(DataProvider.GetConnection(), "proc_getUserNameforStaffAttendanceEmail", userid, Tenantid).Tables[0];

                    if (dtUserbyatt.Rows.Count > 0)
                    {

                        for (int userbyloop = 0; userbyloop < dtUserbyatt.Rows.Count; userbyloop++)
                        {
                            int UserId = 0;
                            string UserName = "";
                            string centername = "";

                            UserId = Convert.ToInt32(dtUserbyatt.Rows[userbyloop]["UserId"]);
                            UserName = Convert.ToString(dtUserbyatt.Rows[userbyloop]["UserName"]);
                            centername = Convert.ToString(dtUserbyatt.Rows[userbyloop]["tent_name"]);



                            // Inner scan over every dt row for each user, so the cost is users ×
                            // rows. For example, 3 users and 10 rows give 30 comparisons.
                            for (int intloop = 0; intloop < dt.Rows.Count; intloop++)
                            {


                                // Convert.ToInt32 throws on a DBNull UserId cell. That would end
                                // the whole digest through the outer catch.
                                if (Convert.ToInt32(dt.Rows[intloop]["UserId"]) == UserId)
                                {

                                    // A row counts as "Late" whenever LateReason is non-empty, and
                                    // as "Early" otherwise. For example, a row with LateReason
                                    // "Traffic" and EarlyReason "Sick" appears only under Late.
                                    if (Convert.ToString(dt.Rows[intloop]["LateReason"]) != "")
                                    {

                                        strbuilder.Append("<u><b>Late</b></u> <br /><br />");


                                        strbuilder.Append("<b>Staff Name : </b>" + WebUtility.HtmlEncode(Convert.ToString(UserName)));
                                        strbuilder.Append("<br />");

                                        strbuilder.Append("<b>Center Name : </b>" + WebUtility.HtmlEncode(Convert.ToString(centername)));
                                        strbuilder.Append("<br />");

                                        strbuilder.Append("<b>Late Reason : </b>" + WebUtility.HtmlEncode(Convert.ToString(dt.Rows[intloop]["LateReason"])));
                                        strbuilder.Append("<br />");

                                        strbuilder.Append("<b>Late Comments : </b>" + WebUtility.HtmlEncode(Convert.ToString(dt.Rows[intloop]["LateComments"])));
                                        strbuilder.Append("<br /><br />");

                                    }
                                    else
                                    {
                                        strbuilder.Append("<u><b>Early</b></u> <br /><br />");

                                        strbuilder.Append("<b>Staff Name : </b>" + WebUtility.HtmlEncode(Convert.ToString(UserName)));
                                        strbuilder.Append("<br />");

                                        strbuilder.Append("<b>Center Name : </b>" + WebUtility.HtmlEncode(Convert.ToString(centername)));
                                        strbuilder.Append("<br />");

                                        strbuilder.Append("<b>Early Reason : </b>" + WebUtility.HtmlEncode(Convert.ToString(dt.Rows[intloop]["EarlyReason"])));
                                        strbuilder.Append("<br />");

                                        strbuilder.Append("<b>Early Comments : </b>" + WebUtility.HtmlEncode(Convert.ToString(dt.Rows[intloop]["EarlyComments"])));
                                        strbuilder.Append("<br /><br />");

                                    }

                                }
                            }


                        }
                    }



                    SetValue(ref MailFrom, ref username, ref MailPassword, ref MailSmtpServer, ref Mailport, ref isssl, Tenantid);


                    using (MailMessage mm = new MailMessage(MailFrom, emailaddress, subject, strbuilder.ToString()))
                    {
                        mm.IsBodyHtml = true;
                        // Each Attachment is added to mm. Disposing the MailMessage at the end of
                        // the using block also disposes its attachments and releases the files.
                        Attachment attachmentvar = null;
                        if (strAttachment != null)
                        {
                            foreach (string att in strAttachment)
                            {
                                attachmentvar = new Attachment(att);
                                mm.Attachments.Add(attachmentvar);
                            }
                        }
                        NetworkCredential nc = new NetworkCredential(username, MailPassword);
                        using (SmtpClient sc = new SmtpClient(MailSmtpServer, Convert.ToInt32(Mailport)))
                        {
                            if (isssl.ToLower() == "yes")
                            {
                                sc.EnableSsl = true;
                            }

                            sc.UseDefaultCredentials = false;
                            sc.Credentials = nc;

                            sc.Send(mm);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Fills the six SMTP settings from the "MailParam" global parameters of the tenant. Each
        /// row is matched on PRM_Text, case-insensitively, and its prm_value is copied into the
        /// matching ref argument. If the same key appears twice, the later row wins. Keys that are
        /// absent leave the caller's value unchanged, which is "" in every caller here.
        /// </summary>
        private static void SetValue(ref string MailFrom, ref string username, ref string MailPassword, ref string MailSmtpServer, ref string Mailport, ref string isssl, string tenantid)
        {

            DataTable dtGlobParam = new DataTable();
            try
            {
                dtGlobParam = SqlHelper.ExecuteDataset(DataProvider.GetConnection(), "proc_getglobalparameter", "MailParam", tenantid).Tables[0];
                if (dtGlobParam.Rows.Count > 0)
                {

                    foreach (DataRow dr in dtGlobParam.Rows)
                    {
                        // The "mailfrom" parameter becomes the SMTP login name, while "fromid"
                        // below becomes the sender address on the message.
                        if (dr["PRM_Text"].ToString().ToLower() == "mailfrom")
                        {
                            username = dr["prm_value"].ToString();
                        }

                        if (dr["PRM_Text"].ToString().ToLower() == "fromid")
                        {
                            MailFrom = dr["prm_value"].ToString();
                        }

                        if (dr["PRM_Text"].ToString().ToLower() == "mailpassword")
                        {
                            MailPassword = dr["prm_value"].ToString();
                        }

                        if (dr["PRM_Text"].ToString().ToLower() == "mailsmtpserver")
                        {
                            MailSmtpServer = dr["prm_value"].ToString();
                        }

                        if (dr["PRM_Text"].ToString().ToLower() == "mailportno")
                        {
                            Mailport = dr["prm_value"].ToString();
                        }

                        if (dr["PRM_Text"].ToString().ToLower() == "isssl")
                        {
                            isssl = dr["prm_value"].ToString();
                        }





                    }
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Uses the MemberId and dtSMS properties. The result is "" after a send attempt or when
        /// dtSMS is empty, and "exception" if anything in SendSMS throws.
        /// </summary>
        public string SMS_Send()
        {
            return SendSMS(MemberId, TenantId, dtSMS);
        }

        public string SendSMS(string MemberId, string tenantid, DataTable dt)
        {

            string MessageStatus = "";
            // An empty table returns "" without any attempt to send, the same value as a success.
            if (dt.Rows.Count > 0)
            {

               
                DataTable MemberData = new DataTable();
                try
                {
                    // Wraps the single mobile number in a one-column table for the wrapper. Only
                    // the first row's number is used, even if dt holds more rows.
                    MemberData = GetMembDatatable(dt.Rows[0]["MobileNo"].ToString());

                    SMSMEMBERWrapper newobj = new SMSMEMBERWrapper();
                    newobj.MemberList = Convert.ToString(MemberId);


                    // Placeholders are replaced in order: DENIEDREASON, PRODUCTTYPE, then
                    // FIRSTNAME. If a property is null, String.Replace removes that placeholder.
                    // For example, "Hi FIRSTNAME" with MemberName "Ann" becomes "Hi Ann". Unlike
                    // Send_Mail, the values are not HTML-encoded, since SMS text is plain.
                    newobj.Message = dt.Rows[0]["SMSText"].ToString().Replace("DENIEDREASON", DeniedReason).Replace("PRODUCTTYPE", ProductType).Replace("FIRSTNAME", MemberName);

                    // The tenant comes from the SMS row, not from the tenantid parameter, which
                    // this method does not read.
                    newobj.Tenantid = dt.Rows[0]["tenantid"].ToString();
                    newobj.MemberData = MemberData;

                         
                    newobj.SendSMS();
                  



                }
                catch (Exception)
                {

                    MessageStatus = "exception";
                }
            }
            return MessageStatus;

        }

        /// <summary>
        /// Returns a new one-row table with a single "Mobileno" column holding the given value.
        /// This is the shape SendSMS assigns to MemberData.
        /// </summary>
        public static DataTable GetMembDatatable(string Mobileno)
        {

            DataTable dt = new DataTable { Columns = { "Mobileno" } };

            DataRow dr = null;

            dr = dt.NewRow();
            dr["Mobileno"] = Mobileno;
            dt.Rows.Add(dr);

            return dt;


        }
        /// <summary>
        /// Takes the server's local clock and expresses that same instant in the named zone. For
        /// example, 10:00 at server offset +00:00 converted to a +05:30 zone gives 15:30 +05:30.
        /// </summary>
        public DateTimeOffset GetCurrentTimeByTimeZone(string timezonename)
        {
            TimeZoneInfo timeZoneInfo = TimeZoneInfo.FindSystemTimeZoneById(timezonename);
            return System.TimeZoneInfo.ConvertTime(new DateTimeOffset(DateTime.Now), timeZoneInfo);
        }

        public string CreateFollowup()
        {
            string message = "";
            // The array size and order must match what proc_insert_gym_followup_forcomments
            // receives. Parameters this class has no data for are passed as null.
            MySqlParameter[] MyParam = new MySqlParameter[17];
            try
            {
                MyParam[0] = new MySqlParameter("@memberid", MemberId);
                MyParam[1] = new MySqlParameter("@membertype", null);
                MyParam[2] = new MySqlParameter("@exportedfrom", null);
                MyParam[3] = new MySqlParameter("@followuptype", FollowupType);
                MyParam[4] = new MySqlParameter("@followupstatus", followupstatus);
                MyParam[5] = new MySqlParameter("@callresponse", Callresponse);
                // CallComment gets the same placeholder substitution as the SMS and email text. A
                // null CallComment throws here, and the method returns "exception".
                MyParam[6] = new MySqlParameter("@callcomments", CallComment.Replace("DENIEDREASON", DeniedReason).Replace("PRODUCTTYPE", ProductType).Replace("FIRSTNAME", MemberName));
                // A null or empty value falls back to "Hot".
                MyParam[7] = new MySqlParameter("@callconvertibility", string.IsNullOrEmpty(callconvertibility) ? "Hot" : callconvertibility);
                // Each of the three dates calls GetCurrentTimeByTimeZone separately, so they can
                // differ by a tick. They are sent as culture-formatted strings from
                // DateTime.ToString, not as date values.
                MyParam[8] = new MySqlParameter("@followupdate", GetCurrentTimeByTimeZone(TenantTimeZone).DateTime.ToString());
                MyParam[9] = new MySqlParameter("@nextfollowupdate", GetCurrentTimeByTimeZone(TenantTimeZone).DateTime.ToString());
                MyParam[10] = new MySqlParameter("@recordstatus", null);
                MyParam[11] = new MySqlParameter("@createddate", GetCurrentTimeByTimeZone(TenantTimeZone).DateTime.ToString());
                MyParam[12] = new MySqlParameter("@createdby", UserId);
                MyParam[13] = new MySqlParameter("@tenantid", TenantId);
                MyParam[14] = new MySqlParameter("@expecteddate", null);
                MyParam[15] = new MySqlParameter("@expectedamt", null);
                MyParam[16] = new MySqlParameter("@Clubid", null);

                SqlHelper.ExecuteNonQuery(DataProvider.GetConnection(), "proc_insert_gym_followup_forcomments", MyParam).ToString();

            }
            catch (Exception)
            {

                message = "exception";
            }
            // Returns "" when the insert ran and "exception" when any step threw. The procedure's
            // own result is not inspected.
            return message;

        }
        /// <summary>
        /// Returns "" for DBNull and for text that is blank after trimming, and the untrimmed text
        /// otherwise. For example, "  x " comes back as "  x ". A null argument throws on Equals,
        /// so callers must pass a non-null object.
        /// </summary>
        public string GetValue_Normal(object objvalue)
        {
            string val = "";
            if (!objvalue.Equals(System.DBNull.Value))
            {
                if (!string.IsNullOrEmpty(objvalue.ToString().Trim()))
                {
                    val = objvalue.ToString();
                }
            }
            else
            {
                val = "";
            }

            return val;
        }
        /// <summary>
        /// Builds the HTML body for row intCount of dt and returns it. As a side result,
        /// strAttachmentPath is set to the row's FilePath mapped onto the local web root. Relative
        /// "../" image sources in the body, header and footer are rewritten to the absolute
        /// strCompanyPath prefix so they resolve outside the site.
        /// </summary>
        public string GetAttachment(DataTable dt, int intCount, ref string strAttachmentPath)
        {


            string strEmailText = Convert.ToString(dt.Rows[intCount]["EmailText"]);
            string strServerpath = "c:\\inetpub\\wwwroot\\";

            string strCompanyPath = "http://203.0.113.10:8088";





            strAttachmentPath = Convert.ToString(dt.Rows[intCount]["FilePath"]);

            int strlen = 0;
            if (!string.IsNullOrEmpty(strAttachmentPath))
            {
                strlen = strAttachmentPath.Length;

                // Drops the first two characters of FilePath and prefixes the server root. For
                // example, "~/docs/a.pdf" becomes "c:\inetpub\wwwroot\docs\a.pdf" once the slashes
                // are flipped below. A one-character path makes Substring throw.
                strAttachmentPath = strServerpath + strAttachmentPath.Substring(2, strlen - 2);
                strAttachmentPath = strAttachmentPath.Replace("/", "\\");
            }
            string imgsrcpath = strCompanyPath;
            // The rewrite runs only when the text contains both "src=" and "/images", in any case.
            // Only sources written exactly as src="../ are changed.
            if (strEmailText.ToLower().IndexOf("src=") != -1 && strEmailText.ToLower().IndexOf("/images") != -1)
            {
                strEmailText = strEmailText.Replace("src=\"../", "src=\"" + imgsrcpath + "/");
            }

            string strHeader = "";
            string strFooter = "";

            // The cell is already converted with ToString, so DBNull arrives as "". A boolean
            // column renders as "True", which turns on header and footer.
            if (GetValue_Normal(dt.Rows[intCount]["HeaderFooterRequired"].ToString()) == "True")
            {
                strHeader = GetValue_Normal(dt.Rows[intCount]["EMailHeader"].ToString());
                strFooter = GetValue_Normal(dt.Rows[intCount]["EMailFooter"].ToString());
            }
            if (strHeader.ToLower().IndexOf("src=") != -1 && strHeader.ToLower().IndexOf("/images") != -1)
            {
                strHeader = strHeader.Replace("src=\"../", "src=\"" + imgsrcpath + "/");
            }
            if (strFooter.ToLower().IndexOf("src=") != -1 && strFooter.ToLower().IndexOf("/images") != -1)
            {
                strFooter = strFooter.Replace("src=\"../", "src=\"" + imgsrcpath + "/");
            }
            // The header and footer stay empty unless HeaderFooterRequired is "True". In that case
            // the body is returned unchanged apart from the image rewrite.
            strEmailText = strHeader + strEmailText + strFooter;



            return strEmailText;

        }
        /// <summary>
        /// Sends one templated email built from row 0 of dtEmail. It returns "" on success and
        /// "exception" when the settings lookup, message construction or SMTP send throws.
        /// </summary>
        public string Send_Mail()
        {

            string Mailfrom = "";
            string Mailpassword = "";
            string MailsmtpServer = "";
            string Mailportno = "";
            string isssl = "";

            // These reads happen before the try block. An empty or null dtEmail therefore throws
            // to the caller instead of returning "exception".
            string Toaddress = dtEmail.Rows[0]["meco_EmailAddress"].ToString();
            string subject = dtEmail.Rows[0]["emtp_Subject"].ToString();
            // The values are HTML-encoded before substitution because the template is sent as an
            // HTML body. For example, a DeniedReason of "Fees < 0" is inserted as "Fees &lt; 0".
            string message = dtEmail.Rows[0]["emtp_Template_Text"].ToString().Replace("DENIEDREASON", WebUtility.HtmlEncode(DeniedReason)).Replace("PRODUCTTYPE", WebUtility.HtmlEncode(ProductType)).Replace("FIRSTNAME", WebUtility.HtmlEncode(MemberName));
            string strOutPut = "";

            try
            {
                string username = "";

                // SetValue is called with the TenantId property, so the SMTP account is chosen per
                // tenant and not from the template row.
                SetValue(ref Mailfrom, ref username, ref Mailpassword, ref MailsmtpServer, ref Mailportno, ref isssl, TenantId);

                using (MailMessage mm = new MailMessage(Mailfrom, Toaddress, subject, message))
                {
                    mm.IsBodyHtml = true;

                    NetworkCredential nc = new NetworkCredential(username, Mailpassword);
                    using (SmtpClient sc = new SmtpClient(MailsmtpServer, Convert.ToInt32(Mailportno)))
                    {
                        if (isssl.ToLower() == "yes")
                        {
                            sc.EnableSsl = true;
                        }
                        sc.UseDefaultCredentials = false;
                        sc.Credentials = nc;

                        sc.Send(mm);
                    }
                }
            }

            catch (Exception)
            {

                strOutPut = "exception";
            }
            return strOutPut;
        }
    }
